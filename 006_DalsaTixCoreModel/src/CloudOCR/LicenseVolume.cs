using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// LicenseVolume.
    /// </summary>
    [DataContract()]
    public class LicenseVolume
    {
        /// <summary>
        /// VolumeRemaining.
        /// </summary>
        [DataMember]
        public long VolumeRemaining { get; set; }
        /// <summary>
        /// VolumeAllocation.
        /// </summary>
        [DataMember]
        public long VolumeAllocation { get; set; }
        /// <summary>
        /// StartDate.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }
        /// <summary>
        /// ExpiryDate.
        /// </summary>
        [DataMember]
        public DateTime? ExpiryDate { get; set; }
        /// <summary>
        /// Reset Period In Months.
        /// </summary>
        [DataMember]
        public int ResetPeriodInMonths { get; set; }
    }
}
