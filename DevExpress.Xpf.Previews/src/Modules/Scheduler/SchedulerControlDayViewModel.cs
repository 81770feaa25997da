/*
 * Supplies a day view with appointments and resources from a private sample data generator, plus a
 * day count that starts at two. Data is generated only when OnDayCountChanged runs SetUp with the
 * current DayCount and the fixed arguments 10 and 10; nothing in this class calls that method
 * directly.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Previews.Modules.Scheduling;

namespace DevExpress.Xpf.Previews.Modules.Scheduler {
    public class SchedulerControlDayViewModel {
        readonly SampleDataGenerator dataGenerator = new SampleDataGenerator();

        protected SchedulerControlDayViewModel() : base() {
            DayCount = 2;
        }

        /// <summary>
        /// Both collections are read from the generator on every get, so they reflect its latest
        /// SetUp.
        /// </summary>
        public virtual ObservableCollection<AppointmentData> Appointments {
            get { return dataGenerator.Appointments; }
        }
        public virtual ObservableCollection<ResourceData> Resources {
            get { return dataGenerator.Resources; }
        }

        public virtual int DayCount { get; set; }

        protected void OnDayCountChanged() {
            SetUp();
        }

        void SetUp() {
            dataGenerator.SetUp(DayCount, 10, 10);
        }
    }
}
