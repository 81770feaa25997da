namespace garsavan.Components909.Installer.Data
{
    /// <summary>
    /// Element &lt;Installationshinweise&gt; of the resource configuration.
    /// </summary>
    public class Installationshinweise
    {
    }
}
