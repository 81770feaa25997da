/*
 * Fills the scheduler's storage with four resources and three appointments at construction, then
 * starts the view at today. FillStorageData wraps both fill steps in BeginUpdate/EndUpdate, and
 * the finally block ends the update even if a step throws. Resources must be added before
 * appointments, because CreateAppointment looks up each appointment's resource caption by its id.
 */
using System;

using DevExpress.Xpf.Scheduler;
using DevExpress.Xpf.Scheduler.Themes;

using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class SchedulerWithRangeControl : PreviewModuleBase {
		public SchedulerWithRangeControl() {
			InitializeComponent();

			FillStorageData(scheduler.Storage);
			scheduler.Start = DateTime.Today;
		}

		protected virtual void FillStorageData(SchedulerStorage storage) {
			storage.BeginUpdate();
			try {
				FillResources(new[] { "Alice Brandt", "Marcus Webb", "Nina Ortega", "Oliver Grant" });
				FillAppointments();
			}
			finally {
				storage.EndUpdate();
			}
		}
		protected virtual void FillResources(string[] names) {
			SchedulerStorage storage = this.scheduler.Storage;
			// Ids run from 1 to names.Length, so "Alice Brandt" gets id 1 and "Oliver Grant" gets
			// id 4; FillAppointments uses ids 1 to 3.
			for(int i = 1; i <= names.Length; i++) {
				Resource res = storage.CreateResource(i);
				res.Caption = names[i - 1];
				storage.ResourceStorage.Add(res);
			}
		}
		protected virtual void FillAppointments() {
			SchedulerStorage storage = this.scheduler.Storage;
			Appointment meeting = CreateAppointment(storage, DateTime.Today.AddHours(8), DateTime.Today.AddHours(12), "meeting", "office", 1, 1, 1);
			// Start equals end here, so CreateAppointment marks this appointment as all-day.
			Appointment conference = CreateAppointment(storage, DateTime.Today.AddDays(1), DateTime.Today.AddDays(1), "conference", "Conference Room", 3, 5, 2);
			Appointment call = CreateAppointment(storage, DateTime.Today.AddDays(2).AddHours(15), DateTime.Today.AddDays(2).AddHours(15).AddMinutes(3), "call", "bridge", 2, 3, 0);
			storage.AppointmentStorage.AddRange(new[] { meeting, conference, call });
		}
		protected Appointment CreateAppointment(SchedulerStorage storage, DateTime start, DateTime end, string subj, string descr, int resId, int labelId, int statusId) {
			Appointment apt = storage.CreateAppointment(AppointmentType.Normal);
			apt.Subject = subj;
			apt.Location = descr;
			apt.Start = start;
			// Equal times mean an all-day entry, so End is left unset.
			if(start == end)
				apt.AllDay = true;
			else
				apt.End = end;
			string resCaption = storage.ResourceStorage.GetResourceById(resId).Caption;
			// For example, resId 3 gives "conference for Nina Ortega".
			apt.Description = string.Format("{0} for {1}", subj, resCaption);
			apt.ResourceId = resId;
			apt.LabelKey = labelId;
			apt.StatusKey = statusId;
			return apt;
		}
	}
}
