using System.Runtime.Serialization;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Unhold Case Options
    /// </summary>
    public class UnholdCaseOptions
    {
        /// <summary>
        /// Gets or sets a value indicating if all associated jobs are taken off hold
        /// </summary>
        [DataMember]
        public bool UnHoldAllAssociatedJobs { get; set; }
    }
}
