/*
 * Sends mail through one SmtpClient, which the constructor sets up with the server, port, SSL
 * switch and the sender's login. Each SendEmail call builds a MailMessage from that sender, sends
 * it and disposes it.
 */
using System.Net;
using System.Net.Mail;

namespace SelsaRen.Backup.Shared.Email
{
    /// <summary>
    /// Sends mail through an SMTP server, logged in as the sender.
    /// </summary>
    public class SmtpEmailClient
    {
        private readonly string m_from;
        private readonly SmtpClient m_client;

        public SmtpEmailClient(string emailAddress, string password, string smtpServerAddress, bool enableSsl, int smtpServerPort)
        {
            m_from = emailAddress;
            // The sender's address doubles as the SMTP user name.
            m_client = new SmtpClient(smtpServerAddress, smtpServerPort)
            {
                EnableSsl = enableSsl,
                Credentials = new NetworkCredential(emailAddress, password)
            };
        }

        public void SendEmail(string[] to, string subject, string body, bool isHtml, string attachment)
        {
            using (var message = new MailMessage { From = new MailAddress(m_from), Subject = subject, Body = body, IsBodyHtml = isHtml })
            {
                foreach (string address in to)
                {
                    message.To.Add(address);
                }
                if (!string.IsNullOrEmpty(attachment))
                {
                    // attachment is a file path. The Attachment opens that file, and disposing the
                    // message at the end of the using block releases it.
                    message.Attachments.Add(new Attachment(attachment));
                }
                m_client.Send(message);
            }
        }
    }
}
