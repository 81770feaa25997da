using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using SelsaRen.Backup.Agent;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Forms;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The console as the program starts it, on a UI thread of its own, against the SQL Server stand-in (started by
    /// tests/run.sh, reached under this machine's name) and the agent under mono-service, registered as a service in
    /// Mono's registry as its installer registers it. The repository connection file found before is put back.
    /// </summary>
    public sealed class UiFixture : IDisposable
    {
        public const string Login = "sa", Password = "StandIn#2026";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "UITests_" + Guid.NewGuid().ToString("N"));
        public readonly string Server = Environment.MachineName;
        readonly Thread m_thread;
        readonly byte[] m_savedConnectionFile;
        Form m_host;
        string m_agentLock;

        public UiFixture()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            using (var service = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\SelsaRenBackupAgent"))
            {
                service.SetValue("ServiceName", "SelsaRenBackupAgent");
                service.SetValue("ImagePath", typeof(AgentServiceHandler).Assembly.Location);
            }
            if (File.Exists(Utils.CrdConnectionFile))
            {
                m_savedConnectionFile = File.ReadAllBytes(Utils.CrdConnectionFile);
                File.Delete(Utils.CrdConnectionFile);
            }
            using (var master = new DatabaseConnection(Connection("master")))
            {
                Assert.True(master.Connect(), "SQL Server stand-in not reachable");
                foreach (string name in SqlUtils.GetDatabaseNames(Connection("master")).Except(new[] { "master", "msdb", "model", "tempdb" }))
                    master.ExecuteNonQuery($"DROP DATABASE [{name}]");
            }
            SelsaRen.Backup.UI.Settings.Default = SelsaRen.Backup.UI.Settings.Load();
            var started = new ManualResetEventSlim();
            m_thread = new Thread(() =>
            {
                m_host = new Form { ShowInTaskbar = false };
                m_host.Load += (s, e) => started.Set();
                Application.Run(m_host);
            });
            m_thread.SetApartmentState(ApartmentState.STA);
            m_thread.IsBackground = true;
            m_thread.Start();
            Assert.True(started.Wait(30000));
            StartAgent();
        }

        public SqlConnectionInfo Connection(string database, string password = Password)
        {
            return new SqlConnectionInfo(new SqlInstanceAddress(Server), database, new SqlConnectionParams(SqlServerAuthentication.SqlServer, new LoginInfo(Login, password)));
        }

        /// <summary>The first value of a query run in a database of the stand-in.</summary>
        public object Scalar(string database, string query)
        {
            using (var connection = new DatabaseConnection(Connection(database)))
            {
                Assert.True(connection.Connect());
                return connection.ExecuteScalar(query);
            }
        }

        /// <summary>Starts the agent under mono-service with the lock file the service controller reads.</summary>
        public void StartAgent()
        {
            m_agentLock = Path.Combine(Path.GetTempPath(), "SelsaRenBackupAgent.lock");
            string exe = typeof(AgentServiceHandler).Assembly.Location;
            Process.Start("mono-service", $"-l:{m_agentLock} -d:{Path.GetDirectoryName(exe)} {Path.GetFileName(exe)}").WaitForExit();
            WaitFor(() => SelsaRen.Backup.UI.XController.Instance.Ping(Server), 60);
        }

        /// <summary>Runs the work on the UI thread and waits for it (dialogs it opens are answered meanwhile).</summary>
        public T Ui<T>(Func<Task<T>> work, int seconds = 120)
        {
            var done = new TaskCompletionSource<T>();
            m_host.BeginInvoke(new Action(async () =>
            {
                try
                {
                    done.SetResult(await work());
                }
                catch (Exception exception)
                {
                    done.SetException(exception);
                }
            }));
            Assert.True(done.Task.Wait(seconds * 1000), "UI work timed out");
            return done.Task.Result;
        }

        public void Ui(Action work) => Ui(() => { work(); return Task.FromResult(0); });

        public void Ui(Func<Task> work) => Ui(async () => { await work(); return 0; });

        readonly System.Collections.Concurrent.ConcurrentQueue<Func<Form, bool>> m_answers = new System.Collections.Concurrent.ConcurrentQueue<Func<Form, bool>>();
        System.Windows.Forms.Timer m_answerTimer;

        /// <summary>
        /// An answer for the task window: once its tasks have run (Finish is enabled too before the window's Shown
        /// starts them), hands them to take and presses Finish.
        /// </summary>
        public static Func<Form, bool> TaskWindowDone(Action<List<BackupTask>> take) => form =>
        {
            if (!(form is TaskExcutionForm window) || !Field<SimpleButton>(window, "btnClose").Enabled ||
                Field<List<BackupTask>>(window, "m_tasks").Any(t => t.Status == BackupTaskStatus.None || t.Status == BackupTaskStatus.Running))
                return false;
            take(Field<List<BackupTask>>(window, "m_tasks"));
            Field<SimpleButton>(window, "btnClose").PerformClick();
            return true;
        };

        /// <summary>
        /// Answers, in the order given, the windows that the answers take (return true for), from a timer on the UI
        /// thread, so that a modal dialog opened meanwhile is filled in and closed as a user would.
        /// </summary>
        public void Answer(Func<Form, bool> answer)
        {
            m_answers.Enqueue(answer);
            m_host.BeginInvoke(new Action(() =>
            {
                if (m_answerTimer != null)
                    return;
                m_answerTimer = new System.Windows.Forms.Timer { Interval = 200 };
                m_answerTimer.Tick += (s, e) =>
                {
                    if (!m_answers.TryPeek(out var next))
                        return;
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                    {
                        if (form.Visible && form != m_host && next(form))
                        {
                            m_answers.TryDequeue(out _);
                            return;
                        }
                    }
                };
                m_answerTimer.Start();
            }));
        }

        /// <summary>The text of a message box (Mono's message box form), or null for another window.</summary>
        public static string MessageText(Form form)
        {
            return form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
        }

        /// <summary>Answers the next message box with the button of the result; gives its text.</summary>
        public Func<string> AnswerMessage(DialogResult result = DialogResult.OK)
        {
            string text = null;
            var answered = new ManualResetEventSlim();
            Answer(form =>
            {
                text = MessageText(form);
                if (text == null)
                    return false;
                form.DialogResult = result;
                form.Close();
                answered.Set();
                return true;
            });
            return () =>
            {
                Assert.True(answered.Wait(60000), "no message shown");
                return text;
            };
        }

        public static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(200))
                Assert.True(DateTime.Now < end, "timed out");
        }

        public void Dispose()
        {
            m_host?.BeginInvoke(new Action(() => Application.ExitThread()));
            if (m_agentLock != null && File.Exists(m_agentLock))
            {
                Process.Start("kill", File.ReadAllText(m_agentLock).Trim()).WaitForExit();
                WaitFor(() => !File.Exists(m_agentLock));
            }
            if (m_savedConnectionFile != null)
                File.WriteAllBytes(Utils.CrdConnectionFile, m_savedConnectionFile);
            else
                File.Delete(Utils.CrdConnectionFile);
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("UI")]
    public class UiCollection : ICollectionFixture<UiFixture>
    {
    }

    /// <summary>Runs a class's tests in the order of their names (the jobs build on each other).</summary>
    public class ByNameOrderer : Xunit.Sdk.ITestCaseOrderer
    {
        public System.Collections.Generic.IEnumerable<TTestCase> OrderTestCases<TTestCase>(System.Collections.Generic.IEnumerable<TTestCase> testCases)
            where TTestCase : Xunit.Abstractions.ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }
}
