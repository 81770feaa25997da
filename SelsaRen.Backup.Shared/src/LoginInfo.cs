using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Login format encapsulates a standard login and password set of properties.
    /// </summary>
    [DataContract]
    public class LoginInfo : EncryptedSerializer<LoginInfo>
    {
        /// <summary>
        /// Represents a login username.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Login { get; set; }

        /// <summary>
        /// Represents a login password.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Password { get; set; }

        /// <summary>
        /// Standard empty constructor.
        /// </summary>
        public LoginInfo()
        {
            
        }

        /// <summary>
        /// Copy contructor.
        /// </summary>
        /// <param name="info">Copying <see cref="LoginInfo"/> object. If null, this object will be initialised with empty properties.</param>
        public LoginInfo(LoginInfo info = null)
        {
            // With null, both properties stay null. Otherwise the string references are copied,
            // which is an independent copy because strings are immutable.
            if (info != null)
            {
                Login = info.Login;
                Password = info.Password;
            }
        }

        /// <summary>
        /// Constructor with properties.
        /// </summary>
        /// <param name="login">Login string.</param>
        /// <param name="password">Password string.</param>
        public LoginInfo(string login, string password)
        {
            // No validation is done. Null values are accepted, and because of EmitDefaultValue =
            // false they are left out when written and read back as null.
            Login = login;
            Password = password;
        }
    }
}
