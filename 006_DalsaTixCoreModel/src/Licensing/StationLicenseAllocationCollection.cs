/*
 * Defines a serializable list of station license allocations together with its item type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class StationLicenseAllocationCollection : List<StationLicenseAllocation> { }

    /// <summary>
    /// Each allocation holds a license id, a name, and available and maximum counts as 64-bit
    /// values.
    /// </summary>
    [DataContract]
    public class StationLicenseAllocation
    {
        [DataMember]
        public int LicenseId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Int64 Available { get; set; }

        [DataMember]
        public Int64 Maximum { get; set; }
    }
}
