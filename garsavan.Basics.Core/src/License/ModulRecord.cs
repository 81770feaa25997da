/*
 * Entity mapped to the iskLicenseModulData table, one row per module and version.
 */
#pragma warning disable IDE1006 // Benennungsstile

namespace garsavan.Basics.Core.License
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("iskLicenseModulData")]
    public class ModulRecord
    {
        /// <summary>
        /// Modul, Major and Minor make up a three-part composite key, ordered as 1, 2 and 3.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public string? Modul
        {
            get;
            set;
        }

        [Key]
        [Column(Order = 2)]
        public int Major
        {
            get;
            set;
        }

        [Key]
        [Column(Order = 3)]
        public int Minor
        {
            get;
            set;
        }

        /// <summary>
        /// Data is stored as a string with no format imposed here.
        /// </summary>
        public string? Data
        {
            get;
            set;
        }

        public string? Modulname
        {
            get;
            set;
        }
    }
}
