/*
 * Shows registered SQL Server backup agents and their databases in a DevExpress tree, with toolbar
 * and context menu commands for managing servers. RefreshServers fetches the registered agent
 * addresses and shows each as a loading placeholder. It then loads every server concurrently
 * through LoadServerInfo, which swaps the placeholder for a loaded or down record and raises
 * ServersChanged. m_servers feeds the tree, while m_loadedServers, m_downServers and
 * listForSchedule are filled alongside it and read by the public properties and by the tree's
 * display, icon and tooltip handlers. Because the tree asks for labels, icons and styles per node
 * through events, these follow each record's connection state, database state and schedule flag
 * whenever the tree redraws.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Backup.Communication;
using System.Data.SqlClient;
using System.Data;
using SelsaRen.Backup.CentralRepositoryDatabase;
using MessageBox = System.Windows.Forms.MessageBox;
using System.ServiceProcess;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// Server Explorer user control
    /// </summary>
    public class ServerExplorer : XtraUserControl
    {
        #region Private Fields

        /// <summary>
        /// Container for the designer-created components such as the image collection, tooltip
        /// controller, popup menu and bar manager; Dispose releases it.
        /// </summary>
        private IContainer components;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ServerExplorer"/>
        /// </summary>
        public ServerExplorer()
        {
            // Sets a static option on ImagesComparer each time an instance is created, before the
            // designer code runs.
            ImagesComparer.CryptoServiceProvider = CryptoServiceProvider.SHA1CryptoServiceProvider;

            InitializeComponent();

            // SetIcons must follow InitializeComponent, because it fills the image collection and
            // sets image indexes on buttons that the designer code creates.
            SetIcons();
            // The tree stays bound to m_servers; later code changes that list in place and calls
            // RefreshDataSource rather than rebinding.
            treeServers.DataSource = m_servers;

            // Supplies tooltips for down servers and for databases, worked out for each hovered
            // cell.
            serverExplorerToolTipController.GetActiveObjectInfo
                += ServerExplorerToolTipController_GetActiveObjectInfo;
        }

        #endregion Constructors

        #region Enums

        /// <summary>
        /// Each value is used as an index into imageCollection, so the order of these keys has to
        /// match the order of the first eleven AddImage calls in SetIcons; button images start at
        /// index 11.
        /// </summary>
        private enum TreeviewIconKeys
        {
            ServerTick,
            ServerError,
            ServerRefresh,
            Database,
            DatabaseSetting,
            DatabaseRestore,
            DatabaseOffline,
            DatabaseExclamation,
            DatabaseTick,
            DatabaseAdd,
            DatabaseSettingAdd
        }

        #endregion Enums

        #region Public Events

        /// <summary>
        /// Selection changed event
        /// </summary>
        public event Action<object> SelectionChanged;

        /// <summary>
        /// Servers changed event
        /// </summary>
        public event Action<List<SqlServerInfo>> ServersChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// The action buttons are exposed so the host can attach click handlers; this control
        /// itself only places them in its right-click menu.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem BtnBackup
        {
            get { return btnBackup; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnCleanup
        {
            get { return btnCleanup; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnExecuteTSQL
        {
            get { return btnExecuteTSQL; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnLogShipping
        {
            get { return btnLogShipping; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnRebuildIndex
        {
            get { return btnRebuildIndex; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnReorganizeIndex
        {
            get { return btnReorganizeIndex; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnRestore
        {
            get { return btnRestore; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnRestoreObject
        {
            get { return btnRestoreObject; }
        }

        public DevExpress.XtraBars.BarButtonItem BtnShrink
        {
            get { return btnShrink; }
        }

        /// <summary>
        /// List of down servers
        /// </summary>
        public List<SqlInstanceAddress> DownServers
        {
            // Returns the live list, not a copy: LoadServerInfo adds an address when a server
            // fails to load and removes it when that server later loads successfully.
            get { return m_downServers; }
        }

        /// <summary>
        /// Non-system databases that GetAllObjectsNoSchedule found without an active backup job,
        /// across all loaded servers. LoadServerInfo replaces one server's entries at a time, and
        /// treeServers_GetSelectImage reads the list to set each database's IsSchedule flag. Null
        /// until the first server loads.
        /// </summary>
        public List<DBForSchedule> listForSchedule { get; set; }

        /// <summary>
        /// List of loaded sql servers
        /// </summary>
        public List<SqlServerInfo> LoadedServers
        {
            // Live list of servers whose load finished, both reachable and down. RefreshServers
            // clears it and at the end sorts it by ascending address, whatever the sort setting.
            get { return m_loadedServers; }
        }

        /// <summary>
        /// Gets or sets a popup menu
        /// </summary>
        public PopupMenu PopupMenu
        {
            get { return popupMenu; }
            set { popupMenu = value; }
        }

        /// <summary>
        /// Gets the selected database
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DatabaseInfo SelectedDatabase
        {
            get
            {
                // Null when the focused node is a server or when no node is focused.
                return treeServers.GetDataRecordByNode(treeServers.FocusedNode) as DatabaseInfo;
            }
        }

        /// <summary>
        /// Gets the selected sql server
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SqlServerInfo SelectedSqlServer
        {
            get
            {
                var server = treeServers.GetDataRecordByNode(treeServers.FocusedNode) as SqlServerInfo;
                if (server == null)
                {
                    // For a focused database node, the owning server is found by matching its
                    // address among the loaded servers. With no focused node, database is null and
                    // the comparison is made against a null address, so null comes back unless a
                    // loaded server's address is null too.
                    var database = treeServers.GetDataRecordByNode(treeServers.FocusedNode) as DatabaseInfo;
                    server = m_loadedServers.FirstOrDefault(i => i.Address.FullAddress == database?.Address.FullAddress);
                }

                return server;
            }
        }

        /// <summary>
        /// When this is on, ServerLoaded reapplies the remembered checked databases after each
        /// server load.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowCheckboxes
        {
            get
            {
                return treeServers.OptionsView.ShowCheckBoxes;
            }
            set
            {
                treeServers.OptionsView.ShowCheckBoxes = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Add new server
        /// </summary>
        public async void AddServer()
        {
            // The tree is reloaded only when the dialog returns OK. Because the method is async
            // void, a caller cannot await that reload.
            var form = new AddSqlServerConnectionForm(ConnectionMode.Server);
            if (form.ShowDialog() == DialogResult.OK)
            {
                await RefreshServers();
            }
        }        

        /// <summary>
        /// Turns off the focused-row highlight and paints selected rows red; nothing in this
        /// control reverts it.
        /// </summary>
        public void ChangeStyle()
        {
            treeServers.OptionsSelection.EnableAppearanceFocusedRow = false;
            treeServers.Appearance.SelectedRow.BackColor = Color.Red;
        }

        public void CheckDatabases(List<DatabaseInfo> checkedDatabases)
        {
            // Kept so that ServerLoaded can check these databases again after each reload. Nodes
            // that are not in the list are not unchecked here.
            m_checkedDatabases = checkedDatabases;
            CheckDatabases(treeServers.Nodes, m_checkedDatabases);
        }

        /// <summary>
        /// Edits connection for the selected server
        /// </summary>
        public async void EditServerConnection()
        {
            // Only a server node can be edited; a database node, or no focused node, shows an info
            // message instead.
            SqlServerInfo info = treeServers.GetDataRecordByNode(treeServers.FocusedNode) as SqlServerInfo;
            if (info == null)
            {
                MetroMessage.Info(ParentForm, Strings.ServerInstanceIsNotProvided);
                return;
            }

            // Errors from the dialog and from the reload that follows are logged and shown, not
            // passed to the caller.
            try
            {
                var form = new AddSqlServerConnectionForm(ConnectionMode.EditServer, info.Address);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    await RefreshServers();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                MetroMessage.Exception(ParentForm, ex);
            }
        }

        /// <summary>
        /// Returns the non-system databases of a server that no active backup job covers. A job
        /// counts only when it targets this server (compared as address strings), runs a
        /// BackupCommand and is enabled. Databases are matched by name. Any exception makes the
        /// whole result null rather than partial, so callers must handle null.
        /// </summary>
        public List<DBForSchedule> GetAllObjectsNoSchedule(SqlServerInfo serverInfo)
        {
            try
            {
                // All jobs are loaded on every call, so this runs once per loaded server.
                List<JobInfo> jobs = XController.Instance.GetJobs();
                List<DBForSchedule> list = new List<DBForSchedule>();
                List<DatabaseInfo> allDBs = serverInfo.Databases;
                List<string> listOfDatabases = new List<string>();
                // A positive value means the job still has a run ahead of it; only the sign is
                // used.
                double res;

                foreach (JobInfo job in jobs)
                {
                    if (job.InstanceAddress.ToString() == serverInfo.Address.ToString() && job.Command is BackupCommand && job.Enabled)
                    {
                        if (job.Schedule is OneTimeSchedule)
                        {
                            // Days until the single run; a run already in the past gives a
                            // negative value. Example: OccursOn two days ahead gives about 2, so
                            // the database counts as covered.
                            res = ((OneTimeSchedule)job.Schedule).OccursOn.Subtract(DateTime.Now).TotalDays;
                        }
                        else
                        {
                            // Every schedule that is not one-time is treated as recurring.
                            var rec = (RecurringSchedule)job.Schedule;

                            if (rec.Duration.EndDate.HasValue)
                            {
                                // The last run's time of day is the daily window's end time when
                                // one is set, otherwise the single daily time.
                                var end = (rec.DailyOccurance.EndAtTime != null)
                                ? rec.DailyOccurance.EndAtTime
                                : rec.DailyOccurance.OnceAt;


                                // The end moment is the end date combined with that time of day.
                                // The job still counts when one interval before that moment is
                                // later than now minus one second. Example: end date tomorrow, end
                                // time 23:00, hourly interval: tomorrow 22:00 is after now, so res
                                // is 1.
                                var endDateTime = rec.Duration.EndDate.Value.Date.Add(new TimeSpan(end.Hour, end.Minute, end.Second));
                                var every = job.Schedule.GetNextInterval();
                                res = (endDateTime - every) > DateTime.Now.AddSeconds(-1) ? 1 : 0;
                            }
                            else
                            {
                                // A recurring schedule without an end date always counts as
                                // active.
                                res = 1;
                            }
                        }

                        if (res > 0)
                        {
                            listOfDatabases.Add((((BackupCommand)job.Command)).Database.Name);
                        }
                    }
                }

                // Example: databases A, B and C, where C is a system database and an active job
                // backs up A, give only B.
                foreach (DatabaseInfo info in allDBs)
                {
                    if (!listOfDatabases.Contains(info.Name))
                    {
                        if (!info.IsSystemDatabase)
                        {
                            DBForSchedule bfs = new DBForSchedule();
                            bfs.dataBaseName = info.Name;
                            bfs.sqlServer = serverInfo;
                            list.Add(bfs);
                        }
                    }
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Checked server nodes are skipped; only database records are returned.
        /// </summary>
        public List<DatabaseInfo> GetCheckedDatabases()
        {
            List<DatabaseInfo> checkedDatabases = new List<DatabaseInfo>();
            foreach (TreeListNode node in treeServers.GetAllCheckedNodes())
            {
                DatabaseInfo info = treeServers.GetDataRecordByNode(node) as DatabaseInfo;
                if (info == null)
                {
                    continue;
                }

                checkedDatabases.Add(info);
            }
            return checkedDatabases;
        }

        /// <summary>
        /// Runs only for a server on the local machine; for a remote server it returns without a
        /// message. The context menu offers it only for local servers that reported a version
        /// mismatch.
        /// </summary>
        public async void InstallAgent()
        {
            var info = treeServers.GetDataRecordByNode(treeServers.FocusedNode) as SqlServerInfo;
            if (info == null)
            {
                MetroMessage.Info(ParentForm, Strings.ServerInstanceIsNotProvided);
                return;
            }

            if (Utils.IsLocalhost(info.Address.MachineAddress))
            {
                var form = new InstallBackupAgentForm(info.Address.MachineAddress);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    await RefreshServers();
                }
            }
        }

        /// <summary>
        /// Refreshes all servers asynchronously
        /// </summary>
        public async Task RefreshServers()
        {
            // Both lists are emptied and the tree redrawn before the agent list arrives, so old
            // nodes disappear at once.
            m_servers.Clear();
            m_loadedServers.Clear();
            treeServers.RefreshDataSource();

            // Fetched on a pool thread. A failure yields an empty list, which leaves the tree
            // empty and shows no error.
            var registeredServers = await Task.Run(() =>
            {
                try
                {
                    return XController.Instance.GetAllRegisteredAgents();
                }
                catch
                {
                    return new List<SqlInstanceAddress>();
                }
            });

            // The direction comes from the ServerNameAscending setting, read on every comparison.
            registeredServers.Sort((x, y) =>
            {
                if (Settings.Default.ServerNameAscending)
                {
                    return x.FullAddress.CompareTo(y.FullAddress);
                }
                else
                {
                    return y.FullAddress.CompareTo(x.FullAddress);
                }
            });

            // Placeholders in Unknown state make the tree show the address with a loading label
            // and the refresh icon until that server's load finishes.
            foreach (SqlInstanceAddress server in registeredServers)
            {
                m_servers.Add(new SqlServerInfo(server)
                {
                    ConnectionState = AgentConnectionState.Unknown
                });
            }

            treeServers.RefreshDataSource();
            treeServers.ExpandAll();
            // Lets the UI paint the placeholders before the loads start.
            Application.DoEvents();

            var tasks = new List<Task>();

            // All servers load concurrently; each LoadServerInfo replaces its own placeholder and
            // raises ServersChanged when it completes.
            foreach (SqlInstanceAddress server in registeredServers)
            {
                tasks.Add(LoadServerInfo(server));
            }

            await Task.WhenAll(tasks);

            // Finished loads are appended in the order they complete, so the list is sorted again
            // once all are done.
            if (Settings.Default.ServerNameAscending)
            {
                m_servers.Sort((a, b) => { return a.Address.FullAddress.CompareTo(b.Address.FullAddress); });
            }
            else
            {
                m_servers.Sort((a, b) => { return b.Address.FullAddress.CompareTo(a.Address.FullAddress); });
            }
            treeServers.RefreshDataSource();

            // The connection test to the central repository database runs on a pool thread, and an
            // exception counts as a failed connection.
            var canConnect = await Task.Run(() =>
            {
                try
                {
                    return XController.Instance.TestConnection(XController.Instance.CrdConnection);
                }
                catch
                {
                    return false;
                }
            });
            // On failure the method stops after the message, so m_loadedServers keeps completion
            // order and no final ServersChanged is raised here; the per-server events have already
            // fired.
            if (!canConnect)
            {
                MetroMessage.Info(this,
                    "SelsaRen Backup agent service cannot connect to central repository database." +
                    "\n\n" +
                    "If you are using windows authentication for central repository database connection check users " +
                    "permissions." +
                    "\n\n" +
                    "If you are using SQL authentication reconfigure central repository database connection");
                return;
            }

            // Loaded servers are always put in ascending address order, independent of the
            // setting.
            m_loadedServers.Sort((a, b) => { return a.Address.FullAddress.CompareTo(b.Address.FullAddress); });
            OnServersChanged();
        }

        public async void RemoveServer()
        {
            var server = treeServers.GetDataRecordByNode(treeServers.FocusedNode) as SqlServerInfo;
            if (server == null)
            {
                MetroMessage.Info(ParentForm, Strings.ServerInstanceIsNotProvided);
                return;
            }

            // After confirmation, the agent is unregistered and the whole tree is reloaded.
            if (MetroMessage.Question(ParentForm, string.Format(Strings.UninstallAgentPrompt, server.Address), MessageBoxButtons.YesNo)
                == DialogResult.Yes)
            {
                XController.Instance.UnregisterAgent(server.Address);
                await RefreshServers();
            }
        }

        #endregion Public Methods

        #region Event Handlers

        /// <summary>
        /// The toolbar and menu handlers delegate to the public methods, which check the focused
        /// node themselves.
        /// </summary>
        private void btnAddServer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            AddServer();
        }

        private void btnEditConnection_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EditServerConnection();
        }

        private async void btnRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await RefreshServers();
        }

        private void btnRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.RemoveServer();
        }

        private void btnUpdateAgent_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InstallAgent();
        }

        /// <summary>
        /// Walks every node depth first and checks each database node whose record matches an entry
        /// in the list, using DatabaseInfo.Equals. Server nodes have no DatabaseInfo record and are
        /// only descended into.
        /// </summary>
        private void CheckDatabases(TreeListNodes nodes, List<DatabaseInfo> checkedDatabases)
        {
            foreach (TreeListNode node in nodes)
            {
                DatabaseInfo driveInfo = treeServers.GetDataRecordByNode(node) as DatabaseInfo;
                DatabaseInfo info = checkedDatabases.Find(c => c.Equals(driveInfo));
                if (driveInfo != null && info != null)
                {
                    treeServers.SetNodeCheckState(node, CheckState.Checked, true);
                }
                CheckDatabases(node.Nodes, checkedDatabases);
            }
        }

        /// <summary>
        /// Loads one agent and swaps its tree entry for the result. Success yields an Active record
        /// and refreshes this server's share of listForSchedule. Any failure yields a Down record
        /// carrying error text for the tooltip. In both cases, the old entry for the address is
        /// removed from m_servers and m_loadedServers before the new one is appended.
        /// </summary>
        private async Task LoadServerInfo(SqlInstanceAddress agent)
        {
            string error = null;
            SqlServerInfo info = null;

            try
            {
                // On a pool thread, the agent's registration details are updated before the server
                // info is read.
                info = await Task.Run(() =>
                {
                    try
                    {
                        var agentConnectionInfo = XController.Instance.GetAgentConnectionInfo(agent);
                        XController.Instance.RegisterOrUpdateInstance(agentConnectionInfo);

                        return XController.Instance.GetServerInfo(agent);
                    }
                    catch (System.ServiceModel.ActionNotSupportedException)
                    {
                        // This exact text is matched by the tooltip handler and the context menu
                        // to offer an agent update.
                        error = "version mismatch";
                        return null;
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                        // Other errors are logged, and their message is kept for the tooltip.
                        error = e.Message.ToString();
                        return null;
                    }
                });

                if (info != null)
                {
                    // This replaces this server's entries in listForSchedule with its current
                    // result and keeps the entries of other servers. Nothing is added for this
                    // server when the job lookup threw.
                    listForSchedule = (listForSchedule ?? new List<DBForSchedule>())
                        .Where(c => c.sqlServer.Address.ToString() != info.Address.ToString())
                        .Concat(GetAllObjectsNoSchedule(info) ?? new List<DBForSchedule>())
                        .ToList();
                    // A successful load takes the address off the down list.
                    info.ConnectionState = AgentConnectionState.Active;
                    if (m_downServers.Contains(info.Address)) m_downServers.Remove(info.Address);
                }
                else
                {
                    // A null result with no caught error gets the generic unavailable text. The
                    // throw sends control into the catch below, which builds the Down record.
                    error = error ?? Strings.ServerUnavailableOrOffline;
                    throw new ArgumentNullException();
                }
            }
            catch
            {
                // Any exception thrown in the try block, not only the deliberate one, ends here
                // and produces a Down record with whatever error text was set.
                info = new SqlServerInfo(agent)
                {
                    ConnectionState = AgentConnectionState.Down,
                    LastError = error
                };
                m_downServers.Add(info.Address);
            }

            // Removing by address drops the Unknown placeholder, or an earlier result, so each
            // server appears once.
            m_servers.RemoveAll(c => c.Address.FullAddress == agent.FullAddress);
            m_loadedServers.RemoveAll(c => c.Address.FullAddress == agent.FullAddress);

            // Sorting applies only when a database list exists.
            if (info.Databases != null)
            {
                // Puts system databases first and user databases in descending name order.
                info.Databases.Sort((x, y) =>
                {
                    if (x.Name.Equals("master") && y.Name.Equals("master")
                        || x.Name.Equals("model") && y.Name.Equals("model")
                        || x.Name.Equals("msdb") && y.Name.Equals("msdb")
                        || x.Name.Equals("tempdb") && y.Name.Equals("tempdb"))
                    {
                        return 0;
                    }
                    if (x.Name.Equals("master") || x.Name.Equals("model")
                        || x.Name.Equals("msdb") || x.Name.Equals("tempdb"))
                    {
                        return -1;
                    }
                    if (y.Name.Equals("master") || y.Name.Equals("model")
                        || y.Name.Equals("msdb") || y.Name.Equals("tempdb"))
                    {
                        return +1;
                    }

                    return y.Name.CompareTo(x.Name);
                });

                // This ordering is the one the tree shows: the four system databases come ahead of
                // user databases. User databases then follow the first enabled setting among name
                // ascending, size ascending, size descending, last backup ascending and last
                // backup descending; with none enabled, names descend. Example: with all settings
                // off, Alpha and Beta show as Beta then Alpha.
                info.Databases.Sort((x, y) =>
                {
                    if (x.Name.Equals("master") && y.Name.Equals("master")
                       || x.Name.Equals("model") && y.Name.Equals("model")
                       || x.Name.Equals("msdb") && y.Name.Equals("msdb")
                       || x.Name.Equals("tempdb") && y.Name.Equals("tempdb"))
                    {
                        return 0;
                    }
                    if (x.Name.Equals("master") || x.Name.Equals("model")
                        || x.Name.Equals("msdb") || x.Name.Equals("tempdb"))
                    {
                        return -1;
                    }
                    if (y.Name.Equals("master") || y.Name.Equals("model")
                        || y.Name.Equals("msdb") || y.Name.Equals("tempdb"))
                    {
                        return +1;
                    }

                    if (Settings.Default.DatabaseNameAscending)
                    {
                        return x.Name.CompareTo(y.Name);
                    }
                    else if (Settings.Default.DatabaseSizeAscending)
                    {
                        return x.DatabaseSize.CompareTo(y.DatabaseSize);
                    }
                    else if (Settings.Default.DatabaseSizeDescending)
                    {
                        return y.DatabaseSize.CompareTo(x.DatabaseSize);
                    }
                    else if (Settings.Default.DatabaseBackupAscending)
                    {
                        return x.LastBackup.CompareTo(y.LastBackup);
                    }
                    else if (Settings.Default.DatabaseBackupDescending)
                    {
                        return y.LastBackup.CompareTo(x.LastBackup);
                    }

                    return y.Name.CompareTo(x.Name);
                });
            }

            m_servers.Add(info);
            m_loadedServers.Add(info);
            // ServerLoaded redraws the tree and reapplies check marks, moving onto the UI thread
            // when needed.
            ServerLoaded();

            OnServersChanged();
        }

        /// <summary>
        /// Subscribers get a copy of m_servers, so later reloads do not change the list they
        /// received.
        /// </summary>
        private void OnServersChanged()
        {
            if (ServersChanged != null)
            {
                ServersChanged.Invoke(m_servers.ToList<SqlServerInfo>());
            }
        }

        /// <summary>
        /// Only tree cells get a tooltip here; other hit areas keep the default behaviour.
        /// </summary>
        private void ServerExplorerToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl is TreeList)
            {
                TreeList tree = e.SelectedControl as TreeList;

                TreeListHitInfo info = tree.CalcHitInfo(e.ControlMousePosition);

                if (info.HitInfoType == HitInfoType.Cell)
                {
                    object record = treeServers.GetDataRecordByNode(info.Node);
                    var server = record as SqlServerInfo;
                    if (server != null && server.ConnectionState == AgentConnectionState.Down)
                    {
                        object objectInfo = new TreeListCellToolTipInfo(info.Node, info.Column, null);
                        string message = null;

                        // A version mismatch gets advice that depends on whether the agent runs on
                        // this machine, in line with InstallAgent, which supports only local
                        // servers.
                        if (server.LastError == "version mismatch")
                        {
                            if (Utils.IsLocalhost(server.Address.MachineAddress))
                            {
                                message = "SelsaRen Backup agent version does not match the application version. Update SelsaRen Backup agent from context menu.";
                            }
                            else
                            {
                                message = "SelsaRen Backup agent version on this SQL server does not match the application version. Update SelsaRen Backup agent with latest application installer.";
                            }
                        }
                        else
                        {
                            // Any other failure shows the stored error text as it is.
                            message = server.LastError;
                        }

                        e.Info = new ToolTipControlInfo(objectInfo, message);
                    }

                    // A record is either a server or a database, and the two database branches
                    // differ in IsSchedule, so at most one branch sets e.Info.
                    var database = record as DatabaseInfo;
                    // IsSchedule true means GetAllObjectsNoSchedule listed the database. State 0
                    // leaves out the restoring (1) and offline (6) states that the tree labels.
                    if (database != null && database.IsSchedule == true && database.State == 0)
                    {
                        object objectInfo = new TreeListCellToolTipInfo(info.Node, info.Column, null);
                        string message = "There is no defined backup schedule for this database, or it uses the expired schedule";
                        e.Info = new ToolTipControlInfo(objectInfo, message);
                    }
                    // System databases get no tooltip in this case.
                    if (database != null && database.IsSchedule == false && database.State == 0 && database.IsSystemDatabase == false)
                    {
                        object objectInfo = new TreeListCellToolTipInfo(info.Node, info.Column, null);
                        string message = "The database uses regular backup schedule";
                        e.Info = new ToolTipControlInfo(objectInfo, message);
                    }
                }
            }
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Called after each server load. On another thread it re-invokes itself synchronously on
        /// the UI thread and returns.
        /// </summary>
        private void ServerLoaded()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(ServerLoaded));
                return;
            }

            treeServers.RefreshDataSource();
            treeServers.ExpandAll();
            // Lets the tree repaint between server loads.
            Application.DoEvents();

            // Check marks from m_checkedDatabases are reapplied after every refresh of the data.
            if (ShowCheckboxes)
            {
                CheckDatabases(treeServers.Nodes, m_checkedDatabases);
            }
        }

        private void SetIcons()
        {
            // Clears the images loaded from the designer's stream and sets the size from one small
            // icon, so all images added below share that size.
            imageCollection.Clear();
            imageCollection.ImageSize = IconsExtensions.Small(Icons.DatabaseOffline).Size;

            // Indexes 0 to 10 are looked up through TreeviewIconKeys.
            imageCollection.AddImage(IconsExtensions.Small(Icons.ServerTickAlt));
            imageCollection.AddImage(IconsExtensions.Small(Icons.ServerExclamation));
            imageCollection.AddImage(IconsExtensions.Small(Icons.ServerRefresh));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Database));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseGo));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseSync));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseError));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Database, Overlays.Plus, OverlayDock.BottomRight));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Database, Overlays.Secure, OverlayDock.BottomRight));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Database, Overlays.Ok, OverlayDock.BottomRight));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseGo, Overlays.Ok, OverlayDock.BottomRight));

            // Indexes 11 to 24 are the button images assigned at the end of this method.
            imageCollection.AddImage(IconsExtensions.Small(Icons.ServerAdd));
            imageCollection.AddImage(IconsExtensions.Small(Icons.ServerEdit));
            imageCollection.AddImage(IconsExtensions.Small(Icons.ServerRefresh));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Remove));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseSave));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseSync));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseLightning));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseSettingHot));
            imageCollection.AddImage(IconsExtensions.Small(Icons.DatabaseClean));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Settings));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Index));
            imageCollection.AddImage(IconsExtensions.Small(Icons.Reindex));
            imageCollection.AddImage(IconsExtensions.Small(Icons.BigReindex));
            imageCollection.AddImage(IconsExtensions.Small(Icons.ExecuteTSQL));

            // Each index is the position of an AddImage call above, so adding or moving an image
            // shifts these. Example: ServerAdd is the twelfth image added, which gives index 11.
            btnAddServer.ImageIndex = 11;
            btnEditConnection.ImageIndex = 12;
            btnRefresh.ImageIndex = 13;
            btnRemove.ImageIndex = 14;
            btnBackup.ImageIndex = 15;
            btnRestore.ImageIndex = 16;
            btnLogShipping.ImageIndex = 17;
            btnRestoreObject.ImageIndex = 18;
            btnCleanup.ImageIndex = 19;
            btnShrink.ImageIndex = 20;
            btnSubIndex.ImageIndex = 21;
            btnReorganizeIndex.ImageIndex = 22;
            btnRebuildIndex.ImageIndex = 23;
            btnExecuteTSQL.ImageIndex = 24;
        }

        /// <summary>
        /// Raises SelectionChanged with the focused record: a SqlServerInfo, a DatabaseInfo, or
        /// null when nothing is focused.
        /// </summary>
        private void treeServers_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (SelectionChanged == null)
            {
                return;
            }

            SelectionChanged(treeServers.GetDataRecordByNode(treeServers.FocusedNode));
        }

        /// <summary>
        /// Label text is computed on demand from each record. Example: an active server shows its
        /// address followed by its version in parentheses, and a server still loading shows its
        /// address with a loading suffix.
        /// </summary>
        private void treeServers_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            object obj = treeServers.GetDataRecordByNode(e.Node);
            SqlServerInfo serverInfo = obj as SqlServerInfo;
            if (serverInfo != null)
            {
                if (serverInfo.ConnectionState == AgentConnectionState.Unknown)
                {
                    e.Value = serverInfo.Address.FullAddress + " (Loading...)";
                }
                else if (serverInfo.ConnectionState == AgentConnectionState.Down)
                {
                    e.Value = serverInfo.Address.FullAddress;
                }
                else if (serverInfo.ConnectionState == AgentConnectionState.Active)
                {
                    e.Value = string.Format("{0} ({1})", serverInfo.Address.FullAddress, serverInfo.ServerVersion);
                }
            }
            else
            {
                var databaseInfo = obj as DatabaseInfo;
                if (databaseInfo != null)
                {
                    // States 1 and 6 get restoring and offline suffixes; other states show the
                    // plain name.
                    if (databaseInfo.State == 1)
                    {
                        e.Value = databaseInfo.Name + " (Restoring...)";
                    }
                    else if (databaseInfo.State == 6)
                    {
                        e.Value = databaseInfo.Name + " (Offline)";
                    }
                    else
                    {
                        e.Value = databaseInfo.Name;
                    }
                    // System database nodes are hidden or shown here from the ShowSysDatabases
                    // setting, so the setting takes effect as nodes are displayed.
                    if (databaseInfo.IsSystemDatabase)
                    {
                        e.Node.Visible = Settings.Default.ShowSysDatabases;
                    }
                }
            }
        }

        /// <summary>
        /// Picks each node's icon by enum index into imageCollection.
        /// </summary>
        private void treeServers_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            object obj = treeServers.GetDataRecordByNode(e.Node);
            SqlServerInfo serverInfo = obj as SqlServerInfo;
            if (serverInfo != null)
            {
                if (serverInfo.ConnectionState == AgentConnectionState.Unknown)
                {
                    e.NodeImageIndex = (int)TreeviewIconKeys.ServerRefresh;
                }
                else if (serverInfo.ConnectionState == AgentConnectionState.Down)
                {
                    e.NodeImageIndex = (int)TreeviewIconKeys.ServerError;
                }
                else if (serverInfo.ConnectionState == AgentConnectionState.Active)
                {
                    e.NodeImageIndex = (int)TreeviewIconKeys.ServerTick;
                }
            }
            else
            {
                var databaseInfo = obj as DatabaseInfo;
                if (databaseInfo != null)
                {
                    // Sets IsSchedule on a database found in listForSchedule by name and server
                    // address. This handler only ever sets the flag to true; it never clears it.
                    if (listForSchedule != null)
                    {
                        foreach (var item in listForSchedule)
                        {
                            if (item.dataBaseName.ToString() == databaseInfo.Name
                                &&
                                item.sqlServer.Address.ToString() == databaseInfo.Address.ToString())
                            {
                                databaseInfo.IsSchedule = true;
                            }
                        }
                    }
                    // Icon priority is system database, then restoring, then offline, then the
                    // schedule flag. A flagged database gets the plain Database icon, and others
                    // get the DatabaseTick key.
                    if (databaseInfo.IsSystemDatabase)
                    {
                        e.NodeImageIndex = (int)TreeviewIconKeys.Database;
                    }
                    else if (databaseInfo.State == 1)
                    {
                        e.NodeImageIndex = (int)TreeviewIconKeys.DatabaseRestore;
                    }
                    else if (databaseInfo.State == 6)
                    {
                        e.NodeImageIndex = (int)TreeviewIconKeys.DatabaseOffline;
                    }
                    else
                    {
                        if (databaseInfo.IsSchedule == true)
                        {
                            e.NodeImageIndex = (int)TreeviewIconKeys.Database;
                        }
                        else
                            e.NodeImageIndex = (int)TreeviewIconKeys.DatabaseTick;
                    }
                }
            }
        }

        /// <summary>
        /// A right click focuses the node under the pointer, which is null over empty space, and
        /// rebuilds the menu for that kind of node.
        /// </summary>
        private void treeServers_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var point = treeServers.PointToClient(Control.MousePosition);
                var hitInfo = treeServers.CalcHitInfo(point);
                treeServers.FocusedNode = hitInfo.Node;

                popupMenu.BeginUpdate();
                popupMenu.ItemLinks.Clear();

                object nodeInfo = treeServers.GetDataRecordByNode(treeServers.FocusedNode);
                SqlServerInfo serverInfo = nodeInfo as SqlServerInfo;
                if (serverInfo != null)
                {
                    popupMenu.ItemLinks.Add(btnEditConnection);
                    popupMenu.ItemLinks.Add(btnRemove);
                    popupMenu.ItemLinks.Add(btnRefresh);

                    // The true argument starts a new group, drawn with a separator before the
                    // item.
                    popupMenu.ItemLinks.Add(btnBackup, true);
                    popupMenu.ItemLinks.Add(btnRestore);
                    popupMenu.ItemLinks.Add(btnLogShipping);
                    popupMenu.ItemLinks.Add(btnCleanup, true);
                    popupMenu.ItemLinks.Add(btnExecuteTSQL);
                    popupMenu.ItemLinks.Add(btnRestoreObject);

                    // Update agent appears only for a local server whose last load set the version
                    // mismatch text in LoadServerInfo.
                    if (serverInfo.LastError == "version mismatch" && Utils.IsLocalhost(serverInfo.Address.MachineAddress))
                    {
                        popupMenu.ItemLinks.Add(btnUpdateAgent, true);
                    }
                }

                if (nodeInfo is DatabaseInfo)
                {
                    popupMenu.ItemLinks.Add(btnBackup);
                    popupMenu.ItemLinks.Add(btnRestore);
                    popupMenu.ItemLinks.Add(btnLogShipping);
                    popupMenu.ItemLinks.Add(btnSubIndex, true);

                    popupMenu.ItemLinks.Add(btnShrink);
                    popupMenu.ItemLinks.Add(btnExecuteTSQL);
                    popupMenu.ItemLinks.Add(btnRestoreObject);
                }

                // Empty space offers only adding a server and refreshing.
                if (nodeInfo == null)
                {
                    popupMenu.ItemLinks.Add(btnAddServer);
                    popupMenu.ItemLinks.Add(btnRefresh);
                }

                popupMenu.EndUpdate();
                // The menu opens at the mouse position in screen coordinates.
                popupMenu.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// System databases are drawn in italics; servers and user databases keep the default
        /// style.
        /// </summary>
        private void treeServers_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            DatabaseInfo info = treeServers.GetDataRecordByNode(e.Node) as DatabaseInfo;
            if (info == null)
            {
                return;
            }
            if (info.IsSystemDatabase)
            {
                e.Appearance.FontStyleDelta = FontStyle.Italic;
            }            
        }

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Databases to check again after each reload; set by the public CheckDatabases.
        /// </summary>
        private List<DatabaseInfo> m_checkedDatabases = new List<DatabaseInfo>();
        /// <summary>
        /// Addresses whose last load failed.
        /// </summary>
        private List<SqlInstanceAddress> m_downServers = new List<SqlInstanceAddress>();
        /// <summary>
        /// Servers whose load has finished, whether reachable or down.
        /// </summary>
        private List<SqlServerInfo> m_loadedServers = new List<SqlServerInfo>();
        private object m_lock = new object();
        /// <summary>
        /// Tree data source: it holds placeholders during a refresh, which are replaced one by one
        /// with loaded or down records.
        /// </summary>
        private ServerExplorerDatasource m_servers = new ServerExplorerDatasource();

        private DevExpress.XtraTreeList.TreeList treeServers;
        private DevExpress.XtraTreeList.Columns.TreeListColumn Server;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem btnAddServer;
        private DevExpress.XtraBars.BarButtonItem btnEditConnection;
        private DevExpress.XtraBars.BarButtonItem btnRemove;
        private DevExpress.XtraBars.BarButtonItem btnRefresh;
        private DevExpress.Utils.ToolTipController serverExplorerToolTipController;
        private DevExpress.XtraBars.BarButtonItem btnUpdateAgent;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.BarButtonItem btnBackup;
        private DevExpress.XtraBars.BarButtonItem btnRestore;
        private DevExpress.XtraBars.BarButtonItem btnLogShipping;
        private DevExpress.XtraBars.BarButtonItem btnCleanup;
        private DevExpress.XtraBars.BarButtonItem btnShrink;
        private DevExpress.XtraBars.BarButtonItem btnRestoreObject;
        private DevExpress.XtraBars.BarSubItem btnSubIndex;
        private DevExpress.XtraBars.BarButtonItem btnReorganizeIndex;
        private DevExpress.XtraBars.BarButtonItem btnRebuildIndex;
        private DevExpress.XtraBars.BarButtonItem btnExecuteTSQL;

        #endregion Private Fields

        #region Dispose

        /// <summary>
        /// Disposes this instance
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components, including the image collection, tooltip
            // controller, popup menu and bar manager.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Code generated by visual studio designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerExplorer));
            this.treeServers = new DevExpress.XtraTreeList.TreeList();
            this.Server = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.serverExplorerToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnAddServer = new DevExpress.XtraBars.BarButtonItem();
            this.btnEditConnection = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemove = new DevExpress.XtraBars.BarButtonItem();
            this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.btnBackup = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestore = new DevExpress.XtraBars.BarButtonItem();
            this.btnRestoreObject = new DevExpress.XtraBars.BarButtonItem();
            this.btnLogShipping = new DevExpress.XtraBars.BarButtonItem();
            this.btnCleanup = new DevExpress.XtraBars.BarButtonItem();
            this.btnShrink = new DevExpress.XtraBars.BarButtonItem();
            this.btnSubIndex = new DevExpress.XtraBars.BarSubItem();
            this.btnReorganizeIndex = new DevExpress.XtraBars.BarButtonItem();
            this.btnRebuildIndex = new DevExpress.XtraBars.BarButtonItem();
            this.btnExecuteTSQL = new DevExpress.XtraBars.BarButtonItem();
            this.btnUpdateAgent = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.treeServers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeServers
            // 
            this.treeServers.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Server});
            this.treeServers.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeServers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeServers.Location = new System.Drawing.Point(0, 0);
            this.treeServers.Name = "treeServers";
            this.treeServers.OptionsBehavior.AllowRecursiveNodeChecking = true;
            this.treeServers.OptionsBehavior.Editable = false;
            this.treeServers.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            this.treeServers.OptionsClipboard.CopyNodeHierarchy = DevExpress.Utils.DefaultBoolean.True;
            this.treeServers.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeServers.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
            this.treeServers.OptionsView.ShowColumns = false;
            this.treeServers.OptionsView.ShowHorzLines = false;
            this.treeServers.OptionsView.ShowIndicator = false;
            this.treeServers.OptionsView.ShowVertLines = false;
            this.treeServers.RootValue = ((short)(0));
            this.treeServers.SelectImageList = this.imageCollection;
            this.treeServers.Size = new System.Drawing.Size(312, 614);
            this.treeServers.TabIndex = 6;
            this.treeServers.ToolTipController = this.serverExplorerToolTipController;
            this.treeServers.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.treeServers_GetNodeDisplayValue);
            this.treeServers.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.treeServers_GetSelectImage);
            this.treeServers.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeServers_NodeCellStyle);
            this.treeServers.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeServers_FocusedNodeChanged);
            this.treeServers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeServers_MouseDown);
            // 
            // Server
            // 
            this.Server.Caption = "Server";
            this.Server.FieldName = "Server";
            this.Server.MinWidth = 34;
            this.Server.Name = "Server";
            this.Server.Visible = true;
            this.Server.VisibleIndex = 0;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            // 
            // serverExplorerToolTipController
            // 
            this.serverExplorerToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(595, 339);
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DrawBorder = false;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            // 
            // bar1
            // 
            this.bar1.BarName = "Main menu";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.FloatLocation = new System.Drawing.Point(595, 339);
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawBorder = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            // 
            // bar3
            // 
            this.bar3.BarName = "Main menu";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar3.FloatLocation = new System.Drawing.Point(595, 339);
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawBorder = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddServer),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnEditConnection),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnBackup),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRestore),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRestoreObject),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnLogShipping),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCleanup),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnShrink),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSubIndex),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExecuteTSQL),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUpdateAgent)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // btnAddServer
            // 
            this.btnAddServer.Caption = "Add";
            this.btnAddServer.Id = 0;
            this.btnAddServer.Name = "btnAddServer";
            this.btnAddServer.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnAddServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddServer_ItemClick);
            // 
            // btnEditConnection
            // 
            this.btnEditConnection.Caption = "Edit connection";
            this.btnEditConnection.Id = 1;
            this.btnEditConnection.Name = "btnEditConnection";
            this.btnEditConnection.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnEditConnection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditConnection_ItemClick);
            // 
            // btnRemove
            // 
            this.btnRemove.Caption = "Remove";
            this.btnRemove.Id = 2;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemove_ItemClick);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Caption = "Refresh";
            this.btnRefresh.Id = 3;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefresh_ItemClick);
            // 
            // btnBackup
            // 
            this.btnBackup.Caption = "Backup";
            this.btnBackup.Id = 5;
            this.btnBackup.Name = "btnBackup";
            // 
            // btnRestore
            // 
            this.btnRestore.Caption = "Restore";
            this.btnRestore.Id = 6;
            this.btnRestore.Name = "btnRestore";
            // 
            // btnRestoreObject
            // 
            this.btnRestoreObject.Caption = "Restore object";
            this.btnRestoreObject.Id = 10;
            this.btnRestoreObject.Name = "btnRestoreObject";
            // 
            // btnLogShipping
            // 
            this.btnLogShipping.Caption = "Log shipping";
            this.btnLogShipping.Id = 7;
            this.btnLogShipping.Name = "btnLogShipping";
            // 
            // btnCleanup
            // 
            this.btnCleanup.Caption = "Cleanup";
            this.btnCleanup.Id = 8;
            this.btnCleanup.Name = "btnCleanup";
            // 
            // btnShrink
            // 
            this.btnShrink.Caption = "Shrink";
            this.btnShrink.Id = 9;
            this.btnShrink.Name = "btnShrink";
            // 
            // btnSubIndex
            // 
            this.btnSubIndex.Caption = "Index";
            this.btnSubIndex.Id = 11;
            this.btnSubIndex.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnReorganizeIndex),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRebuildIndex)});
            this.btnSubIndex.Name = "btnSubIndex";
            // 
            // btnReorganizeIndex
            // 
            this.btnReorganizeIndex.Caption = "Reorganize";
            this.btnReorganizeIndex.Id = 12;
            this.btnReorganizeIndex.Name = "btnReorganizeIndex";
            // 
            // btnRebuildIndex
            // 
            this.btnRebuildIndex.Caption = "Rebuild";
            this.btnRebuildIndex.Id = 13;
            this.btnRebuildIndex.Name = "btnRebuildIndex";
            // 
            // btnExecuteTSQL
            // 
            this.btnExecuteTSQL.Caption = "Execute T-SQL";
            this.btnExecuteTSQL.Id = 14;
            this.btnExecuteTSQL.Name = "btnExecuteTSQL";
            // 
            // btnUpdateAgent
            // 
            this.btnUpdateAgent.Caption = "Update agent";
            this.btnUpdateAgent.Id = 4;
            this.btnUpdateAgent.Name = "btnUpdateAgent";
            this.btnUpdateAgent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUpdateAgent_ItemClick);
            // 
            // barManager
            // 
            this.barManager.Controller = this.barAndDockingController1;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Images = this.imageCollection;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnAddServer,
            this.btnEditConnection,
            this.btnRemove,
            this.btnRefresh,
            this.btnUpdateAgent,
            this.btnBackup,
            this.btnRestore,
            this.btnLogShipping,
            this.btnCleanup,
            this.btnShrink,
            this.btnRestoreObject,
            this.btnSubIndex,
            this.btnReorganizeIndex,
            this.btnRebuildIndex,
            this.btnExecuteTSQL});
            this.barManager.MaxItemId = 15;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            this.barAndDockingController1.PropertiesDocking.ViewStyle = DevExpress.XtraBars.Docking2010.Views.DockingViewStyle.Light;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(312, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 614);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(312, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 614);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(312, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 614);
            // 
            // ServerExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.treeServers);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ServerExplorer";
            this.Size = new System.Drawing.Size(312, 614);
            ((System.ComponentModel.ISupportInitialize)(this.treeServers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Code generated by visual studio designer

    }
}
