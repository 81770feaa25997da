/*
 * Feeds a day-view header preview with resources from its own SampleDataGenerator. By the POCO
 * OnDayCountChanged convention, each DayCount change runs SetUp, which passes the new count to the
 * generator.
 */
using System.Collections.ObjectModel;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class DayViewHeadersModel {
		readonly SampleDataGenerator dataGenerator = new SampleDataGenerator();
		protected DayViewHeadersModel() {
			DayCount = 2;
			ResourcesPerPage = 2;
		}
		public virtual ObservableCollection<ResourceData> Resources {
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
