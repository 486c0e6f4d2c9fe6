/*
 * Groups the primary and backup license server details with a deployment string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    public class ProductLicenseServers
    {
        /// <summary>
        /// Null until assigned, as is the backup entry.
        /// </summary>
        [DataMember]
        public LicenseDetails PrimaryLicenseServer { get; set; }

        [DataMember]
        public LicenseDetails BackupLicenseServer { get; set; }

        [DataMember]
        public string Deployment { get; set; }
    }
}
