/*
 * Plain data holder for one menu definition; the constructor copies each argument into the
 * matching property. MenuTable.Prepare checks Application against the running application token to
 * skip foreign entries. It then compares and stores the other properties as columns of the Menu
 * table.
 */
namespace garsavan.Basics.Sage.Install.Menu
{
    public class AppMenuEntry
    {
        public string Application { get; set; }
        public string Name { get; set; }
        public string Parent { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Stored later as a bool column; MenuAdjustment uses it to choose between a folder entry
        /// and a command entry that also gets a registry line.
        /// </summary>
        public bool IsFolder { get; set; }
        public string Command { get; set; }

        public string PluginLibrary { get; set; }
        public string PluginClass { get; set; }
        public string PluginMethod { get; set; }


        public AppMenuEntry(
            string application,
            string name,
            string parent,
            string caption,
            bool isFolder,
            string command,
            string pluginLibrary,
            string pluginClass,
            string pluginMethod)
        {
            Application = application;
            Name = name;
            Parent = parent;
            Caption = caption;
            IsFolder = isFolder;
            Command = command;

            PluginLibrary = pluginLibrary;
            PluginClass = pluginClass;
            PluginMethod = pluginMethod;
        }
    }
}
