/*
 * Holds one scheduler appointment as a DevExpress POCO view model: its time span, text fields,
 * time zone, label, status, resource link and reminder. The protected constructor leaves Create,
 * which goes through ViewModelSource, as the way to make instances.
 */
using System;
using DevExpress.Mvvm.POCO;


namespace DevExpress.Xpf.Previews.Modules.Scheduling {
	public class AppointmentData {
		public static AppointmentData Create() {
			return ViewModelSource.Create<AppointmentData>(() => new AppointmentData());
		}
		protected AppointmentData() {}
		public virtual DateTime Start { get; set; }
		public virtual DateTime End { get; set; }
		public virtual string Subject { get; set; }
		public virtual string Location { get; set; }
		public virtual string Description { get; set; }
		public virtual string TimeZoneId { get; set; }
		public virtual int Id { get; set; }
		public virtual object LabelKey { get; set; }
		public virtual int ResourceId { get; set; }
		public virtual object StatusKey { get; set; }
		public virtual bool AllDay { get; set; }
		public virtual string ReminderInfo { get; set; }
	}
}
