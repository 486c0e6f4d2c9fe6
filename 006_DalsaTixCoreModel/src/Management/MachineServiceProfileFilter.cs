/*
 * Selects service profiles by service type and machine id, as a data contract with no defaults
 * set.
 */
namespace DalsaTix.Core.Model.Management
{
    #region "Using Directives"

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class MachineServiceProfileFilter
    {
        #region Constructors

        public MachineServiceProfileFilter()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public ServiceType ServiceType { get; set; }

        /// <summary>
        /// Nothing assigns this, so a new filter carries machine id 0 unless a caller sets it.
        /// </summary>
        [DataMember]
        public int MachineId { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
