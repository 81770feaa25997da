namespace garsavan.Components909.Installer.Data
{
    /// <summary>
    /// Element &lt;DependentServices&gt; of the resource configuration.
    /// </summary>
    public class DependentServices
    {
    }
}
