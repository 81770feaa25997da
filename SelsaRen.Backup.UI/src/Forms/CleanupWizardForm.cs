/*
 * Shows and builds the settings of a backup history cleanup job on a wizard form, using a day
 * count spinner and two check boxes. ShowCommand copies an existing command's values into the
 * controls. CreateCommands turns the current control values back into a new command for a given
 * server.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Removes the server's backup history older than the chosen age from msdb (BackupHistoryCleanupCommand).</summary>
    public class CleanupWizardForm : JobWizardForm
    {
        private SpinEdit spnOlderThanDays;
        private CheckEdit chkCreateIndexesBeforeCleanup;
        private CheckEdit chkCleanupCorrespondingBackupFiles;

        public CleanupWizardForm()
        {
            InitializeComponent();
        }

        public CleanupWizardForm(JobInfo jobInfo) : base(jobInfo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws InvalidCastException for any other command type, so this form handles
        /// only cleanup commands.
        /// </summary>
        protected override void ShowCommand(CommandInfo command)
        {
            var cleanup = (BackupHistoryCleanupCommand)command;
            spnOlderThanDays.Value = cleanup.CleanupBackupHistoryOlderThanDays;
            chkCreateIndexesBeforeCleanup.Checked = cleanup.CreateIndexesBeforeCleanup;
            chkCleanupCorrespondingBackupFiles.Checked = cleanup.CleanupCorrespondingBackupFiles;
        }

        /// <summary>
        /// Each call yields exactly one command for the given server, and the int cast truncates
        /// the spinner's decimal value.
        /// </summary>
        protected override List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            return new List<CommandInfo>
            {
                new BackupHistoryCleanupCommand
                {
                    InstanceAddress = server.Address,
                    CleanupBackupHistoryOlderThanDays = (int)spnOlderThanDays.Value,
                    CreateIndexesBeforeCleanup = chkCreateIndexesBeforeCleanup.Checked,
                    CleanupCorrespondingBackupFiles = chkCleanupCorrespondingBackupFiles.Checked
                }
            };
        }

        private void InitializeComponent()
        {
            spnOlderThanDays = new SpinEdit { Name = "spnOlderThanDays", Maximum = 36500, Value = 30 };
            chkCreateIndexesBeforeCleanup = new CheckEdit { Name = "chkCreateIndexesBeforeCleanup", Text = "Create indexes before cleanup" };
            chkCleanupCorrespondingBackupFiles = new CheckEdit { Name = "chkCleanupCorrespondingBackupFiles", Text = "Delete the corresponding backup files" };
            InitializeComponent("Backup history cleanup", 0, (spnOlderThanDays, "Older than (days):"), (chkCreateIndexesBeforeCleanup, " "), (chkCleanupCorrespondingBackupFiles, " "));
        }
    }
}
