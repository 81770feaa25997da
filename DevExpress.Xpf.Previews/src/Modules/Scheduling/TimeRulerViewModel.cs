/*
 * Computes the ruler's visible time range as a window of four hours either side of the current
 * time, kept within today.
 */
using System;

namespace DevExpress.Xpf.Previews.Modules.Scheduling {
    public class TimeRulerViewModel {
        protected TimeRulerViewModel() : base() {
            DateTime today = DateTime.Today;
            DateTime tommorow = today.AddDays(1);
            DateTime now = DateTime.Now;
            DateTime start = now.AddHours(-4);
            DateTime end = now.AddHours(4);
            // Clamping keeps the window inside today: at 02:00 the start becomes midnight and the
            // range is 00:00 to 05:59:59, and at 22:00 the end becomes tomorrow's midnight.
            start = today > start ? today : start;
            end = tommorow < end ? tommorow : end;
            // Subtracting one second stops a midnight end from becoming TimeOfDay 00:00, so at
            // 22:00 the range is 18:00 to 23:59:59.
            VisibleTime = new Mvvm.TimeSpanRange(start.TimeOfDay, end.AddSeconds(-1).TimeOfDay);
        }
        public Mvvm.TimeSpanRange VisibleTime { get; set; }
    }
}
