/*
 * Defines a serializable list of volume license allocations together with its item type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class VolumeLicenseAllocationCollection : List<VolumeLicenseAllocation>
    { 
    }

    /// <summary>
    /// The volume license allocation.
    /// </summary>
    [DataContract]
    public class VolumeLicenseAllocation
    {
        /// <summary>
        /// Each allocation holds a license id, a name, 64-bit available and maximum counts, and a
        /// periodic volume time.
        /// </summary>
        [DataMember]
        public int LicenseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Int64 Available { get; set; }

        [DataMember]
        public Int64 Maximum { get; set; }

        /// <summary>
        /// Stored as a short, so it cannot exceed 32767.
        /// </summary>
        [DataMember]
        public short PeriodicVolumeTime { get; set; }
    }
}
