using System.Runtime.Serialization;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Suspend Case Options
    /// </summary>
    public class SuspendCaseOptions
    {
        /// <summary>
        /// Gets or sets a value indicating if all associated jobs are Suspended
        /// </summary>
        [DataMember]
        public bool SuspendAllAssociatedJobs { get; set; }


    }
}
