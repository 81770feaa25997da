/*
 * Drives two kinds of upgrade from the UI: stepping the central repository's stored version up to
 * the target, and checking and starting the agent and updater services on one machine. On the
 * repository side, each step class rewrites data and then stores its own version number, so the
 * next check picks up where the previous step stopped. On the agent side, ReloadInfo caches ping
 * and version results in properties, and MeetPrerequisites, TryAutoFix and NeedUpgrade only read
 * those cached values, so ReloadInfo has to run first for them to mean anything.
 */
using System;
using System.ServiceProcess;
using System.Threading.Tasks;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Common.Logging;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq;

namespace SelsaRen.Backup.UI.Upgrade
{
    internal class UpgradableCentralRepository
    {
        /// <summary>
        /// Target version; a repository at any lower number is reported as needing an upgrade, and
        /// the last step in Upgrade brings it to this value.
        /// </summary>
        public const int CRD_UPGRADE_VERSION = 7;

        /// <summary>
        /// Checks if the repository version needs to be upgraded
        /// </summary>
        /// <returns></returns>
        public static bool NeedUpgrade()
        {
            // Any failure while reading the version, such as a failed connection, is rethrown
            // wrapped in a connection-failure exception, with the original as the inner exception.
            try
            {
                if (XController.Repository.GetVersion() < CRD_UPGRADE_VERSION)
                {
                    return true;
                }
                else return false;
            }
            catch (Exception ex)
            { throw new Exception("SelsaRen Backup Upgrade failed to connect to Central repository", ex); }
        }

        /// <summary>
        /// Upgrades the repository
        /// </summary>
        public async Task Upgrade()
        {
            try
            {
                // The checks are separate ifs, not else-ifs, and each one re-reads the version
                // after the previous step has stored its own, so the steps chain: a repository at
                // version 3 runs the v4, v5, v6 and v7 steps in this one call and ends at 7. Each
                // step is awaited on a thread-pool thread before the next check, so steps never
                // overlap, and a step that throws stops the chain at the last completed version.
                if (XController.Repository.GetVersion() == 1)
                {
                    await Task.Run(() =>
                    {
                        UpgradeCentralRepository_v2 upgradeV2 = new UpgradeCentralRepository_v2();
                        upgradeV2.DoUpgrade();
                    });
                }

                if (XController.Repository.GetVersion() == 2)
                {
                    await Task.Run(() =>
                    {
                        UpgradeCentralRepository_v3 upgradeV3 = new UpgradeCentralRepository_v3();
                        upgradeV3.DoUpgrade();
                    });
                }

                if (XController.Repository.GetVersion() == 3)
                {
                    await Task.Run(() =>
                    {
                        UpgradeCentralRepository_v4 upgradeV4 = new UpgradeCentralRepository_v4();
                        upgradeV4.DoUpgrade();
                    });
                }

                if (XController.Repository.GetVersion() == 4)
                {
                    await Task.Run(() =>
                    {
                        UpgradeCentralRepository_v5 upgradeV5 = new UpgradeCentralRepository_v5();
                        upgradeV5.DoUpgrade();
                    });
                }

                if (XController.Repository.GetVersion() == 5)
                {
                    await Task.Run(() =>
                    {
                        UpgradeCentralRepository_v6 upgradeV6 = new UpgradeCentralRepository_v6();
                        upgradeV6.DoUpgrade();
                    });
                }
                if (XController.Repository.GetVersion() == 6)
                {
                    await Task.Run(() =>
                    {
                        UpgradeCentralRepository_v7 upgradeV7 = new UpgradeCentralRepository_v7();
                        upgradeV7.DoUpgrade();
                    });
                }
            }
            catch (Exception ex)
            { throw new Exception("SelsaRen Backup Upgrade failed to upgrade Central repository", ex); }
        }
    }

    internal class UpgradableAgent
    {
        public string Machine { get; private set; } = null;

        public bool AgentRunning { get; set; } = false;

        public bool UpdaterRunning { get; set; } = false;

        /// <summary>
        /// Stays null when the version cannot be read; NeedUpgrade is true then.
        /// </summary>
        public Version Version { get; set; } = null;

        public string AgentRunningString
        {
            get
            {
                if (AgentRunning == false)
                {
                    return "Not running";
                }
                else
                {
                    return "Running";
                }
            }
        }

        public string UpdaterRunningString
        {
            get
            {
                if (UpdaterRunning == false)
                {
                    return "Not running";
                }
                else
                {
                    return "Running";
                }
            }
        }

        public bool NeedUpgrade
        {
            get
            {
                // Compares against this running assembly's version, so an agent reports an upgrade
                // is needed whenever it is older than this UI, or its version is unknown.
                if (Version == null || Version < Assembly.GetExecutingAssembly().GetName().Version)
                {
                    return true;
                }
                else return false;
            }
        }

        public UpgradableAgent(string machine)
        {
            Machine = machine;
        }

        /// <summary>
        /// Probes the machine three ways in parallel and blocks until all three finish. Each probe
        /// catches its own failure and records the negative result, false or a null version, so
        /// this method does not throw for an unreachable machine. Such a machine ends with both
        /// flags false and Version null, which makes NeedUpgrade true.
        /// </summary>
        public void ReloadInfo()
        {
            Task.WaitAll(new List<Task>
            {
                Task.Run(() =>
                {
                    try
                    {
                        AgentRunning = XController.Instance.Ping(Machine);
                    }
                    catch
                    {
                        AgentRunning = false;
                    }
                }),
                Task.Run(() =>
                {
                    try
                    {
                        Version = XController.Instance.GetVersion(Machine);
                    }
                    catch
                    {
                        Version = null;
                    }
                }),
                Task.Run(() =>
                {
                    try
                    {
                        UpdaterRunning = AgentUpdaterController.PingUpdater(Machine);
                    }
                    catch
                    {
                        UpdaterRunning = false;
                    }
                })
            }.ToArray());
        }

        /// <summary>
        /// Both services must be running; this reads the flags cached by ReloadInfo and does no
        /// probing itself.
        /// </summary>
        public bool MeetPrerequisites()
        {
            if (AgentRunning == false || UpdaterRunning == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts whichever single service is down while the other is up: if the agent is down and
        /// the updater is up, it starts the agent; if the agent is up and the updater is down, it
        /// starts the updater. With both down it does nothing, and with both up neither branch
        /// applies. The returned task is not awaited, so the flags keep their old values until
        /// ReloadInfo runs again.
        /// </summary>
        public void TryAutoFix()
        {
            if (AgentRunning == false && UpdaterRunning == false)
            {
                return;
            }

            if (AgentRunning == false)
            {
                if (UpdaterRunning == true)
                {
                    StartAgentService();
                }
            }
            else if (UpdaterRunning == false)
            {
                StartUpdaterService();
            }
        }

        /// <summary>
        /// Each start or stop runs on a thread-pool thread and swallows any exception, so the
        /// returned task completes without fault; success shows only through a later ReloadInfo.
        /// </summary>
        public Task StartAgentService()
        {
            return Task.Run(() =>
            {
                try
                {
                    AgentUpdaterController.StartAgentService(Machine);
                }
                catch
                { }
            });
        }

        public Task StartUpdaterService()
        {
            return Task.Run(() =>
            {
                try
                {
                    XController.Instance.StartAgentUpdater(Machine);
                }
                catch
                { }
            });
        }

        public Task StopAgentService()
        {
            return Task.Run(() =>
            {
                try
                {
                    AgentUpdaterController.StopAgentService(Machine);
                }
                catch
                { }
            });
        }
    }
}
