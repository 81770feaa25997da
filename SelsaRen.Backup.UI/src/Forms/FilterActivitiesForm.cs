using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Sets the time range of the activities list: the alerts of the last number of days, kept in the settings
    /// (FilterDays) and given to the alert monitor as its filter.
    /// </summary>
    public class FilterActivitiesForm : DaysForm
    {
        public FilterActivitiesForm() : base("Time range", "Show activities of the last (days):", 1)
        {
        }

        protected override void Accept()
        {
            Settings.Default.FilterDays = Days;
            Settings.Save();
            // The monitor refetches the alerts with the new filter and tells the lists.
            AlertMonitor.Instance.Filter = new AlertFilter { LastNDays = Days };
            DialogResult = DialogResult.OK;
        }
    }
}
