using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// MachineServiceFilter represents a service class.
    /// </summary>
    [DataContract]
    public class MachineServiceFilter
    {
        /// <summary>
        /// Whether its status should be used as a service filter 
        /// </summary>
        [DataMember]
        public bool UseStatus { get; set; }

        /// <summary>
        /// The current status of the service ActiveStatus
        /// </summary>
        [DataMember]
        public MachineStatus Status { get; set; }

        /// <summary>
        /// Whether its service type should be used as a service filter 
        /// </summary>
        [DataMember]
        public bool UseServiceType { get; set; }

        /// <summary>
        /// The type of the service.
        /// </summary>
        [DataMember]
        public ServiceType ServiceType { get; set; }

        /// <summary>
        /// Whether its machine info should be used as a service filter 
        /// </summary>
        [DataMember]
        public bool UseMachine { get; set; }

        /// <summary>
        /// The Machine ID.
        /// </summary>
        [DataMember]
        public int MachineId { get; set; }

        /// <summary>
        /// The Machine Name.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }
    }
}
