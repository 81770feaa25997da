/*
 * Adds rebuild options to the index wizard. Four editors are built and handed to the base layout.
 * ShowCommand fills them from a stored RebuildIndexCommand, and CreateCommands reads them back
 * into one command for the chosen server, database and checked tables.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Rebuilds the indexes of the chosen tables (RebuildIndexCommand).</summary>
    public class RebuildIndexWizardForm : IndexWizardForm
    {
        private CheckEdit chkChangeFreeSpacePerPage;
        private SpinEdit spnFreeSpacePerPage;
        private CheckEdit chkSortResultsInTempDB;
        private CheckEdit chkKeepIndexOnline;

        public RebuildIndexWizardForm()
        {
            InitializeComponent();
        }

        public RebuildIndexWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
            InitializeComponent();
        }

        protected override void ShowCommand(CommandInfo command)
        {
            var rebuild = (RebuildIndexCommand)command;
            ShowObjects(rebuild.Database, rebuild.Tables);
            chkChangeFreeSpacePerPage.Checked = rebuild.ChangeFreeSpacePerPageTo.HasValue;
            // The checkbox records whether a fill value exists. When there is none, the spin shows
            // 0, which CreateCommands ignores while the box stays unchecked.
            spnFreeSpacePerPage.Value = rebuild.ChangeFreeSpacePerPageTo ?? 0;
            chkSortResultsInTempDB.Checked = rebuild.SortResultsInTempDB;
            chkKeepIndexOnline.Checked = rebuild.KeepIndexOnlineWhileReindexing;
        }

        protected override List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            var tables = CheckedTables();
            // When CheckedTables gives no table list, no command is built, and the method returns
            // null instead of a list.
            if (tables == null)
                return null;
            return new List<CommandInfo>
            {
                new RebuildIndexCommand
                {
                    InstanceAddress = server.Address,
                    Database = (string)cmbDatabase.SelectedItem,
                    Tables = tables,
                    ChangeFreeSpacePerPageTo = chkChangeFreeSpacePerPage.Checked ? (int?)spnFreeSpacePerPage.Value : null,
                    SortResultsInTempDB = chkSortResultsInTempDB.Checked,
                    KeepIndexOnlineWhileReindexing = chkKeepIndexOnline.Checked
                }
            };
        }

        /// <summary>
        /// The spin is capped at 100 percent. The base InitializeComponent receives each editor
        /// paired with a single-space caption.
        /// </summary>
        private void InitializeComponent()
        {
            chkChangeFreeSpacePerPage = new CheckEdit { Name = "chkChangeFreeSpacePerPage", Text = "Change free space per page to (%)" };
            spnFreeSpacePerPage = new SpinEdit { Name = "spnFreeSpacePerPage", Maximum = 100 };
            chkSortResultsInTempDB = new CheckEdit { Name = "chkSortResultsInTempDB", Text = "Sort results in tempdb" };
            chkKeepIndexOnline = new CheckEdit { Name = "chkKeepIndexOnline", Text = "Keep index online while reindexing" };
            InitializeComponent("Rebuild index", (chkChangeFreeSpacePerPage, " "), (spnFreeSpacePerPage, " "), (chkSortResultsInTempDB, " "), (chkKeepIndexOnline, " "));
        }
    }
}
