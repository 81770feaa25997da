/*
 * Macro process that encrypts, decrypts or reads a configuration value held in the macro's named
 * parameters. Execute keeps the incoming parameter set in _namedparams, and the _Aktion parameter
 * then selects one of three handlers. The handlers read and write Value and IsEncrypted through
 * properties backed by that same set, and the changed set is returned to the caller. Any failure,
 * including a missing parameter or an unknown action, becomes a cancel message instead of an
 * exception.
 */
using Sagede.OfficeLine.Shared.RealTimeData.MacroProcess;
using Sagede.Shared.RealTimeData.Common;
using System;

using Sagede.OfficeLine.Data;
using System.Xml.Serialization;
using garsavan.Basics.Sage.Install;
using garsavan.Basics.Sage.Install.Dcm;
using Sagede.OfficeLine.Data.Devices.Main;
using garsavan.Basics.Sage.Helpers;

namespace garsavan.Basis.Tools
{
    public class MacroCallBasisConfigEncryptDecrypt : MacroProcessBase
    {
        NamedParameters _namedparams;

        protected override NamedParameters Execute(NamedParameters parameters,
                                                   ref bool cancel,
                                                   ref string cancelMessage)
        {
            try
            {
                // This must be set before Aktion is read, because every parameter property reads
                // from this field.
                _namedparams = parameters;

                switch (Aktion)
                {
                    case "MacroCallEncrypt":
                        OnEncrypt();
                        break;
                    case "MacroCallDecrypt":
                        OnDecrypt();
                        break;
                    case "MacroCallDecryptGetValue":
                        OnGetValue();
                        break;
                    default:
                        throw new Exception("Die aufgerufene Aktion " + Aktion + " ist unbekannt.");
                }
            }
            catch (Exception ex)
            {
                cancelMessage = "Bei der Ausführung des Makros " + Name + " ist ein Fehler aufgetreten.";
                TraceLog.Logger.Error(ex.Message);
            }

            // Cancel depends on the message alone. It is true after any caught error, and also
            // when the caller already passed in a non-empty cancel message.
            cancel = !string.IsNullOrEmpty(cancelMessage);
            return _namedparams;
        }

		private void OnGetValue()
		{
			// Liefert einen unverschlüsselten Wert unverändert, einen verschlüsselten entschlüsselt.
			string plaintext = Value;

			// Example: if IsEncrypted is true and Value holds ciphertext, _Plaintext receives
			// Decrypt(Value). If IsEncrypted is false, Value passes through unchanged. Value and
			// IsEncrypted themselves are left as they were.
			if (IsEncrypted)
				plaintext = iskGarsavanBasisConfigHelper.Decrypt(plaintext);

			_namedparams.SetParameter("_Plaintext", plaintext);
		}

		private void OnDecrypt()
        {
            Value = iskGarsavanBasisConfigHelper.Decrypt(Value);
            IsEncrypted = false;
        }

        private void OnEncrypt()
        {
            Value = iskGarsavanBasisConfigHelper.Encrypt(Value);
            // Setting the flag together with the new value keeps the pair consistent for a later
            // MacroCallDecryptGetValue call.
            IsEncrypted = true;
        }

        protected override string Name
        {
            get { return "MacroCallBasisConfigEncryptDecrypt"; }
        }

        protected override void Prepare()
        {
        }

        protected string Aktion
        {
            get
            {
                NamedParameter parameter = _namedparams.TryGetItem("_Aktion");

                if (parameter == null)
                {
                    throw new Exception("Parameter 'Aktion' existiert nicht");
                }

                return parameter.Value;
            }
            set { _namedparams.SetParameter("_Aktion", value); }
        }

        protected string Value
        {
            get
            {
                NamedParameter parameter = _namedparams.TryGetItem("Value");

                if (parameter == null)
                {
                    throw new Exception("Parameter 'Value' existiert nicht");
                }

                return parameter.Value;
            }
            set { _namedparams.SetParameter("Value", value); }
        }

        protected bool IsEncrypted
        {
            get
            {
                NamedParameter parameter = _namedparams.TryGetItem("IsEncrypted");

                if (parameter == null)
                {
                    throw new Exception("Parameter 'IsEncrypted' existiert nicht");
                }

                // The stored value goes through ConversionHelper, so it need not be a literal
                // bool. The setter stores a bool.
                return Sagede.Core.Tools.ConversionHelper.ToBoolean(parameter.Value);
            }
            set { _namedparams.SetParameter("IsEncrypted", value); }
        }

		
	}
}
