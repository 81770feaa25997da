/*
 * Defines a small serializable exception hierarchy on top of OfficeLineException.
 * InternalOfficeLineException is the common base, and ExecuteDcmOfficeLineException and
 * RueckmeldungOfficeLineException derive from it. Every constructor only forwards to a base
 * constructor, including the protected serialization constructor that [Serializable] exceptions
 * need.
 */
using System;
using System.Runtime.Serialization;
using Sagede.OfficeLine.Shared;


namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers.Exceptions
{
    [Serializable]
    public class ExecuteDcmOfficeLineException : InternalOfficeLineException
    {
        public ExecuteDcmOfficeLineException() { }
        /// <summary>
        /// The message is built from the passed name, so a name X gives the message "DCM-Error
        /// (X)".
        /// </summary>
        public ExecuteDcmOfficeLineException(string dcmName) : base("DCM-Error (" + dcmName + ")") { }
        public ExecuteDcmOfficeLineException(string message, Exception innerException) : base(message, innerException) { }
        protected ExecuteDcmOfficeLineException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class InternalOfficeLineException : OfficeLineException
    {
        public InternalOfficeLineException() { }
        public InternalOfficeLineException(string internalMessage) : base(internalMessage) { }
        public InternalOfficeLineException(string message, Exception innerException) : base(message, innerException) { }
        protected InternalOfficeLineException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Passes an error number along with the message to OfficeLineException.
        /// </summary>
        public InternalOfficeLineException(int errorNumber, string message) : base(errorNumber, message) { }
    }

    [Serializable]
    public class RueckmeldungOfficeLineException : InternalOfficeLineException
    {
        public RueckmeldungOfficeLineException() { }
        public RueckmeldungOfficeLineException(int errorNumber, string message) : base(errorNumber, message) { }
        /// <summary>
        /// Uses an empty message, so only the error number carries information.
        /// </summary>
        public RueckmeldungOfficeLineException(int errorNumber) : this(errorNumber, string.Empty) { }
        public RueckmeldungOfficeLineException(string message) : base(message) { }
        public RueckmeldungOfficeLineException(string message, Exception innerException) : base(message, innerException) { }
        protected RueckmeldungOfficeLineException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
