using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The station license information
    /// </summary>
    [DataContract]
    public class StationLicenseInfo
    {
        /// <summary>
        /// The total amount remaining
        /// </summary>
        [DataMember]
        public Int64 TotalRemaining { get; set; }

        /// <summary>
        /// the specific amount remaining
        /// </summary>
        [DataMember]
        public Int64 SpecificRemaining { get; set; }

        /// <summary>
        /// The reserve id
        /// </summary>
        [DataMember]
        public int ReserveId { get; set; }

        /// <summary>
        /// The amount reserved
        /// </summary>
        [DataMember]
        public Int64 ReserveRemaining { get; set; }

        /// <summary>
        /// The challenge
        /// </summary>
        [DataMember]
        public int Challenge { get; set; }
    }
}
