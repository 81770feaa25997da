/*
 * Pairs a plugin definition with the context name it registers under.
 */
namespace garsavan.Basics.Core.Modules.PluginSystem
{
    public class DefinitionsFileContainer
    {
        public string ContextName { get; set; }
        public PluginDefinition Definition { get; set; }
    }
}
