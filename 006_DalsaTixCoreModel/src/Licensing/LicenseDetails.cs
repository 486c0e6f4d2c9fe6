/*
 * Identifies a license server by serial number, product code, machine id and server version, all
 * carried as strings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseDetails
    {
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string MachineId { get; set; }

        [DataMember]
        public string ServerVersion { get; set; }
    }
}
