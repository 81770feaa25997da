/*
 * Wraps a Sage Office Line DMS archive to store a document's PDF and then record the link between
 * the document and the archived file in the KHKDMSDocumentLink table. The archive object is either
 * opened for a Mandant, fetched from a host application through a dynamic call, or passed in
 * directly. Each archiving run follows the same sequence: register a new document under a fresh
 * GUID, fetch that registration by the same GUID, add the PDF, then insert the link row. The
 * private path reports failure through a flag and an exception, while the overload taking a
 * dynamic archive lets errors reach the caller.
 */
namespace garsavan.Basics.Sage.Helpers
{
    using Sagede.OfficeLine.Engine;
    using Sagede.OfficeLine.Wawi.BelegEngine;
    using Sagede.Shared.DMS14;
    using System;
    using System.Reflection;

    /// <summary>
    /// Helfer-Klasse für die Archivierung im standardmäßig mitgelieferten DMS.
    /// </summary>
    public class DmsHelper
    {
        // Definitionen
        private readonly OfficeLineArchive _archiv;

        /// <summary>
        /// Gibt an, ob in einem übergebenem DMS-Objekt ein aktives Archiv 
        /// geöffnet ist.
        /// </summary>
        public bool HasActiveArchive
        {
            get
            {
                // Yields false both when no archive was set, as with the parameterless
                // constructor, and when the cast from the host object produced null.
                return _archiv?.IsConnected ?? false;
            }
        }

        #region Construktors
        /// <summary>
        /// C'tor
        /// Eröffnet ein Archiv bezogen auf einen aktuellen Mandanten und DMS-Benutzer.
        /// </summary>
        /// <param name="mandant">Aktueller Mandant</param>
        /// <param name="dmsUser">Aktueller DMS-Benutzer</param>
        /// <param name="dmsPassword">Zugehöriges DMS-Passwort</param>
        public DmsHelper(Mandant mandant, string dmsUser, string dmsPassword)
        {
            // The archive is tied to the given Mandant before any login is attempted.
            _archiv = new OfficeLineArchive(mandant);

            // Opens the archive with the DMS credentials only if it is not already connected, so
            // an existing connection is reused instead of being opened a second time.
            if (!_archiv.IsConnected)
            {
                _archiv.OpenArchive(dmsUser, dmsPassword);
            }
        }

        /// <summary>
        /// Standard - konstruktor.
        /// </summary>
        public DmsHelper()
        {
        }

        /// <summary>
        /// C'tor
        /// Nutzt ein vorhandenes OlDms-Object.
        /// </summary>
        /// <param name="accApp">OlDms-Objekt</param>
        public DmsHelper(dynamic accApp)
        {
            // Runs the host application's "goOlDms" routine through late binding, so a missing
            // member fails only at run time.
            var dms = accApp.Application.Run("goOlDms");
            // The "as" cast leaves _archiv null if the returned object is not an
            // OfficeLineArchive; archiving then fails with the "kein DMS-Archiv" exception.
            _archiv = dms.GetRealObject() as OfficeLineArchive;
        }
        #endregion

        /// <summary>
        /// Gibt den Verweis auf das DMS-Objekt zurück, was von VBA in C#
        /// übergeben werden kann.
        /// </summary>
        /// <param name="accApp">DMS-Objekt</param>
        /// <returns>Referenz auf das DMS-Objekt</returns>
        public dynamic GetDmsArchive(dynamic accApp)
        {
            // Returns the unwrapped object without any type check, so it can be passed to the
            // ArchiviereBeleg overload that takes a dynamic archive.
            var dms = accApp.Application.Run("goOlDms");
            var dmsArchive = dms.GetRealObject();

            return dmsArchive;
        }

        /// <summary>
        /// Archiviert einen Beleg im DMS.
        /// </summary>
        /// <param name="mandant">Mandant</param>
        /// <param name="beleg">Beleg</param>
        /// <param name="pdfFilename">Dateiname des PDFs</param>
        /// <param name="reportname">Reportname</param>
        public void ArchiviereBeleg(Mandant mandant, Beleg beleg, string pdfFilename, string reportname)
        {
            // The success flag and exception are discarded, so a failure is visible only in the
            // log.
            ArchiviereBelegInternal(mandant, beleg, pdfFilename, reportname, out bool success, out Exception ex);
        }

