/*
 * Data contract for a volume license rollover, grouping its id, rollover units, volume license
 * count, license server details and cached volume data string; the constructor leaves all at
 * defaults.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class VolumeLicenseRolloverDetails
    {

        public VolumeLicenseRolloverDetails()
        {
        }
        [DataMember]
        public int RolloverId { get; set; }
        [DataMember]
        public long RolloverUnits { get; set; }
        [DataMember]
        public long VolumeLicenseCount { get; set; }
        [DataMember]
        public LicenseServerDetails LicenseServerDetail { get; set; }

        [DataMember]
        public String CachedVolumeData { get; set; }
    }
}
