/*
 * Adds a database list and a checked table list to the shared wizard layout. Changing the server
 * refills the databases, and choosing a database reads its tables through the server's agent
 * connection. The protected members serve derived wizards: InitializeComponent builds the layout,
 * ShowObjects shows a stored job, and CheckedTables reads the choice, returning null after a
 * message when something is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// What the reorganize and rebuild index wizards share: a database of the chosen server and the tables
    /// whose indexes are worked on.
    /// </summary>
    public class IndexWizardForm : JobWizardForm
    {
        protected ComboBoxEdit cmbDatabase;
        protected CheckedListBox lstTables;

        /// <summary>
        /// Neither constructor builds controls; they exist only after InitializeComponent(text,
        /// options) runs.
        /// </summary>
        public IndexWizardForm()
        {
        }

        public IndexWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
        }

        protected override void ServerChanged(SqlServerInfo server)
        {
            cmbDatabase.Properties.Items.Clear();
            cmbDatabase.Properties.Items.AddRange(DatabaseNames(server));
        }

        /// <summary>Shows the stored job's database with its tables checked.</summary>
        protected void ShowObjects(string database, List<string> tables)
        {
            // Selecting the database fires the index-changed handler, which loads its tables
            // synchronously, so their names can be checked right after.
            cmbDatabase.SelectedItem = database;
            foreach (string table in tables)
                lstTables.SetItemChecked(lstTables.Items.IndexOf(table), true);
        }

        /// <summary>The checked tables; null (after its message) when no database or table is chosen.</summary>
        protected List<string> CheckedTables()
        {
            if (cmbDatabase.SelectedItem == null)
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return null;
            }
            if (lstTables.CheckedItems.Count == 0)
            {
                MetroMessage.Info(this, Strings.ObjectsNotCorrectlySet);
                return null;
            }
            return lstTables.CheckedItems.Cast<string>().ToList();
        }

        private void cmbDatabase_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list is cleared first, so having no server, no database or a failed read leaves
            // it empty.
            lstTables.Items.Clear();
            var server = SelectedServer;
            if (server == null || cmbDatabase.SelectedItem == null)
                return;
            try
            {
                lstTables.Items.AddRange(SqlUtils.ReturnTables(XController.Instance.GetAgentConnectionInfo(server.Address), (string)cmbDatabase.SelectedItem).ToArray());
            }
            catch (System.Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>The database and tables on top of the wizard's own options.</summary>
        protected void InitializeComponent(string text, params (Control Control, string Text)[] options)
        {
            cmbDatabase = new ComboBoxEdit { Name = "cmbDatabase" };
            cmbDatabase.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDatabase.SelectedIndexChanged += cmbDatabase_SelectedIndexChanged;
            lstTables = new CheckedListBox { Name = "lstTables", CheckOnClick = true };
            InitializeComponent(text, 120, new (Control, string)[] { (cmbDatabase, "Database:"), (lstTables, "Tables:") }.Concat(options).ToArray());
        }
    }
}
