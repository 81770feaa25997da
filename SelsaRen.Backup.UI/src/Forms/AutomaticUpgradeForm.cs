/*
 * Shows one grid row per distinct agent machine and lets the user start or stop an agent service,
 * run automatic fixes and upgrade the central repository. Load and Refresh both go through
 * ReloadAgents, which queries the agents on a worker thread, then rebinds the grid and decides
 * whether Upgrade is enabled. Start and stop act on the focused row and then reload. m_agents is
 * the shared state: ReloadAgents replaces it, and AutoFix and the grid read it. A successful or
 * unneeded repository upgrade closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.UI.Upgrade;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using Strings = SelsaRen.Backup.UI.Properties.Strings;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Upgrades the registered agents and the central repository (Upgrade/Upgrade.cs): lists each
    /// agent's machine with its agent and updater states and version, starts or stops the agent
    /// service through the updater, fixes what TryAutoFix can, and brings the repository up to date.
    /// </summary>
    public class AutomaticUpgradeForm : XtraForm
    {
        /// <summary>
        /// Starts empty so the grid and the Upgrade check have a list before the first load
        /// finishes. If a load fails, the previous list stays bound. Before any successful load
        /// that is this empty list, for which All returns true, so Upgrade is enabled.
        /// </summary>
        private List<UpgradableAgent> m_agents = new List<UpgradableAgent>();

        private LabelControl lblWelcome;
        private GridControl gridAgents;
        private GridView gridViewAgents;
        private SimpleButton btnRefresh;
        private SimpleButton btnAutoFix;
        private SimpleButton btnStartAgent;
        private SimpleButton btnStopAgent;
        private SimpleButton btnUpgrade;
        private SimpleButton btnCancel;

        public AutomaticUpgradeForm()
        {
            InitializeComponent();
            // The handler is async void. ReloadAgents catches its own failures, so nothing escapes
            // here.
            Load += async (sender, e) => await ReloadAgents();
        }

        private void InitializeComponent()
        {
            lblWelcome = new LabelControl { Dock = DockStyle.Top, AutoSize = false, Height = 60, Padding = new Padding(8) };
            lblWelcome.Text = string.Format(Strings.UpgradeWelcomeText, Assembly.GetExecutingAssembly().GetName().Version)
                + Environment.NewLine + Strings.BackupAgentsArentInstalledOrRunnigLatestVersion
                + Environment.NewLine + Strings.UpgradeIntroText;

            gridViewAgents = new GridView();
            gridViewAgents.Columns.AddVisible("Machine", "Machine");
            gridViewAgents.Columns.AddVisible("Version", "Version");
            gridViewAgents.Columns.AddVisible("AgentRunningString", "Agent");
            gridViewAgents.Columns.AddVisible("UpdaterRunningString", "Updater");
            gridViewAgents.Columns.AddVisible("NeedUpgrade", "Needs upgrade");
            gridViewAgents.OptionsBehavior.Editable = false;
            gridAgents = new GridControl { Dock = DockStyle.Fill };
            gridAgents.MainView = gridViewAgents;

            btnRefresh = Button("Refresh", async () => await ReloadAgents());
            btnAutoFix = Button("Auto fix", AutoFix);
            btnStartAgent = Button("Start agent", async () => await RunOnFocusedAgent(agent => agent.StartAgentService()));
            btnStopAgent = Button("Stop agent", async () => await RunOnFocusedAgent(agent => agent.StopAgentService()));
            btnUpgrade = Button("Upgrade", UpgradeRepository);
            btnCancel = Button("Cancel", () => DialogResult = DialogResult.Cancel);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnUpgrade, btnStopAgent, btnStartAgent, btnAutoFix, btnRefresh });

            Controls.Add(gridAgents);
            Controls.Add(buttons);
            Controls.Add(lblWelcome);
            AcceptButton = btnUpgrade;
            CancelButton = btnCancel;
            ClientSize = new Size(640, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = "SelsaRen Backup Upgrade";
        }

        /// <summary>
        /// Async lambdas passed as the Action run fire-and-forget. Their awaits resume on the UI
        /// thread.
        /// </summary>
        private SimpleButton Button(string text, Action click)
        {
            var button = new SimpleButton { Text = text, Width = 90 };
            button.Click += (sender, e) => click();
            return button;
        }

        /// <summary>
        /// Reads the machines of the registered agents from the repository and asks each one for
        /// its agent, its version and its updater.
        /// </summary>
        public async Task ReloadAgents()
        {
            UseWaitCursor = true;
            try
            {
                // The repository query and the per-machine probes run off the UI thread. The await
                // resumes on the UI thread, so the grid is rebound there.
                m_agents = await Task.Run(() =>
                {
                    // Agents are grouped by machine, ignoring case: instances on "SRV1" and "srv1"
                    // give a single row.
                    var agents = XController.Instance.GetAllRegisteredAgents()
                        .Select(address => address.MachineAddress)
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .Select(machine => new UpgradableAgent(machine))
                        .ToList();
                    // Machines are probed one after another, so a reload takes longer with each
                    // registered machine.
                    agents.ForEach(agent => agent.ReloadInfo());
                    return agents;
                });
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Exception(this, exception);
            }
            finally
            {
                UseWaitCursor = false;
            }

            // This also runs after a failed load and rebinds the previous list.
            gridAgents.DataSource = m_agents;
            // Upgrade is enabled only when every listed machine meets the prerequisites.
            btnUpgrade.Enabled = m_agents.All(agent => agent.MeetPrerequisites());
        }

        private async Task RunOnFocusedAgent(Func<UpgradableAgent, Task> action)
        {
            // With no focused row nothing runs and the grid is not reloaded.
            if (gridViewAgents.GetFocusedRow() is UpgradableAgent agent)
            {
                await action(agent);
                await ReloadAgents();
            }
        }

        /// <summary>
        /// Starts the one service that is down on each machine; the states show after Refresh.
        /// </summary>
        private void AutoFix()
        {
            m_agents.ForEach(agent => agent.TryAutoFix());
        }

        /// <summary>
        /// The method is async void and is wired through Button. Every failure is caught here,
        /// logged and shown as a warning, and the dialog stays open.
        /// </summary>
        private async void UpgradeRepository()
        {
            try
            {
                // The welcome text is replaced by the progress text and is not restored if the
                // upgrade fails.
                lblWelcome.Text = Strings.UpgradingCRD;
                // When no upgrade is needed, the dialog still closes with OK.
                if (UpgradableCentralRepository.NeedUpgrade())
                {
                    await new UpgradableCentralRepository().Upgrade();
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, Strings.CrdUpgradeFailed + Environment.NewLine + exception.Message);
            }
        }
    }
}
