using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// Describes the share of a reserve pool held by one license server.
    /// </summary>
    [DataContract]
    public class SharedLicenseDetails
    {
        /// <summary>
        /// Empty constructor kept for serializers and object initializers.
        /// </summary>
        public SharedLicenseDetails()
        { }

        /// <summary>
        /// Which license is being targeted. It is a reference to other contextual information in a collection.
        /// </summary>
        [DataMember]
        public int ReserveId { get; set; }

        /// <summary>
        /// The amount of units in the reserve pool for this license.
        /// </summary>
        [DataMember]
        public Int64 ReserveUnitsRemaining { get; set; }

        /// <summary>
        /// The amount of licenses for this package that are available.
        /// </summary>
        [DataMember]
        public Int64 SharedLicenseCount { get; set; }

        /// <summary>
        /// The server that is controling the shared pool.
        /// </summary>
        [DataMember]
        public LicenseServerDetails LicenseServerDetail { get; set; }
    }

}
