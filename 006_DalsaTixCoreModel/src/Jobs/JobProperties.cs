/*
 * Serializable snapshot of a job's properties for transfer over a data contract. It holds the
 * defining process and job identity, creator and owner, dates, time, cost and budget figures,
 * status and state, SLA status, priority, and collections of variables, milestones, events, roles,
 * notes and history. Every member is an auto-property with no logic, defaults or validation, so
 * setting one member is never reflected in another, and reference and collection members stay null
 * until assigned.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defines properties of the job
    /// </summary>
    [DataContract]
    public class JobProperties
    {
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        [DataMember]
        public ResourceIdentity Creator
        {
            get;
            set;
        }

        [DataMember]
        public DateTime CreateDate
        {
            get;
            set;
        }

        /// <summary>
        /// TimeSpentInSecs and TimeSpent are stored separately, and setting one does not update the
        /// other, so a reader sees only what the producer filled in for each.
        /// </summary>
        [DataMember]
        public int TimeSpentInSecs
        {
            get;
            set;
        }

        [DataMember]
        public Duration TimeSpent
        {
            get;
            set;
        }

        /// <summary>
        /// FinishDate and ExpectedFinishDate are non-nullable, so an unset value reads as
        /// DateTime.MinValue. HoldTime and ActivationTime are different: they are null when absent.
        /// </summary>
        [DataMember]
        public DateTime FinishDate
        {
            get;
            set;
        }

        [DataMember]
        public double Cost
        {
            get;
            set;
        }

        [DataMember]
        public JobStatus JobStatus
        {
            get;
            set;
        }

        /// <summary>
        /// ExpectedDurationInSeconds and ExpectedDuration are independent fields, in the same way
        /// as the time-spent pair above, so nothing keeps the seconds value and the Duration in
        /// step.
        /// </summary>
        [DataMember]
        public int ExpectedDurationInSeconds
        {
            get;
            set;
        }

        [DataMember]
        public Duration ExpectedDuration
        {
            get;
            set;
        }

        [DataMember]
        public double ExpectedCost
        {
            get;
            set;
        }

        /// <summary>
        /// WorkingTimeSpentInSeconds and WorkingTimeSpent are also held independently, and neither
        /// is derived from the other or from TimeSpentInSecs.
        /// </summary>
        [DataMember]
        public int WorkingTimeSpentInSeconds
        {
            get;
            set;
        }

        [DataMember]
        public Duration WorkingTimeSpent
        {
            get;
            set;
        }
        
        [DataMember]
        public ResourceIdentity Owner
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? HoldTime
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? ActivationTime
        {
            get;
            set;
        }

        [DataMember]
        public DateTime ExpectedFinishDate
        {
            get;
            set;
        }

        /// <summary>
        /// JobState is a free string kept alongside the JobStatus enum, and nothing in this class
        /// ties the two together.
        /// </summary>
        [DataMember]
        public string JobState
        {
            get;
            set;
        }

        /// <summary>
        /// JobPercent is a short with no range check here, so any value from the caller is carried
        /// as given.
        /// </summary>
        [DataMember]
        public short JobPercent
        {
            get;
            set;
        }

        [DataMember]
        public CaseIdentity AssociatedCase
        {
            get;
            set;
        }

        /// <summary>
        /// Budget, JobSpend, Cost and ExpectedCost are independent doubles, and no total, remainder
        /// or comparison between them is computed here.
        /// </summary>
        [DataMember]
        public double Budget
        {
            get;
            set;
        }

        [DataMember]
        public double JobSpend
        {
            get;
            set;
        }

        [DataMember]
        public JobType JobType
        {
            get;
            set;
        }

        [DataMember]
        public ProcessType ProcessType
        {
            get;
            set;
        }

        [DataMember]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Collection members default to null, so a job with no variables, milestones, events,
        /// roles, notes or history may arrive with null rather than an empty collection unless the
        /// producer assigns one.
        /// </summary>
        [DataMember]
        public VariableCollection Variables
        {
            get;
            set;
        }

        [DataMember]
        public JobMilestoneCollection Milestones
        {
            get;
            set;
        }

        [DataMember]
        public JobEventCollection Events
        {
            get;
            set;
        }

        [DataMember]
        public RoleCollection Roles
        {
            get;
            set;
        }

        [DataMember]
        public JobNoteCollection Notes
        {
            get;
            set;
        }

        [DataMember]
        public JobHistoryCollection HistoryCollection
        {
            get;
            set;
        }

        [DataMember]
        public string ServerName
        {
            get;
            set;
        }

        /// <summary>
        /// SeverId keeps its spelling as shown, because a DataMember without an explicit name
        /// serializes under the property name, and renaming it would change the contract.
        /// </summary>
        [DataMember]
        public string SeverId
        {
            get;
            set;
        }

        [DataMember]
        public string SkinId
        {
            get;
            set;
        }

        [DataMember]
        public DateTime StartTime
        {
            get;
            set;
        }

        [DataMember]
        public SLAStatus SLAStatus
        {
            get;
            set;
        }

        [DataMember]
        public int Score
        {
            get;
            set;
        }

        [DataMember]
        public string ReasonForHold
        {
            get;
            set;
        }

        [DataMember]
        public string JobLanguage
        {
            get;
            set;
        }

        [DataMember]
        public string SupportingInfo
        {
            get;
            set;
        }

        [DataMember]
        public WorkQueueDefinitionIdentity WorkQueueDefinition
        {
            get;
            set;
        }

        [DataMember]
        public short Priority
        {
            get;
            set;
        }

        [DataMember]
        public TestDebugMode TestDebugMode
        {
            get;
            set;
        }
    }
}
