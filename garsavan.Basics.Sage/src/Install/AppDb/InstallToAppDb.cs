/*
 * Applies the app definition file App<token>.xml from the given folder to the client database, but
 * only when the file's System row has the geändert flag set. The file is read into a DataSet, and
 * the Dcm table goes to DcmAdjustment together with the OL.dcm path. Unless onlyDcm is set, the
 * Menu, ClassMenu, MenuButtons, CommonMethod and ClassIndex tables then go to their adjustment
 * classes in that order. Afterwards the flag is cleared and the file is written back, so a later
 * call does nothing until the flag is set again.
 */
using garsavan.Basics.Sage.Install.ClassIndex;
using garsavan.Basics.Sage.Install.ClassMenu;
using garsavan.Basics.Sage.Install.CommonMethod;
using garsavan.Basics.Sage.Install.Dcm;
using garsavan.Basics.Sage.Install.Menu;
using garsavan.Basics.Sage.Install.MenuButtons;
using garsavan.Logging;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;

namespace garsavan.Basics.Sage.Install.AppDb
{
    public static class InstallToAppDb
    {
        #region(AppDb)
        public static void Execute(Mandant mandant, string path, bool onlyDcm)
        {
            using (DataSet ds = new("AppInstaller"))
            {
                // For example, path "C:\\Inst" and token name "ABF" give "C:\\Inst\\AppABF.xml",
                // the same name InstallToXml writes when it sets the flag read below.
                string fileApp = path + "\\App" + mandant.ParentSession.ApplicationToken.Name + ".xml";
                string fileDcm = path + "\\OL.dcm";

                Log.Verbose("AppInstaller InstallToAppDb ds.ReadXml(" + fileApp + ")");
                // A missing or unreadable file ends the call quietly, with no database change.
                try
                {
                    ds.ReadXml(fileApp);
                }
                catch { return; }

                //und Prüfung, ob Tables["System"] vorhanden ist, anschließend Prüfung ob Tables["System"]Rows[0]["geändert"] true ist
                Log.Verbose("AppInstaller InstallToAppDb Prüfung ds.Tables.Contains(\"System\")");
                if (!ds.Tables.Contains("System"))
                {
                    return;
                }

                // Only the first System row is read, so the table is expected to hold at least one
                // row.
                Log.Verbose("AppInstaller InstallToAppDb Prüfung ds.Tables[\"System\"].Rows[0][\"geändert\"] (" + ds.Tables["System"].Rows[0]["geändert"] + ")");
                if (!Convert.ToBoolean(ds.Tables["System"].Rows[0]["geändert"]))
                {
                    return;
                }


                Log.Verbose("AppInstaller InstallToAppDb DcmAdjustment");
                // DcmAdjustment runs in both modes. The DataTableCollection indexer returns null
                // for an unknown table name, so an absent table arrives as null; MenuAdjustment
                // and MenuButtonsAdjustment then only delete their old entries.
                DcmAdjustment.Execute(mandant, ds.Tables["Dcm"], fileDcm);
                if (!onlyDcm)
                {
                    Log.Verbose("AppInstaller InstallToAppDb MenuAdjustment");
                    MenuAdjustment.Execute(mandant, ds.Tables["Menu"]);

                    Log.Verbose("AppInstaller InstallToAppDb ClassMenuAdjustment");
                    ClassMenuAdjustment.Execute(mandant, ds.Tables["ClassMenu"]);

                    Log.Verbose("AppInstaller InstallToAppDb MenuButtonsAdjustment");
                    MenuButtonsAdjustment.Execute(mandant, ds.Tables["MenuButtons"]);

                    Log.Verbose("AppInstaller InstallToAppDb CommonMethodAdjustment");
                    CommonMethodAdjustment.Execute(mandant, ds.Tables["CommonMethod"]);

                    Log.Verbose("AppInstaller InstallToAppDb ClassIndexAdjustment");
                    ClassIndexAdjustment.Execute(mandant, ds.Tables["ClassIndex"]);
                }

                // The flag is reset in onlyDcm mode too, so the skipped menu steps do not run on a
                // later call unless the file is flagged again.
                ds.Tables["System"].Rows[0]["geändert"] = false;
                ds.WriteXml(fileApp);
            }
        }
        #endregion
    }
}
