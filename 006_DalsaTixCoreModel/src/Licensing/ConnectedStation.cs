using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// The connected station detail
    /// </summary>
    [DataContract]
    public class ConnectedStation
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ConnectedStation() { }

        /// <summary>
        /// The station
        /// </summary>
        [DataMember]
        public string Station { get; set; }

        /// <summary>
        /// The session id
        /// </summary>
        [DataMember]
        public int SessionId { get; set; }

        /// <summary>
        /// The instance id
        /// </summary>
        [DataMember]
        public int InstanceId { get; set; }

        /// <summary>
        /// The license name
        /// </summary>
        [DataMember]
        public string LicenseName { get; set; }

        /// <summary>
        /// The license id
        /// </summary>
        [DataMember]
        public int LicenseId { get; set; }

        /// <summary>
        /// The number of units
        /// </summary>
        [DataMember]
        public Int64 Units { get; set; }

        /// <summary>
        /// A free-form string rather than an enum, so any value the sender writes is carried
        /// through unchecked.
        /// </summary>
        [DataMember]
        public string ConnectedStationType { get; set; }
    }

    /// <summary>
    /// The connected station collection
    /// </summary>
    [CollectionDataContract]
    public class ConnectedStationCollection : BaseCollection<ConnectedStation> { }
}
