/*
 * Exception that reports a missing license for a module, with its message composed on each read of
 * Message from Name and the server-unreachable flag.
 */
using System;
using System.Security;

// ReSharper disable IDE1006 // Benennungsstile

namespace garsavan.Basics.Core.License
{
#pragma warning disable CS8765 // Nullability of type of parameter doesn't match overridden member (possibly because of nullability attributes).
    public class EExceptionLicense : Exception
    {
        public string? Name { get; set; }

        public EExceptionLicense(Modul m)
        {
            // Name is taken from the runtime type of the module passed in.
            Name = m.GetType().FullName;
        }

        public override string Message
        {
            get
            {
                // When LizenzServerNichtErreichbar is true, the server-unreachable sentence comes
                // first, followed by the no-valid-license sentence.
                return string.Format((LizenzServerNichtErreichbar ? "Der garsavan Lizenz-Server ist momentan nicht erreichbar.\r\n" : null) + "Keine gültige Lizenz für Modul \"" + Name + "\" gefunden.");
            }
        }

        public bool LizenzServerNichtErreichbar { get; set; }
    }
}
