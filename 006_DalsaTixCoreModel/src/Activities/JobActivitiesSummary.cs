using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;


namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    ///     The Model class to represent information about a group/filter result generated for a user.
    /// </summary>
    [DataContractAttribute(IsReference = true, Namespace = Constants.TaldeRoNamespace)]
    public class JobActivitiesSummary
    {
        /// <summary>
        /// Typed as object so any grouped column value can be carried; the runtime type must be one
        /// the data contract serializer knows, or serialization fails.
        /// </summary>
        [DataMember]
        public object GroupByValue { get; set; }
        [DataMember]
        public object AggregateValue { get; set; }
        /// <summary>
        /// Carried alongside GroupByValue as a second group value for the same group; nothing here
        /// relates the two.
        /// </summary>
        [DataMember]
        public object GroupByHiddenValue { get; set; }
        /// <summary>
        ///     The id of the process
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }
        /// <summary>
        ///     Version of the process requested
        /// </summary>
        [DataMember]
        public double Version { get; set; }
        /// <summary>
        ///     The id of the data process (Process Type)
        /// </summary>
        [DataMember]
        public string DataProcessId { get; set; }
    }

    /// <summary>
    /// Serializes as a plain list under the product namespace; the class adds no members of its
    /// own.
    /// </summary>
    [CollectionDataContractAttribute(Namespace = Constants.TaldeRoNamespace)]
    public class JobActivitiesSummaryCollection : BaseCollection<JobActivitiesSummary>
    {
    }
}
