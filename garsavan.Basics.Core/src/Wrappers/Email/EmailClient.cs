/*
 * Sends an Email over SMTP using the connection data in EmailSettings, building a fresh SmtpClient
 * and MailMessage on each call and disposing both in finally. Any exception during setup or
 * sending is logged and reported as false instead of propagating.
 */
using System;
using System.Net;
using System.Net.Mail;
using garsavan.Logging;

namespace garsavan.Basics.Core.Wrappers.Email
{
	public class EmailClient
	{
		private readonly EmailSettings _settings;

		public EmailClient(EmailSettings settings)
		{
			_settings = settings;
		}

		public bool Send(Email email)
		{
			Log.Verbose("EmailClient.Send Beginn");

			SmtpClient client = null;
			MailMessage msg = null;
			try
			{
				client = new SmtpClient();
				var credentials = new NetworkCredential(_settings.Benutzername, _settings.Passwort, _settings.Domain);

				msg = new MailMessage();
				var absender = new MailAddress(_settings.Absender);

				client.Host = _settings.SmtpServer;
				client.UseDefaultCredentials = false;
				client.Credentials = credentials;
				// Timeout is in milliseconds, so 300000 is five minutes; the port is fixed at 25
				// whatever the settings say.
				client.Timeout = 300000;
				client.EnableSsl = _settings.SslVerschlüsselung;
				client.Port = 25;
				msg.From = absender;

				msg.Subject = email.Betreff;
				msg.IsBodyHtml = true;
				// The body is sent as HTML, so Windows line breaks become <br> tags to stay
				// visible; a null Mailtext throws here and the method returns false.
				msg.Body = email.Mailtext.Replace("\r\n", "<br>");

				foreach (var to in email.Empfänger)
				{
					msg.To.Add(to);
				}

				if (email.CcEmpfänger != null)
				{
					foreach (var cc in email.CcEmpfänger)
					{
						msg.CC.Add(cc);
					}
				}

				if (email.BccEmpfänger != null)
				{
					foreach (var bcc in email.BccEmpfänger)
					{
						msg.Bcc.Add(bcc);
					}
				}

				if (email.Anhänge != null)
				{
					foreach (var att in email.Anhänge)
					{
						// Each entry is used as a file path for the attachment.
						msg.Attachments.Add(new Attachment(att));
					}
				}

				Log.Verbose("EmailClient.Send Before Send");
				client.Send(msg);
				Log.Verbose("EmailClient.Send erfolgreich");

				return true;
			}
			catch (Exception e)
			{
				Log.Error("EmailClient.Send Fehler im Mailing", e);
				return false;
			}
			finally
			{
				msg?.Dispose();
				client?.Dispose();
			}
		}
	}
}
