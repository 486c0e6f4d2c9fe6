using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// Describes a reserve features for the license client.
    /// </summary>
    [DataContract]
    public class LicenseClientReserveFeature
    {
        /// <summary>
        /// The date of expiration for the reserve features.
        /// </summary>
        [DataMember]
        public DateTime Expires { get; set; }

        /// <summary>
        /// The feature count for the reserve features.
        /// </summary>
        [DataMember]
        public Int64 FeatureCountCurrent { get; set; }
    }
}
