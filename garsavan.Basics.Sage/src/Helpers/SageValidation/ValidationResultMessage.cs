namespace garsavan.Basics.Sage.Helpers.SageValidation
{

    /// <summary>
    /// A single finding, made up of text and a type. The factory methods are the intended way to
    /// set the type.
    /// </summary>
    public class ValidationResultMessage
    {
        /// <summary>
        /// Nachricht.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Nachrichtentyp
        /// </summary>
        public ValidationResultMessageType MessageType { get; set; }

        /// <summary>
        /// Erstellt eine neue <see cref="ValidationResultMessage"/> mit <see cref="ValidationResultMessageType.Error"/>.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static ValidationResultMessage NewError(string message)
        {
            return new ValidationResultMessage
            {
                Message = message,
                MessageType = ValidationResultMessageType.Error
            };
        }

        /// <summary>
        /// Erstellt eine neue <see cref="ValidationResultMessage"/> mit <see cref="ValidationResultMessageType.Warning"/>.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static ValidationResultMessage NewWarning(string message)
        {
            return new ValidationResultMessage
            {
                Message = message,
                MessageType = ValidationResultMessageType.Warning
            };
        }

        /// <summary>
        /// Uses the same "Type: Message" format as ValidationResult.GetSummaryDescription, so both
        /// outputs read alike.
        /// </summary>
        public override string ToString()
        {
            return $"{MessageType}: {Message}";
        }

    }
}
