using System.Runtime.Serialization;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Rest.CaseProcesses
{
    /// <summary>
    /// Activate Case Options
    /// </summary>
    public class ActivateCaseOptions
    {
        /// <summary>
        /// Gets or sets a value indicating if all associated jobs are activated
        /// </summary>
        [DataMember]
        public bool ActivateAllAssociatedJobs { get; set; }
    }
}
