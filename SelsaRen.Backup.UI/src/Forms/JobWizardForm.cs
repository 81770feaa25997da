using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// What the maintenance wizards share with their callers: the server explorer they take the
    /// selected server and databases from, and the stored job they edit (EditMode). Each wizard adds
    /// its options under the server and builds its commands; OK runs them now or stores them on the
    /// schedule through the task window.
    /// </summary>
    public class JobWizardForm : XtraForm
    {
        public JobWizardForm()
        {
        }

        public JobWizardForm(JobInfo jobInfo)
        {
            JobInfo = jobInfo;
        }

        public ServerExplorer ServerExplorer { get; set; }

        public bool EditMode { get; set; }

        public JobInfo JobInfo { get; }

        /// <summary>Whether the jobs after a failed one are skipped (the later ones need it).</summary>
        protected bool BreakOnFail { get; set; }

        /// <summary>The chosen server as the explorer loaded it, or null.</summary>
        protected SqlServerInfo SelectedServer => cmbSqlServer.SelectedItem is SqlInstanceAddress address
            ? ServerExplorer.LoadedServers.FirstOrDefault(s => s.Address.FullAddress == address.FullAddress) : null;

        /// <summary>Fills the wizard's options for the newly chosen server.</summary>
        protected virtual void ServerChanged(SqlServerInfo server)
        {
        }

        /// <summary>Shows the stored job's command in the options (EditMode).</summary>
        protected virtual void ShowCommand(CommandInfo command)
        {
        }

        /// <summary>The commands of the options as chosen; null (after its message) when one is missing.</summary>
        protected virtual List<CommandInfo> CreateCommands(SqlServerInfo server)
        {
            return null;
        }

        /// <summary>The names of the chosen server's databases.</summary>
        protected static string[] DatabaseNames(SqlServerInfo server)
        {
            return (server?.Databases ?? new List<DatabaseInfo>()).Select(d => d.Name).ToArray();
        }

        private void JobWizardForm_Load(object sender, EventArgs e)
        {
            cmbSqlServer.Properties.Items.AddRange(ServerExplorer.LoadedServers.Select(i => i.Address).ToList());
            if (JobInfo != null)
            {
                cmbSqlServer.SelectedItem = cmbSqlServer.Properties.Items.Cast<SqlInstanceAddress>().FirstOrDefault(a => a.FullAddress == JobInfo.InstanceAddress.FullAddress);
                ShowCommand(JobInfo.Command);
                schedule.ScheduleInfo = JobInfo.Schedule;
                notification.NotificationInfo = JobInfo.Notification;
                schedule.JobId = JobInfo.Id;
            }
            else if (ServerExplorer.SelectedSqlServer != null)
            {
                cmbSqlServer.SelectedItem = cmbSqlServer.Properties.Items.Cast<SqlInstanceAddress>().FirstOrDefault(a => a.FullAddress == ServerExplorer.SelectedSqlServer.Address.FullAddress);
            }
        }

        private void cmbSqlServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            schedule.InstanceName = (cmbSqlServer.SelectedItem as SqlInstanceAddress)?.ToString();
            ServerChanged(SelectedServer);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var server = SelectedServer;
            if (server == null)
            {
                MetroMessage.Info(this, Strings.ServerInstanceIsNotProvided);
                return;
            }
            var commands = CreateCommands(server);
            if (commands == null || !schedule.ValidateData() || !notification.ValidateData())
            {
                return;
            }
            // Editing reuses the stored job's Id and Enabled state, so the job is replaced.
            var jobs = commands.Select(command => new JobInfo(EditMode ? JobInfo.Id : 0, EditMode ? JobInfo.Enabled : true)
            {
                InstanceAddress = server.Address,
                Command = command,
                Schedule = schedule.ScheduleInfo,
                Notification = notification.NotificationInfo
            }).ToList();
            if (new TaskExcutionForm(jobs, BreakOnFail).ShowDialog() == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
            }
        }

        #region Designer

        protected LayoutControl layoutControl1;
        protected ComboBoxEdit cmbSqlServer;
        protected Schedule schedule;
        protected Notification notification;
        protected SimpleButton btnOk;
        protected SimpleButton btnCancel;

        /// <summary>The server on top, the wizard's options under it, then when it runs, whom it mails and the buttons.</summary>
        protected void InitializeComponent(string text, int optionsHeight, params (Control Control, string Text)[] options)
        {
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill, Name = "layoutControl1" };
            cmbSqlServer = new ComboBoxEdit { Name = "cmbSqlServer" };
            cmbSqlServer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbSqlServer.SelectedIndexChanged += cmbSqlServer_SelectedIndexChanged;
            schedule = new Schedule { Name = "schedule" };
            notification = new Notification { Name = "notification" };
            btnOk = new SimpleButton { Name = "btnOk", Text = "OK" };
            btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;

            layoutControl1.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(7, 7, 7, 7);
            LayoutItems.Add(layoutControl1, 0, 460, 110, new (Control, string)[] { (cmbSqlServer, "SQL Server:") });
            int top = LayoutItems.RowHeight;
            foreach (var option in options)
            {
                int height = option.Control is MemoEdit || option.Control is CheckedListBox ? optionsHeight : LayoutItems.RowHeight;
                LayoutItems.Add(layoutControl1, top, 460, 110, new[] { option }, height: height);
                top += height;
            }
            LayoutItems.Add(layoutControl1, top, 460, 110, new (Control, string)[] { (schedule, "Schedule:") }, height: 70);
            LayoutItems.Add(layoutControl1, top + 70, 460, 110, new (Control, string)[] { (notification, "Notification:") }, height: 100);
            LayoutItems.AddButtons(layoutControl1, top + 176, 460, btnOk, btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.Add(layoutControl1);
            LayoutItems.Dialog(this, text, new System.Drawing.Size(474, top + 216));
            Load += JobWizardForm_Load;
        }

        #endregion
    }
}
