/*
 * Supplies resources from a SampleDataGenerator to a month-view header preview. Data is generated
 * once in the constructor with fixed arguments, and neither WeekCount nor ResourcesPerPage has a
 * change handler.
 */
using System.Collections.ObjectModel;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class MonthViewHeadersModel {
		readonly SampleDataGenerator dataGenerator;
		protected MonthViewHeadersModel() {
			WeekCount = 2;
			ResourcesPerPage = 2;
			dataGenerator = new SampleDataGenerator();
			SetUpData();
		}
		public virtual ObservableCollection<ResourceData> Resources {
			get { return dataGenerator.Resources; }
		}
		public virtual int ResourcesPerPage { get; set; }
		public virtual int WeekCount { get; set; }
		void SetUpData() {
			dataGenerator.SetUp(1, 10, 1);
		}
	}
}
