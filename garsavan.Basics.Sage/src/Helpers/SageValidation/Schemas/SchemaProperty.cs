/*
 * Describes one validated property: its .NET name, an optional SQL name, its CLR type, its
 * database and UI required flags, a maximum length and optional custom messages. The constructors
 * chain upward from the two-argument one, each adding one setting; the six-argument one adds the
 * SQL name on top of the five-argument chain.
 */
using System;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas
{
    /// <summary>
    /// Equals and GetHashCode are not overridden, so a HashSet treats two entries with identical
    /// names as distinct.
    /// </summary>
    public class SchemaProperty
    {
        public string DotNetProperty { get; set; }
        /// <summary>
        /// Set only by the six-argument constructor or the setter; otherwise null.
        /// </summary>
        public string SqlProperty { get; set; }
        public bool IsRequiredDB { get; set; }
        public Type DataType { get; set; }
        public bool IsRequiredUI { get; set; }
        /// <summary>
        /// Stays 0 unless a constructor taking maxLength is used or the setter is called.
        /// </summary>
        public int MaxLength { get; set; }
        /// <summary>
        /// All four custom-message fields are null until set through their matching properties.
        /// </summary>
        private string _customMessage;

        private string _customLengthMessage;

        private string _customIsRequiredUiMessage;

        private string _customIsRequiredDbMessage;

        public SchemaProperty(Type targetType, string dotnetProperty)
        {
            DotNetProperty = dotnetProperty;
            DataType = targetType;
        }


        public SchemaProperty(Type targetType, string dotnetProperty, bool isRequiredDb) : this(targetType, dotnetProperty)
        {
            IsRequiredDB = isRequiredDb;
        }
        public SchemaProperty(Type targetType, string dotnetProperty, bool isRequiredDb, bool isRequiredUi) : this(targetType, dotnetProperty, isRequiredDb)
        {
            IsRequiredUI = isRequiredUi;
        }

        public SchemaProperty(Type targetType, string dotnetProperty, bool isRequiredDb, bool isRequiredUi, int maxLength) : this(targetType, dotnetProperty, isRequiredDb, isRequiredUi)
        {
            MaxLength = maxLength;
        }

        public string CustomPropNullMessage
        {
            get => _customMessage;
            set => _customMessage = value;
        }

        public string CustomIsRequiredDbMessage
        {
            get => _customIsRequiredDbMessage;
            set => _customIsRequiredDbMessage = value;
        }

        public string CustomIsRequiredUiMessage
        {
            get => _customIsRequiredUiMessage;
            set => _customIsRequiredUiMessage = value;
        }

        public string CustomLengthMessage
        {
            get => _customLengthMessage;
            set => _customLengthMessage = value;
        }

        public SchemaProperty(Type targetType, string dotnetProperty, string sqlProperty, bool isRequiredDb, bool isRequiredUi, int maxLength) : this(targetType, dotnetProperty, isRequiredDb, isRequiredUi, maxLength)
        {
            SqlProperty = sqlProperty;
        }
        /// <summary>
        /// Used for display, for example "A0Konto (Typ System.String)".
        /// </summary>
        public override string ToString()
        {
            return $@"{DotNetProperty} (Typ {DataType})";
        }
    }
}
