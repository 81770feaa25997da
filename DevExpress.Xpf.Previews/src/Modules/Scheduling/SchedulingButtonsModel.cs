/*
 * Backs a scheduling-buttons preview with appointments and resources from a SampleDataGenerator
 * built with tomorrow's date. By the POCO OnDayCountChanged convention, each DayCount change calls
 * SetUp, which hands the new count to the generator, while ResourcesPerPage triggers nothing here.
 */
using System;
using System.Collections.ObjectModel;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class SchedulingButtonsModel {
		readonly SampleDataGenerator dataGenerator = new SampleDataGenerator(DateTime.Today.AddDays(1));
		protected SchedulingButtonsModel() {
			DayCount = 2;
			ResourcesPerPage = 2;
		}
		public virtual ObservableCollection<AppointmentData> Appointments {
			get { return dataGenerator.Appointments; }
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
			dataGenerator.SetUp(DayCount, 10, 10);
		}
	}
}
