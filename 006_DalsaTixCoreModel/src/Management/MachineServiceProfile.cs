/*
 * Links a service profile identity to a machine by id and name, and records the service type, as a
 * data contract.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class MachineServiceProfile
    {
        #region Constructors

        public MachineServiceProfile()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        /// <summary>
        /// Unlike LinkedServer, Identity is not created here, so it is null on a new instance until
        /// a caller or payload sets it.
        /// </summary>
        [DataMember]
        public ServiceProfileIdentity Identity { get; set; }

        [DataMember]
        public int MachineId { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public ServiceType ServiceType { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
