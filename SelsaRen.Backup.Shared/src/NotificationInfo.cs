/*
 * A data-contract pair of lists: the events that trigger notification and the email addresses to
 * notify, both required to be non-empty by its only constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class NotificationInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public List<NotifyEvents> NotifyOn { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<string> NotifyEmails { get; set; }

        /// <summary>
        /// Rejects null or empty lists with ArgumentException, checking events first; the lists are
        /// stored by reference, not copied.
        /// </summary>
        public NotificationInfo(List<NotifyEvents> notifyEvents, List<string> notifyEmails)
        {
            if (notifyEvents == null || notifyEvents.Count == 0)
            {
                throw new ArgumentException("Notify events cannot be null or empty.");
            }

            if (notifyEmails == null || notifyEmails.Count == 0)
            {
                throw new ArgumentException("Notify emails cannot be null or empty.");
            }

            this.NotifyOn = notifyEvents;
            this.NotifyEmails = notifyEmails;
        }
    }
}
