/*
 * Starts the built updater as a mono-service daemon from a fresh temporary folder and waits until
 * its client answers Ping; the tests then check ping, version and file copying through that
 * client. The fixture is shared by all tests in the class, and on dispose it kills the daemon by
 * the process id held in the lock file and deletes the folder. The copy tests inspect the folder
 * directly, so they rely on the updater writing into the directory it was started from.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SelsaRen.Backup.AgentUpdater;
using Xunit;

namespace AgentUpdater.Tests
{
    /// <summary>Runs the built updater under mono-service from a scratch folder, as the README starts it.</summary>
    public sealed class UpdaterServiceFixture : IDisposable
    {
        /// <summary>
        /// A GUID suffix gives each fixture its own folder, so files from another run are never
        /// read back.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "AgentUpdaterTests_" + Guid.NewGuid().ToString("N"));
        readonly string m_lockFile;

        public UpdaterServiceFixture()
        {
            Directory.CreateDirectory(Folder);
            // The updater assembly is found through a type it defines and copied, so the service
            // runs from the scratch folder instead of the build output.
            string exe = typeof(ServiceUtils).Assembly.Location;
            File.Copy(exe, Path.Combine(Folder, Path.GetFileName(exe)));
            m_lockFile = Path.Combine(Folder, "updater.lock");
            // -l names the lock file and -d the working directory; WaitForExit only waits for the
            // launcher, so the service may not answer yet, hence the ping loop.
            Process.Start("mono-service", $"-l:{m_lockFile} -d:{Folder} {Path.GetFileName(exe)}").WaitForExit();

            // Retries the ping every 200 ms; the filter stops catching at i = 300 (about a
            // minute), so the 301st failure escapes and fails the fixture.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (var client = ServiceUtils.GetAgentUpdaterClient(Environment.MachineName))
                    {
                        client.Ping();
                        return;
                    }
                }
                catch (Exception) when (i < 300)
                {
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            // Without a lock file the daemon is not running and there is nothing to kill.
            if (File.Exists(m_lockFile))
            {
                Process.Start("kill", File.ReadAllText(m_lockFile).Trim()).WaitForExit();
            }
            // Waits up to 50 × 100 ms for the lock file to disappear, so the folder is deleted
            // after the daemon has let go of it.
            for (int i = 0; i < 50 && File.Exists(m_lockFile); i++)
            {
                Thread.Sleep(100);
            }
            Directory.Delete(Folder, true);
        }
    }

    public class AgentUpdaterTests : IClassFixture<UpdaterServiceFixture>
    {
        readonly UpdaterServiceFixture m_service;

        public AgentUpdaterTests(UpdaterServiceFixture service)
        {
            m_service = service;
        }

        [Fact]
        public void Updater_answers_ping_and_its_version()
        {
            using (var client = ServiceUtils.GetAgentUpdaterClient(Environment.MachineName))
            {
                Assert.True(client.Ping());
                Assert.Equal(typeof(ServiceUtils).Assembly.GetName().Version, client.GetVersion());
            }
        }

        [Fact]
        public void CopyFileToServer_writes_the_file_into_the_updater_folder()
        {
            using (var client = ServiceUtils.GetAgentUpdaterClient(Environment.MachineName))
            {
                // A bare file name, so the file lands directly in the folder the service runs
                // from.
                Assert.True(client.CopyFileToServer("SelsaRen.Backup.Agent.exe", new byte[] { 1, 2, 3 }));
            }
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(m_service.Folder, "SelsaRen.Backup.Agent.exe")));
        }

        [Fact]
        public void CopyFileToServer_refuses_a_name_that_leaves_the_folder()
        {
            using (var client = ServiceUtils.GetAgentUpdaterClient(Environment.MachineName))
            {
                // The name climbs one level with a Windows separator to a sibling of the scratch
                // folder; the call must return false and the sibling file must not appear.
                Assert.False(client.CopyFileToServer("..\\" + Path.GetFileName(m_service.Folder) + "_escaped.txt", new byte[] { 1 }));
            }
            Assert.False(File.Exists(m_service.Folder + "_escaped.txt"));
        }
    }
}
