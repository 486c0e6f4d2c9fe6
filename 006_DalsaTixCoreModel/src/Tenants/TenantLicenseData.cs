/*
 * Wraps one tenant license as a raw byte array in a single contract member.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantLicenseData
    {
        [DataMember]
        public byte[] LicenseData { get; set; }
    }
}
