namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
    {
    /// <summary>
    /// Beim ProtokollBlock legt man fest, wo ein Log-Protkoll gespeichert werden soll:
    /// - File
    /// - SqlDatabase
    /// </summary>
    public enum ProtokollMode
        {
        /// <summary>
        /// As value 0, SqlDatabase is the default of an unset field, not Undefined.
        /// </summary>
        SqlDatabase = 0,

        File = 1,

        Undefined = 2
        }
    }
