/*
 * A wizard that checks the database, backup file and table, then returns two commands in order.
 * The first restores the backup into a temporary database whose name is built from the chosen
 * database and the current time. The second copies the table from that temporary database into the
 * chosen database on the same server. ServerChanged refills the database list whenever the server
 * changes.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Restores one table of a database from a backup: the backup is restored as a temporary database
    /// (RestoreObjectTempCommand), then the table is copied from it into the database (RestoreObjectCommand),
    /// under its own name or a new one.
    /// </summary>
    public class RestoreObjectWizardForm : JobWizardForm
    {
        private ComboBoxEdit cmbDatabase;
        private TextEdit txtBackupFile;
        private TextEdit txtTable;
        private TextEdit txtTableDest;

        public RestoreObjectWizardForm()
        {
            InitializeComponent();
        }

        public RestoreObjectWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
            InitializeComponent();
        }

        protected override void ServerChanged(SqlServerInfo server)
        {
            // Cleared first so that names from the previous server do not remain.
            cmbDatabase.Properties.Items.Clear();
            cmbDatabase.Properties.Items.AddRange(DatabaseNames(server));
        }

        protected override List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            // Checks run in order; the first failure shows its message and returns null, so no
            // commands are built.
            if (cmbDatabase.SelectedItem == null)
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return null;
            }
            if (string.IsNullOrWhiteSpace(txtBackupFile.Text))
            {
                MetroMessage.Info(this, Strings.ABackupFileMustBeProvided);
                return null;
            }
            if (string.IsNullOrWhiteSpace(txtTable.Text))
            {
                MetroMessage.Info(this, Strings.ObjectsNotCorrectlySet);
                return null;
            }
            string database = (string)cmbDatabase.SelectedItem;
            // The suffix is the local time to the second, for example "Sales_RestoreObject_"
            // followed by fourteen digits, so two runs within the same second get the same name.
            string tempDatabase = $"{database}_RestoreObject_{DateTime.Now:yyyyMMddHHmmss}";
            return new List<CommandInfo>
            {
                new RestoreObjectTempCommand
                {
                    InstanceAddress = server.Address,
                    Database = tempDatabase,
                    BackupLoacation = txtBackupFile.Text.Trim(),
                    FileLocation = SqlUtils.GetDefaultDataPath(XController.Instance.GetAgentConnectionInfo(server.Address))
                },
                new RestoreObjectCommand
                {
                    InstanceAddress = server.Address,
                    InstanceAddressDest = server.Address,
                    IsSameServer = true,
                    Database = database,
                    DatabaseFrom = tempDatabase,
                    TableName = txtTable.Text.Trim(),
                    IsSameTable = !string.IsNullOrWhiteSpace(txtTableDest.Text),
                    TableNameDest = txtTableDest.Text.Trim()
                }
            };
        }

        private void InitializeComponent()
        {
            cmbDatabase = new ComboBoxEdit { Name = "cmbDatabase" };
            cmbDatabase.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            txtBackupFile = new TextEdit { Name = "txtBackupFile" };
            txtTable = new TextEdit { Name = "txtTable" };
            txtTableDest = new TextEdit { Name = "txtTableDest" };
            BreakOnFail = true;
            InitializeComponent("Restore object", 0, (cmbDatabase, "Database:"), (txtBackupFile, "Backup file:"), (txtTable, "Table (schema.name):"), (txtTableDest, "Restore as (optional):"));
        }
    }
}
