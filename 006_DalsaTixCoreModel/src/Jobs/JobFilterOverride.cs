/*
 * Optional criteria that override a job filter: status, priority, SLA and type each come with a
 * Use flag, while identities, job state, score, work-queue definition and field filters are
 * carried as objects. The constructor pre-fills every object criterion, so a freshly built
 * override holds empty identities rather than nulls.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Represents as overriden filter
    /// </summary>
    [DataContract]
    public class JobFilterOverride
    {
        /// <summary>
        /// Constructs an instance of JobFilterOverride.
        /// </summary>
        public JobFilterOverride()
        {
            // Creator and JobOwner get separate ResourceIdentity instances, so changing one never
            // changes the other.
            this.Creator = new ResourceIdentity();
            this.Job = new JobIdentity();
            this.Process = new ProcessIdentity();
            // The process version starts at -1 instead of the type's default.
            this.Process.Version = -1;
            this.Case = new CaseIdentity();
            this.JobOwner = new ResourceIdentity();
            this.ScoreFilter = new ScoreFilter();
            this.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            this.FieldFilter = new FieldFilter();
        }

        /// <summary>
        /// Every member is optional on the wire; DataContractSerializer skips constructors, so
        /// members missing from a payload stay null or zero rather than taking the constructor's
        /// values.
        /// </summary>
        [DataMember(IsRequired=false)]
        public bool UseJobStatus { get; set; }

        /// <summary>
        /// JobStatus, like JobPriority, JobSla and JobType, is a value type that always holds
        /// something, so a separate Use flag travels with it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JobStatus JobStatus { get; set; } 

        [DataMember(IsRequired = false)]
        public ResourceIdentity Creator { get; set; }
        
        [DataMember(IsRequired = false)]
        public JobIdentity Job { get; set; }
        
        [DataMember(IsRequired = false)]
        public ProcessIdentity Process { get; set; }
        
        [DataMember(IsRequired = false)]
        public bool UseJobPriority { get; set; }
        
        [DataMember(IsRequired = false)]
        public int JobPriority { get; set; }
        
        /// <summary>
        /// JobState has no Use flag, and the constructor leaves it null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string JobState { get; set; }
        
        [DataMember(IsRequired = false)]
        public bool UseJobSla { get; set; }
        
        [DataMember(IsRequired = false)]
        public SlaStatusMode JobSla { get; set; }
        
        [DataMember(IsRequired = false)]
        public CaseIdentity Case { get; set; }
        
        [DataMember(IsRequired = false)]
        public ResourceIdentity JobOwner { get; set; } 
        
        [DataMember(IsRequired = false)]
        public bool UseJobType { get; set; }
        
        [DataMember(IsRequired = false)]
        public JobType JobType { get; set; }

        /// <summary>
        /// Optional, for filtering be score
        /// </summary>
        [DataMember(IsRequired = false)]
        public ScoreFilter ScoreFilter { get; set; }

        /// <summary>
        /// Optional, for filtering by WorkQueueDefinition
        /// </summary>
        [DataMember(IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        /// Optional, for filtering by WorkQueueDefinition Standard Search
        /// </summary>
        [DataMember(IsRequired = false)]
        public FieldFilter FieldFilter { get; set; }
    }
}
