/*
 * Builds and runs a restore job from one database's backup history. The constructor fetches and
 * reverses the history, reads the chosen row, and collects that backup plus the older rows back to
 * the nearest full backup. The OK handler checks the target name and turns the collected backups'
 * file names into a restore command. It runs the job in a task execution dialog, and closes with
 * OK only when that dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Restores a database to a chosen row of its backup history (the rows as the History page shows them, newest
    /// first): the backups from the last full one up to that row are restored through the agent.
    /// </summary>
    public class RestoreDatabaseForm : XtraForm
    {
        private readonly TextEdit txtDatabase = new TextEdit { Location = new Point(150, 40), Width = 250 };
        private readonly CheckEdit chOverwrite = new CheckEdit { Text = "Overwrite the existing database", Location = new Point(12, 72), Width = 380, Checked = true };
        private readonly CheckEdit chKillConnections = new CheckEdit { Text = "Close existing connections", Location = new Point(12, 98), Width = 380, Checked = true };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "Restore", Location = new Point(230, 134) };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(315, 134), DialogResult = DialogResult.Cancel };
        /// <summary>
        /// The backup chain in reversed-history order, from the chosen row down to the full backup;
        /// it is built once in the constructor and read by the OK handler.
        /// </summary>
        private readonly List<BackupInfo> m_backups;

        public RestoreDatabaseForm(DatabaseInfo database, int historyRow)
        {
            Database = database;
            HistoryRow = historyRow;
            Text = "Restore database";
            ClientSize = new Size(412, 172);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            var history = XController.Instance.GetBackupHistory(database.Address, database.Name);
            history.Reverse();
            // historyRow indexes the reversed history, so it must be a valid row of it.
            BackupInfo point = history[historyRow];
            // The chain: the last full backup up to the point, and what came after it up to the point.
            m_backups = history.Skip(historyRow).TakeWhile(b => b.BackupType != BackupType.Full).ToList();
            // TakeWhile stops before the first full backup, and this adds that full backup, or
            // nothing if none follows. For example, with rows 0 Log, 1 Diff, 2 Log, 3 Full and
            // historyRow 1, TakeWhile yields rows 1 and 2, and Skip(1 + 2) adds row 3. If the
            // chosen row is itself full, TakeWhile yields nothing and Skip(historyRow) adds that
            // row alone.
            m_backups.AddRange(history.Skip(historyRow + m_backups.Count).Take(1));
            // The target defaults to the source database's name and can be edited through
            // TargetDatabase.
            txtDatabase.Text = database.Name;
            Controls.Add(new LabelControl { Text = $"Restore to the backup of {point.EndDate} ({point.BackupType})", Location = new Point(12, 14), AutoSize = true });
            Controls.Add(new LabelControl { Text = "Database:", Location = new Point(12, 43), AutoSize = true });
            Controls.AddRange(new Control[] { txtDatabase, chOverwrite, chKillConnections, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += btnOk_Click;
        }

        public DatabaseInfo Database { get; }

        public int HistoryRow { get; }

        /// <summary>The database restored into (the history's own by default).</summary>
        public string TargetDatabase
        {
            get => txtDatabase.Text;
            set => txtDatabase.Text = value;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only target is rejected before any job is built.
            if (string.IsNullOrWhiteSpace(TargetDatabase))
            {
                MetroMessage.Info(this, Properties.Strings.DatabaseIsNotProvided);
                return;
            }
            var job = new JobInfo
            {
                InstanceAddress = Database.Address,
                Command = new RestoreCommand
                {
                    InstanceAddress = Database.Address,
                    Database = TargetDatabase,
                    RestoreFrom = RestoreFrom.SpecificBackupFiles,
                    BackupFiles = m_backups.SelectMany(b => b.Location.Select(l => l.Name)).Distinct().ToArray(),
                    RestoreType = PatternRestoreType.LatestFullDiffTLog,
                    OverwriteExistingDatabase = chOverwrite.Checked,
                    KillExistingConnections = chKillConnections.Checked,
                    Recovery = RecoveryOptions.Recovery
                }
            };
            // If the dialog returns anything but OK, DialogResult stays unset and this form stays
            // open.
            if (new TaskExcutionForm(new List<JobInfo> { job }, false).ShowDialog() == DialogResult.OK)
                DialogResult = DialogResult.OK;
        }
    }
}
