/*
 * Edits the backup templates. The grid on the left lists the repository policies, and ShowTemplate
 * loads the focused one into the editor on the right. ShowTemplate also sets m_policy, which
 * decides whether Save updates that policy or creates a new one. New clears the focus and the
 * editor. Save validates the fields, writes them into m_policy or a fresh policy, stores it and
 * reloads the list focused on its Id. Delete removes m_policy and reloads. Deploy opens
 * BackupTemplatesDeployForm for m_policy and records a successful deploy in NeedJobRefresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Manages the backup templates (the central repository's policies): the list on the left, the focused
    /// template's backup options, schedule and notification on the right; a template is deployed to databases
    /// as jobs.
    /// </summary>
    public class BackupTemplatesForm : XtraForm
    {
        /// <summary>The backup types and compressions the combo boxes offer, in their order.</summary>
        private static readonly BackupType[] BackupTypes = { BackupType.Full, BackupType.Differential, BackupType.TransactionLog };
        /// <summary>
        /// These arrays map combo indexes to enum values both ways, so their order must match the
        /// combo items added in InitializeComponent.
        /// </summary>
        private static readonly BackupCompression[] Compressions = { BackupCompression.Default, BackupCompression.On, BackupCompression.Off };

        /// <summary>The template shown in the editor; null for a new one.</summary>
        private BackupPolicy m_policy;

        public BackupTemplatesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passed to the deploy form so the database selected in the main window is checked there.
        /// </summary>
        public ServerExplorer serverExplorer { get; set; }

        /// <summary>Set once a template was deployed, so that the caller reloads the jobs.</summary>
        public bool NeedJobRefresh { get; private set; }

        private void BackupTemplatesForm_Load(object sender, EventArgs e)
        {
            LoadTemplates(null);
        }

        /// <summary>Reloads the templates from the repository, focuses the one with the given id and shows the focused one.</summary>
        private void LoadTemplates(int? focusedId)
        {
            // Each reload rebinds a fresh list from the repository, so grid rows are new objects
            // after every reload.
            var policies = XController.Instance.GetPolicies();
            gridTemplates.DataSource = policies;
            gridTemplates.RefreshDataSource();
            // When no policy has the given id, the grid keeps the focus it got on rebinding, and
            // that row is shown.
            int index = policies.FindIndex(p => p.Id == focusedId);
            if (index >= 0)
                gridViewTemplates.FocusedRowHandle = index;
            // With an empty grid there is no focused row, so the editor is cleared as for a new
            // template.
            ShowTemplate(gridViewTemplates.GetFocusedRow() as BackupPolicy);
        }

        private void ShowTemplate(BackupPolicy policy)
        {
            m_policy = policy;
            txtName.Text = policy?.Name ?? "";
            txtDescription.Text = policy?.Description ?? "";
            // A type or compression missing from the arrays gives -1, which Max turns into 0. A
            // template with such a type shows Full, and saving it would store Full.
            cmbBackupType.SelectedIndex = Math.Max(0, Array.IndexOf(BackupTypes, policy?.Command?.BackupType ?? BackupType.Full));
            cmbCompression.SelectedIndex = Math.Max(0, Array.IndexOf(Compressions, policy?.Command?.Compression ?? BackupCompression.Default));
            // Destinations are joined with ';', the separator Save splits on, so an unchanged
            // field round-trips.
            txtDestination.Text = string.Join(";", policy?.Command?.Destinations ?? new string[0]);
            chkVerify.Checked = policy?.Command?.VerifyBackup == true;
            schedule.ScheduleInfo = policy?.Schedule;
            notification.NotificationInfo = policy?.Notification;
        }

        private void gridViewTemplates_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // The comparison is by reference. Focusing the object already shown does not reset the
            // editor.
            if (gridViewTemplates.GetFocusedRow() is BackupPolicy policy && policy != m_policy)
                ShowTemplate(policy);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            gridViewTemplates.FocusedRowHandle = -1;
            // With m_policy null, the next Save creates a new policy instead of updating one.
            ShowTemplate(null);
        }

        /// <summary>Stores the editor's template (a new one, or the one shown) in the repository.</summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Empty and blank parts are dropped: "D:\a ; ;E:\b" splits into "D:\a ", " ", "E:\b",
            // trims to "D:\a", "", "E:\b", and keeps "D:\a" and "E:\b".
            var destinations = txtDestination.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).Where(d => d.Length > 0).ToArray();
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                MetroMessage.Info(this, Strings.TemplateNameIsNotProvided);
                return;
            }
            if (destinations.Length == 0)
            {
                MetroMessage.Info(this, Strings.AtLeastOneDestinationMustBeProvided);
                return;
            }
            // When either control rejects its data, Save stops here without a message of its own.
            if (!schedule.ValidateData() || !notification.ValidateData())
                return;
            if (schedule.ScheduleInfo == null)
            {
                MetroMessage.Info(this, Strings.BackupScheduleMustBeProvided);
                return;
            }

            // An existing template is changed in place, so the bound grid object already holds the
            // edits even if storing it fails below.
            var policy = m_policy ?? new BackupPolicy { Command = new BackupCommand() };
            policy.Name = txtName.Text.Trim();
            policy.Description = txtDescription.Text;
            // The indexes are never negative here, because ShowTemplate always selects index 0 or
            // above.
            policy.Command.BackupType = BackupTypes[cmbBackupType.SelectedIndex];
            policy.Command.Compression = Compressions[cmbCompression.SelectedIndex];
            policy.Command.Destinations = destinations;
            policy.Command.VerifyBackup = chkVerify.Checked;
            policy.Schedule = schedule.ScheduleInfo;
            policy.Notification = notification.NotificationInfo;
            try
            {
                XController.Instance.AddOrUpdatePolicy(policy);
                // The list is reloaded from the repository and the saved policy is focused by its
                // Id.
                LoadTemplates(policy.Id);
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(this, ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (m_policy == null)
            {
                MetroMessage.Info(this, Strings.TemplateIsNotProvided);
                return;
            }
            // Any answer other than Yes keeps the template.
            if (MetroMessage.Question(this, Strings.DeleteTemplateQuestion) != DialogResult.Yes)
                return;

            XController.Instance.RemovePolicy(m_policy.Id);
            // After deletion the grid is rebound, and whichever row it focuses is shown.
            LoadTemplates(null);
        }

        private void btnDeploy_Click(object sender, EventArgs e)
        {
            if (m_policy == null)
            {
                MetroMessage.Info(this, Strings.TemplateIsNotProvided);
                return;
            }
            // The deploy dialog starts with this template selected.
            var deployForm = new BackupTemplatesDeployForm { ServerExplorer = serverExplorer, Template = m_policy };
            if (deployForm.ShowDialog(this) == DialogResult.OK)
            {
                // Once set, NeedJobRefresh stays true even if later deploys are cancelled.
                NeedJobRefresh = true;
            }
        }

        #region Designer

        private LayoutControl layoutControl1;
        private GridControl gridTemplates;
        private GridView gridViewTemplates;
        private TextEdit txtName;
        private TextEdit txtDescription;
        private ComboBoxEdit cmbBackupType;
        private TextEdit txtDestination;
        private ComboBoxEdit cmbCompression;
        private CheckEdit chkVerify;
        private Schedule schedule;
        private Notification notification;
        private SimpleButton btnNew;
        private SimpleButton btnSave;
        private SimpleButton btnDelete;
        private SimpleButton btnDeploy;
        private SimpleButton btnClose;

        /// <summary>
        /// The combo items are added in the same order as BackupTypes and Compressions, because the
        /// selected index indexes those arrays both when showing and when saving.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill, Name = "layoutControl1" };
            gridTemplates = new GridControl { Name = "gridTemplates" };
            gridViewTemplates = new GridView { Name = "gridViewTemplates", GridControl = gridTemplates };
            gridTemplates.MainView = gridViewTemplates;
            gridViewTemplates.Columns.AddVisible("Name", "Template");
            gridViewTemplates.Columns.AddVisible("Description", "Description");
            gridViewTemplates.OptionsBehavior.Editable = false;
            gridViewTemplates.FocusedRowChanged += gridViewTemplates_FocusedRowChanged;
            txtName = new TextEdit { Name = "txtName" };
            txtDescription = new TextEdit { Name = "txtDescription" };
            cmbBackupType = new ComboBoxEdit { Name = "cmbBackupType" };
            cmbBackupType.Properties.Items.AddRange(new object[] { "Full", "Differential", "Transaction log" });
            cmbBackupType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            txtDestination = new TextEdit { Name = "txtDestination" };
            cmbCompression = new ComboBoxEdit { Name = "cmbCompression" };
            cmbCompression.Properties.Items.AddRange(new object[] { "Server default", "Compress", "Do not compress" });
            cmbCompression.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            chkVerify = new CheckEdit { Name = "chkVerify", Text = "Verify the backup" };
            schedule = new Schedule { Name = "schedule" };
            notification = new Notification { Name = "notification" };
            btnNew = new SimpleButton { Name = "btnNew", Text = "New" };
            btnSave = new SimpleButton { Name = "btnSave", Text = "Save" };
            btnDelete = new SimpleButton { Name = "btnDelete", Text = "Delete" };
            btnDeploy = new SimpleButton { Name = "btnDeploy", Text = "Deploy..." };
            btnClose = new SimpleButton { Name = "btnClose", Text = "Close", DialogResult = DialogResult.Cancel };
            btnNew.Click += btnNew_Click;
            btnSave.Click += btnSave_Click;
            btnDelete.Click += btnDelete_Click;
            btnDeploy.Click += btnDeploy_Click;

            layoutControl1.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(7, 7, 7, 7);
            LayoutItems.Add(layoutControl1, 0, 250, 0, new (Control, string)[] { (gridTemplates, null) }, height: 380);
            LayoutItems.Add(layoutControl1, 0, 420, 100, new (Control, string)[]
            {
                (txtName, "Name:"), (txtDescription, "Description:"), (cmbBackupType, "Backup type:"),
                (txtDestination, "Destinations:"), (cmbCompression, "Compression:"), (chkVerify, " ")
            }, left: 260);
            LayoutItems.Add(layoutControl1, 6 * LayoutItems.RowHeight, 420, 100, new (Control, string)[] { (schedule, "Schedule:"), (notification, "Notification:") }, height: 110, left: 260);
            LayoutItems.AddButtons(layoutControl1, 386, 680, btnNew, btnSave, btnDelete, btnDeploy, btnClose);

            CancelButton = btnClose;
            Controls.Add(layoutControl1);
            LayoutItems.Dialog(this, "Backup templates", new System.Drawing.Size(694, 426));
            Load += BackupTemplatesForm_Load;
        }

        #endregion
    }
}
