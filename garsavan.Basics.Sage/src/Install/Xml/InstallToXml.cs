/*
 * Builds or updates App<token>.xml in the given folder from the definitions in obj, without
 * touching the database. An existing file is loaded and a System table with one row is ensured.
 * The Menu, ClassMenu, MenuButtons, CommonMethod and Dcm Prepare methods then each reconcile their
 * table and may set geändert. The stored build name is compared with the one in Buildinfo.xml, a
 * difference also setting geändert, and the file is written back for InstallToAppDb to act on.
 */
using garsavan.Basics.Sage.Install.ClassMenu;
using garsavan.Basics.Sage.Install.CommonMethod;
using garsavan.Basics.Sage.Install.Dcm;
using garsavan.Basics.Sage.Install.Menu;
using garsavan.Basics.Sage.Install.MenuButtons;
using Sagede.OfficeLine.Engine;
using System.Data;
using System.Xml;

namespace garsavan.Basics.Sage.Install.Xml
{
    public static class InstallToXml
    {
        #region(xml)
        public static void Execute(Mandant mandant, AppInstallerBase obj, string path)
        {
            if (obj == null)
            {
                return;
            }

            DataSet ds = new("AppInstaller");
            string filename = path + "\\App" + mandant.ParentSession.ApplicationToken.Name + ".xml";
            // A missing or unreadable file leaves ds empty, so every table is created fresh below.
            try
            {
                ds.ReadXml(filename);
            }
            catch { }

            if (!ds.Tables.Contains("System"))
            {
                DataTable table = new("System");
                table.Columns.Add("geändert", typeof(bool));
                table.Columns.Add("Buildname", typeof(string));
                ds.Tables.Add(table);

                // Only the first column gets a value: geändert starts false and Buildname stays
                // DBNull, which compares as "" below.
                table.Rows.Add(new object[] { false });
            }
            else
            {
                DataTable table = ds.Tables["System"];
                if (!table.Columns.Contains("Buildname"))
                {
                    table.Columns.Add("Buildname", typeof(string));
                }
            }

            //- aktuellen Buildnamen ermitteln und mit dem in der Datei vergleichen, bei Abweichung als geändert markieren
            DataTable tableSystem = ds.Tables["System"];

            MenuTable.Prepare(mandant, obj, ds);
            ClassMenuTable.Prepare(mandant, obj, ds);
            MenuButtonsTable.Prepare(mandant, obj, ds);
            CommonMethodTable.Prepare(mandant, obj, ds);
            DcmTable.Prepare(mandant, obj, ds);

            // The last six characters of path are dropped, so "C:\\Bin\\Addins" becomes
            // "C:\\Bin\\Buildinfo.xml". Path must be at least six characters long, or Substring
            // throws.
            string xmlfile = path.Substring(0, path.Length - 6) + "Buildinfo.xml";
            XmlDocument xmldoc = new();
            xmldoc.Load(xmlfile);
            XmlNode? node = xmldoc.SelectSingleNode("/Main");
            string? xmlbuild = node?.Attributes?.GetNamedItem("Buildname").Value;
            // An empty stored name, as in a new System row, differs from any non-empty build name,
            // so a first run with a named build is always flagged.
            if (tableSystem.Rows[0]["Buildname"].ToString() != xmlbuild)
            {
                tableSystem.Rows[0]["Buildname"] = xmlbuild;
                tableSystem.Rows[0]["geändert"] = true;
            }

            ds.WriteXml(filename);
        }
        #endregion
    }
}
