/*
 * Minimal plugin context whose only member is a name, defaulting to "BaseContext".
 */
namespace garsavan.Basics.Core.Modules.PluginSystem
{
    public class BaseContext : IPluginContext
    {
        public string Name { get; set; } = "BaseContext";
    }
}
