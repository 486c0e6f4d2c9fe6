/*
 * Carries one license's counters, dates and flags to clients through data contract serialization.
 * The current and maximum pairs, the periodic settings, the nested lists of expirable volumes,
 * reserve features and term licenses, and the system, volume and feature flags are plain settable
 * values. Nothing here validates them or derives one value from another, so any consistency
 * between them rests with whoever fills the object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseClientInfo
    {
        [DataMember]
        public long AbsoluteVolumeCurrent { get; set; }

        [DataMember]
        public long AbsoluteVolumeMax { get; set; }

        /// <summary>
        /// Starts as null because no constructor creates it, so it must be assigned before items
        /// are added.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
        public List<LicenseClientExpirableVolume> ExpirableVolumes { get; set; }

        /// <summary>
        /// If it is never set, this keeps the DateTime default of DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime Expires { get; set; }

        [DataMember]
        public long FeatureCountCurrent { get; set; }

        [DataMember]
        public long FeatureCountMax { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
        public long NonExpirableAbsoluteVolumeCurrent { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
        public long NonExpirableAbsoluteVolumeMax { get; set; }

        [DataMember]
        public long PeriodicVolumeCurrent { get; set; }

        [DataMember]
        public long PeriodicVolumeMax { get; set; }

        /// <summary>
        /// Stored as a short, so no value above 32767 fits.
        /// </summary>
        [DataMember]
        public short PeriodicVolumeTime { get; set; }

        [DataMember]
        public DateTime PeriodStart { get; set; }

        /// <summary>
        /// Null until assigned, like the other list members.
        /// </summary>
        [DataMember]
        public List<LicenseClientReserveFeature> ReserveFeatures { get; set; }

        [DataMember]
        public int ReserveId { get; set; }

        [DataMember]
        public bool IsSystemLicense { get; set; }

        [DataMember]
        public bool IsVolumeLicense { get; set; }

        [DataMember]
        public bool IsFeatureLicense { get; set; }

        [DataMember]
        public Int64 AvailableVolume { get; set; }

        /// <summary>
        /// Null until assigned; TermOnly is a separate flag and is not derived from this list.
        /// </summary>
        [DataMember]
        public List<LicenseClientTermLicense> TermLicenses { get; set; }

        [DataMember]
        public bool TermOnly { get; set; }

        [DataMember]
        public int ExpireWarningDays { get; set; }
    }
}
