/*
 * Supplies a timeline view with resource headers. The constructor sets two resources per page and
 * fills a new sample generator once with fixed arguments. ResourcesPerPage is not passed to the
 * generator, so changing it does not regenerate data.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Previews.Modules.Scheduling;

namespace DevExpress.Xpf.Previews.Modules.Scheduler {
    public class SchedulerControlTimelineViewHeadersModel {
        readonly SampleDataGenerator dataGenerator;
        protected SchedulerControlTimelineViewHeadersModel() : base() {
            ResourcesPerPage = 2;
            // Created before SetUpData, which calls into it.
            dataGenerator = new SampleDataGenerator();
            SetUpData();
        }
        public virtual ObservableCollection<ResourceData> Resources {
            get { return dataGenerator.Resources; }
        }

        public virtual int ResourcesPerPage { get; set; }

        void SetUpData() {
            dataGenerator.SetUp(1, 10, 1);
        }
    }
}
