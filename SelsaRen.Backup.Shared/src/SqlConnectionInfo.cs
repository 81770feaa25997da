/*
 * Describes a SQL Server connection target: instance address, database name and connection
 * parameters, serialized through EncryptedSerializer. The constructor refuses a null address, and
 * equality compares the instance address only.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
	[DataContract]
	public class SqlConnectionInfo : EncryptedSerializer<SqlConnectionInfo>, IEquatable<SqlConnectionInfo>
	{
		public SqlConnectionInfo(SqlInstanceAddress instanceAddress, string database, SqlConnectionParams sqlParameters)
		{
			if (instanceAddress==null)
			{
				throw new ArgumentException("Sql instance address cannot be null.");
			}
			InstanceAddress = instanceAddress;
			Database = database;
			SqlParameters = sqlParameters;
		}

		[DataMember(EmitDefaultValue = false)] public SqlInstanceAddress InstanceAddress { get; set; }
		[DataMember(EmitDefaultValue = false)] public SqlConnectionParams SqlParameters { get; set; }
		[DataMember(EmitDefaultValue = false)] public string Database { get; set; }

		/// <summary>
		/// Database and SqlParameters are ignored, so two connections to different databases on the
		/// same instance are equal. other must not be null.
		/// </summary>
		public bool Equals(SqlConnectionInfo other)
		{
			return InstanceAddress.Equals(other.InstanceAddress);
		}
	}
}
