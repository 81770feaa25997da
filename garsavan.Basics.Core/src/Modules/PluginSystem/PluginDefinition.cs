/*
 * Describes one plugin: its assembly and type, run priority, description and whether it is
 * enabled.
 */
namespace garsavan.Basics.Core.Modules.PluginSystem
{
    public class PluginDefinition
    {
        public string Name { get; set; }
        public int Priority { get; set; }
        public string TypeName { get; set; }
        public string Description { get; set; }
        public string AssemblyIdentifier { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Concatenates every field except IsEnabled.
        /// </summary>
        public string GetUniqueIdentifier()
        {
            return this.Name + this.Priority + this.TypeName + this.Description + this.AssemblyIdentifier;
        }
    }
}
