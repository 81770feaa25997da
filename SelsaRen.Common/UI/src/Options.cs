namespace SelsaRen.Common.UI
{
    /// <summary>The look the user chose: the name of a theme (skin).</summary>
    public interface IThemeOptions
    {
        string Theme { get; set; }
    }

    /// <summary>What the user chose about product updates, and how it is kept.</summary>
    public interface IUpdaterOptions
    {
        bool CheckForUpdatesAtStartup { get; set; }
        bool ShowPatches { get; set; }
        bool DontShowRenewal { get; set; }
        void SaveUpdaterOptions();
    }
}
