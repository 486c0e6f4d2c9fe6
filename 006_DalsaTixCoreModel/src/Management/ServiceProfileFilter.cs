/*
 * Selects service profiles by service type alone, as a data contract with no defaults set.
 */
namespace DalsaTix.Core.Model.Management
{
    #region "Using Directives"

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class ServiceProfileFilter
    {
        #region Constructors

        public ServiceProfileFilter()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        /// <summary>
        /// Never assigned here, so a new filter carries the zero value of ServiceType.
        /// </summary>
        [DataMember]
        public ServiceType ServiceType { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
