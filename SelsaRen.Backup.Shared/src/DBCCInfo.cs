/*
 * Holds DBCC check options as flags for data-contract serialization; a new instance starts with
 * only PhysicalOnly and NoInfoMsgs turned on, so callers opt into the remaining checks.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Model for DBCC options
    /// </summary>
    [DataContract]
    public class DBCCInfo
    {
        [DataMember]
        public bool PhysicalOnly{ get; set; }
        [DataMember]
        public bool DataPurity{ get; set; }
        [DataMember]
        public bool ExtendedLogicalChecks{ get; set; }
        [DataMember]
        public bool TabLock{ get; set; }
        [DataMember]
        public bool NoInfoMsgs{ get; set; }
        [DataMember]
        public bool VerifyDDCC { get; set; }


        /// <summary>
        /// DataContractSerializer does not run constructors, so these defaults apply only to
        /// objects created in code.
        /// </summary>
        public DBCCInfo()
        {
            this.PhysicalOnly = true;
            this.DataPurity = false;
            this.ExtendedLogicalChecks = false;
            this.TabLock = false;
            this.NoInfoMsgs = true;
            this.VerifyDDCC = false;
        }
    }

}
