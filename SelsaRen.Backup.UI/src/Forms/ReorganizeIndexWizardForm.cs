/*
 * Builds one index-reorganize command from the inherited index wizard. ShowCommand loads an
 * existing command's database, tables and two options into the controls. CreateCommands turns the
 * checked tables and those options into a single command for the given server. Both use
 * ShowObjects, CheckedTables and cmbDatabase from IndexWizardForm.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Reorganizes the indexes of the chosen tables (ReorganizeIndexCommand).</summary>
    public class ReorganizeIndexWizardForm : IndexWizardForm
    {
        private CheckEdit chkCompactLargeObjects;
        private CheckEdit chkUpdateStatistics;

        public ReorganizeIndexWizardForm()
        {
            InitializeComponent();
        }

        public ReorganizeIndexWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
            InitializeComponent();
        }

        protected override void ShowCommand(CommandInfo command)
        {
            // The direct cast assumes only reorganize commands reach this form; any other command
            // type throws InvalidCastException.
            var reorganize = (ReorganizeIndexCommand)command;
            ShowObjects(reorganize.Database, reorganize.Tables);
            chkCompactLargeObjects.Checked = reorganize.CompactLargeObjects;
            chkUpdateStatistics.Checked = reorganize.UpdateStatistics;
        }

        protected override List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            var tables = CheckedTables();
            // A null table selection is passed on as null rather than as an empty list, so no
            // command is built.
            if (tables == null)
                return null;
            return new List<CommandInfo>
            {
                new ReorganizeIndexCommand
                {
                    InstanceAddress = server.Address,
                    Database = (string)cmbDatabase.SelectedItem,
                    Tables = tables,
                    CompactLargeObjects = chkCompactLargeObjects.Checked,
                    UpdateStatistics = chkUpdateStatistics.Checked
                }
            };
        }

        private void InitializeComponent()
        {
            chkCompactLargeObjects = new CheckEdit { Name = "chkCompactLargeObjects", Text = "Compact large objects" };
            chkUpdateStatistics = new CheckEdit { Name = "chkUpdateStatistics", Text = "Update statistics" };
            InitializeComponent("Reorganize index", (chkCompactLargeObjects, " "), (chkUpdateStatistics, " "));
        }
    }
}
