/*
 * Gives a month-view preview appointments and resources that are generated once, in the
 * constructor. The SampleDataGenerator is anchored seven days before today and set up with 2 * 7 =
 * 14 as its first argument.
 */
using System;
using System.Collections.ObjectModel;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class SchedulingMonthViewModel {
		readonly SampleDataGenerator dataGenerator;
		protected SchedulingMonthViewModel() {
			dataGenerator = new SampleDataGenerator(DateTime.Today.AddDays(-7));
			SetUpData();
		}
		public virtual ObservableCollection<AppointmentData> Appointments {
			get { return dataGenerator.Appointments; }
		}
		public virtual ObservableCollection<ResourceData> Resources {
			get { return dataGenerator.Resources; }
		}
		void SetUpData() {
			dataGenerator.SetUp(2 * 7, 10, 4);
		}
	}
}
