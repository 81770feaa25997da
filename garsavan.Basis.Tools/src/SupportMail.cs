/*
 * Builds a support-request email and packs it into a mailto link. The constructor stores the
 * Mandant, reads build data from Buildinfo.xml under the root path, and captures machine, user and
 * license details in Sysinfo. It then chooses a subject from the session's application token name.
 * MailText fills a reply template with build details, MailBody appends Sysinfo, and MailTo escapes
 * recipient, subject and body. MailText, MailBody and MailTo are computed on every read, so
 * changes to the settable properties show up in the link.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using garsavan.Basics.Core;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Sage.Helpers;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basis.Tools
{
    public class SupportMail
    {
        private readonly Mandant _mandant;
        /// <summary>
        /// Set once by GetSysInfo during construction and read again on every MailText access.
        /// </summary>
        private OlBuildInfo _buildInfo;

        public SupportMail(Mandant mandant)
        {
            // Must be assigned before GetSysInfo, which reads the user and license from it.
            _mandant=mandant;
            GetSysInfo();
            // Only the token names "Abf" and "Rewe" add a specific suffix; any other name yields
            // just "Supportanforderung!".
            this.MailBetreff="Supportanforderung" + ( mandant.ParentSession.ApplicationToken.Name == "Abf"
                                        ? " in der Sage 100 Warenwirtschaft!"
                                         : mandant.ParentSession.ApplicationToken.Name == "Rewe"
                                               ? " im Sage 100 Rechnungswesen!"
                                         : "!");
        }

        private void GetSysInfo()
        {
            var path=Path.Combine(SageHelper.SageRootPath(), "Buildinfo.xml");
            // A missing or unparsable file makes File.ReadAllText or XmlSerializer throw, which
            // aborts the constructor.
            _buildInfo = this.DeserializeFromFile<OlBuildInfo>(path);
            // Built once here, so later license or user changes are not reflected unless Sysinfo
            // is reassigned.
            Sysinfo=$"Rechnername: {Environment.MachineName}\r\n" +
                    $"Sage-Benutzer:  {_mandant.Benutzer.Name}\r\n" +
                    $"\r\n" +
                    $"License number:  {_mandant.License.SerialNumber}\r\n" +
                    $"valid to:  {_mandant.License.ValidTo}\r\n" +
                    $"Clients:  {_mandant.License.Clients}\r\n";
        }

        public string MailBetreff { get; set; }
        public string Sysinfo { get; set; }
        /// <summary>
        /// Default recipient; callers may overwrite it before reading MailTo.
        /// </summary>
        public string MailEmpfänger { get; set; } = "Support-Sage100 <support-s100@helpdesk.example>";
        /// <summary>
        /// TimeStamp is cut to its first 10 characters by the Left extension.
        /// </summary>
        public string MailText => $"Installierte Version: {_buildInfo.FixVersion}, Build {_buildInfo.Revision} vom {_buildInfo.TimeStamp.Left(10)} (Schlüssel 00{_buildInfo.Major}{_buildInfo.Minor}0B{_buildInfo.Revision})\r\n\r\n" +
                                  "\r\n"+
                                  "Hallo garsavan-Support-Team,\r\n" +
                                  "\r\n"+
                                  "bitte melden sie sich bei mir.\r\n" +
                                  "\r\n"+
                                  "Vorzugsweise rufen Sie mich ab\r\n" +
                                  "__.__ Uhr \r\n" +
                                  "an.\r\n" +
                                  "\r\n"+
                                  "/==============================\r\n" +
                                  "\r\n"+
                                  "Anmerkungen/Problembeschreibung:\r\n" +
                                  "\r\n" +
                                  "\r\n" +
                                  "\r\n" +
                                  "\\==============================\r\n";
        public string MailBody => MailText +
                                  "\r\n"+
                                  "Systeminformationen:\r\n" +
                                  "--------------------\r\n" +
                                  Sysinfo + "\r\n" +
                                  "\r\n";
        /// <summary>
        /// Each part is percent-encoded separately, so CRLF becomes %0D%0A and spaces become %20,
        /// keeping the line breaks and the &amp;Body separator unambiguous.
        /// </summary>
        public string MailTo => "mailto:" + Uri.EscapeDataString(MailEmpfänger) + "?Subject=" + Uri.EscapeDataString(MailBetreff) + "&Body=" + Uri.EscapeDataString(MailBody);

        public T DeserializeFromFile<T>(string filePath)
        {
            var serializer=new XmlSerializer(typeof(T));
            T result;
            // The whole file is read into memory first, so the file is already closed when
            // deserialization runs.
            using (TextReader textReader=new StringReader(File.ReadAllText(filePath)))
                result=(T)serializer.Deserialize(textReader);
            return result;
        }
    }
}
