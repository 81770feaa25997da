/*
 * Supplies a month view with resources and appointments, showing three weeks and two resources per
 * page by default. Its generator is filled once in the constructor, and later changes to WeekCount
 * or ResourcesPerPage do not reach it.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Previews.Modules.Scheduling;

namespace DevExpress.Xpf.Previews.Modules.Scheduler {
    public class SchedulerControlMonthViewModel {
        readonly SampleDataGenerator dataGenerator;

        protected SchedulerControlMonthViewModel() : base() {
            WeekCount = 3;
            ResourcesPerPage = 2;
            // Assigned before SetUpData because SetUpData calls the generator; in the other order
            // the field would still be null.
            dataGenerator = new SampleDataGenerator();
            SetUpData();
        }

        public virtual ObservableCollection<ResourceData> Resources {
            get { return dataGenerator.Resources; }
        }
        public virtual ObservableCollection<AppointmentData> Appointments {
            get { return dataGenerator.Appointments; }
        }

        public virtual int ResourcesPerPage { get; set; }
        public virtual int WeekCount { get; set; }

        void SetUpData() {
            // Uses the fixed arguments 14, 10 and 2 whatever WeekCount holds.
            dataGenerator.SetUp(14, 10, 2);
        }
    }
}
