/*
 * Supplies a month view with resource headers. The constructor creates the generator and fills it
 * once with fixed arguments, and both the week count and the resources per page start at two.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Previews.Modules.Scheduling;

namespace DevExpress.Xpf.Previews.Modules.Scheduler {
    public class SchedulerControlMonthViewHeadersModel {
        readonly SampleDataGenerator dataGenerator;
        protected SchedulerControlMonthViewHeadersModel() : base() {
            WeekCount = 2;
            ResourcesPerPage = 2;
            // The generator must exist before SetUpData runs, since SetUpData calls into it.
            dataGenerator = new SampleDataGenerator();
            SetUpData();
        }
        public virtual ObservableCollection<ResourceData> Resources {
            get { return dataGenerator.Resources; }
        }

        public virtual int ResourcesPerPage { get; set; }
        /// <summary>
        /// Neither WeekCount nor ResourcesPerPage is passed to the generator, so changing them does
        /// not regenerate the resources.
        /// </summary>
        public virtual int WeekCount { get; set; }

        void SetUpData() {
            dataGenerator.SetUp(1, 10, 1);
        }
    }
}
