/*
 * Runs a modal dialog that takes SQL Server connection details and uses them in one of four modes
 * fixed at construction: register a new server with the local backup agent, re-register an edited
 * server, install a central repository database, or point at a different one. The constructor
 * picks the mode and loads the previous connection in the edit modes. The Shown handler fills the
 * editor from that previous connection, and btnOk_Click builds a SqlConnectionInfo from the editor
 * and passes it to AddServer, EditServer or InstallCrd. Those methods run each blocking step on a
 * pool thread and close the dialog by setting DialogResult to OK or Cancel. Leaving it at None
 * keeps the dialog open so the user can correct the input.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Backup.UI.Upgrade;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Activation;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.ServiceProcess;
using System.Data.SqlClient;
using DevExpress.XtraBars;
using Strings = SelsaRen.Backup.UI.Properties.Strings;

namespace SelsaRen.Backup.UI.Forms
{
    public class AddSqlServerConnectionForm : XtraForm
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private LayoutControl layout;
        private LayoutControlGroup layoutControlGroup1;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem4;
        private EmptySpaceItem emptySpaceItem3;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Holds every user-entered value: server name, authentication method, login, password and
        /// the remember-password flag. btnOk_Click reads all of them back from here.
        /// </summary>
        private SqlServerDatasourceEditor sqlServerDatasourceEditor;
        private LayoutControlItem layoutControlItem7;
        private EmptySpaceItem emptySpaceItem1;

        #endregion

        #region Constructor

        /// <summary>
        /// instanceAddress is read only in EditServer mode, where it selects the agent connection
        /// to edit. The editor flags are set again after InitializeComponent, so the runtime values
        /// here win over the designer defaults.
        /// </summary>
        public AddSqlServerConnectionForm(ConnectionMode connectionMode, SqlInstanceAddress instanceAddress = null)
        {
            InitializeComponent();
            SetIcons();
            ConnectionMode = connectionMode;
            sqlServerDatasourceEditor.IsServerOnly = true;
            sqlServerDatasourceEditor.AuthenticationFieldEnabled = true;
            sqlServerDatasourceEditor.AzureAuthenticationEnabled = false;

            // EditServer locks the server field so that only the credentials of an existing
            // registration can change. EditCrd leaves the field editable so the repository can
            // move to another server.
            if (ConnectionMode == ConnectionMode.EditServer)
            {
                Text = "Edit connection";
                OldConnectionInfo = XController.Instance.GetAgentConnectionInfo(instanceAddress);
                sqlServerDatasourceEditor.ServerFieldEnabled = false;
            }
            else if (ConnectionMode == ConnectionMode.EditCrd)
            {
                Text = "Edit central repository database connection";
                OldConnectionInfo = XController.Repository.ConnectionInfo;
            }
            else if (ConnectionMode == ConnectionMode.Crd)
            {
                Text = "Install central repository database";
            }
            else
            {
                Text = "Connect to SQL Server";
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fixed for the life of the form; every handler branches on it.
        /// </summary>
        public ConnectionMode ConnectionMode { get; private set; }

        /// <summary>
        /// Stays null in Server and Crd modes. AddSqlServerForm_Shown dereferences it only in the
        /// two edit modes, where the constructor assigned it.
        /// </summary>
        private SqlConnectionInfo OldConnectionInfo { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the checks in this order: license count, agent installed, agent running,
        /// credentials, Azure target, then registration. Any failed step returns without touching
        /// DialogResult, so the dialog stays open. Only a successful registration sets OK and
        /// closes it.
        /// </summary>
        private async Task AddServer(SqlConnectionInfo connectionInfo)
        {
            var activationManager = new Backup2018ActivationManager();

            // The limit applies only to a registered and activated product. Example: with 5
            // licenses and 5 registered agents, 5 >= 5 blocks adding a sixth. An unregistered copy
            // skips the check.
            if (!string.IsNullOrEmpty(activationManager.RegistrationInformation) &&
                activationManager.State == ActivationState.Activated &&
                XController.Instance.GetAllRegisteredAgents().Count >= activationManager.NumberOfLicenses)
            {
                MetroMessage.Info(this, Strings.TheLicenseLimitExceeded);
                return;
            }

            UpdateStatus(Strings.CheckingAgentAvailability);
            bool isAgentInstalled = await Task.Run(() =>
            {
                try
                {
                    // Looks for the agent service by its exact name on the local machine. Any
                    // failure while enumerating services counts as "not installed", which leads to
                    // the install prompt.
                    return ServiceController.GetServices(Environment.MachineName)
                                .FirstOrDefault(s => s.ServiceName == "SelsaRenBackupAgent")
                            != null;
                }
                catch
                {
                    return false;
                }
            });

            if (!isAgentInstalled)
            {
                // Offers to install the agent. Any answer other than OK abandons the add, and the
                // dialog stays open.
                InstallBackupAgentForm installBackupAgentForm = new InstallBackupAgentForm(Environment.MachineName);

                if (installBackupAgentForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            ServiceController sc = new ServiceController("SelsaRenBackupAgent");

            UpdateStatus("Checking agent running...");

            var isRunning = false;

            try
            {
                isRunning = await Task.Run(() =>
                {
                    try
                    {
                        // The service status is read on a pool thread. Most exceptions count as
                        // not running, but ActionNotSupportedException is passed out to the outer
                        // catch.
                        return sc.Status == ServiceControllerStatus.Running;
                    }
                    catch (ActionNotSupportedException)
                    {
                        throw new ActionNotSupportedException();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch (ActionNotSupportedException)
            {
                MetroMessage.Info(this, "SelsaRen Backup agent service is not running");
            }

            // A stopped agent ends the add here; the dialog stays open so the user can start the
            // service and press OK again.
            if (!isRunning)
            {
                MetroMessage.Info(this, "SelsaRen Backup agent service is not running");
                return;
            }

            UpdateStatus(Strings.CheckingSqlServerCredentials);
            var canConnect = await Task.Run(() =>
            {
                try
                {
                    // A thrown exception shows its message and counts as a failed test, so it
                    // reaches the same "incorrect credentials" exit as a plain false.
                    return XController.Instance.TestConnection(connectionInfo);
                }
                catch (Exception e)
                {
                    MetroMessage.Warning(this, e.Message, MessageBoxButtons.OK);
                    return false;
                }
            });

            if (!canConnect)
            {
                MetroMessage.Info(this, Strings.ProvidedSqlServerCredentialsAreIncorrect);
                return;
            }

            UpdateStatus(Strings.RegisteringAgent);
            // The value returned from the pool thread is assigned to DialogResult back on the UI
            // thread after the await. OK closes the dialog, while None (an Azure target or an
            // error) keeps it open.
            DialogResult = await Task.Run(() =>
            {
                try
                {
                    // The Azure check runs before registration, so an Azure database is never
                    // registered with the agent.
                    if(XController.Instance.IsAzure(connectionInfo))
                    {
                        MetroMessage.Info(this,Strings.AzureDBNotSupported);
                        return DialogResult.None;
                    }

                    XController.Instance.RegisterOrUpdateInstance(connectionInfo);

                    return DialogResult.OK;
                }
                catch (ActionNotSupportedException)
                {
                    // The upgrade dialog is shown on the form's own thread; declining it ends the
                    // registration and closes this dialog.
                    var automaticUpgradeForm = new AutomaticUpgradeForm();
                    if ((DialogResult)Invoke(new Func<DialogResult>(automaticUpgradeForm.ShowDialog)) != DialogResult.OK)
                    {
                        return DialogResult.Cancel;
                    }

                    // After an accepted upgrade, registration is retried once. A second failure is
                    // logged and shown, and the dialog stays open.
                    try
                    {
                        XController.Instance.RegisterOrUpdateInstance(connectionInfo);
                        return DialogResult.OK;
                    }
                    catch (Exception exception)
                    {
                        Logger.Exception(exception);
                        MetroMessage.Exception(this, exception);
                        return DialogResult.None;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                    MetroMessage.Exception(this, exception);
                    return DialogResult.None;
                }
            });
        }

        #endregion

        #region Events

        /// <summary>
        /// DoEvents lets the form paint before the editor is filled. In Server and Crd modes the
        /// editor keeps its blank defaults.
        /// </summary>
        private void AddSqlServerForm_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();

            if (ConnectionMode == ConnectionMode.EditServer || ConnectionMode == ConnectionMode.EditCrd)
            {
                // Server
                sqlServerDatasourceEditor.ServerName = OldConnectionInfo.InstanceAddress.ToString();

                // Authentication settings              
                if (OldConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.TrustedConnection)
                {
                    // For a trusted connection, the login shown is the current Windows account and
                    // no password is kept.
                    sqlServerDatasourceEditor.AuthenticationMethod = SqlAuthenticationMethod.NotSpecified;
                    sqlServerDatasourceEditor.Login = WindowsIdentity.GetCurrent().Name;
                    sqlServerDatasourceEditor.Password = string.Empty;
                    sqlServerDatasourceEditor.StoreEncryptedPassword = false;

                }
                else if (OldConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.SqlServer)
                {   
                    sqlServerDatasourceEditor.TrustedConnection = false;
                    sqlServerDatasourceEditor.AuthenticationMethod = SqlAuthenticationMethod.NotSpecified;
                    sqlServerDatasourceEditor.Login = OldConnectionInfo.SqlParameters.LoginInfo.Login;
                    sqlServerDatasourceEditor.Password = OldConnectionInfo.SqlParameters.LoginInfo.Password;
                    sqlServerDatasourceEditor.StoreEncryptedPassword = OldConnectionInfo.InstanceAddress.RememberPassword;
                    // A password that was not remembered is cleared, so the user must type it
                    // again. With RememberPassword false, the stored password is first copied and
                    // then overwritten with "".
                    if (!OldConnectionInfo.InstanceAddress.RememberPassword)
                    {
                        sqlServerDatasourceEditor.Password = "";
                    }
                }
                else if (OldConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.AzureAdPassword)
                {
                    sqlServerDatasourceEditor.AuthenticationMethod = SqlAuthenticationMethod.ActiveDirectoryPassword;
                    sqlServerDatasourceEditor.Login = OldConnectionInfo.SqlParameters.LoginInfo.Login;
                    sqlServerDatasourceEditor.Password = OldConnectionInfo.SqlParameters.LoginInfo.Password;
                    sqlServerDatasourceEditor.StoreEncryptedPassword = OldConnectionInfo.InstanceAddress.RememberPassword;
                    if (!OldConnectionInfo.InstanceAddress.RememberPassword)
                    {
                        sqlServerDatasourceEditor.Password = "";
                    }
                }
                else if (OldConnectionInfo.SqlParameters.Authentication == SqlServerAuthentication.AzureAdIntegrated)
                {
                    // Integrated Azure AD authentication uses the Windows identity, so the login
                    // is shown as the current user and no password is kept.
                    sqlServerDatasourceEditor.TrustedConnection = true;
                    sqlServerDatasourceEditor.AuthenticationMethod =  SqlAuthenticationMethod.ActiveDirectoryIntegrated;
                    sqlServerDatasourceEditor.Login = WindowsIdentity.GetCurrent().Name;
                    sqlServerDatasourceEditor.Password = string.Empty;
                    sqlServerDatasourceEditor.StoreEncryptedPassword = false;
                }
            }
        }

        private void btnConnectionSettings_Click(object sender, EventArgs e)
        {
            // The options form is shown modally, and its result is not read here.
            var sqlConnectionOptionsForm = new SqlConnectionOptionsForm();
            sqlConnectionOptionsForm.ShowDialog();
        }

        /// <summary>
        /// This is an async void event handler, so exceptions escaping the awaited calls are not
        /// returned to a caller; they are logged and shown here. The wait overlay is shown first
        /// and must be hidden on every exit path, including the early duplicate return.
        /// </summary>
        private async void btnOk_Click(object sender, EventArgs e)
        {
            SqlConnectionInfo connectionInfo = null;

            PleaseWait.Initialize(ParentForm);
            PleaseWait.Show("Please wait", "Server is being processed");

            try
            {
                // Both input validation and a live connection check must pass. Otherwise nothing
                // is processed, and the overlay is hidden at the end.
                if (sqlServerDatasourceEditor.ValidateUserInput(false) &&
                                        sqlServerDatasourceEditor.CheckConnection())
                {
                    sqlServerDatasourceEditor.SaveOptions();
                    var sqlInstanceAddress = new SqlInstanceAddress(sqlServerDatasourceEditor.ServerName);

                    // The duplicate check runs only when adding a server. The edit modes are
                    // expected to re-register an address that already exists.
                    if (ConnectionMode == ConnectionMode.Server && XController.Instance.GetAllRegisteredAgents().Contains(sqlInstanceAddress))
                    {
                        MetroMessage.Info(this, Strings.SelectedSqlServerInstanceAlreadyAdded);
                        PleaseWait.Hide();
                        return;
                    }

                    sqlInstanceAddress.RememberPassword = sqlServerDatasourceEditor.StoreEncryptedPassword;

                    // The editor's method is cast straight to SqlServerAuthentication, which
                    // relies on the two enums sharing numeric values for the Active Directory
                    // methods.
                    SqlServerAuthentication authentication = (SqlServerAuthentication)sqlServerDatasourceEditor.AuthenticationMethod;

                    // NotSpecified covers both Windows and SQL logins; the trusted-connection flag
                    // decides between them. Example: NotSpecified with TrustedConnection false
                    // gives SqlServer authentication using the typed login and password.
                    if (sqlServerDatasourceEditor.AuthenticationMethod == SqlAuthenticationMethod.NotSpecified)
                    {
                        authentication =sqlServerDatasourceEditor.TrustedConnection ?  SqlServerAuthentication.TrustedConnection :
                                        SqlServerAuthentication.SqlServer;
                    }

                    var connectionParameters = new SqlConnectionParams(authentication,
                        new LoginInfo(sqlServerDatasourceEditor.Login, sqlServerDatasourceEditor.Password));

                    connectionInfo = new SqlConnectionInfo(sqlInstanceAddress, "", connectionParameters);

                    // Encryption and timeouts come from the application settings rather than from
                    // the editor. The timeout settings are cast to uint.
                    connectionInfo.SqlParameters.Encrypt = Settings.Default.EncryptConnection;
                    connectionInfo.SqlParameters.Timeout = (uint)Settings.Default.ConnectionTimeout;
                    connectionInfo.SqlParameters.ExecutionTimeout = (uint)Settings.Default.ExecutionTimeout;
                    var connectionString = sqlServerDatasourceEditor.ConnectionString;

                    // Dispatches on the mode chosen in the constructor; each branch decides for
                    // itself whether the dialog closes.
                    if (ConnectionMode == ConnectionMode.Server)
                    {
                        await AddServer(connectionInfo);
                    }
                    else if (ConnectionMode == ConnectionMode.Crd ||
                             ConnectionMode == ConnectionMode.EditCrd)
                    {
                        await InstallCrd(connectionInfo);
                        // On a first install there is no repository yet; the caller loads it. A failed
                        // or cancelled install keeps the repository's connection.
                        if (XController.Repository != null && DialogResult == DialogResult.OK)
                            XController.Repository.ConnectionInfo = connectionInfo;
                    }
                    else if (ConnectionMode == ConnectionMode.EditServer)
                    {
                        // The old connection is passed along, but EditServer registers only the
                        // new one.
                        await EditServer(connectionInfo, OldConnectionInfo);
                    }

                    connectionInfo = null;
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Exception(this, exception);
            }

            // Also reached after a caught exception, so the overlay is hidden on that path as
            // well.
            PleaseWait.Hide();
        }

        

        /// <summary>
        /// Repeats AddServer's final register, upgrade and retry step without the license, agent,
        /// credential or Azure checks. OK closes the dialog, Cancel follows a declined upgrade, and
        /// None keeps it open after an error.
        /// </summary>
        private async Task EditServer(SqlConnectionInfo connectionInfo, SqlConnectionInfo oldConnectionInfo)
        {
            DialogResult = await Task.Run(() =>
            {
                try
                {
                    XController.Instance.RegisterOrUpdateInstance(connectionInfo);

                    return DialogResult.OK;
                }
                catch (ActionNotSupportedException)
                {
                    var automaticUpgradeForm = new AutomaticUpgradeForm();

                    // The upgrade dialog must be shown on the UI thread, so Invoke marshals the
                    // call and blocks the pool thread until the dialog returns.
                    if ((DialogResult)Invoke(new Func<DialogResult>(automaticUpgradeForm.ShowDialog)) != DialogResult.OK)
                    {
                        return DialogResult.Cancel;
                    }

                    try
                    {
                        XController.Instance.RegisterOrUpdateInstance(connectionInfo);

                        return DialogResult.OK;
                    }
                    catch (Exception exception)
                    {
                        Logger.Exception(exception);
                        MetroMessage.Exception(this, exception);

                        return DialogResult.None;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                    MetroMessage.Exception(this, exception);

                    return DialogResult.None;
                }
            });
        }

        /// <summary>
        /// Installs or reuses the repository database in sequence: connect, require sysadmin,
        /// create or overwrite or keep the database, then save the configuration. The connection is
        /// disposed on every exit. A failed connect or sysadmin check returns without setting
        /// DialogResult, so the user can fix the credentials; a failed create, overwrite or save
        /// sets Cancel.
        /// </summary>
        private async Task InstallCrd(SqlConnectionInfo connectionInfo)
        {
            using (var database = new DatabaseConnection(connectionInfo))
            {
                UpdateStatus(Strings.ConnectingCentralRepositoryDatabase);

                if (await Task.Run(() => !database.Connect()))
                {
                    MetroMessage.Info(this, string.Format(Strings.InvalidConnectionToSqlServer, connectionInfo.InstanceAddress));
                    return;
                }

                UpdateStatus(Strings.CheckingIsSysadmin);
                // Sysadmin rights are checked before any database is created or overwritten.
                if (await Task.Run(() => !database.IsSysadmin()))
                {
                    MetroMessage.Info(this, Strings.SysadminCredentialsRequired);
                    return;
                }

                if (await Task.Run(() => database.DatabaseExists("SelsaRenBackupCentralRepository")))
                {
                    var answer = MetroMessage.Question(this, string.Format(Strings.DatabaseAlreadyExistsDoYouWantToUseIt,
                        "SelsaRenBackupCentralRepository"), MessageBoxButtons.YesNoCancel);

                    // Cancel closes the whole dialog rather than only dismissing the question.
                    if (answer == DialogResult.Cancel)
                    {
                        DialogResult = DialogResult.Cancel;
                        return;
                    }

                    // No replaces the existing database. Yes skips both branches and goes on to
                    // save the configuration, keeping the existing database and its data.
                    if (answer == DialogResult.No)
                    {
                        UpdateStatus(Strings.CreatingCentralRepositoryDatabase);

                        if (await Task.Run(() => !CrdInstaller.OverwriteDatabase(connectionInfo)))
                        {
                            MetroMessage.Info(this, Strings.CouldntCreateCentralRepositoryDatabase);
                            DialogResult = DialogResult.Cancel;
                            return;
                        }
                    }
                }
                else
                {
                    UpdateStatus(Strings.CreatingCentralRepositoryDatabase);

                    if (await Task.Run(() => !CrdInstaller.CreateDatabase(connectionInfo)))
                    {
                        MetroMessage.Info(this, Strings.CouldntCreateCentralRepositoryDatabase);
                        DialogResult = DialogResult.Cancel;
                        return;
                    }
                }

                // Saving the configuration runs on every path that reaches here, whether the
                // database was created, overwritten or reused.
                UpdateStatus(Strings.SavingCentralRepositoryDatabaseConfiguration);

                if (await Task.Run(() => !CrdInstaller.SaveConfig(connectionInfo)))
                {
                    MetroMessage.Info(this, Strings.CannotSaveCRDConfiguration);
                    DialogResult = DialogResult.Cancel;
                    return;
                }

                // OK is set only after the configuration is saved; btnOk_Click checks for it
                // before updating the repository's connection.
                DialogResult = DialogResult.OK;
            }
        }

        private void SetIcons()
        {
            

        }

        private void UpdateStatus(string text)
        {
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, which owns barManager1, before the base form cleans up
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 350x190 layout: the editor on top, then OK and Cancel on the bottom
        /// right. Cancel carries DialogResult.Cancel and is the CancelButton, so Escape or a click
        /// closes the dialog with no handler. OK has no DialogResult, so its Click handler closes
        /// the dialog only by setting one in code. OK is also the AcceptButton, so Enter runs the
        /// same handler. The Shown event is wired here as well.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            layout = new LayoutControl();
            sqlServerDatasourceEditor = new SqlServerDatasourceEditor();
            btnCancel = new SimpleButton();
            btnOk = new SimpleButton();
            layoutControlGroup1 = new LayoutControlGroup();
            layoutControlItem3 = new LayoutControlItem();
            layoutControlItem4 = new LayoutControlItem();
            emptySpaceItem3 = new EmptySpaceItem();
            layoutControlItem7 = new LayoutControlItem();
            barManager1 = new BarManager(components);
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            emptySpaceItem1 = new EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)layout).BeginInit();
            layout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            SuspendLayout();
            // 
            // layout
            // 
            layout.AllowCustomization = false;
            layout.Controls.Add(sqlServerDatasourceEditor);
            layout.Controls.Add(btnCancel);
            layout.Controls.Add(btnOk);
            layout.Dock = DockStyle.Fill;
            layout.Location = new System.Drawing.Point(0, 0);
            layout.Name = "layout";
            layout.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1078, 187, 502, 473);
            layout.OptionsView.UseParentAutoScaleFactor = true;
            layout.Root = layoutControlGroup1;
            layout.Size = new System.Drawing.Size(350, 190);
            layout.TabIndex = 11;
            layout.Text = "layoutControl1";
            // 
            // sqlServerDatasourceEditor
            // 
            sqlServerDatasourceEditor.AuthenticationFieldEnabled = true;
            sqlServerDatasourceEditor.AzureAuthenticationEnabled = false;
            sqlServerDatasourceEditor.BackupFiles = new string[0];
            sqlServerDatasourceEditor.DatabaseFieldEnabled = true;
            sqlServerDatasourceEditor.ExecutionTimeout = 7200;
            sqlServerDatasourceEditor.IsServerOnly = true;
            sqlServerDatasourceEditor.Location = new System.Drawing.Point(12, 12);
            sqlServerDatasourceEditor.Name = "sqlServerDatasourceEditor";
            sqlServerDatasourceEditor.RememberPasswordVisible = true;
            sqlServerDatasourceEditor.ServerFieldEnabled = true;
            sqlServerDatasourceEditor.ShowBrowseLink = true;
            sqlServerDatasourceEditor.ShowOptionsLink = true;
            sqlServerDatasourceEditor.ShowSystemDatabases = false;
            sqlServerDatasourceEditor.Size = new System.Drawing.Size(326, 124);
            sqlServerDatasourceEditor.SnapshotFilename = "";
            sqlServerDatasourceEditor.TabIndex = 27;
            sqlServerDatasourceEditor.Timeout = 15u;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(259, 156);
            btnCancel.MinimumSize = new System.Drawing.Size(78, 0);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(79, 24);
            btnCancel.StyleController = layout;
            btnCancel.TabIndex = 18;
            btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Location = new System.Drawing.Point(171, 156);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(78, 24);
            btnOk.StyleController = layout;
            btnOk.TabIndex = 17;
            btnOk.Text = "OK";
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
                layoutControlItem3,
                layoutControlItem4,
                emptySpaceItem3,
                layoutControlItem7,
                emptySpaceItem1});
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Size = new System.Drawing.Size(350, 190);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = btnOk;
            layoutControlItem3.Location = new System.Drawing.Point(159, 144);
            layoutControlItem3.MaxSize = new System.Drawing.Size(88, 26);
            layoutControlItem3.MinSize = new System.Drawing.Size(88, 26);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 8, 2, 0);
            layoutControlItem3.Size = new System.Drawing.Size(88, 26);
            layoutControlItem3.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = btnCancel;
            layoutControlItem4.Location = new System.Drawing.Point(247, 144);
            layoutControlItem4.MaxSize = new System.Drawing.Size(83, 26);
            layoutControlItem4.MinSize = new System.Drawing.Size(1, 1);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 0);
            layoutControlItem4.Size = new System.Drawing.Size(83, 26);
            layoutControlItem4.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new System.Drawing.Point(0, 144);
            emptySpaceItem3.MinSize = new System.Drawing.Size(104, 24);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 0);
            emptySpaceItem3.Size = new System.Drawing.Size(159, 26);
            emptySpaceItem3.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem7
            // 
            layoutControlItem7.Control = sqlServerDatasourceEditor;
            layoutControlItem7.Location = new System.Drawing.Point(0, 0);
            layoutControlItem7.Name = "layoutControlItem7";
            layoutControlItem7.Size = new System.Drawing.Size(330, 128);
            layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem7.TextVisible = false;
            // 
            // barManager1
            // 
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new System.Drawing.Size(350, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 190);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new System.Drawing.Size(350, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 190);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(350, 0);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 190);
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(0, 128);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(330, 16);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // AddSqlServerConnectionForm
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(350, 190);
            Controls.Add(layout);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddSqlServerConnectionForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add SQL Server";
            Shown += new EventHandler(AddSqlServerForm_Shown);
            ((System.ComponentModel.ISupportInitialize)layout).EndInit();
            layout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem7).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
