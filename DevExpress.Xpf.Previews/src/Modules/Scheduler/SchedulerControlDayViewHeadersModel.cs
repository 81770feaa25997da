/*
 * Feeds a day view that shows resource headers. It exposes resources from its own sample data
 * generator, plus day count and resources-per-page values that both start at two. The generator is
 * filled only through OnDayCountChanged, which passes the current DayCount; the constructor sets
 * DayCount but does not call that method itself.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Previews.Modules.Scheduling;

namespace DevExpress.Xpf.Previews.Modules.Scheduler {
    public class SchedulerControlDayViewHeadersModel {
        readonly SampleDataGenerator dataGenerator = new SampleDataGenerator();
        protected SchedulerControlDayViewHeadersModel() : base() {
            DayCount = 2;
            ResourcesPerPage = 2;
        }
        public virtual ObservableCollection<ResourceData> Resources {
            // Reads the generator's collection on each get instead of keeping its own reference.
            get { return dataGenerator.Resources; }
        }

        public virtual int DayCount { get; set; }
        public virtual int ResourcesPerPage { get; set; }

        protected void OnDayCountChanged() {
            SetUp();
        }

        void SetUp() {
            dataGenerator.SetUp(DayCount, 10, 1);
        }
    }
}
