using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// Describes a term license.
    /// </summary>
    [DataContract]
    public class LicenseClientTermLicense
    {
        /// <summary>
        /// The start date for the term.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The end date for the term.
        /// </summary>
        [DataMember]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// The number of usages remaining.
        /// </summary>
        [DataMember]
        public Int64 Usages { get; set; }

        /// <summary>
        /// The number of units remaining.
        /// </summary>
        [DataMember]
        public Int64 Units { get; set; }

        /// <summary>
        /// The usages or units remaining.
        /// </summary>
        [DataMember]
        public Int64 Remaining { get; set; }

        /// <summary>
        /// Whether the license is expired.
        /// </summary>
        [DataMember]
        public bool IsExpired { get; set; }

        /// <summary>
        /// The reserved feature details.
        /// </summary>
        [DataMember]
        public List<LicenseClientReserveFeature> ReserveFeatures { get; set; }

        /// <summary>
        /// The number of days in advance of expiration to issue warnings.
        /// </summary>
        [DataMember]
        public int WarningDays { get; set; }
    }
}
