/*
 * Holds the address of a SQL Server instance as machine name, instance name and an optional TCP
 * port, plus Azure VM and remember-password flags, all marked for data-contract serialization. It
 * can be built empty, copied, given machine and instance separately, or parsed from
 * "machine\instance" text. FullAddress is the identity used by equality, hashing and ToString, so
 * port and flags do not change equality.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class SqlInstanceAddress : EncryptedSerializer<SqlInstanceAddress>, IEquatable<SqlInstanceAddress>
    {
        #region Constructors

        public SqlInstanceAddress()
        {
            TcpPort = 0;
        }

        /// <summary>
        /// Copies port, instance, machine and the Azure flag; RememberPassword is not copied and
        /// keeps its default of false.
        /// </summary>
        public SqlInstanceAddress(SqlInstanceAddress instance)
        {
            TcpPort = instance.TcpPort;
            InstanceName = instance.InstanceName;
            MachineAddress = instance.MachineAddress;
            IsAzureVM = instance.IsAzureVM;
        }

        public SqlInstanceAddress(string machineAddress, string instanceName, int tcpPort = 0)
        {
            MachineAddress = machineAddress;
            InstanceName = instanceName;
            TcpPort = tcpPort;
        }

        public SqlInstanceAddress(string fullAddress, int tcpPort = 0)
        {
            TcpPort = tcpPort;
            // Example: "SRV\SQL01" gives machine "SRV" and instance "SQL01"; "." gives the local
            // machine name and instance "(local)"; parts after the second backslash are ignored.
            string[] addressParts = fullAddress.Split('\\');
            MachineAddress = addressParts[0];
            if (MachineAddress == "localhost" || MachineAddress == ".")
                MachineAddress = Environment.MachineName;
            if (addressParts.Length > 1)
                InstanceName = addressParts[1];
            else
                InstanceName = "(local)";
        }

        #endregion

        /// <summary>
        /// The instance is left out when it is null, empty or "(local)", so machine "SRV" with
        /// "(local)" gives "SRV".
        /// </summary>
        public string FullAddress
        {
            get
            {
                if (string.IsNullOrEmpty(InstanceName) || InstanceName == "(local)")
                    return MachineAddress;

                return $"{MachineAddress}\\{InstanceName}";
            }
        }

        [DataMember (EmitDefaultValue = false)]
        public string InstanceName { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public string MachineAddress { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public bool RememberPassword { get; set; }
        [DataMember (EmitDefaultValue = false)]
        public bool IsAzureVM { get; set; }

        /// <summary>
        /// Only "(local)" drops the instance here; a null or empty instance still yields "SRV\".
        /// </summary>
        public string SqlAddress
        {
            get
            {
                if (InstanceName == "(local)")
                    return MachineAddress;
                return $"{MachineAddress}\\{InstanceName}";
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public int TcpPort { get; set; }

        public bool Equals(SqlInstanceAddress other)
        {
            if (other == null)
                return false;

            // Compares case-insensitively, so "srv\sql01" equals "SRV\SQL01" whatever their ports.
            return string.Equals(FullAddress, other.FullAddress, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SqlInstanceAddress);
        }

        public override int GetHashCode()
        {
            string fullAddress = FullAddress;
            // Uses the same case-insensitive rules as Equals, so equal addresses get equal hash
            // codes.
            return fullAddress == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(fullAddress);
        }

        public override string ToString()
        {
            return FullAddress;
        }
    }
}
