using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Forms;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The repository and the registered server that the wizards work with, made as the console makes them where
    /// they are not there yet, and taken away again afterwards (other classes of the collection start without them).
    /// </summary>
    public sealed class WizardRepository : IDisposable
    {
        bool m_installed, m_registered;
        UiFixture m_fixture;

        public void Ensure(UiFixture fixture)
        {
            m_fixture = fixture;
            var crd = fixture.Connection("master");
            if (!File.Exists(Utils.CrdConnectionFile) || XController.Repository?.IsServerAvailable != true)
            {
                using (var master = new DatabaseConnection(fixture.Connection("master")))
                    m_installed = master.Connect() && !master.DatabaseExists(Utils.CRD_NAME) && CrdInstaller.CreateDatabase(crd);
                CrdInstaller.SaveConfig(crd);
                XController.Instance.UpdateCrdConnection();
            }
            if (!XController.Instance.GetAllRegisteredAgents().Any())
                m_registered = XController.Instance.RegisterOrUpdateInstance(fixture.Connection("master"));
        }

        public void Dispose()
        {
            foreach (var job in XController.Instance.GetJobs())
                XController.Instance.RemoveJob(job);
            if (m_registered)
                XController.Instance.UnregisterAgent(new SqlInstanceAddress(m_fixture.Server));
            if (m_installed)
            {
                Assert.True(CrdInstaller.DeleteDatabase());
                File.Delete(Utils.CrdConnectionFile);
            }
        }
    }

    /// <summary>The schedule wizard and the restore wizard, run as a user runs them.</summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public class ScheduleRestoreWizardTests : IClassFixture<WizardRepository>
    {
        readonly UiFixture m_fixture;

        public ScheduleRestoreWizardTests(UiFixture fixture, WizardRepository repository)
        {
            m_fixture = fixture;
            repository.Ensure(fixture);
        }

        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        /// <summary>Fills the dialog of the type (once it is shown) and clicks the button named.</summary>
        void AnswerDialog<TForm>(Action<TForm> fill, string button = "btnOk") where TForm : Form
        {
            Form seen = null;
            m_fixture.Answer(form =>
            {
                if (!(form is TForm dialog))
                    return false;
                // Its Shown handler fills the controls first.
                if (seen != form)
                {
                    seen = form;
                    return false;
                }
                fill(dialog);
                dialog.BeginInvoke(new Action(() => Field<Button>(dialog, button).PerformClick()));
                return true;
            });
        }

        ScheduleInfo ChooseSchedule(Action<ScheduleWizardForm> fill)
        {
            AnswerDialog(fill);
            return OpenScheduleWizard();
        }

        ScheduleInfo OpenScheduleWizard()
        {
            return m_fixture.Ui(() =>
            {
                // As the log shipping wizard opens it for its source server.
                var form = new ScheduleWizardForm(null) { InstanceName = new SqlInstanceAddress(m_fixture.Server).FullAddress };
                return Task.FromResult(form.ShowDialog() == DialogResult.OK ? form.Schedule : null);
            });
        }

        static void Check(Form form, string name) => Field<CheckEdit>(form, name).Checked = true;

        static void Set(Form form, string name, decimal value) => Field<SpinEdit>(form, name).Value = value;

        static void Set(Form form, string name, DateTime value) => Field<DateEdit>(form, name).DateTime = value;

        [Fact]
        public void Job5_ScheduleWizardReturnsTheScheduleChosenAndCountsOtherJobsAtTheSameTimes()
        {
            var daily = (DailySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyDaily");
                Set(form, "everyCountDaysIntegerUpDown", 2);
                Check(form, "rbDailyOnceAt");
                Set(form, "dailyOnceAtCalendarCombo", DateTime.Today.AddHours(22.5));
            });
            Assert.Equal(2, daily.EveryCountDays);
            Assert.Equal(DailyOccuranceType.OnceAt, daily.DailyOccurance.Type);
            Assert.Equal(new TimeSpan(22, 30, 0), daily.DailyOccurance.OnceAt.ToTimeSpan());
            Assert.Null(daily.Duration.EndDate);

            var weekly = (WeeklySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyWeekly");
                Check(form, "chkMonday");
                Check(form, "chkFriday");
                Check(form, "rbDailyEveryTime");
                Set(form, "intDailyEveryHours", 2);
                Set(form, "intDailyEveryMinutes", 30);
                Set(form, "dailyStartingAtTimeCalendarCombo", DateTime.Today.AddHours(8));
                Set(form, "dailyEndingAtTimeCalendarCombo", DateTime.Today.AddHours(18));
                Check(form, "chkUseEndDate");
                Set(form, "durationEndDateCalendarCombo", DateTime.Today.AddDays(60));
            });
            Assert.Equal(WeekDay.Monday | WeekDay.Friday, weekly.EveryWeekOnDays);
            Assert.Equal(new TimeSpan(2, 30, 0), weekly.DailyOccurance.EveryCountTime.ToTimeSpan());
            Assert.Equal(new TimeSpan(8, 0, 0), weekly.DailyOccurance.StartAtTime.ToTimeSpan());
            Assert.Equal(new TimeSpan(18, 0, 0), weekly.DailyOccurance.EndAtTime.ToTimeSpan());
            Assert.Equal(DateTime.Today.AddDays(60), weekly.Duration.EndDate);

            var onDay = (MonthlySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyMonthly");
                Set(form, "onMonthDayIntegerUpDown", 15);
                Set(form, "everyCountMonthsIntegerUpDown", 2);
            });
            Assert.Equal(MonthlySheduleType.Day, onDay.Type);
            Assert.Equal(15, onDay.OnMonthDay);
            Assert.Equal(2, onDay.EveryCountMonths);

            var onSegment = (MonthlySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyMonthly");
                Check(form, "rbOnMonthSegmentWeekDay");
                Field<ComboBoxEdit>(form, "onMonthSegmentComboBox").SelectedIndex = 4;
                Field<ComboBoxEdit>(form, "onMonthWeekDayComboBox").SelectedIndex = 4;
            });
            Assert.Equal(MonthlySegment.Last, onSegment.OnMonthSegment);
            Assert.Equal(WeekDay.Friday, onSegment.OnMonthWeekDay);

            // Another job of the same server runs at the time chosen: the wizard counts it and asks.
            var tomorrow = DateTime.Today.AddDays(1).AddHours(3);
            var address = new SqlInstanceAddress(m_fixture.Server);
            XController.Instance.ScheduleJob(new JobInfo { InstanceAddress = address, Schedule = new OneTimeSchedule(tomorrow), Command = new ExecuteTSQLCommand { InstanceAddress = address, TSQLScript = "SELECT 1" } });
            AnswerDialog<ScheduleWizardForm>(form => Set(form, "occursOnCalendarCombo", tomorrow));
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            var once = (OneTimeSchedule)OpenScheduleWizard();
            Assert.Equal(tomorrow, once.OccursOn);
            Assert.StartsWith("Scheduled job is in range with another scheduled job.\nFound - 1 matching time(s)", question());
        }
    }
}
