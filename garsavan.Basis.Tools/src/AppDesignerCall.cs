/*
 * Menu actions for the host application. Four of them hand a fixed web address to Process.Start so
 * the shell opens it. Two run a file dialog and pass the chosen path to LicenseCheck, either to
 * write a license request or to read a license response. One forces an online license check, and
 * one opens a support mail built from the client. Every public method takes a Mandant and a
 * ParameterBag, the two-argument shape that PluginCaller.Execute looks up by name and invokes. The
 * methods share no state, and each call builds its own dialog or mail object.
 */
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace garsavan.Basis.Tools
{
    using garsavan.Basics.Core.License;

    using garsavan.Logging;

    public class AppDesignerCall
    {
        public void AdHocSupport(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose($"AdHocSupport Calling {GarsavanUrlAdHocSupport}");
            Process.Start(AppDesignerCall.GarsavanUrlAdHocSupport);
        }
        public const string GarsavanUrlAdHocSupport = "https://www.vendor.example/service/support/";

        public void Fernwartung(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose($"Fernwartung Calling {GarsavanUrlFernwartung}");
            Process.Start(AppDesignerCall.GarsavanUrlFernwartung);
        }

        public const string GarsavanUrlFernwartung = "https://www.vendor.example/service/fernwartung/";

        public void News(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose($"News Calling {GarsavanUrlNews}");
            Process.Start(AppDesignerCall.GarsavanUrlNews);
        }

        public const string GarsavanUrlNews = "https://www.vendor.example/news/";

        public void Loesungen(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose($"Loesungen Calling {GarsavanUrlLoesungen}");
            Process.Start(AppDesignerCall.GarsavanUrlLoesungen);
        }

        public const string GarsavanUrlLoesungen = "https://www.vendor.example/spezialloesungen-2/";

        public void LicenseRequest(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose("LicenseRequest Calling Open File Dialog");
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.DefaultExt = "licreq";
            fileDialog.AddExtension = true;
            fileDialog.Filter = "*.licreq|Lizenzanforderungsdatei";

            // Cancelling or closing the dialog returns without writing anything or showing a
            // message.
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string fileName = fileDialog.FileName;
            
            if (System.IO.File.Exists(fileName))
            {
                Log.Verbose($"LicenseRequest File Dialog File was: {fileName}");
                // The confirmation box appears only after LicenseCheck returns without throwing,
                // because an exception leaves the method before the MessageBox line.
                LicenseCheck.CreateLicenseRequestFile(fileName);

                MessageBox.Show("Lizenzanforderung erstellt!", "Lizenzanforderung");
            }
            else
            {
                Log.Error($"Lizenzanforderung File Dialog File {fileName} does not exists");
            }
        }

        public void LicenseLoad(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose("LicenseLoad Calling Open File Dialog");
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.DefaultExt = "lic";
            fileDialog.AddExtension = true;
            fileDialog.Filter = "*.lic|Lizenzdatei";

            DialogResult dialogResult = fileDialog.ShowDialog();

            if (dialogResult != DialogResult.OK)
            {
                return;
            }

            string fileName = fileDialog.FileName;

            // Only an existing file is passed to LicenseCheck. A missing path is logged as an
            // error and no message box is shown.
            if (System.IO.File.Exists(fileName))
            {
                Log.Verbose($"LicenseLoad File Dialog File was: {fileName}");
                LicenseCheck.LoadLicenseResponseFile(fileName);

                MessageBox.Show("Lizenzanforderung eingelesen!", "Lizenzanforderung");
            }
            else
            {
                Log.Error($"LicenseLoad File Dialog File {fileName} does not exists");
            }
        }

        public void LicenseOnline(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose("LicenseOnline Calling LicenseCheck.CheckModul with ForceOnlineRequest");

            // The placeholder module name makes LicenseCheck send an online request. The returned
            // flag is only logged, and the confirmation below appears whether it is true or false.
            bool check = LicenseCheck.CheckModul("{ForceOnlineRequest}");

            Log.Verbose($"LicenseOnline LicenseCheck.CheckModul returned '{check}'");

            MessageBox.Show("Anforderung durchgeführt!", "Lizenzanforderung");
        }

        public void Supportmail(Mandant mandant, ParameterBag bag)
        {
            Log.Verbose("Supportmail Creating Supportmail and Calling Process Start on MailTo");
            SupportMail supportMail = new SupportMail(mandant);

            // MailTo is handed to the shell like the web addresses above, so the registered mail
            // handler opens the prepared message.
            Process.Start(supportMail.MailTo);
        }
    }
}
