/*
 * Holds two optional filter values, a day count and a job info id, serialized through its
 * EncryptedSerializer base.
 */
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
	[DataContractAttribute]
	public class AlertFilter : EncryptedSerializer<AlertFilter>
	{
		#region Properties

		[DataMemberAttribute]
		public int? LastNDays { get; set; }

		[DataMemberAttribute]
		public int? JobInfoId { get; set; }

		#endregion
	}
}
