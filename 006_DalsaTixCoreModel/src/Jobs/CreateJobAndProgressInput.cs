/*
 * Bundles a process identity, a case identity, process initialization data, two flags, debug
 * settings and a job id into one data contract. Every property is a data member, and with no
 * constructor each reference property stays null until a caller sets it.
 */
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.CaseProcesses;



namespace DalsaTix.Core.Model.Jobs
{
	
	[DataContract]
    public class CreateJobAndProgressInput
    {
        [DataMember]
      public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
      public CaseIdentity CaseIdentity { get; set; }

        [DataMember]
        public ProcessInitialization ProcessInitialization { get; set; }
        [DataMember]
        public bool UsingName { get; set; }
        [DataMember]
        public bool CreateJobIncase { get; set; }
        [DataMember]
        public DebugOption DebugOption { get; set; }
        /// <summary>
        /// Written with its full namespace because no using directive in this file imports the
        /// activities namespace.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Activities.JobActivityIdentity DebugNode { get; set; }
        [DataMember]
        public string JobId { get; set; }
    }
}
