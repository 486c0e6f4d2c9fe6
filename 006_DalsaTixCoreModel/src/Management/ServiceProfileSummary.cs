/*
 * Lists a service profile by its identity and service type, as a data contract.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using DalsaTix.Core.Model.Enumerations;
    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class ServiceProfileSummary
    {
        #region Constructors

        public ServiceProfileSummary()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public ServiceProfileIdentity Identity { get; set; }

        /// <summary>
        /// Declared as Int16, not as the ServiceType type that MachineServiceProfile uses, so it
        /// carries the numeric value only.
        /// </summary>
        [DataMember]
        public Int16 ServiceType { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
