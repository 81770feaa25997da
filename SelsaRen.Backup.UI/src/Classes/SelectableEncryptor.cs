using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// This class was made for gui reasons
    /// </summary>
    class SelectableEncryptor
    {
        /// <summary>
        /// Pairs an encryptor type with a display name for list controls.
        /// </summary>
        public EncryptorType Type { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableEncryptor" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        public SelectableEncryptor( EncryptorType type, string name )
        {
            Type = type;
            Name = name;
        }
    }
}
