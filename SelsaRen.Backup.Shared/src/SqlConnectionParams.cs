/*
 * Carries SQL Server connection settings and passes them to EncryptedSerializer, typed on this
 * class. Both constructors set pooling on and copy the login details into a new LoginInfo rather
 * than sharing the caller's object.
 */
using System.Runtime.Serialization;
namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class SqlConnectionParams : EncryptedSerializer<SqlConnectionParams>
    {
        /// <summary>
        /// The default execution timeout applied by the first constructor.
        /// </summary>
        public const int DEFAULT_EXECUTION_TIMEOUT = 7200;
        public const int DEFAULT_TIMEOUT = 10;

        #region constructor
        public SqlConnectionParams(SqlServerAuthentication auth, LoginInfo impersonationInfo)
        {
            Authentication = auth;
            LoginInfo = new LoginInfo(impersonationInfo);
            Timeout = DEFAULT_TIMEOUT;
            ExecutionTimeout = DEFAULT_EXECUTION_TIMEOUT;
            Pooling = true;
        }

        /// <summary>
        /// Copies another instance's settings. Pooling is forced to true whatever the source had.
        /// </summary>
        public SqlConnectionParams(SqlConnectionParams sqlConnectionParams):
            this(sqlConnectionParams.Authentication, sqlConnectionParams.LoginInfo)
        {
            Timeout = sqlConnectionParams.Timeout;
            ExecutionTimeout = sqlConnectionParams.ExecutionTimeout;
            Pooling = true;
            Encrypt = sqlConnectionParams.Encrypt;
        }
        #endregion

        #region properties
        [DataMember(EmitDefaultValue = false)]
        public SqlServerAuthentication Authentication { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Encrypt { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public uint ExecutionTimeout { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public LoginInfo LoginInfo { get; set; }

        /// <summary>
        /// EmitDefaultValue is true here, so a false value is still written out instead of being
        /// dropped.
        /// </summary>
        [DataMember(EmitDefaultValue = true)]
        public bool Pooling { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public uint Timeout { get; set; }
        #endregion
    }
}
