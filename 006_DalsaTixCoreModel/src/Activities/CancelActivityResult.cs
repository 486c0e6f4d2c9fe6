using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities {
  /// <summary>
  /// This class defines the result of Cancel Activity.
  /// </summary>
  [DataContract]
  public class CancelActivityResult {
    /// <summary>
    /// obtains / sets the JobStatus
    /// </summary>
    [DataMember]
    public JobStatus Status { get; set; }

    /// <summary>
    /// Archive Finished Job
    /// </summary>
    [DataMember]
    public short ArchiveFinishedJob { get; set; }

    /// <summary>
    /// Process Id
    /// </summary>
    [DataMember]
    public string ProcessId { get; set; }
  
    /// <summary>
    /// Version
    /// </summary>
    [DataMember]
    public double Version { get; set; }
  
    /// <summary>
    /// Primary Process Id
    /// </summary>
    [DataMember]
    public string PrimaryProcessId { get; set; }

    /// <summary>
    /// Primary Process Version
    /// </summary>
    [DataMember]
    public double PrimaryProcessVersion { get; set; }
  
    /// <summary>
    /// Live Activity Status
    /// </summary>
    [DataMember]
    public LiveActivityStatus ActivityStatus { get; set; }

    /// <summary>
    /// JobStatusPrevious
    /// </summary>
    [DataMember]
    public JobStatus JobPreviousStatus { get; set; }

    /// <summary>
    /// JobStatusChanged
    /// </summary>
    [DataMember]
    public bool JobStatusChanged { get; set; }
     
    /// <summary>
    /// Get pending datetime
    /// </summary>
    /// <value>
    /// The "from date" for the activity
    /// </value>
    [DataMember]
    public System.Nullable<DateTime> PendingDateTime { get; set; }

    /// <summary>
    /// Get due datetime
    /// </summary>
    /// <value>
    /// The due date for the activity
    /// </value>
    [DataMember]
    public System.Nullable<DateTime> DueDateTime { get; set; }

    /// <summary>
    /// Get DateTime Taken
    /// </summary>
    /// <return>
    /// TakenDateTime
    /// </return>
	  [DataMember]
    public System.Nullable<DateTime> TakenDateTime { get; set; }

    /// <summary>
    /// Get Pending Time in seconds
    /// </summary>
    /// <return>
    /// PendingTimeInSecs
    /// </return>
    [DataMember]
    public int PendingTimeInSecs { get; set; }

    /// <summary>
    /// Get Time Spent In Seconds
    /// </summary>
    /// <return>
    /// TimeSpentInSeconds
    /// </return>
    [DataMember]
    public int TimeSpentInSeconds { get; set; }

    /// <summary>
    /// Defines the Activity Type
    /// </summary>
    /// <return>
    /// LiveActivityType 
    /// </return>
    [DataMember]
    public LiveActivityType ActivityType { get; set; }

    /// <summary>
    /// Builds a Job from the cancel result so that job handling can continue after the cancel. Only
    /// the status, the process identity, the evaluation (primary) process identity and the archive
    /// flag are carried over. The timing and type fields of this result are not copied into the
    /// job.
    /// </summary>
    public Job ConvertToJobData(JobActivityIdentity jobActivityIdentity, ResourceIdentity resource) {
      // Both arguments are required. The second check reports its parameter name as "logonUser"
      // rather than "resource".
      ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
      ArgumentValidator.ValidateForNotNull("logonUser", resource);

      ProcessSummary processSummary = new ProcessSummary();
      processSummary.Identity = new ProcessIdentity();
      processSummary.Identity.Id = this.ProcessId;
      processSummary.Identity.Version = this.Version;
      // The expected duration is forced to zero seconds because this result carries no duration.
      processSummary.ExpectedDuration = Duration.ConvertFromSeconds(0);

      // This writes into the caller's identity object, so the caller sees ActivityStatus updated
      // as a side effect.
      jobActivityIdentity.ActivityStatus = this.ActivityStatus;

      // An empty case identity, null for the three optional arguments and Normal mode give a job
      // that is bound to no case.
      Job job = new Job(jobActivityIdentity.JobId, processSummary, new CaseProcesses.CaseIdentity(),
        resource, null, null, null, TestDebugMode.Normal);
      job.Status = Status;
      // The evaluation identity takes the primary process, which can differ from ProcessId and
      // Version when the activity ran in an embedded process.
      job.EvaluationProcessIdentity = new ProcessIdentity();
      job.EvaluationProcessIdentity.Id = this.PrimaryProcessId;
      job.EvaluationProcessIdentity.Version = this.PrimaryProcessVersion;

      job.ArchiveFinishedJob = ArchiveFinishedJob;

      return job;
    }
  }
}
