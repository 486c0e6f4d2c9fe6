using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The volume license information
    /// </summary>
    [DataContract]
    public class VolumeLicenseInfo
    {
        /// <summary>
        /// The total amount remaining
        /// </summary>
        [DataMember]
        public Int64 TotalRemaining { get; set; }

        /// <summary>
        /// The specific amount remaining
        /// </summary>
        [DataMember]
        public Int64 SpecificRemaining { get; set; }

        /// <summary>
        /// The rollover id
        /// </summary>
        [DataMember]
        public int RolloverId { get; set; }

        /// <summary>
        /// The rollover amount
        /// </summary>
        [DataMember]
        public Int64 RolloverRemaining { get; set; }

        /// <summary>
        /// The challenge
        /// </summary>
        [DataMember]
        public int Challenge { get; set; }
    }
}