        /// <summary>
        /// Archiviert einen Beleg im DMS.
        /// </summary>
        /// <param name="mandant">Mandant</param>
        /// <param name="beleg">Beleg</param>
        /// <param name="pdfFilename">Dateiname des PDFs</param>
        /// <param name="reportname">Reportname</param>
        /// <param name="ex">Ausnahmebehandlung</param>
        /// <returns>Erfolgsflag</returns>
        public bool ArchiviereBeleg(Mandant mandant, Beleg beleg, string pdfFilename, string reportname, out Exception ex)
        {
            ArchiviereBelegInternal(mandant, beleg, pdfFilename, reportname, out bool success, out ex);
            return success;
        }

        /// <summary>
        /// Archiviert einen Beleg im DMS.
        /// </summary>
        /// <param name="mandant">Mandant</param>
        /// <param name="beleg">Beleg</param>
        /// <param name="pdfFilename">Dateiname des PDFs</param>
        /// <param name="reportname">Reportname</param>
        /// <param name="success">Erfolgsflag</param>
        /// <param name="ex">Ausnahmebehandlung</param>
        private void ArchiviereBelegInternal(Mandant mandant, Beleg beleg, string pdfFilename, string reportname, out bool success, out Exception ex)
        {
            // Both out values must be set on every path; ex stays null unless the catch block
            // runs.
            ex = null;

            try
            {
                if (_archiv == null)
                {
                    throw new Exception("Es ist kein DMS-Archiv vorhanden oder korrekt initialisiert worden.");
                }

                // The GUID is the key that connects RegisterDocument to the later
                // get_GetDocumentRegistration lookup, so both calls must receive the same string.
                var guid = Guid.NewGuid().ToString();

                var dll = _archiv.Archive.GetType().Assembly;
                // Resolves the nested CallingAction enum by reflection from the assembly of the
                // archive's runtime type; "+" separates the nested type name. If the type is not
                // found, GetType returns null and Enum.Parse throws, which ends up in the catch
                // block.
                var callingActionType = dll.GetType(dll.GetName().Name + ".DocumentRegistration+CallingAction");
                // Enum.Parse with "1" returns the enum value 1 of that type.
                dynamic callingActionCreateNewDocument = Enum.Parse(callingActionType, "1");

                // Builds the same parameter string that GetDmsParameters produces. The next
                // argument joins the integer value of Erfassungsart, the report name and the
                // handle: for example, report "Standard" and handle 42 give "n.Standard.42", where
                // n is the integer value of Erfassungsart.
                ResultInformation ret = _archiv.Archive.RegisterDocument(guid, beleg.Kennzeichen, "", "",
                    string.Format("@ID={0};@Belegbezeichnung='{1}';@Belegnummer='{2}';@Projektnummer='{3}';@Vorgangsnummer={4};@Mitarbeiternummer='';@Buchungskreis='{5}'",
                    beleg.Handle,
                    beleg.Bezeichnung,
                    beleg.BelegnummerFormatiert,
                    beleg.Projekt.Projektnummer,
                    beleg.VorgangsHandle,
                    ""),
                    string.Format("{0}.{1}.{2}", (int)beleg.Belegart.Erfassungsart, reportname, beleg.Handle),
                    callingActionCreateNewDocument);

                var documentRegistration = _archiv.Archive.get_GetDocumentRegistration(guid);
                // The result of AddDocumentToArchiv replaces the registration result, and its
                // ResultDocument.DmsID becomes DMSDocumentId in the link row.
                ret = documentRegistration.AddDocumentToArchiv(pdfFilename, callingActionCreateNewDocument);
                var st = @"
                insert into KHKDMSDocumentLink(Source, Mandant, DmsID, IntKey1, IntKey2, IntKey3, DMSDocumentId, IsPrintedDocument)
                values (@Source, @Mandant, @DmsID, @IntKey1, 0, 0, @DMSDocumentId, 1)
                ";
                // The link row is written only after the PDF is archived; if the insert throws,
                // nothing in this method removes the document that was already archived.
                var command = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(st);
                // Source is 1 for Auftragserfassung and 2 for every other Erfassungsart.
                command.AppendInParameter("Source", typeof(int), beleg.Belegart.Erfassungsart == EnumBelegerfassungsart.Auftragserfassung ? 1 : 2);
                command.AppendInParameter("Mandant", typeof(Int16), mandant.Id);
                command.AppendInParameter("DmsID", typeof(string), _archiv.Archive.Configuration.DmsID);
                // IntKey1 holds the document handle; IntKey2 and IntKey3 are fixed to 0 and
                // IsPrintedDocument to 1 in the SQL text.
                command.AppendInParameter("IntKey1", typeof(Int32), beleg.Handle);
                command.AppendInParameter("DMSDocumentId", typeof(string), ret.ResultDocument.DmsID);
                command.ExecuteNonQuery();

                success = true;
            }
            catch (Exception objException)
            {
                // Every exception is stored, logged and not rethrown, so callers must check the
                // returned flag.
                ex = objException;
                success = false;
                garsavan.Logging.Log.Error("DmsHelper.ArchiviereBeleg Fehler", objException);
            }
        }

