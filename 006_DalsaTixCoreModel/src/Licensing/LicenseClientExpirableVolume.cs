/*
 * Records one expirable volume as an expiry date with current and maximum 64-bit counts; the
 * attribute only silences a spelling rule in code analysis.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Licensing
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    [DataContract]
    public class LicenseClientExpirableVolume
    {
        [DataMember]
        public DateTime Expires { get; set; }

        [DataMember]
        public long VolumeCurrent { get; set; }

        [DataMember]
        public long VolumeMax { get; set; }
    }
}
