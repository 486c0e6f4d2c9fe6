using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// MachineService represents a service class.
    /// </summary>
    [DataContract]
    public class MachineService
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MachineService()
        {
            // A new service always starts with a Machine, an Inactive status and an Unknown type
            // until these are set.
            this.Machine = new Machine();
            this.Status = MachineStatus.Inactive;
            this.ServiceType = ServiceType.Unknown;
        }

        /// <summary>
        /// Gets or sets the Machine information.
        /// </summary>
        [DataMember]
        public Machine Machine { get; set; }  
      
        /// <summary>
        /// Gets or sets the  current status of the service ActiveStatus
        /// </summary>
        [DataMember]
        public MachineStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the type of the service.
        /// </summary>
        [DataMember]
        public ServiceType ServiceType { get; set; }

    }
}
