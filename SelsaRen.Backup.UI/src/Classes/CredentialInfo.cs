using System;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Stored login credential, sorted by Name through IComparable.
    /// </summary>
    public class CredentialInfo : IComparable
    {
        /// <summary>
        /// Gets or sets backup server
        /// </summary>
        public SqlInstanceAddress Server { get; set; }

        /// <summary>
        /// Gets or sets credential identity
        /// </summary>
        public string Identity { get; set; }

        /// <summary>
        /// Gets or sets credential name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets password to be stored
        /// </summary>
        public string Password { get; set; }
		
		/// <summary>
        /// Gets or sets the credential type
        /// </summary>
        public CredentialType CredentialType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialInfo"/> class
        /// </summary>
        public CredentialInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialInfo"/> class
        /// </summary>
        /// <param name="name"></param>
        /// <param name="identity"></param>
        /// <param name="server"></param>
        public CredentialInfo(string name, string identity, SqlInstanceAddress server)
        {
            // This overload leaves CredentialType at its default value.
            Server = server;
            Name = name;
            Identity = identity;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialInfo"/> class
        /// </summary>
        /// <param name="name"></param>
        /// <param name="identity"></param>
        /// <param name="type"></param>
        public CredentialInfo(string name, string identity, CredentialType type)
        {
            // This overload leaves Server null.
            CredentialType = type;
            Name = name;
            Identity = identity;
        }

        /// <summary>
        /// Implementation of <c>IComparable</c>
        /// </summary>
        /// <param name="obj">The object to compare with</param>
        /// <returns>1 if the specified object is null, otherwise the result of comparing the credential names</returns>
        public int CompareTo(object obj)
        {
            // A null argument sorts before every credential, as IComparable requires.
            if (obj == null)
                return 1;

            var credential = obj as CredentialInfo;
            // Uses the current culture's string ordering; a null Name on this instance throws
            // NullReferenceException.
            if (credential != null)
                return Name.CompareTo(credential.Name);

            // Comparing against any other type is an error rather than an ordering.
            throw new ArgumentException("Object is not a credential");
        }
    }
}
