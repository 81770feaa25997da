namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Enum containing different credential types.
    /// </summary>
    public enum CredentialType
    {
        /// <summary>
        /// Credentials for accessing SQL server instance
        /// </summary>
        SQLServer,

        /// <summary>
        /// Credentials for accessing Azure storage
        /// </summary>
        Azure,

        /// <summary>
        /// Credentials for accessing Amazon storage
        /// </summary>
        Amazon
    }
}
