/*
 * Pairs primary and backup product license sets; both stay null until assigned, since no
 * constructor sets them.
 */
using DalsaTix.Common;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseSettings
    {
        [DataMember]
        public ProductLicenses BackupProductLicenses { get; set; }

        [DataMember]
        public ProductLicenses PrimaryProductLicenses { get; set; }
    }
}
