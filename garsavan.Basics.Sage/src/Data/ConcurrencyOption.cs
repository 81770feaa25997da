namespace garsavan.Basics.Sage.Data
{
    /// <summary>
    /// This enumeration defines how an object is saved if there's another 
    /// </summary>
    public enum ConcurrencyOption
    {
        /// <summary>
        /// No Concurrency.
        /// </summary>
        None = 0,

        /// <summary>
        /// When the database values change on save the database values win.
        /// </summary>
        DatabaseWins = 1,

        /// <summary>
        /// When the database values change on save the client values win.
        /// </summary>
        ClientWins = 2
    }
}
