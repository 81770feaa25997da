/*
 * A plain bag of SMTP connection settings: the strings start as null and SslVerschlüsselung starts
 * as false.
 */
namespace garsavan.Basics.Core.Wrappers.Email
{
	public class EmailSettings
	{
		public string SmtpServer { get; set; }
		public string Absender { get; set; }
		public string Benutzername { get; set; }
		public string Passwort { get; set; }
		public string Domain { get; set; }
		public bool SslVerschlüsselung { get; set; }
	}
}
