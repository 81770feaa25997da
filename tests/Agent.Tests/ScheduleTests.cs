/*
 * Tests the agent's scheduling through a shared AgentFixture. Each test stores a job in the
 * repository, loads it into the agent with Sync, and checks the result through the alerts the
 * repository returns. The tests poll with AgentFixture.WaitFor instead of waiting a fixed time,
 * because jobs run on the agent's own timers. An in-process SMTP listener records the whole
 * conversation, so mail delivery can be checked by matching text. One test points the agent at a
 * repository it cannot reach and checks that the alert waits in alerts.dat until the real
 * connection is restored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SelsaRen.Backup.Agent;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Alerts;
using Xunit;

namespace Agent.Tests
{
    /// <summary>Jobs stored in the central repository: their schedules, alerts and e-mails.</summary>
    [Collection("Agent")]
    public class ScheduleTests
    {
        /// <summary>
        /// This is the agent, repository and SQL instance shared by the "Agent" collection. xUnit
        /// runs the tests of one collection one after another, so they never use the handler at the
        /// same time.
        /// </summary>
        readonly AgentFixture f;

        public ScheduleTests(AgentFixture fixture)
        {
            f = fixture;
        }

        /// <summary>An SMTP server on 127.0.0.1 that keeps what it is sent.</summary>
        class SmtpSink
        {
            /// <summary>
            /// Port 0 lets the operating system pick a free loopback port. Port reads that port
            /// back from LocalEndpoint, which the constructor has bound by calling Start.
            /// </summary>
            readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Every line the client sends, including the lines of the message body, is appended
            /// here under a lock on this builder. Anyone reading it must take the same lock, as the
            /// mail test does.
            /// </summary>
            public readonly StringBuilder Received = new StringBuilder();
            public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

            public SmtpSink()
            {
                m_listener.Start();
                // Serves one connection at a time on a background task for the life of the
                // process. Each reply is chosen from the current line and two pieces of
                // per-connection state.
                Task.Run(() =>
                {
                    while (true)
                    using (var client = m_listener.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        writer.WriteLine("220 sink");
                        // Counts the replies still owed in an AUTH LOGIN exchange. It is set to 2:
                        // the first line decrements it to 1 and gets another challenge, and the
                        // second line decrements it to 0 and gets 235.
                        int loginSteps = 0;
                        // While this is true, lines are message body and get no reply until a lone
                        // "." ends the DATA section.
                        bool data = false;
                        for (string line; (line = reader.ReadLine()) != null;)
                        {
                            lock (Received) Received.AppendLine(line);
                            string verb = line.ToUpperInvariant();
                            if (data) { if (line == ".") { data = false; writer.WriteLine("250 ok"); } }
                            else if (loginSteps > 0) writer.WriteLine(--loginSteps > 0 ? "334 UGFzc3dvcmQ6" : "235 ok");
                            else if (verb.StartsWith("EHLO")) writer.WriteLine("250-sink\r\n250 AUTH LOGIN PLAIN");
                            else if (verb == "AUTH LOGIN") { loginSteps = 2; writer.WriteLine("334 VXNlcm5hbWU6"); }
                            else if (verb.StartsWith("AUTH")) writer.WriteLine("235 ok");
                            else if (verb == "DATA") { data = true; writer.WriteLine("354 go"); }
                            else writer.WriteLine(verb == "QUIT" ? "221 bye" : "250 ok");
                        }
                    }
                });
            }
        }

        [Fact]
        public void A_scheduled_job_runs_by_itself_and_on_demand_and_its_alert_is_stored_and_mailed()
        {
            var smtp = new SmtpSink();
            // Points the agent's mail settings at the sink's port. SSL is off because the sink
            // speaks plain text.
            f.Repository.AddOrUpdateEmailConfiguration(new EmailConfiguration { EmailAddress = "agent@example.test", Password = "secret", SmtpServerAddress = "127.0.0.1", SmtpServerPort = smtp.Port, EnableSsl = false });
            var job = f.Job(new ExecuteTSQLCommand { InstanceAddress = f.Address, TSQLScript = "SELECT 1" });
            // The three seconds give Sync time to load the job before its single run is due.
            job.Schedule = new OneTimeSchedule(DateTime.Now.AddSeconds(3));
            // Only a success sends mail, and only to this recipient, which the sink transcript is
            // checked for.
            job.Notification = new NotificationInfo(new List<NotifyEvents> { NotifyEvents.Success }, new List<string> { "dba@example.test" });
            int id = f.Repository.AddOrUpdateJobInfo(job).Id;

            // Loads both the job and the mail settings stored above into the agent.
            f.Handler.Sync(SyncFlags.Jobs | SyncFlags.EmailSettings);

            AgentFixture.WaitFor(() => f.Repository.GetAlerts(new AlertFilter { JobInfoId = id }).Any(alert => alert.Result == JobResult.Success));
            // A RCPT TO line in the transcript shows that the mail reached the recipient stage,
            // not just that a connection was opened.
            AgentFixture.WaitFor(() => { lock (smtp.Received) return smtp.Received.ToString().Contains("RCPT TO:<dba@example.test>"); });
            Assert.Empty(f.Handler.GetRunningJobs());

            // Counting first lets a new alert from RunJobNow be seen, even though the scheduled
            // run has already stored one.
            int alerts = f.Repository.GetAlerts(new AlertFilter { JobInfoId = id }).Count;
            f.Handler.RunJobNow(id);
            AgentFixture.WaitFor(() => f.Repository.GetAlerts(new AlertFilter { JobInfoId = id }).Count > alerts);
        }

        [Fact]
        public void A_job_synced_again_while_it_runs_keeps_one_schedule()
        {
            // The three-second delay keeps the run-now job busy long enough for the second Sync to
            // find it running.
            var job = f.Job(new ExecuteTSQLCommand { InstanceAddress = f.Address, TSQLScript = "WAITFOR DELAY '00:00:03'" });
            // Eight seconds puts the scheduled run after the run-now has finished.
            job.Schedule = new OneTimeSchedule(DateTime.Now.AddSeconds(8));
            int id = f.Repository.AddOrUpdateJobInfo(job).Id;
            f.Handler.Sync(SyncFlags.Jobs);

            // Sync drops the running job (after its run) and loads it again: one scheduled run follows the run now.
            var now = Task.Run(() => f.Handler.RunJobNow(id));
            AgentFixture.WaitFor(() => f.Handler.GetRunningJobs().Contains(id));
            f.Handler.Sync(SyncFlags.Jobs);
            // Waits for RunJobNow to return before any alerts are counted.
            now.Wait();

            // Two alerts are expected: one from the run-now and one from the single scheduled run.
            // The 60 gives WaitFor a longer limit.
            AgentFixture.WaitFor(() => f.Repository.GetAlerts(new AlertFilter { JobInfoId = id }).Count >= 2, 60);
            // The pause lets a third alert appear, if a second schedule had been kept, before the
            // count is checked to be exactly two.
            Thread.Sleep(5000);
            Assert.Equal(2, f.Repository.GetAlerts(new AlertFilter { JobInfoId = id }).Count);
        }
    
        [Fact]
        public void An_alert_waits_in_alerts_dat_while_the_repository_is_down_and_is_delivered_when_it_is_back()
        {
            string pending = Path.Combine(Utils.AgentFolder, "alerts.dat");
            var job = f.Job(new ExecuteTSQLCommand { InstanceAddress = f.Address, TSQLScript = "SELECT 1" });
            // A random id in a high range makes it unlikely that alerts from other jobs match the
            // filter used below.
            job.Id = new Random().Next(100000, int.MaxValue);
            // Port 1 on loopback is a repository address with no SQL server behind it, so storing
            // the alert fails.
            f.Handler.SyncCrdConnection(new SqlConnectionInfo(new SqlInstanceAddress("127.0.0.1,1"), Utils.CRD_NAME, f.Crd.SqlParameters));

            // The job runs without the repository and still succeeds; its alert goes to alerts.dat
            // instead.
            Assert.Equal(JobResult.Success, f.Handler.ExecuteCommandSync(job).Result);
            AgentFixture.WaitFor(() => File.Exists(pending));
            // Restoring the real connection lets the agent deliver the pending alert.
            f.Handler.SyncCrdConnection(f.Crd);

            AgentFixture.WaitFor(() => f.Repository.GetAlerts(new AlertFilter { JobInfoId = job.Id }).Any(), 60);
            // Once its alert has been delivered, the pending file is gone.
            Assert.False(File.Exists(pending));
        }
    }
}
