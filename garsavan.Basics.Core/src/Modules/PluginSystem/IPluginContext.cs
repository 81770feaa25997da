namespace garsavan.Basics.Core.Modules.PluginSystem
{
    /// <summary>
    /// What a caller hands to the plugins of one GarsavanPluginManager.Call.
    /// </summary>
    public interface IPluginContext
    {
    }
}
