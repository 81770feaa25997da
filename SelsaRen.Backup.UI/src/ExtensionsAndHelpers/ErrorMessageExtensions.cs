namespace SelsaRen.Backup.UI.ExtensionsAndHelpers
{
    /// <summary>
    /// Extension methods used for processing error messages
    /// </summary>
    static class ErrorMessageExtensions
    {
        /// <summary>
        /// Extension to remove trailing dots from error message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string RemoveLastDot(this string message)
        {
            // Strips every trailing dot, not just one: "Failed..." becomes "Failed". A null
            // message throws, since TrimEnd is called on it.
            return message.TrimEnd('.');
        }
    }
}
