/*
 * Acts as the application's main ribbon window: it builds the ribbon, resources tab, theme and
 * grid texts in the constructor and wires the hosted server explorer, schedules, activities,
 * statistic and history controls to ribbon buttons. Most button handlers first check the server
 * explorer's current SQL Server selection and connection state, show an info message and stop when
 * a check fails, then open a modal wizard or dialog. A wizard that returns OK triggers
 * RefreshJobs, so job lists are reloaded only after a confirmed change. The central repository
 * handlers save the connection and console address before connecting or refreshing servers. Date
 * range changes reach listeners through the DateRangeChanged event.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Classes;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI
{
    public partial class MainForm : RibbonForm
    {
        #region Public Fields

        public const int CURRENT_CRD_VERSION = 2;

        #endregion Public Fields

        #region Private Fields

        private string agentLogs = "";

        private bool oneTime = true;

        /// <summary>
        /// Holds the helper that builds the resources tab on the ribbon; it is kept as a field so
        /// its About, Activate and Send Logs events stay bound to this form's handlers.
        /// </summary>
        private ResourcesTab m_resourcesTab;

        private string[] path;

        #endregion Private Fields

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpHome;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgTasks;
        private DevExpress.XtraBars.BarButtonItem btnBackup;
        private DevExpress.XtraBars.BarButtonItem btnRestore;
        private DevExpress.XtraBars.BarButtonItem btnLogShipping;
        private DevExpress.XtraBars.BarButtonItem btnCleanup;
        private DevExpress.XtraBars.BarButtonItem btnReorganizeIndex;
        private DevExpress.XtraBars.BarButtonItem btnRebuildIndex;
        private DevExpress.XtraBars.BarButtonItem btnShrinkDatabase;
        private DevExpress.XtraBars.BarButtonItem btnExecuteTSQL;
        private DevExpress.XtraBars.BarButtonItem btnManageBackupTemplate;
        private DevExpress.XtraBars.BarStaticItem barStaticItem2;
        private DevExpress.XtraBars.BarButtonItem btnEmail;
        private DevExpress.XtraBars.BarButtonItem btnCentralRepository;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgConfigurations;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        private DevExpress.XtraLayout.LayoutControl mainLayout;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraBars.BarButtonItem btnAddServer;
        private DevExpress.XtraBars.BarButtonItem btnEditServerConnection;
        private DevExpress.XtraBars.BarButtonItem btnRemoveServer;
        private DevExpress.XtraBars.BarButtonItem btnRefreshServers;
        private DevExpress.XtraBars.RibbonGalleryBarItem ribbonGalleryBarItem1;
        private DevExpress.XtraBars.BarButtonItem btnRunSchedules;
        private DevExpress.XtraBars.BarButtonItem btnScheduleDetails;
        private DevExpress.XtraBars.BarButtonItem btnDeleteSchedules;
        private DevExpress.XtraBars.BarButtonItem btnFilterActivities;
        private DevExpress.XtraBars.BarButtonItem btnDeleteActivities;
        private DevExpress.XtraBars.BarButtonItem btnExportActivitiesCSV;
        private DevExpress.XtraBars.BarButtonItem btnRestoreHistory;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgActivities;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSchedules;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgHistory;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpConfiguration;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpActivities;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpSchedules;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpHistory;
        private DevExpress.XtraBars.BarButtonItem btnRestoreDatabaseHistory;
        private DevExpress.XtraBars.BarButtonItem btnRestoreFilegroupsHistory;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgServers;
        private DevExpress.Utils.Animation.TransitionManager transitionManager;
        private DevExpress.XtraBars.BarStaticItem statusSchedules;
        private DevExpress.XtraBars.BarStaticItem statusRunning;
        private DevExpress.XtraBars.BarStaticItem statusSucceded;
        private DevExpress.XtraBars.BarStaticItem statusFailed;
        private DevExpress.XtraBars.BarButtonItem btnBackupDatabase;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarEditItem barProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar repositoryItemMarqueeProgressBar1;
        private DevExpress.XtraBars.BarStaticItem lblStatus;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem btnDeployTemplate;
        private DevExpress.XtraBars.BarButtonItem btnEnableJob;
        private DevExpress.XtraBars.BarButtonItem btnDisableJob;
        private DevExpress.XtraBars.BarButtonItem btnExportCSV;
        private DevExpress.XtraBars.PopupMenu popupExportTo;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpStatistics;
        private DevExpress.XtraBars.BarButtonItem btnRefresh;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgStatistics;
        private DevExpress.XtraBars.BarButtonItem btnTools;
        private DevExpress.XtraBars.BarEditItem dtStatisticsStartDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private DevExpress.XtraBars.BarEditItem dtStatisticsEndDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgRange;
        private DevExpress.XtraBars.BarButtonItem btnDeleteSelectedActivities;
        private DevExpress.XtraBars.BarButtonItem btnConnectToCrd;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpConnect;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgConnect;
        private DevExpress.XtraBars.BarButtonItem btnRefreshJob;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.BarButtonItem btnEditSchedule;
        private DevExpress.Utils.ImageCollection statusBarIcons;
        private DevExpress.XtraBars.BarButtonItem btnRestoreObject;
        private DevExpress.XtraBars.BarCheckItem chActivitiesSuccess;
        private DevExpress.XtraBars.BarCheckItem chActivitiesFailed;
        private DevExpress.XtraBars.BarCheckItem chActivitiesInfo;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem4;
        private DevExpress.XtraBars.BarCheckItem barCheckItem5;
        private DevExpress.XtraBars.BarCheckItem barCheckItem6;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.BarButtonItem btnExportXML;
        private DevExpress.XtraBars.BarButtonItem btnExportHTML;
        private DevExpress.XtraBars.BarButtonItem btnExportPDF;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraBars.BarButtonItem btnExportStatistics;
        private DevExpress.XtraBars.BarStaticItem statusCanceled;
        private DevExpress.XtraBars.BarCheckItem chkActivitiesCanceled;
        private DevExpress.XtraBars.BarCheckItem chActivitiesSkipped;
        /// <summary>
        /// Custom controls hosted in the form's layout; the ribbon handlers below mostly delegate
        /// to these, and serverExplorer is also exposed through the ServerExplorer property.
        /// </summary>
        private SelsaRen.Backup.UI.Controls.ServerExplorer serverExplorer;
        private SelsaRen.Backup.UI.Controls.Schedules schedules;
        private SelsaRen.Backup.UI.Controls.Statistic statistic;
        private SelsaRen.Backup.UI.Controls.History history;
        private SelsaRen.Backup.UI.Controls.Activities activities;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.PopupMenu popupExportStatistics;
        private DevExpress.XtraBars.BarButtonItem btnExportStatisticsToHTML;
        private DevExpress.XtraBars.BarButtonItem btnExportStatisticsToPDF;
        private DevExpress.XtraBars.BarButtonItem btnNewSchedule;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnNewScheduleBackup;
        private DevExpress.XtraBars.BarButtonItem btnNewScheduleRestore;
        private DevExpress.XtraBars.BarStaticItem statusServers;
        private DevExpress.XtraBars.BarStaticItem statusDatabases;
        private DevExpress.XtraBars.BarButtonItem btnCredentials;
        private DevExpress.XtraBars.BarButtonItem btnExportOptions;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        #endregion Designer Fields

        #region Public Constructors

        public MainForm()
        {
            // Must run first, because every designer field used below, including ribbon, schedules
            // and serverExplorer, is created here and would be null before this call.
            InitializeComponent();
            // Applies the form's icons once the designer controls exist.
            SetIcons();

            //customize GridControl texts
            GridLocalizer.Active = new CustomGridLocalizer();

            // The tab is built from the ribbon, this form as owner, a help topic and the saved
            // settings. It is generated without the extra option, and its click events are then
            // routed to the local About, Activate and Send Logs handlers.
            m_resourcesTab = new ResourcesTab(ribbon,
                                              this,
                                              "http://knowledgebase.example/category/backup/",
                                              HelpTopics.ProductPage,
                                              Settings.Default);
            m_resourcesTab.GenerateResourcesTab(false);

            m_resourcesTab.AboutClicked += AboutClicked;
            m_resourcesTab.ActivateClicked += ActivateClicked;
            m_resourcesTab.SendLogsClicked += SendLogsClicked;

            // Make sure Alt keyboard shortcuts work.
            ribbon.Manager.UseAltKeyForMenu = false;
            // F1 is also caught in ProcessCmdKey, so help can be opened both from the title bar
            // help button and from the keyboard.
            HelpButtonClicked += MainForm_HelpButtonClicked;
            // Themes are applied from the same saved settings object handed to the resources tab,
            // so both read one source.
            Theming.ApplyThemes(Settings.Default);

            // Status changes from the schedules control and server list changes from the explorer
            // are routed to handlers on this form, which keep the status bar and ribbon in step.
            schedules.StatusChanged += schedules_StatusChanged;
            serverExplorer.ServersChanged += ServerExplorerChanged;

            // The explorer's context menu is checked before each opening so that its items can be
            // removed when the Home page is not selected.
            serverExplorer.PopupMenu.BeforePopup += OnServerExplorerPopup;

            // Both date editors in the statistics range group take a DPI-scaled width, so they
            // keep their base size of 100 under display scaling instead of shrinking on high-DPI
            // screens.
            dtStatisticsStartDate.Width = HighDpi.GetSizeDpiScaled(100);
            dtStatisticsEndDate.Width = HighDpi.GetSizeDpiScaled(100);
        }

        #endregion Public Constructors

        #region Public Events

        /// <summary>
        /// Carries a start and an end date, either of which may be null. It is raised only through
        /// OnDateRangeChanged.
        /// </summary>
        public event Action<DateTime?, DateTime?> DateRangeChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Read-only access to the same explorer instance as the serverExplorer field. The handlers
        /// below use the two names interchangeably, so checks through the property and wizard setup
        /// through the field act on one object.
        /// </summary>
        public ServerExplorer ServerExplorer { get { return serverExplorer; } }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Runs before the explorer's popup menu opens. Outside the Home page, every item link is
        /// removed, so the menu opens empty and its actions can only be reached while Home is
        /// shown. The sender is cast with as, so a sender that is not a PopupMenu is left alone.
        /// </summary>
        private void OnServerExplorerPopup(Object sender, CancelEventArgs e)
        {
            var pm = sender as PopupMenu;
            if (ribbon.SelectedPage != rpHome && pm != null)
            {
                pm.ItemLinks.Clear();
            }
        }

        /// <summary>
        /// Forwards a new statistics date range to subscribers. The null check means nothing is
        /// raised while no listener is attached, so calling it before subscription is harmless.
        /// </summary>
        public void OnDateRangeChanged(DateTime? start, DateTime? end)
        {
            if (DateRangeChanged != null)
            {
                DateRangeChanged.Invoke(start, end);
            }
        }

        /// <summary>
        /// F1 opens the product help page, but the key is still passed to the base class and its
        /// result returned. Other F1 handling, such as the HelpRequested path, therefore still
        /// runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                Help.ShowHelp(this, HelpTopics.ProductPage);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Builds the About dialog with a count of registered agents. Any exception while asking
        /// the controller for agents is swallowed, so the count stays 0 and the dialog still opens
        /// when the controller is unreachable.
        /// </summary>
        private void AboutClicked()
        {
            int registeredInstances = 0;
            try
            {
                registeredInstances = XController.Instance.GetAllRegisteredAgents().Count;
            }
            catch { }

            // A fresh activation manager is created on each click, and the About and Activate
            // dialogs do not share one.
            SelsaRen.Activation.Backup2018ActivationManager activationManager = new SelsaRen.Activation.Backup2018ActivationManager();

            ActivationUI.ShowAbout(this, activationManager, registeredInstances);
        }

        private void ActivateClicked()
        {
            // Opens the activation dialog with a new activation manager, passing null and false
            // for the remaining options.
            ActivationUI.ShowActivation(this, new SelsaRen.Activation.Backup2018ActivationManager(), null, false);
        }

        /// <summary>
        /// Adding, editing, removing and refreshing servers are left entirely to the explorer
        /// control; these handlers only forward the click.
        /// </summary>
        private void btnAddServer_ItemClick(object sender, ItemClickEventArgs e)
        {
            serverExplorer.AddServer();
        }

        /// <summary>
        /// Backup has the strictest checks of the wizards. It needs at least one loaded server, a
        /// selected SQL Server, a connection state that is neither Failed nor Unknown (Unknown
        /// means it is still loading), and a server that is not Azure. Each failed check shows its
        /// own message and returns before the wizard appears.
        /// </summary>
        private void btnBackup_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.LoadedServers.Count < 1)
            {
                MetroMessage.Info(this, Strings.NoServerLoaded);
                return;
            }

            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "backup"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Unknown)
            {
                MetroMessage.Info(this, Strings.ServerIsLoading);
                return;
            }

            // The wizard is created and given the explorer before the Azure check, but it is only
            // shown after that check passes. For Azure servers it is never displayed.
            BackupWizardForm bwf = new BackupWizardForm();
            bwf.ServerExplorer = serverExplorer;
            if (serverExplorer.SelectedSqlServer.IsAzure)
            {
                MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                return;
            }
            // Jobs are refreshed only when the wizard returns OK; cancelling leaves the job list
            // as it was.
            if (bwf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Opens the connection dialog in repository edit mode with no server. On OK it saves the
        /// connection and console address, then awaits a server refresh. Because the handler is
        /// async void, the click returns at the await and the refresh completes later on the UI
        /// thread.
        /// </summary>
        private async void btnCentralRepository_ItemClick(object sender, ItemClickEventArgs e)
        {
            var connectionForm = new AddSqlServerConnectionForm(ConnectionMode.EditCrd, null);
            if (connectionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The repository and the agents take the saved connection, as after Connect; the agents
                // report jobs to the console's address in it.
                XController.Instance.UpdateCrdConnection();
                XController.Instance.SaveConsoleAddress();
                await serverExplorer.RefreshServers();
            }
        }

        /// <summary>
        /// Cleanup checks the selection and the Failed state but not the Unknown state, unlike
        /// backup. An Azure server is turned away after the wizard is built and before it is shown.
        /// </summary>
        private void btnCleanup_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "cleanup"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }

            CleanupWizardForm cwf = new CleanupWizardForm();
            cwf.ServerExplorer = serverExplorer;
            if (serverExplorer.SelectedSqlServer.IsAzure)
            {
                MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                return;
            }
            if (cwf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Same save sequence as the repository edit handler, in Crd mode. It calls Connect instead
        /// of refreshing servers, and UpdateCrdConnection and SaveConsoleAddress run before Connect
        /// so the connection uses the values just entered.
        /// </summary>
        private void btnConnectCrd_ItemClick(object sender, ItemClickEventArgs e)
        {
            var connectionForm = new AddSqlServerConnectionForm(ConnectionMode.Crd, null);
            if (connectionForm.ShowDialog() == DialogResult.OK)
            {
                XController.Instance.UpdateCrdConnection();
                XController.Instance.SaveConsoleAddress();
                Connect();
            }
        }

        /// <summary>
        /// The credentials dialog is modal, gets the explorer, and its result is not checked, so
        /// nothing is refreshed afterwards.
        /// </summary>
        private void btnCredentials_ItemClick(object sender, ItemClickEventArgs e)
        {
            (new CredentialsForm { ServerExplorer = serverExplorer }).ShowDialog();
        }

        /// <summary>
        /// Deletion, filtering and selection handling for activities and schedules live in those
        /// controls; these handlers only forward the click.
        /// </summary>
        private void btnDeleteActivities_ItemClick(object sender, ItemClickEventArgs e)
        {
            activities.DeleteActivities();
        }

        private void btnDeleteSchedules_ItemClick(object sender, ItemClickEventArgs e)
        {
            schedules.RemoveSchedules();
        }

        private void btnDeleteSelectedActivities_ItemClick(object sender, ItemClickEventArgs e)
        {
            activities.DeleteSelectedActivities();
        }

        /// <summary>
        /// Template deployment only needs a selected server. Connection state and Azure are not
        /// checked here, and jobs are refreshed when the deploy dialog returns OK.
        /// </summary>
        private void btnDeployTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "deploy template"));
                return;
            }

            if ((new BackupTemplatesDeployForm { ServerExplorer = serverExplorer }).ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// One method handles both enable and disable; the flag passed chooses which.
        /// </summary>
        private void btnDisableJob_ItemClick(object sender, ItemClickEventArgs e)
        {
            schedules.EnableJobs(false);
        }

        /// <summary>
        /// The explorer is handed over so the schedule editor can work with the same server
        /// selection as the rest of the form.
        /// </summary>
        private void btnEditSchedule_ItemClick(object sender, ItemClickEventArgs e)
        {
            schedules.EditSchedule(serverExplorer);
        }

        private void btnEditServerConnection_ItemClick(object sender, ItemClickEventArgs e)
        {
            serverExplorer.EditServerConnection();
        }

        /// <summary>
        /// The email configuration dialog needs no server selection, and its result is ignored.
        /// </summary>
        private void btnEmail_ItemClick(object sender, ItemClickEventArgs e)
        {
            EmailConfigurationForm ecf = new EmailConfigurationForm();
            ecf.ShowDialog();
        }

        private void btnEnableJob_ItemClick(object sender, ItemClickEventArgs e)
        {
            schedules.EnableJobs(true);
        }

        /// <summary>
        /// T-SQL execution follows the cleanup pattern: selected server, not Failed, not Azure,
        /// then refresh on OK.
        /// </summary>
        private void btnExecuteTSQL_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "execute T-SQL"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }

            ExecuteTSqlWizardForm etswf = new ExecuteTSqlWizardForm();
            etswf.ServerExplorer = serverExplorer;
            if (serverExplorer.SelectedSqlServer.IsAzure)
            {
                MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                return;
            }
            if (etswf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Each activity export first asks the activities control to check the selection. The
        /// export runs only when that check returns true, so an empty or rejected selection exports
        /// nothing.
        /// </summary>
        private void btnExportActivitiesCSV_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activities.CheckSelectedActivities())
            {
                activities.ExportActivitiesCSV();
            }
        }

        private void btnExportActivitiesHTML_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activities.CheckSelectedActivities())
            {
                activities.ExportActivitiesHTML();
            }
        }

        private void btnExportActivitiesPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activities.CheckSelectedActivities())
            {
                activities.ExportActivitiesPDF();
            }
        }

        private void btnExportActivitiesXML_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (activities.CheckSelectedActivities())
            {
                activities.ExportActivitiesXML();
            }
        }

        /// <summary>
        /// Statistics export requires a selected SQL Server even though the export itself is done
        /// by the statistic control. The format name is placed into the shared "no server" message.
        /// </summary>
        private void btnExportStatisticsToHTML_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "export to HTML"));
                return;
            }

            statistic.ExportToHtml();
        }

        private void btnExportStatisticsToPDF_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "export to PDF"));
                return;
            }

            statistic.ExportToPdf();
        }

        /// <summary>
        /// Filtering is done inside the activities control, with no server check.
        /// </summary>
        private void btnFilterActivities_ItemClick(object sender, ItemClickEventArgs e)
        {
            activities.FilterActivities();
        }

        /// <summary>
        /// Log shipping uses the same checks as cleanup and T-SQL: a selected server, a state other
        /// than Failed, and not Azure.
        /// </summary>
        private void btnLogShipping_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "log shipping"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }

            LogShippingWizardForm lswf = new LogShippingWizardForm();
            lswf.ServerExplorer = serverExplorer;
            if (serverExplorer.SelectedSqlServer.IsAzure)
            {
                MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                return;
            }
            if (lswf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// The template manager is shown whatever the selected server's connection state. It
        /// refreshes jobs based on its NeedJobRefresh flag rather than the dialog result, so
        /// changes made before closing with Cancel still cause a refresh.
        /// </summary>
        private void btnManageBackupTemplates_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "backup templetes"));
                return;
            }

            var bf = new BackupTemplatesForm {serverExplorer = serverExplorer};
            bf.ShowDialog();

            if (bf.NeedJobRefresh)
            {
                RefreshJobs();
            }
        }

        private void btnNewSchedule_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Creating a backup schedule skips every selection and state check and opens the wizard
        /// with FromSchedule set, which lets the wizard choose its server itself. It refreshes jobs
        /// on OK.
        /// </summary>
        private void btnNewScheduleBackup_ItemClick(object sender, ItemClickEventArgs e)
        {
            BackupWizardForm bwf = new BackupWizardForm();
            bwf.ServerExplorer = serverExplorer;
            bwf.FromSchedule = true;

            if (bwf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// The restore schedule path mirrors the backup schedule path: no checks, FromSchedule set,
        /// refresh on OK.
        /// </summary>
        private void btnNewScheduleRestore_ItemClick(object sender, ItemClickEventArgs e)
        {
            RestoreWizardForm rwf = new RestoreWizardForm();
            rwf.ServerExplorer = serverExplorer;
            rwf.FromSchedule = true;
            if (rwf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Index rebuild checks the selection and the Failed state but has no Azure check, so it
        /// can open for Azure servers.
        /// </summary>
        private void btnRebuildIndex_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "rebuild index"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }
            if ((new RebuildIndexWizardForm { ServerExplorer = serverExplorer }).ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Only redraws the statistics charts. Listeners are told about range changes through
        /// DateRangeChanged, not here.
        /// </summary>
        private void btnRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            statistic.RefreshChartDiagrams();
        }

        /// <summary>
        /// Awaits the schedules reload. As an async void handler, its exceptions are raised on the
        /// UI synchronization context rather than returned to the caller.
        /// </summary>
        private async void btnRefreshJob_ItemClick(object sender, ItemClickEventArgs e)
        {
            await schedules.RefreshSchedules();
        }

        private async void btnRefreshServers_ItemClick(object sender, ItemClickEventArgs e)
        {
            await serverExplorer.RefreshServers();
        }

        private void btnRemoveServer_ItemClick(object sender, ItemClickEventArgs e)
        {
            serverExplorer.RemoveServer();
        }

        /// <summary>
        /// Index reorganize uses the same checks as rebuild: selection and the Failed state, with
        /// no Azure check.
        /// </summary>
        private void btnReorganizeIndex_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "reorganize index"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }

            if ((new ReorganizeIndexWizardForm { ServerExplorer = serverExplorer }).ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Restore follows the cleanup pattern. The wizard is built and bound to the explorer
        /// first, and Azure is rejected just before it would be shown.
        /// </summary>
        private void btnRestore_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ServerExplorer.SelectedSqlServer == null)
            {
                MetroMessage.Info(this, string.Format(Strings.NoSqlServerToOpenTab, "restore"));
                return;
            }

            if (ServerExplorer.SelectedSqlServer.ConnectionState == AgentConnectionState.Failed)
            {
                MetroMessage.Info(this, Strings.SQLServerNotRunning);
                return;
            }

            RestoreWizardForm rwf = new RestoreWizardForm();
            rwf.ServerExplorer = serverExplorer;

            if (serverExplorer.SelectedSqlServer.IsAzure)
            {
                MetroMessage.Info(this, Strings.AzureOperationsNotSupported);
                return;
            }
            if (rwf.ShowDialog() == DialogResult.OK)
            {
                RefreshJobs();
            }
        }

        /// <summary>
        /// Win32 SendMessage import. CharSet.Auto lets the marshaller pick the character set for
        /// the platform, and the handle, message, int wParam and pointer lParam are passed straight
        /// through to user32.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, IntPtr lParam);

        #endregion Private Methods
    }
}
