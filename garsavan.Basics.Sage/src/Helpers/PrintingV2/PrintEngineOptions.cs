/*
 * Holds the settings that one print run of a Sage document needs: the client, credentials, print
 * control flags, printers and trays, timeout and export target, plus the file the run produced.
 * The constructor copies the client's credentials and derives SupressDefaultPrint from the print
 * mode, so both are fixed by the mode given at construction. FromDruckBeleg then fills printers
 * and trays from a print document definition. Members with internal setters, such as AnzahlKopien,
 * ExportFile and ExportFileName, are written by code of the same assembly; PrintHelperV2 sets
 * IstKopie and AnzahlKopien before printing copies.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using garsavan.Logging;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Helpers.PrintingV2
{
    public class PrintEngineOptions
    {
        public readonly Mandant Mandant;

        /// <summary>
        /// Nullable, so that a caller that passes no token can be told apart from one that passes
        /// CancellationToken.None.
        /// </summary>
        public CancellationToken? CancellationToken { get; set; } = null;
        public string Username { get; set; }

        public SecureString Password { get; set; }

        /// <summary>
        /// Drucksteuerung: Kopie
        /// </summary>
        public bool IstKopie { get; set; }
        /// <summary>
        /// Drucksteuerung: Info-Druck
        /// </summary>
        public bool IstInfodruck { get; set; }
        /// <summary>
        /// Drucksteuerung: Archiv-Druck
        /// </summary>
        public bool IstArchivdruck { get; set; }

        public int Aenderungsnummer { get; set; }


        /// <summary>
        /// Defaults to 60000 ms, the 60 seconds converted through TimeSpan.
        /// </summary>
        public int PrintingTimeoutMs { get; set; }
            = (int)TimeSpan.FromSeconds(60).TotalMilliseconds;

        public string Printer1 { get; set; } = string.Empty;
        public string Printer2 { get; set; } = string.Empty;
        public string Printer3 { get; set; } = string.Empty;

        public string Fach1 { get; set; } = string.Empty;
        public string Fach2 { get; set; } = string.Empty;
        public string Fach3 { get; set; } = string.Empty;

        /// <summary>
        /// Number of copies for a copy run. PrintHelperV2 sets it to Exemplare, minus one when the
        /// original is printed separately.
        /// </summary>
        internal int AnzahlKopien { get; set; } = 1;


        public string ApplicationId { get; set; } = "Abf";
        public PrintMode PrintMode { get; set; } =  PrintMode.PdfExport;

        /// <summary>
        /// Hauptschalter ob der reguläre Sage Druckvorgang unterdrückt wird.
        /// </summary>
        public bool SupressDefaultPrint { get; set; }

        /// <summary>
        /// Zwingt den PrintEngine in den Export Pfad selbst wenn Druck gewählt wurde.
        /// </summary>
        public bool ForceExport { get; set; }


        public DirectoryInfo ExportFolder { get; set; } = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Der Export File ist der effektive File nach einem erfolgreichen PrintExport.
        /// </summary>
        public FileInfo ExportFile { get; internal set; }


        /// <summary>
        /// Hat der Print einen Export angelegt?
        /// </summary>
        public bool HasExportFile => !string.IsNullOrWhiteSpace(ExportFile?.FullName);

        public string ExportFileName { get; internal set; }


        /// <summary>
        /// Init reads Mandant.Credential and the PrintMode set here, so mandant must be non-null
        /// and both fields must be assigned before Init runs.
        /// </summary>
        public PrintEngineOptions(Mandant mandant,
                                  PrintMode printMode)
        {
            this.Mandant = mandant;
            this.PrintMode = printMode;
            Init();
        }


        /// <summary>
        /// The object initializer runs after the constructor, so printers and trays are assigned
        /// after Init has run; Init does not use them.
        /// </summary>
        public static PrintEngineOptions FromDruckBeleg(Mandant mandant,
                                                        Druckbeleg druckbeleg,
                                                        PrintMode printMode)
        {
            return new PrintEngineOptions(mandant, printMode)
                   {
                           Printer1 = druckbeleg.Drucker1,
                           Printer2 = druckbeleg.Drucker2,
                           Printer3 = druckbeleg.Drucker3,

                           Fach1 = druckbeleg.Fach1,
                           Fach2 = druckbeleg.Fach2,
                           Fach3 = druckbeleg.Fach3
                   };
        }


        private void Init()
        {
            // With integrated security the user name is empty and the password an empty
            // SecureString, so the client's stored credential is not passed on.
            Username = Mandant.Credential.UseIntegratedSecurity ? "" : Mandant.Credential.Name;
            Password = Mandant.Credential.UseIntegratedSecurity ? new SecureString() : Mandant.Credential.Password;


            // Only Printing and PdfExport are accepted; any other value makes the constructor
            // throw ArgumentOutOfRangeException. Setting PrintMode later through its setter does
            // not rerun this, so SupressDefaultPrint keeps the constructor mode's value unless it
            // is set directly.
            switch (PrintMode)
            {
                case PrintMode.Printing:
                    SupressDefaultPrint = false;
                    break;
                case PrintMode.PdfExport:
                    Log.Verbose("PrintEngineOptions Init: Printmode == Export -> Sage SupressDefaultPrint aktiviert");
           
                    SupressDefaultPrint = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
