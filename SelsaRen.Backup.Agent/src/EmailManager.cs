/*
 * Holds the SMTP settings read from the central repository and emails an HTML summary of a job
 * alert to the job's recipients when the alert's result is one the notification subscribes to. The
 * constructor reads the settings and Sync rereads them. SendMailNotification does nothing when the
 * notification or the settings are missing; otherwise it builds the client and the body on a pool
 * thread. Each result maps to one subscription event and one fallback subject, so at most one
 * email goes out per alert.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Alerts;
using SelsaRen.Backup.Shared.Email;
using SelsaRen.Common.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Defines a class to manage... managing emails
    /// </summary>
    public class EmailManager
    {
        #region Private members
        /// <summary>
        /// The first access to Instance constructs the manager, which calls Sync. If the repository
        /// cannot be read at that time, the error is logged and EmailConfiguration stays null,
        /// which turns sending off until a later Sync succeeds.
        /// </summary>
        private static readonly Lazy<EmailManager> m_instance =
            new Lazy<EmailManager>(() => { return new EmailManager(); });
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static EmailManager Instance
        {
            get
            {
                return m_instance.Value;
            }
        }

        /// <summary>
        /// Gets the email configuration
        /// </summary>
        public EmailConfiguration EmailConfiguration { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailManager()
        {
            Sync();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Synchronizes
        /// </summary>
        public void Sync()
        {
            try
            {
                // The property is assigned only when the read succeeds, so a failed Sync keeps the
                // previous configuration.
                EmailConfiguration = MainManager.Instance
                    .CentralRepository.GetEmailConfiguration();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Sends email
        /// </summary>
        /// <param name="alert">The alert to be send</param>
        /// <param name="notification">The notification information</param>
        public async void SendMailNotification(Alert alert, NotificationInfo notification)
        {
            // Both checks run on the caller's thread before any work is queued.
            if (notification == null)
                return;
            if (EmailConfiguration == null)
                return;

            await Task.Run(() =>
            {
                try
                {
                    // EnableSsl and SmtpServerPort are cast to bool and int. If a cast or the
                    // client construction throws, the catch below logs the error and no mail is
                    // sent.
                    SmtpEmailClient client = new SmtpEmailClient(EmailConfiguration.EmailAddress,
                        EmailConfiguration.Password, EmailConfiguration.SmtpServerAddress,
                        (bool)EmailConfiguration.EnableSsl, (int)EmailConfiguration.SmtpServerPort);

                    // A configured subject is used for every result; each branch's fallback text
                    // applies only when the subject is null or empty.
                    string subject = EmailConfiguration.Subject;
                    // Each branch tests the result and the subscription together. An alert whose
                    // result is not subscribed sends nothing, and results outside these five send
                    // nothing. Example: Result Failure with NotifyOn holding only Success matches
                    // no branch, so no email is sent.
                    if (alert.Result == JobResult.Failure &&
                        notification.NotifyOn.Contains(NotifyEvents.Failure))
                    {
                        if (string.IsNullOrEmpty(subject))
                            subject = "SelsaRen Backup job failure notification";

                        // Every branch passes the same recipients, body and HTML flag, with an
                        // empty string as the last argument.
                        client.SendEmail(notification.NotifyEmails.ToArray(), subject,
                            ExtractHtmlTemplate(alert), true, "");
                    }
                    else if (alert.Result == JobResult.Success &&
                        notification.NotifyOn.Contains(NotifyEvents.Success))
                    {
                        if (string.IsNullOrEmpty(subject))
                            subject = "SelsaRen Backup job success notification";

                        client.SendEmail(notification.NotifyEmails.ToArray(), subject,
                            ExtractHtmlTemplate(alert), true, "");
                    }
                    else if (alert.Result == JobResult.Cancel &&
                        notification.NotifyOn.Contains(NotifyEvents.Cancel))
                    {
                        if (string.IsNullOrEmpty(subject))
                            subject = "SelsaRen Backup job cancel notification";

                        client.SendEmail(notification.NotifyEmails.ToArray(), subject,
                            ExtractHtmlTemplate(alert), true, "");
                    }
                    else if (alert.Result == JobResult.Skip &&
                        notification.NotifyOn.Contains(NotifyEvents.Skip))
                    {
                        if (string.IsNullOrEmpty(subject))
                            subject = "SelsaRen Backup job skip notification";

                        client.SendEmail(notification.NotifyEmails.ToArray(), subject,
                            ExtractHtmlTemplate(alert), true, "");
                    }
                    else if (alert.Result == JobResult.Info &&
                        notification.NotifyOn.Contains(NotifyEvents.Info))
                    {
                        if (string.IsNullOrEmpty(subject))
                            subject = "SelsaRen Backup job success notification with info";

                        client.SendEmail(notification.NotifyEmails.ToArray(), subject,
                            ExtractHtmlTemplate(alert), true, "");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            });
        }

        /// <summary>
        /// Extracts the html template from alert and defined action
        /// </summary>
        /// <param name="alert">The alert to be send</param>
        /// <returns>String... HTML template</returns>
        private string ExtractHtmlTemplate(Alert alert)
        {
            try
            {
                // The #name# placeholders are replaced one after another with alert values, which
                // are inserted as they are, without HTML encoding.
                string template = "Action summary: </br></br><table><tr><td>Status:</td><td>#status#</td></tr>"
                                    + "<tr><td>Action:</td><td>#action#</td></tr>"
                                    + "<tr><td>Database:</td><td>#database#</td></tr>"
                                    + "<tr><td>Server instance:<br></td><td>#serverinstance#</td></tr>"
                                    + "<tr><td>Time:</td><td>#time#</td></tr>"
                                    + "<tr><td>Duration:</td><td>#duration#</td></tr>"
                                    + "<tr><td>Message:</td><td>#message#</td></tr></table>";
                // A null replacement value counts as empty for string.Replace, so a null Action or
                // Message leaves that table cell blank.
                return template.Replace("#status#", alert.Result.ToString())
                    .Replace("#action#", alert.Action)
                    .Replace("#database#", alert.Database)
                    .Replace("#serverinstance#", alert.ServerInstance)
                    .Replace("#time#", alert.Time.ToString())
                    .Replace("#duration#", alert.Duration.ToString())
                    .Replace("#message#", alert.Message);
            }
            catch (Exception ex)
            {
                // On any exception the body is empty, and the caller still sends the email with
                // that empty body.
                Logger.Exception(ex);
                return string.Empty;
            }
        }
        #endregion
    }
}
