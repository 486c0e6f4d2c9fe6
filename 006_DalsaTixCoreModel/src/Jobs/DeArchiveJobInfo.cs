/*
 * Serializable record of a job's de-archive progress: its summary, restart input and activity
 * identity, the case fragment currently being restored, a flag for archived roles moved to the
 * live database, and the worker task.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Server;
using Agility.Common;

namespace DalsaTix.Core.Model.Jobs
{
    public class DeArchiveJobInfo
    {
        [DataMember]
        public JobSummary JobSummary { get; set; }

        [DataMember]
        public JobRestartInput JobRestartInput { get; set; }

        [DataMember]
        public JobActivityIdentity JobActivityIdentity { get; set; }

        [DataMember]
        public JobSummary CurrentCaseFragBeingDeArchived { get; set; }

        [DataMember]
        public Boolean AreArchivedRoleMovedToLiveDB { get; set; }
   
        [DataMember]
        public WorkerTask  WorkerTask { get; set; }
    }
}
