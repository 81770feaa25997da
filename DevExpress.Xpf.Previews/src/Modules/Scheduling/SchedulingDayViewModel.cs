/*
 * Serves appointments and resources from one SampleDataGenerator to a day-view preview. A DayCount
 * change reaches SetUp through the POCO OnDayCountChanged convention, which passes the new count
 * along with fixed arguments.
 */
using System.Collections.ObjectModel;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class SchedulingDayViewModel {
		readonly SampleDataGenerator dataGenerator = new SampleDataGenerator();
		protected SchedulingDayViewModel() {
			DayCount = 2;
		}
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
