/*
 * Holds the result of one job evaluation as a data contract whose members the evaluating code
 * fills in and which is carried through serialization. Field initializers create most collections
 * empty, and each constructor then adjusts a different subset. The parameterless constructor goes
 * through Initialize, the process constructor binds the node collections to a process, and the
 * synchronous constructor takes history and sub jobs from earlier results. Deserialization skips
 * constructors, so an OnDeserializing hook reruns Initialize before the stored members overwrite
 * its defaults.
 */
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Jobs
{
	/// <summary>
	/// Result of evaluating a job: the nodes to process next, the pending node changes, the job status,
	/// and the history, state, milestone, event and sub job collections gathered during evaluation.
	/// </summary>
	[DataContract]
	public class JobEvaluationOutcome
	{
		/// <summary>
		/// Goes through Initialize, so PendingNodesToRemove, HistoryCollection and StateCollection
		/// start null and Status starts Active. WorkQueueDefinitionSummaryCollection and
		/// JobEscalations are not set and stay null.
		/// </summary>
		public JobEvaluationOutcome()
		{
			Initialize();
		}

		/// <summary>
		/// NextNodes and PendingNodesToRemove are built against the given process. Status is not
		/// assigned and keeps the enum's default value. The other collections come from the field
		/// initializers, except JobEscalations, which stays null.
		/// </summary>
		public JobEvaluationOutcome(Core.Model.Processes.Process process)
		{
			HavePreconditions = false;
			nextNodes = new Core.Model.Nodes.NodeCollection(process);
			pendingNodesToRemove = new Core.Model.Nodes.NodeCollection(process);
			historyCollection = new JobHistoryCollection();
			stateCollection = new JobStateSummaryCollection();
			WorkQueueDefinitionSummaryCollection = new WorkQueueDefinitionSummaryCollection();
			SatisfiedNodes = new NodeIdentityCollection();
		}

		/// <summary>
		/// Only history and sub jobs are taken from the results. A null argument leaves
		/// HistoryCollection null and SubJobs as the empty collection from its field initializer.
		/// NextNodes and PendingNodesToRemove are never set here and stay null.
		/// </summary>
		public JobEvaluationOutcome(SynchronousJobResults synchronousJobResults)
		{
			HavePreconditions = false;
			if(synchronousJobResults != null)
			{
				historyCollection = synchronousJobResults.HistoryCollection;
				SubJobs = synchronousJobResults.SubJobs;
			}
			WorkQueueDefinitionSummaryCollection = new WorkQueueDefinitionSummaryCollection();
			stateCollection = new JobStateSummaryCollection();
		}

		[DataMember]
		public NodeIdentityCollection SatisfiedNodes
		{
			get { return satisfiedNodes; }
			set { satisfiedNodes = value; }
		}

		[DataMember]
		public NodeCollection NextNodes
		{
			get { return nextNodes; }
			set { nextNodes = value; }
		}

		[DataMember]
		public NodeCollection PendingNodesToRemove
		{
			get { return pendingNodesToRemove; }
			set { pendingNodesToRemove = value; }
		}

		[DataMember]
		public NodeCollection PendingNodesToAdd
		{
			// This property reads and writes the pendingNodesToUpdate field; the property name and
			// the field name differ but refer to one collection.
			get { return pendingNodesToUpdate; }
			set { pendingNodesToUpdate = value; }
		}

		[DataMember]
		public JobStatus Status
		{
			get { return status; }
			set { status = value; }
		}

		[DataMember]
		public JobHistoryCollection HistoryCollection
		{
			get { return historyCollection; }
			set { historyCollection = value; }
		}

		[DataMember]
		public JobStateSummaryCollection StateCollection
		{
			get { return stateCollection; }
			set { stateCollection = value; }
		}

		[DataMember]
		public EmbeddedProcessCollection EmbeddedProcessCollection
		{
			get { return embeddedProcessCollection; }
			set { embeddedProcessCollection = value; }
		}

		[DataMember]
		public EmbeddedProcessInfoCollection EmbeddedInfoList
		{
			get { return embeddedInfoList; }
			set { embeddedInfoList = value; }
		}

		[DataMember]
		public JobMilestoneCollection JobMilestoneCollection
		{
			get { return jobMilestoneCollection; }
			set { jobMilestoneCollection = value; }
		}

		[DataMember]
		public JobEventCollection JobEventCollection
		{
			get { return jobEvents; }
			set { jobEvents = value; }
		}

		[DataMember]
		public JobRoleCollection SubJobRoles
		{
			get { return subjobRoles; }
			set { subjobRoles = value; }
		}

		[DataMember]
		public JobCollection SubJobs
		{
			get { return subJobs; }
			set { subJobs = value; }
		}

		[DataMember]
		public JobMilestoneCollection ChildJobMilestones
		{
			get { return subJobMilestones; }
			set { subJobMilestones = value; }
		}

		[DataMember]
		public TriggerCollection JobEscalations { get; set; }

		[DataMember]
		public bool HavePreconditions { get; set; }

		[DataMember]
		public StateHistoryCollection JobStateHistory
		{
			get { return jobStateHistory; }
			set { jobStateHistory = value; }
		}

		[DataMember]
		public JobNoteCollection JobNotes
		{
			get { return jobNotes; }
			set { jobNotes = value; }
		}

		[DataMember]
		public WorkQueueDefinitionSummaryCollection WorkQueueDefinitionSummaryCollection { get; set; }

		[DataMember]
		public DateTime? PreviousActivityCompletionTime { get; set; }

		[DataMember]
		public JobMilestoneEscalationCollection ChildJobMilestoneEscalations
		{
			get { return subJobMilestoneEscalations; }
			set { subJobMilestoneEscalations = value; }
		}

		[DataMember]
		public bool CaseShouldBeCompleted { get; set; }

		[DataMember]
		public bool PreviousCompletedActivityHasBranchingRules { get; set; }

		[DataMember]
		public bool TerminateAssocJobs { get; set; }

		[DataMember]
		public bool CreateCloseCaseEvent { get; set; }

		[DataMember]
		public string CreateCloseCaseEventMapId { get; set; }

		[DataMember]
		public string CreateJobCompletionMapId { get; set; }

		/// <summary>
		/// Sets the defaults for the parameterless constructor and for deserialization. It leaves
		/// WorkQueueDefinitionSummaryCollection, JobEscalations and the flag, time and id
		/// properties alone, so they keep their type defaults.
		/// </summary>
		private void Initialize()
		{
			nextNodes = new Core.Model.Nodes.NodeCollection();
			pendingNodesToRemove = null;
			pendingNodesToUpdate = new Core.Model.Nodes.NodeCollection();
			status = JobStatus.Active;
			historyCollection = null;
			stateCollection = null;

			jobMilestoneCollection = new JobMilestoneCollection();
			jobEvents = new JobEventCollection();
			subjobRoles = new JobRoleCollection();
			subJobs = new JobCollection();
			embeddedProcessCollection = new EmbeddedProcessCollection();
			embeddedInfoList = new EmbeddedProcessInfoCollection();
			jobStateHistory = new StateHistoryCollection();
			jobNotes = new JobNoteCollection();
			subJobMilestones = new JobMilestoneCollection();
			subJobMilestoneEscalations = new JobMilestoneEscalationCollection();
			satisfiedNodes = new NodeIdentityCollection();
		}

		/// <summary>
		/// DataContractSerializer builds the object without running constructors or field
		/// initializers, so without this call any collection missing from the payload would be
		/// null. Members present in the payload replace these defaults afterwards.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// The initializers below run before every constructor body, so a collection a constructor
		/// does not assign still starts empty. Fields with no initializer start null.
		/// </summary>
		private NodeCollection nextNodes;
		private NodeCollection pendingNodesToRemove;
		private NodeCollection pendingNodesToUpdate = new NodeCollection();
		private JobStatus status;
		private JobHistoryCollection historyCollection;
		private JobStateSummaryCollection stateCollection;
		private JobMilestoneCollection jobMilestoneCollection = new JobMilestoneCollection();
		private JobEventCollection jobEvents = new JobEventCollection();
		private JobRoleCollection subjobRoles = new JobRoleCollection();
		private JobCollection subJobs = new JobCollection();
		private EmbeddedProcessCollection embeddedProcessCollection = new EmbeddedProcessCollection();
		private EmbeddedProcessInfoCollection embeddedInfoList = new EmbeddedProcessInfoCollection();
		private StateHistoryCollection jobStateHistory = new StateHistoryCollection();
		private JobNoteCollection jobNotes = new JobNoteCollection();
		private JobMilestoneCollection subJobMilestones = new JobMilestoneCollection();
		private JobMilestoneEscalationCollection subJobMilestoneEscalations = new JobMilestoneEscalationCollection();
		private NodeIdentityCollection satisfiedNodes = new NodeIdentityCollection();

	}
}
