/*
 * Deploys a template as scheduled jobs. On Load, the template combo is filled from the repository
 * policies in the same order as m_policies, so a combo index is also a list index. The Template is
 * preselected, this form's own explorer is refreshed, and the database selected in the main
 * window's explorer is checked. Deploy validates the template, its schedule and the checked
 * databases, then schedules one job per database. Each job gets a copy of the template's command
 * with that database set, and the policy's Schedule and Notification.
 */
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
    /// Deploys a backup template to the databases checked in a server explorer of its own: one scheduled
    /// backup job per database, with the template's options, schedule and notification.
    /// </summary>
    public class BackupTemplatesDeployForm : XtraForm
    {
        /// <summary>
        /// Indexed by cmbTemplate.SelectedIndex, so its order has to match the combo items.
        /// </summary>
        private List<BackupPolicy> m_policies = new List<BackupPolicy>();

        public BackupTemplatesDeployForm()
        {
            InitializeComponent();
        }

        /// <summary>The main window's explorer: the database selected there is checked at the start.</summary>
        public ServerExplorer ServerExplorer { get; set; }

        /// <summary>The template chosen at the start (else the first).</summary>
        public BackupPolicy Template { get; set; }

        private async void BackupTemplatesDeployForm_Load(object sender, EventArgs e)
        {
            m_policies = XController.Instance.GetPolicies();
            cmbTemplate.Properties.Items.AddRange(m_policies.Select(p => (object)p.Name).ToArray());
            // FindIndex gives -1 when Template is null or not in the list, and Max turns that into
            // 0, the first template.
            cmbTemplate.SelectedIndex = Math.Max(0, m_policies.FindIndex(p => p.Id == Template?.Id));

            // This is awaited so LoadedServers is populated before the matching database is looked
            // up.
            await serverExplorer.RefreshServers();
            var selected = ServerExplorer?.SelectedDatabase;
            if (selected != null)
            {
                // A database is checked only when both its name and its server's full address
                // match, each compared case-sensitively. A same-named database on another server
                // stays unchecked.
                serverExplorer.CheckDatabases(serverExplorer.LoadedServers.SelectMany(s => s.Databases)
                    .Where(d => d.Name == selected.Name && d.Address.FullAddress == selected.Address.FullAddress).ToList());
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The index is negative when nothing is selected, for example when there are no
            // templates.
            if (cmbTemplate.SelectedIndex < 0)
            {
                MetroMessage.Info(this, Strings.TemplateIsNotProvided);
                return;
            }
            var policy = m_policies[cmbTemplate.SelectedIndex];
            if (policy.Schedule == null)
            {
                MetroMessage.Info(this, Strings.BackupScheduleMustBeProvided);
                return;
            }
            var databases = serverExplorer.GetCheckedDatabases();
            if (databases.Count == 0)
            {
                MetroMessage.Info(this, Strings.DatabaseIsNotProvided);
                return;
            }

            try
            {
                // If ScheduleJob throws partway, the jobs already scheduled remain and the dialog
                // stays open with the error shown.
                foreach (var database in databases)
                {
                    // Each job gets its own copy, so setting Database does not change the
                    // template's command or the other jobs.
                    var command = BackupCommand.Copy(policy.Command);
                    command.Database = database;
                    XController.Instance.ScheduleJob(new JobInfo
                    {
                        InstanceAddress = database.Address,
                        Command = command,
                        Schedule = policy.Schedule,
                        Notification = policy.Notification
                    });
                }
                // OK tells the caller that at least one job was scheduled.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }

        #region Designer

        private LayoutControl layoutControl1;
        private ComboBoxEdit cmbTemplate;
        private ServerExplorer serverExplorer;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        private void InitializeComponent()
        {
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill, Name = "layoutControl1" };
            cmbTemplate = new ComboBoxEdit { Name = "cmbTemplate" };
            cmbTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            serverExplorer = new ServerExplorer { Name = "serverExplorer", ShowCheckboxes = true };
            btnOk = new SimpleButton { Name = "btnOk", Text = "Deploy" };
            btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;

            layoutControl1.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(7, 7, 7, 7);
            LayoutItems.Add(layoutControl1, 0, 400, 80, new (Control, string)[] { (cmbTemplate, "Template:") });
            LayoutItems.Add(layoutControl1, LayoutItems.RowHeight, 400, 80, new (Control, string)[] { (serverExplorer, "Databases:") }, height: 300);
            LayoutItems.AddButtons(layoutControl1, 332, 400, btnOk, btnCancel);

            CancelButton = btnCancel;
            Controls.Add(layoutControl1);
            LayoutItems.Dialog(this, "Deploy backup template", new System.Drawing.Size(414, 372));
            Load += BackupTemplatesDeployForm_Load;
        }

        #endregion
    }
}
