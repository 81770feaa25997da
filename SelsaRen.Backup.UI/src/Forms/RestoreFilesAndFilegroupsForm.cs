/*
 * Lists the files and filegroups held in a database's backups and restores the checked ones with a
 * generated T-SQL script. The constructor joins each file record to its backup set by BackupsetId,
 * wraps it as a grid row, and keeps a map from row to set. The OK handler groups the checked rows
 * by set and orders the groups by the set's start date. It turns each group into one restore
 * script and runs the joined script as a single job in a task execution dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Scripter;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Restores files and filegroups of a database: the files that its backups hold (the agent's
    /// GetBackupHistoryFileGroup, newest first) are listed; the checked ones are restored through the agent into the
    /// database, each from its backup, oldest backup first, the last one with recovery.
    /// </summary>
    public class RestoreFilesAndFilegroupsForm : XtraForm
    {
        private readonly GridControl gridFiles = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gridViewFiles = new GridView();
        private readonly SimpleButton btnOk = new SimpleButton { Text = "Restore", Dock = DockStyle.Right };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Maps each grid row to the backup set it came from. Its keys feed the grid, and the OK
        /// handler uses it to group checked rows by set.
        /// </summary>
        private readonly Dictionary<FilesAndFilegroupInfoWrapper, BackupInfo> m_backups = new Dictionary<FilesAndFilegroupInfoWrapper, BackupInfo>();
        private readonly GridViewHelper m_gridViewHelper;

        public RestoreFilesAndFilegroupsForm(DatabaseInfo database)
        {
            Database = database;
            Text = "Restore files and filegroups of " + database.Name;
            ClientSize = new Size(720, 380);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            // ToDictionary throws ArgumentException if the history repeats a BackupsetId.
            var sets = XController.Instance.GetBackupHistory(database.Address, database.Name).ToDictionary(b => b.BackupsetId);
            // File records are added newest start date first.
            foreach (BackupInfo file in XController.Instance.GetBackupHistoryFileGroup(database.Address, database.Name).OrderByDescending(b => b.StartDate))
            {
                // A file record whose set is missing from the history throws KeyNotFoundException
                // here.
                BackupInfo set = sets[file.BackupsetId];
                m_backups.Add(new FilesAndFilegroupInfoWrapper
                {
                    BackupType = file.BackupType,
                    FileGroupName = file.FileGroupName,
                    LogicalName = file.LogicalName,
                    PhysicalName = file.PhysicalName,
                    Type = file.FileType == FileType.SqlServerLogFile ? "L" : "D",
                    DatabaseName = file.DatabaseName,
                    StartDate = file.StartDate,
                    EndDate = file.EndDate,
                    Duration = (file.EndDate - file.StartDate).ToString(),
                    Size = set.Size.ToString(),
                    Compressed = set.Compressed,
                    Location = string.Join(", ", set.Location.Select(l => l.Name)),
                    IsPresent = set.IsPresent
                }, set);
            }
            gridFiles.MainView = gridViewFiles;
            foreach (string column in new[] { "BackupType", "FileGroupName", "LogicalName", "PhysicalName", "Type", "StartDate", "Size", "Location", "IsPresent" })
                gridViewFiles.Columns.AddVisible(column, column);
            gridViewFiles.OptionsBehavior.Editable = false;
            gridFiles.DataSource = m_backups.Keys.ToList();
            m_gridViewHelper = new GridViewHelper(gridViewFiles);
            // The restore reads rows through this helper's checked-row list, so the selection must
            // come from the multi-selection it sets up.
            m_gridViewHelper.SetupMultiSelection();
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Controls.Add(gridFiles);
            Controls.Add(new LabelControl { Text = Properties.Strings.SelectFilesOrFilegroups, Dock = DockStyle.Top });
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += btnOk_Click;
        }

        public DatabaseInfo Database { get; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var files = m_gridViewHelper.GetCheckedRowsObjects<FilesAndFilegroupInfoWrapper>();
            // Returning here also keeps scripts non-empty, so scripts.Last() below cannot throw.
            if (files.Count == 0)
            {
                MetroMessage.Info(this, Properties.Strings.SelectFilesOrFilegroups);
                return;
            }
            // Checked rows from the same set share one script, and the scripts run oldest set
            // first. For example, rows A and B from a set started at 10:00 and row C from a set
            // started at 09:00 give two scripts: C's set first, then A and B. BackupSetFileNumber
            // takes the set's Position within its devices.
            var scripts = files.GroupBy(f => m_backups[f]).OrderBy(g => g.Key.StartDate).Select(g => new RestoreScript
            {
                Action = RestoreAction.Database,
                Database = Database.Name,
                DatabaseFiles = g.Select(f => f.LogicalName).Distinct().ToArray(),
                Devices = g.Key.Location.ToArray(),
                BackupSetFileNumber = g.Key.Position,
                Recovery = RecoveryOptions.NoRecovery
            }).ToList();
            // Every script but the last leaves the database restoring; only the final one recovers
            // it.
            scripts.Last().Recovery = RecoveryOptions.Recovery;
            var job = new JobInfo
            {
                InstanceAddress = Database.Address,
                Command = new ExecuteTSQLCommand
                {
                    InstanceAddress = Database.Address,
                    TSQLScript = string.Join(Environment.NewLine, scripts.Select(s => s.GetScript()))
                }
            };
            if (new TaskExcutionForm(new List<JobInfo> { job }, false).ShowDialog() == DialogResult.OK)
                DialogResult = DialogResult.OK;
        }
    }
}
