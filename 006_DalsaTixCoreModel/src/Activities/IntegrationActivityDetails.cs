using System.Runtime.Serialization;
using Agility.Common;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Indicates the dot net process details of the Integration activity
    /// </summary>
    [DataContractAttribute(IsReference = true, Namespace = Constants.TaldeRoNamespace)]
    public class IntegrationActivityDetails
    {
        /// <summary>
        /// Indicates the dot net process details of the Integration activity
        /// </summary>
        [DataMember]
        public DotNetActivity DotNetActivity { get; set; }
        /// <summary>
        /// Version of the process requested
        /// </summary>
        [DataMember]
        public double Version { get; set; }
        /// <summary>
        /// Contains the process identity of this process
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }
    }

    /// <summary>
    /// Represents the Collection of IntegrationActivityDetails information
    /// </summary>
    [CollectionDataContractAttribute(Namespace=Constants.TaldeRoNamespace)]
    public class IntegrationActivityDetailsCollection: BaseCollection<IntegrationActivityDetails>
    {

    }
}
