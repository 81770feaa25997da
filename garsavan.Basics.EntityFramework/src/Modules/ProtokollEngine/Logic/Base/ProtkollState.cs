namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
    {
    /// <summary>
    /// Values start at 1, so default(ProtkollState) is 0 and matches no named state.
    /// </summary>
    public enum ProtkollState
        {
        Start = 1, // Etwas wird begonnen

        Ende = 2, // Etwas wurde geendet

        Fortschritt = 3,

        Hinweis = 4,

        Warnung = 5,

        Fehler = 6,
        }
    }
