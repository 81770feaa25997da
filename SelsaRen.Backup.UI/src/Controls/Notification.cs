/*
 * Edits a NotificationInfo through two check boxes and an address box. The getter builds one from
 * the checked results and the parsed addresses, and the setter fills the controls back from one.
 * Call ValidateData before reading it, since the getter returns null when results are checked but
 * no address was typed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>Whom a job's result is mailed to, and for which results (success, failure).</summary>
    public class Notification : UserControl
    {
        private readonly CheckBox m_onSuccess = new CheckBox { Text = "On success", AutoSize = true, Dock = DockStyle.Top };
        private readonly CheckBox m_onFailure = new CheckBox { Text = "On failure", AutoSize = true, Dock = DockStyle.Top };
        private readonly TextBox m_emails = new TextBox { Dock = DockStyle.Top };

        /// <summary>
        /// Top-docked controls stack with the last added on top, giving On success, On failure,
        /// label, text box.
        /// </summary>
        public Notification()
        {
            Controls.Add(m_emails);
            Controls.Add(new Label { Text = "E-mail addresses (separated by ;):", AutoSize = true, Dock = DockStyle.Top });
            Controls.Add(m_onFailure);
            Controls.Add(m_onSuccess);
        }

        /// <summary>Null when no result is mailed.</summary>
        public NotificationInfo NotificationInfo
        {
            get
            {
                var events = new List<NotifyEvents>();
                if (m_onSuccess.Checked)
                    events.Add(NotifyEvents.Success);
                if (m_onFailure.Checked)
                    events.Add(NotifyEvents.Failure);
                var emails = Emails();
                // Example: On failure checked with the text " ; " yields no addresses, so the
                // result is null.
                return events.Count == 0 || emails.Count == 0 ? null : new NotificationInfo(events, emails);
            }
            set
            {
                // The == true turns a null from either ?. into false, so null clears both boxes.
                m_onSuccess.Checked = value?.NotifyOn?.Contains(NotifyEvents.Success) == true;
                m_onFailure.Checked = value?.NotifyOn?.Contains(NotifyEvents.Failure) == true;
                // The "; " join is split back by Emails, so a value survives a round trip.
                m_emails.Text = value?.NotifyEmails == null ? "" : string.Join("; ", value.NotifyEmails);
            }
        }

        public bool ValidateData()
        {
            if ((m_onSuccess.Checked || m_onFailure.Checked) && Emails().Count == 0)
            {
                MetroMessage.Info(ParentForm, Properties.Strings.AtLeastOneEmailAddressIsRequired);
                return false;
            }
            return true;
        }

        private List<string> Emails()
        {
            // Both ';' and ',' separate entries, which are trimmed with blanks dropped. Example:
            // "a; ,b" gives two entries, "a" and "b".
            return m_emails.Text.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).Where(e => e.Length > 0).ToList();
        }
    }
}
