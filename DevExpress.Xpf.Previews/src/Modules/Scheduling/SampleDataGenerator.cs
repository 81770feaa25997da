using System;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	/// <summary>
	/// Fills the scheduler view models: SetUp makes the resources and, from the start day on, the given number of
	/// appointments per day, spread over the resources and the working hours.
	/// </summary>
	public class SampleDataGenerator {
		readonly DateTime start;
		public SampleDataGenerator() : this(DateTime.Today) { }
		public SampleDataGenerator(DateTime start) {
			this.start = start.Date;
			Appointments = new ObservableCollection<AppointmentData>();
			Resources = new ObservableCollection<ResourceData>();
		}
		public ObservableCollection<AppointmentData> Appointments { get; private set; }
		public ObservableCollection<ResourceData> Resources { get; private set; }
		public void SetUp(int dayCount, int resourceCount, int appointmentsPerDay) {
			Resources.Clear();
			Appointments.Clear();
			for(int i = 0; i < resourceCount; i++) {
				var resource = ResourceData.Create();
				resource.Id = i;
				resource.Caption = "Resource " + (i + 1);
				Resources.Add(resource);
			}
			for(int day = 0; day < dayCount; day++) {
				for(int i = 0; i < appointmentsPerDay; i++) {
					var appointment = AppointmentData.Create();
					appointment.Id = Appointments.Count;
					appointment.Start = start.AddDays(day).AddHours(8 + i % 9);
					appointment.End = appointment.Start.AddHours(1);
					appointment.Subject = "Appointment " + (appointment.Id + 1);
					appointment.ResourceId = resourceCount == 0 ? 0 : (day + i) % resourceCount;
					appointment.LabelKey = i % 4;
					appointment.StatusKey = i % 3;
					Appointments.Add(appointment);
				}
			}
		}
	}
}
