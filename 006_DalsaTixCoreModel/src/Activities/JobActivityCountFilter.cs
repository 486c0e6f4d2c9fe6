using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using Agility.Common;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// A filter for querying activity counts.
    /// </summary>
    [DataContractAttribute(IsReference = true, Namespace = Constants.TaldeRoNamespace)]
    public class JobActivityCountFilter
    {
        /// <summary>
        /// The identifier of the Job that whose activities are to be queried.
        /// </summary>
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Indicates if the query should use the ActivityStatus property as a query parameter.
        /// </summary>
        [DataMember]
        public bool UseActivityStatus { get; set; }
        /// <summary>
        /// The activity status to query for.
        /// </summary>
        [DataMember]
        public LiveActivityStatus ActivityStatus { get; set; }
    }
}
