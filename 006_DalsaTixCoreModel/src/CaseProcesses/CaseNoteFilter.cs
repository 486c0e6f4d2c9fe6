/*
 * A job note filter with one extra serialized flag, AssociatedJobs.
 */
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaseProcesses
{
    [DataContract]
	public class CaseNoteFilter : JobNoteFilter
    {
        [DataMember]
        public bool AssociatedJobs { get; set; }
    }
}
