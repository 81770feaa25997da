namespace SelsaRen.Backup.Shared
{
    /// <summary>The colour scheme of the console (kept in its settings; the charts follow it).</summary>
    public enum Theme
    {
        Light,
        VS2013Dark,
        Dark,
        DarkGray
    }
}
