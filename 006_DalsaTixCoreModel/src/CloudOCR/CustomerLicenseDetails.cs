using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// CustomerLicenseDetails.
    /// </summary>
    [DataContract]
    public class CustomerLicenseDetails
    {
        /// <summary>
        /// APIKey.
        /// </summary>
        [DataMember]
        public string APIKey { get; set; }
        /// <summary>
        /// CustomerId.
        /// </summary>
        [DataMember]
        public string CustomerId { get; set; }
        /// <summary>
        /// IsAPIKeyActive.
        /// </summary>
        [DataMember]
        public bool IsAPIKeyActive { get; set; }
        /// <summary>
        /// StartDate.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Expiry Date.
        /// </summary>
        [DataMember]
        public DateTime? ExpiryDate { get; set; }
        /// <summary>
        /// ResetPeriodInMonths.
        /// </summary>
        [DataMember]
        public int ResetPeriodInMonths { get; set; }
        /// <summary>
        /// PageVolumeAllocation.
        /// </summary>
        [DataMember]
        public long PageVolumeAllocation { get; set; }
        /// <summary>
        /// IsImagePerfectionLicensed
        /// </summary>
        [DataMember]
        public bool IsImagePerfectionLicensed { get; set; }
        /// <summary>
        /// IsCreatePDFLicensed.
        /// </summary>
        [DataMember]
        public bool IsCreatePDFLicensed { get; set; }
        /// <summary>
        /// IsProduction.
        /// </summary>
        [DataMember]
        public bool IsProduction { get; set; }
    }
}