        /// <summary>
        /// Archiviert einen Beleg im DMS.
        /// </summary>
        /// <param name="mandant">Mandant</param>
        /// <param name="beleg">Beleg</param>
        /// <param name="pdfFilename">Dateiname des PDFs</param>
        /// <param name="reportname">Reportname</param>
        /// <param name="dmsArchive">DMS-Referenzobjekt (Direktzugriff)</param>
        public void ArchiviereBeleg(Mandant mandant, Beleg beleg, string pdfFilename, string reportname, dynamic dmsArchive)
        {
            // This overload uses the passed archive instead of _archiv, so it also works on an
            // instance built with the parameterless constructor. It has no try/catch, so errors
            // reach the caller.
            var guid = Guid.NewGuid().ToString();

            // The dynamic value is converted to Assembly at run time.
            Assembly dll = dmsArchive.Archive.GetType().Assembly;
            var callingActionType = dll.GetType(dll.GetName().Name + ".DocumentRegistration+CallingAction");
            dynamic callingActionCreateNewDocument = Enum.Parse(callingActionType, "1");

            // ret is dynamic here, so member access on ResultDocument is resolved only at run
            // time.
            var ret = dmsArchive.Archive.RegisterDocument(guid, beleg.Kennzeichen, "", "",
                 GetDmsParameters(mandant, beleg),
                 string.Format("{0}.{1}.{2}", (int)beleg.Belegart.Erfassungsart, reportname, beleg.Handle),
                 callingActionCreateNewDocument);

            var documentRegistration = dmsArchive.Archive.get_GetDocumentRegistration(guid);
            ret = documentRegistration.AddDocumentToArchiv(pdfFilename, callingActionCreateNewDocument);
            var st = @"
insert into KHKDMSDocumentLink(Source, Mandant, DmsID, IntKey1, IntKey2, IntKey3, DMSDocumentId, IsPrintedDocument)
values (@Source, @Mandant, @DmsID, @IntKey1, 0, 0, @DMSDocumentId, 1)
";

            var command = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(st);
            command.AppendInParameter("Source", typeof(int), beleg.Belegart.Erfassungsart == EnumBelegerfassungsart.Auftragserfassung ? 1 : 2);
            command.AppendInParameter("Mandant", typeof(Int16), mandant.Id);
            command.AppendInParameter("DmsID", typeof(string), dmsArchive.Archive.Configuration.DmsID);
            command.AppendInParameter("IntKey1", typeof(Int32), beleg.Handle);
            command.AppendInParameter("DMSDocumentId", typeof(string), ret.ResultDocument.DmsID);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Liefert die Parameterzeichenfolge für die Registrierung eines Belegs im DMS.
        /// </summary>
        /// <param name="mandant">Mandant</param>
        /// <param name="beleg">Beleg</param>
        /// <returns>Parameterzeichenfolge</returns>
        public string GetDmsParameters(Mandant mandant, Beleg beleg)
        {
            var buchungskreis = "";
            // For handle 42, Bezeichnung "Rechnung", Belegnummer "R-100", Projektnummer "P1" and
            // VorgangsHandle 7 the result is
            // "@ID=42;@Belegbezeichnung='Rechnung';@Belegnummer='R-100';@Projektnummer='P1';@Vorgangsnummer=7;@Mitarbeiternummer='';@Buchungskreis=''".
            var parameters = string.Format("@ID={0}", beleg.Handle);
            parameters = parameters + ";@Belegbezeichnung='" + beleg.Bezeichnung + "'";
            parameters = parameters + ";@Belegnummer='" + beleg.BelegnummerFormatiert + "'";
            parameters = parameters + ";@Projektnummer='" + beleg.Projekt.Projektnummer + "'";
            // ID and Vorgangsnummer are written without quotes, while the text values are enclosed
            // in single quotes.
            parameters += string.Format(";@Vorgangsnummer={0}", beleg.VorgangsHandle);
            parameters += ";@Mitarbeiternummer=''";
            // Buchungskreis is always empty because buchungskreis is never assigned another value.
            parameters = parameters + ";@Buchungskreis='" + buchungskreis + "'";
            return parameters;
        }
    }
}
