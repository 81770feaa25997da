/*
 * Defines a plugin's single entry point, called with a context and its name.
 */
namespace garsavan.Basics.Core.Modules.PluginSystem
{
    public interface IGarsavanPluginBase
    {
        void Entry(IPluginContext context, string contextname);
    }
}
