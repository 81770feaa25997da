/*
 * Deletes activity history older than the chosen number of days through XController, after the
 * user confirms.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Deletes the activities older than a number of days (0 deletes them all) from the central repository.
    /// </summary>
    public class DeleteAlertsForm : DaysForm
    {
        public DeleteAlertsForm() : base("Delete activities", "Delete activities older than (days):", 0)
        {
        }

        protected override void Accept()
        {
            // Zero gets its own question because it deletes every activity rather than only those
            // older than a day count.
            string question = Days == 0 ? Strings.DeleteAllActivitiesQuestion : string.Format(Strings.DeleteActivitiesOlderThanDaysQuestion, Days);
            if (MetroMessage.Question(this, question, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // On failure the exception is logged and shown, and the dialog stays open so the user
            // can retry or cancel.
            try
            {
                XController.Instance.PurgeAlertHistory(Days);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                SelsaRen.Common.Logging.Logger.Exception(ex);
                MetroMessage.Exception(this, ex);
            }
        }
    }
}
