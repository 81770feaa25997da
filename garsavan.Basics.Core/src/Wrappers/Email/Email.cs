/*
 * Plain message container read by EmailClient.Send: the first constructor wraps a single address
 * in a one-element Empfänger array. Only the third constructor sets CcEmpfänger and BccEmpfänger,
 * so after the others they stay null, and the sender skips them. Anhänge defaults to null as well.
 */
namespace garsavan.Basics.Core.Wrappers.Email
{
	public class Email
	{
		public string[] Empfänger { get; set; }
		public string Betreff { get; set; }
		public string Mailtext { get; set; }
		public string[] Anhänge { get; set; }
		public string[] CcEmpfänger { get; set; }
		public string[] BccEmpfänger { get; set; }

		public Email(
			string empfänger,
			string betreff,
			string mailtext,
			string[] anhänge = null)
		{
			Empfänger = new string[1];
			Empfänger[0] = empfänger;
			Betreff = betreff;
			Mailtext = mailtext;
			Anhänge = anhänge;
		}

		public Email(
			string[] empfängerliste,
			string betreff,
			string mailtext,
			string[] anhänge = null)
		{
			Empfänger = empfängerliste;
			Betreff = betreff;
			Mailtext = mailtext;
			Anhänge = anhänge;
		}

		public Email(
			string[] empfängerliste,
			string betreff,
			string mailtext,
			string[] ccempfänger,
			string[] bccempfänger,
			string[] anhänge = null)
		{
			Empfänger = empfängerliste;
			Betreff = betreff;
			Mailtext = mailtext;
			Anhänge = anhänge;
			CcEmpfänger = ccempfänger;
			BccEmpfänger = bccempfänger;
		}
	}
}
