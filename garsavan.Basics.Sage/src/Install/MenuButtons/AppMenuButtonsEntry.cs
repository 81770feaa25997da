/*
 * Plain data holder for one toolbar button definition; the constructor copies every argument into
 * its property. MenuButtonsTable.Prepare skips entries whose Application differs from the running
 * token and compares the remaining properties column by column.
 */
namespace garsavan.Basics.Sage.Install.MenuButtons
{
    public class AppMenuButtonsEntry
    {
        public string Application { get; set; }
        /// <summary>
        /// In MenuButtonsAdjustment, true picks the frmAbfMainErfassung token and false picks
        /// frmAbfMainBestellung. IsBeleg likewise picks the BELEG or the POSITIONEN section.
        /// </summary>
        public bool IsVkBeleg { get; set; }
        public bool IsBeleg { get; set; }
        public string Parent { get; set; }
        public string Caption { get; set; }
        public bool IsFolder { get; set; }
        public bool IsBeginGroup { get; set; }
        public string Command { get; set; }

        public string PluginLibrary { get; set; }
        public string PluginClass { get; set; }
        public string PluginMethod { get; set; }


        public AppMenuButtonsEntry(
            string application,
            bool isVkBeleg,
            bool isBeleg,
            string parent,
            string caption,
            bool isFolder,
            bool isBeginGroup,
            string command,
            string pluginLibrary,
            string pluginClass,
            string pluginMethod)
        {
            Application = application;
            IsVkBeleg = isVkBeleg;
            IsBeleg = isBeleg;
            Parent = parent;
            Caption = caption;
            IsFolder = isFolder;
            IsBeginGroup = isBeginGroup;
            Command = command;

            PluginLibrary = pluginLibrary;
            PluginClass = pluginClass;
            PluginMethod = pluginMethod;
        }
    }
}
