/*
 * Entity mapped by data annotations to the iskLicenseDB table, holding license data per module and
 * customer.
 */
using System;

#pragma warning disable IDE1006 // Benennungsstile

namespace garsavan.Basics.Core.License
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("iskLicenseDB")]
    public class LicenseRecord
    {
        /// <summary>
        /// Modul and Kunde together form a composite key, with Modul as the first key column by
        /// Column Order.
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
        public string? Kunde
        {
            get;
            set;
        }

        /// <summary>
        /// The four version bounds are plain ints with no range checks here.
        /// </summary>
        public int MajorMin { get; set; }
        public int MinorMin { get; set; }
        public int MajorMax { get; set; }
        public int MinorMax { get; set; }

        public DateTime ValidTo
        {
            get;
            set;
        }

        public int ValidToMaxDays { get; set; }

        public int Grace
        {
            get;
            set;
        }

        public string? Kundenname
        {
            get;
            set;
        }
    }
}
