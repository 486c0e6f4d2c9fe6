/*
 * Holds a count and a reserve count for each licensed quantity, plus the number of warning days
 * before a system license expires.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [DataContract]
    public class LicenseVolumeThresholdSettings
    {
        /// <summary>
        /// Assigns nothing, so every count starts at zero until set or deserialized.
        /// </summary>
        public LicenseVolumeThresholdSettings()
        { }

        [DataMember]
        public long FullUserCount { get; set; }

        [DataMember]
        public long FullUserReserveCount { get; set; }

        [DataMember]
        public long LimitedUserCount { get; set; }

        [DataMember]
        public long LimitedUserReserveCount { get; set; }

        [DataMember]
        public long PageVolumeCount { get; set; }

        [DataMember]
        public long PageVolumeReserveCount { get; set; }

        [DataMember]
        public long TransformationPageVolumeCount { get; set; }

        [DataMember]
        public long TransformationPageVolumeReserveCount { get; set; }

        /// <summary>
        /// Typed as int, unlike the long counts around it.
        /// </summary>
        [DataMember]
        public int SystemLicenseExpirationWarningDays { get; set; }

        /// <summary>
        /// Unlike the quantities above, this one has no reserve count.
        /// </summary>
        [DataMember]
        public long LLMTokenVolumeCount { get; set; }
    }
}
