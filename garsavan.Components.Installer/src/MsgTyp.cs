namespace garsavan.Components.Installer
{
    /// <summary>
    /// Ebene einer Meldung des Installers.
    /// </summary>
    public enum MsgTyp
    {
        msgLevel1,
        msgLevel2,
        msgLevel3
    }
}
