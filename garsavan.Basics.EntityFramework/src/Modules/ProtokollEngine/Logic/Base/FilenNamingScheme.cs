namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
    {
    /// <summary>
    /// CategoryName, value 0, is the default. Only the timestamp form differs per run, and only
    /// down to the second.
    /// </summary>
    public enum FilenNamingScheme
        {
        /// <summary>
        /// my-protocol-name-of-category.csv
        /// </summary>
        CategoryName,

        /// <summary>
        /// my-protocol-name-of-category_yyyy-mm-dd_hh-mm-ss.csv
        /// </summary>
        CategoryNameAndTimestamp,

        /// <summary>
        /// main.csv oder other-name.csv
        ///
        /// Gut für einmalige Log-Läufe, die man definitiv dann
        /// auch direkt nach Lauf auswertet und so nachsieht, weil man
        /// einen Fehler suchen will.
        /// </summary>
        Custom
        }
    }
