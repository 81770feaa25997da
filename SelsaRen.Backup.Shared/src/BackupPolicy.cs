/*
 * Serializable backup policy that bundles a command, a destinations file name, a notification and
 * a schedule. A static helper makes an independent deep copy by serializing and deserializing
 * through DataContractSerializer.
 */
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class BackupPolicy : EncryptedSerializer<BackupPolicy>
	{
		[DataMember(EmitDefaultValue = false)]
		public int Id { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public BackupCommand Command { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string DestinationsFilename { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public NotificationInfo Notification { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public ScheduleInfo Schedule { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool Checker { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool Predefined { get; set; }

		/// <summary>
		/// Round-trips the policy through a memory stream, so the nested command, notification and
		/// schedule in the result are new instances. Position must be reset to 0 before reading
		/// back what was just written.
		/// </summary>
		public static BackupPolicy Copy(BackupPolicy sourcePolicy)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				var serializer = new DataContractSerializer(typeof(BackupPolicy));
				serializer.WriteObject(ms, sourcePolicy);
				ms.Position = 0;
				return (BackupPolicy)serializer.ReadObject(ms);
			}
		}
	}
}
