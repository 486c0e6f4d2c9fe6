using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.DynamicResources;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.JobMilestone;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using Rule = DalsaTix.Core.Model.Rules.Rule;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using System;
using System.Linq;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Variables;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

namespace DalsaTix.Core.JobEvaluation
{
	/// <summary>
	/// Class added for the implementation of node rules
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "need as it as")]
	public partial class JobEvaluator
	{
		#region Private Variable

		private Node currentNode;

		private Process evaluateProcess = new Process();


		private ProcessIdentity primaryProcessIdentity = new ProcessIdentity();

		private JobStatus jobStatus = JobStatus.Undefined;

		private Job currentJob;

		private EmbeddedProcessCollection embeddedProcessCollection = new EmbeddedProcessCollection();

		private JobActivityIdentity lastExecutedItem = new JobActivityIdentity { EmbeddedProcessCount = INVALID_EMBEDDED_PROCESS_COUNT, NodeId = INVALID_NODE_ID };

		private JobActivityIdentity lastExecutedDecisionItem = new JobActivityIdentity { EmbeddedProcessCount = INVALID_EMBEDDED_PROCESS_COUNT, NodeId = INVALID_NODE_ID };


		private VirtualFolderConfigurationCollection virtualFolderConfigurationCollection =
				new VirtualFolderConfigurationCollection();

		private NodeCollection existingPendingNodes = new NodeCollection();

		private EmbeddedProcessInfoCollection effectedProcessList = new EmbeddedProcessInfoCollection();
		private ResourceIdentity resourceIdentity = new ResourceIdentity();
		private SkinIdentity evaluationSkinIdentity = new SkinIdentity();
		private bool embeddedProcessListRead = false;
		private bool jobEntryRead = false;

		private short embeddedProcessCount = 0;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "need as it as")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "need as it is")]
		public const short INVALID_EMBEDDED_PROCESS_COUNT = -1;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "need as it is")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "need as it is")]
		public const short INVALID_NODE_ID = -1;

		/// <summary>
		/// Marks the outcome
		/// </summary>
		private JobEvaluationOutcome jobEvaluationOutcome;

		/// <summary>
		/// Stores the advance workflow rule setting.
		/// </summary>
		private AdvancedWorkflowRuleSettings advancedWorkflowRuleSetting;

		private bool newJob = false;  // is this a new job.

		/// <summary>
		/// SubJobNodeWithRules
		/// </summary>
		private bool subJobNodeWithRules = false;
		private NodeCollection processedNodes = new NodeCollection();

        private short evaluateEmbeddedProcessCount; // retain the values if any so that they can 
                                                    // be compared if we are reevaluating 
        private short evaluateNodeId;

		/// <summary>
		/// Flag to indicate whether this is a re-evaluation of the job
		/// Allows same nodes to be evaluated
		/// </summary>
		private bool reevaluationFlag = false;
		private JobTestDebugInput testDebugInput;
		#endregion Private Variable

		#region Public Variables

		#endregion Public Variables

		#region Private Methods

		/// <summary>
		/// Returns true only for a fault code that parsed into ErrorCode and names a job that is
		/// gone, finished, already suspended, already requested or past its loan-out period; those
		/// are not worth retrying. An unparsed code is never ignored.
		/// </summary>
		private static bool IgnoreErrorsForEvaluation(bool validErrorCode, ErrorCode errorCode)
		{
			if (validErrorCode)
			{
				if (errorCode == DalsaTix.Common.ErrorHandling.ErrorCode.LoanOutPeriodExpired ||
					errorCode == DalsaTix.Common.ErrorHandling.ErrorCode.InvalidJobId ||
					errorCode == DalsaTix.Common.ErrorHandling.ErrorCode.JobAlreadyFinished ||
					errorCode == DalsaTix.Common.ErrorHandling.ErrorCode.JobAlreadyDoRequested ||
					errorCode == DalsaTix.Common.ErrorHandling.ErrorCode.JobAlreadySuspended
					)
				{
					return true;
				}
			}

			return false;
		}
		#endregion Private Methods

		#region Public Methods

		#region Evaluation methods

		/// <summary>
		/// This method processes the evaluation exceptions.
		/// </summary>
		/// <param name="exception">The exception to be processed.</param>
		/// <param name="input">The <see cref="JobEvaluationInput"/> for the evaluation being processed.</param>
		/// <param name="addEvaluationTask">Specifies whether the evaluation task should be scheduled again</param>
		/// <returns>A flag to indicate whether the evaluation task should be scheduled again.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed")]
		public static bool ProcessEvaluationException(
				System.Exception exception,
				JobEvaluationInput input,
				bool addEvaluationTask)
		{
			// Returns true only when the caller should schedule the evaluation again. Any failure
			// while writing the note or logging is caught and logged, and the result stays false.
			bool retVal = false;

			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("Exception", exception);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("JobEvaluationInput", input);

			try
			{
				bool isExitOnException = true;
				FaultException fEx = exception as FaultException;
				if (fEx != null)
				{
					ErrorCode errorCode = ErrorCode.GeneralFailure;
					// Only a FaultException carries a code to check. Any other exception keeps
					// isExitOnException true and so can be retried.
					bool validErrorCode = Enum.TryParse<ErrorCode>(fEx.Code.Name, true, out errorCode);
					isExitOnException = !IgnoreErrorsForEvaluation(validErrorCode, errorCode);
				}

				// The post-increment passes the retry count from before this failure and then
				// raises the count stored on the input by one.
				UserException userException = ExceptionHandler.CreateUserException(ErrorCode.JobFailed, exception, input.RetryCount++,
						 exception.Message);

				//Add Job Note
				using (CoreServiceChannelFactory<IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
				{
					IJobService proxy = factory.CreateChannel();
					NoteInfo noteInfo = new NoteInfo();
					noteInfo.NoteText = userException.Message;
					noteInfo.TypeId = "BFA2271830084C368E1DFB83418D464E";
					proxy.AddJobNote(GlobalSettings.SystemSessionId, input.Job.JobIdentity, noteInfo,false);
				}

				ExceptionHandler.ProcessException(true, userException);

				// An ignorable fault still gets a job note and is logged, but it is never
				// rescheduled.
				if (isExitOnException && addEvaluationTask)
				{
					//schedule this thread to run again assuming the exception is temporary.
					retVal = true;
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.ProcessException(ex);
			}

			return retVal;
		}

		/// <summary>
		/// A new evaluation method. Returns a JobEvaluationOutcome that gives details about history item , next node etc.
		/// We need to use this method if we are to run multiple Job evaluation in parallel
		/// </summary>
		/// <param name="jobEvaluationInput">Thread object created for evaluation </param>
		/// <returns>JobEvaluationOutcome Object </returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Will be done as refactoring")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will be done as refactoring")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Require these variables for evaluation")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we require these classes for evaluation")]
		public JobEvaluationOutcome Evaluate(JobEvaluationInput jobEvaluationInput)
		{
			// Main entry. It seats the current node, then repeats a pass that fetches next nodes,
			// prunes origins and processes each next node. When an embedded process ends and the
			// job is not complete, it reseats on the parent process and loops again.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobEvaluationInput", jobEvaluationInput);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("job", jobEvaluationInput.Job);
			NodeCollection processesToIgnore = new NodeCollection();
			currentJob = jobEvaluationInput.Job;

			// ReadJob must run before Initialize, because Initialize falls back to
			// primaryProcessIdentity, and ReadJob fills that in.
			this.ReadJob();
			this.Initialize(jobEvaluationInput);

			// create a outcome object
			jobEvaluationOutcome = new JobEvaluationOutcome(new Process(currentJob.EvaluationProcessIdentity));

			bool mapComplete = false;
			bool getNextNodes = false;

			// For a running job, evaluation continues from the activity that just finished. Its
			// EPC is copied onto the node, because GetNode builds the node from the process map
			// alone.
			if (jobEvaluationInput.LastExecutedActivity != null && !newJob)
			{
                this.currentNode = this.GetNode(this.evaluateProcess.ProcessIdentity, this.evaluationSkinIdentity,
						jobEvaluationInput.LastExecutedActivity.NodeId);

                currentNode.EmbeddedProcessCount = jobEvaluationInput.LastExecutedActivity.EmbeddedProcessCount;

                if (String.IsNullOrEmpty(currentNode.Identity.Name))
                {
                	currentNode.Identity.Name = jobEvaluationInput.LastExecutedActivity.NodeName;
                }
			}
			else if (newJob)
			{
				ProcessSummary process = new ProcessSummary();
				process.Identity = this.evaluateProcess.ProcessIdentity;
				this.currentNode = NodeFactory.CreateNode(NodeType.Start, process, this.evaluationSkinIdentity);
			}

			// The embedded process list has to be loaded before the pending-completion shortcut,
			// because completion checks look up embedded process status.
			ReadEmbeddedProcessList(jobEvaluationInput);

			// An activity still pending completion does not advance the map. Only the job's
			// complete or suspended status is settled here.
			if (jobEvaluationInput.LastExecutedActivity != null &&
					jobEvaluationInput.LastExecutedActivity.ActivityStatus == LiveActivityStatus.ActiveActivityPendingCompletion)
			{
				return ProcessPendingCompletionStatus(jobEvaluationInput, jobEvaluationOutcome);
			}

			// Consider the process of the node being evaluated for variable retrieval
			embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(currentJob, primaryProcessIdentity, this.embeddedProcessCount);

			while (!mapComplete)
			{
				bool currentMapComplete = false;
				bool processPendingNodesAfterDeletion = false;

				// Handle the AWR 
				HandleAdvancedWorkflowRules(jobEvaluationOutcome, out getNextNodes, out processPendingNodesAfterDeletion);
				// Advanced workflow rules can stop the evaluation. The job then keeps its current
				// next nodes and status.
				if (getNextNodes)
				{
					jobEvaluationOutcome.NextNodes.AddUniqueRange(GetNextNodes(this.currentNode, processesToIgnore,
							jobEvaluationOutcome, this.evaluationSkinIdentity, jobEvaluationInput.ActivityEvaluationData));
				
					// Clear local List, we no longer need it
					processedNodes.Clear();
				}
				else
				{
					jobEvaluationOutcome.EmbeddedProcessCollection = this.embeddedProcessCollection;
					jobEvaluationOutcome.Status = this.jobStatus;
					return jobEvaluationOutcome;
				}
				int przCounter = 0;
				int prevCount = 0;
				Logger.LogMessage("JobEvaluation.Evaluate()::Begin to Process Origins for each of NextNodes", LogCategory.Evaluation);
				// NextNodes is changed while it is walked. Nodes get removed, expanded into start
				// nodes or added in front, so the index is restarted several times below, not just
				// moved forward.
				while (przCounter < jobEvaluationOutcome.NextNodes.Count)
				{
					// To avoid Infinite looping when processing branches of
					// subjobs and awr on same branch

					Node nodeToProcess = jobEvaluationOutcome.NextNodes[przCounter];
					// A node already processed in this pass and already holding runtime data is
					// skipped. Without this, subjob branches and AWR branches on the same path
					// would loop for ever.
					if (processedNodes.Contains(nodeToProcess) && nodeToProcess.RuntimeData != null)
					{
						przCounter++;
						continue;
					}

					prevCount = jobEvaluationOutcome.NextNodes.Count;
					getNextNodes = true;

					// A new job has no history, so there are no origins whose pending activities
					// could need pruning.
					if (!newJob)
					{
						NodeCollection originNodes = new NodeCollection(this.evaluateProcess);
						bool stopEvaluation = false;
						// Origins are checked against a copy of the node with no sub node id, so
						// the match is on node, EPC and process only.
						Node endNodeToProcess = new Node(nodeToProcess.Process);

						endNodeToProcess.Process = new ProcessSummary(nodeToProcess.Process.Identity);
						endNodeToProcess.Identity.Id = nodeToProcess.Identity.Id;
						endNodeToProcess.EmbeddedProcessCount = nodeToProcess.EmbeddedProcessCount;
						endNodeToProcess.Identity.SubNodeId = NodeIdentity.INVALID_ID;
						Logger.LogMessage(
								"ProcessOrigins for NodeId:" + endNodeToProcess.Identity.Id + " & ProcessID:" + nodeToProcess.Process.Identity.Id,
								LogCategory.Evaluation);
						ProcessOrigins(nodeToProcess.Identity.Id, nodeToProcess.EmbeddedProcessCount, nodeToProcess, endNodeToProcess, processesToIgnore,
								jobEvaluationOutcome.NextNodes, jobEvaluationOutcome.PendingNodesToRemove, originNodes,
								false, processPendingNodesAfterDeletion, ref stopEvaluation, jobEvaluationOutcome.EmbeddedInfoList,
								 jobEvaluationOutcome);
						// Pending nodes are only pruned after deletion on the first origin pass of
						// each map pass.
						processPendingNodesAfterDeletion = false;
						// the job evaluation has been initiated
						Logger.LogMessage(
								"End of ProcessOrigins for NodeId:" + endNodeToProcess.Identity.Id + " & ProcessID:" + nodeToProcess.Process.Identity.Id,
								LogCategory.Evaluation);
					}
					else
					{
						Logger.LogMessage("Evaluation being done for a New Job", LogCategory.Evaluation);
					}

					NodeType nodeType = ProcessNode(nodeToProcess, jobEvaluationOutcome, this.existingPendingNodes, ref currentMapComplete, ref getNextNodes);
					// Decision nodes stay out of processedNodes so they can be met and evaluated
					// again when a loop comes back to them.
					if (!(nodeToProcess is DecisionNode))
					{
						processedNodes.Add(nodeToProcess);
					}
					Logger.LogMessage("NextNode NodeType: " + nodeType, LogCategory.Evaluation);

					int tempNodes = jobEvaluationOutcome.NextNodes.Count;

					// Set count back to the begining, Except if embeddedProcessNode with AWR.
					if (!subJobNodeWithRules &&
							(nodeType == NodeType.Decision || nodeType == NodeType.EmbeddedProcess || nodeType == NodeType.Job))
					{
						przCounter = 0;
						Logger.LogMessage("Reset counter to process the next nodes again.",
								LogCategory.Evaluation);
					}
					else
					{
						if (nodeType == NodeType.End)
						{
							// An end node finishes this pass of the loop; the outer loop then
							// decides whether to carry on in a parent process.
							mapComplete = true;
						}
						else
						{
							przCounter++;
						}
					}

					// A change in the count means nodes were added or removed at unknown
					// positions, so the walk starts again from the beginning.
					if (tempNodes != prevCount)
					//If more nodes are added at the start of the collection,
					//we need to process them again before we go to any further nodes
					{
						przCounter = 0;
					}
					// This flag only holds for the node that set it, so it is cleared before the
					// next node.
					if (this.subJobNodeWithRules)
						this.subJobNodeWithRules = false;

					if (!getNextNodes)
					{
						Logger.LogMessage("No more NextNodes.", LogCategory.Evaluation);
						jobEvaluationOutcome.EmbeddedProcessCollection = this.embeddedProcessCollection;
						jobEvaluationOutcome.Status = this.jobStatus;
						return jobEvaluationOutcome;
					}
				}

				// The outer loop goes round again only when the job is not complete and an
				// embedded map has just finished. Example: status Suspended and currentMapComplete
				// true give a new pass from the parent's last executed item. Status Complete, or a
				// map that did not finish, ends the loop.
				if (jobStatus != JobStatus.Completed && !currentMapComplete || jobStatus == JobStatus.Completed)
				{
					mapComplete = true;
				}
				else
				{
					mapComplete = false;
					//Read which activities are active and current activity from job activity and RESET current node.
					ActivityReader activityReader = new ActivityReader();

					// From here on the job is evaluated as a running job, so origin pruning is
					// applied in the next pass.
					newJob = false;

					ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();

					// lastExecutedItem was moved to the parent of the finished embedded process by
					// UpdateLastExecutedItem while the end node's history was written. Evaluation
					// now continues from that parent node.
					processActivityIdentity.ProcessId = lastExecutedItem.ProcessId;
					processActivityIdentity.Version = lastExecutedItem.ProcessVersion;
					processActivityIdentity.NodeId = lastExecutedItem.NodeId;

					this.evaluateProcess.ProcessIdentity.Id = lastExecutedItem.ProcessId;
					this.evaluateProcess.ProcessIdentity.Version = lastExecutedItem.ProcessVersion;
					this.evaluateProcess.ProcessIdentity.Name = lastExecutedItem.ProcessName;
					this.embeddedProcessCount = lastExecutedItem.EmbeddedProcessCount;
					// Each embedded process can have its own skin, so the skin is looked up again
					// for the new EPC.
					this.evaluationSkinIdentity.Id =
							this.embeddedProcessCollection.GetSkinIdUsingEPC(this.currentJob, this.embeddedProcessCount);
					NodeReader nodeReader = new NodeReader();
					NodeSummary nodeSummary = nodeReader.GetNodeSummary(this.evaluateProcess.ProcessIdentity, lastExecutedItem.NodeId);

					// The node id read from the database summary is overwritten with the requested
					// id, so the identity is fixed no matter what the reader returns.
					nodeSummary.Identity.Id = lastExecutedItem.NodeId;

					this.currentNode = NodeFactory.CreateNode(nodeSummary.Identity.NodeType, nodeSummary.Identity,
							this.evaluateProcess.ProcessSummary, this.evaluationSkinIdentity);

					this.currentNode.EmbeddedProcessCount = this.embeddedProcessCount;

					// get additional information about milestones
					MilestoneSummary milestone = new MilestoneSummary();
					EventIdentity events = new EventIdentity();

					short defaultBranchingRuleNodeId = 0;
					short nodeRuntimeSettings = 0;

					activityReader.GetNodeExtraData(processActivityIdentity, milestone, events, out defaultBranchingRuleNodeId, out nodeRuntimeSettings);

					// Branching rule data comes from the stored activity for the parent node. It
					// is passed on so GetNextNodes applies the default branch in the next pass.
					if (jobEvaluationInput.ActivityEvaluationData != null)
					{
						jobEvaluationInput.ActivityEvaluationData.DefaultBranchingRuleNodeId = defaultBranchingRuleNodeId;
						jobEvaluationInput.ActivityEvaluationData.NodeRuntimeSettings = nodeRuntimeSettings;
						// A default branching node id greater than 0 marks that the completed
						// activity had branching rules, so they are not applied twice.
						if (defaultBranchingRuleNodeId > 0)
						{
							jobEvaluationOutcome.PreviousCompletedActivityHasBranchingRules = true;
						}
					}

					// add milestone information, if any available
					if (milestone != null && milestone.Identity != null && !String.IsNullOrEmpty(milestone.Identity.Name))
					{
						jobEvaluationOutcome.JobMilestoneCollection.Add(new DalsaTix.Core.Model.Jobs.JobMilestone(this.currentJob.JobIdentity, milestone));
					}

					// add event information, if any available
					if (events != null && !String.IsNullOrEmpty(events.Name))
					{
						this.AddJobEvent(events);
					}
				}
			}
			// A completed job also goes through case-level checks. These can change the final
			// status and request that the case closes, that a close event fires or that associated
			// jobs end.
			if (this.jobStatus == JobStatus.Completed)
			{
				JobProcessor jobProcessor = new JobProcessor();
				PerformStatusChecking performStatus = new PerformStatusChecking(
						this.currentJob.AssociatedCaseJob.CaseId,
						false,
						this.currentJob.JobType,
						false,
						this.primaryProcessIdentity,
						this.jobStatus);

				jobProcessor.PerformStatusChecking(performStatus);
				this.jobStatus = performStatus.JobStatus;
				this.jobEvaluationOutcome.CaseShouldBeCompleted = performStatus.CaseShouldBeCompleted;
				this.jobEvaluationOutcome.CreateCloseCaseEvent = performStatus.CreateCloseCaseEvent;
				if ((performStatus.CaseCompletion != null) && (performStatus.CaseCompletion.CompletionEventMap != null))
					this.jobEvaluationOutcome.CreateCloseCaseEventMapId = performStatus.CaseCompletion.CompletionEventMap.Id;
				if (performStatus.JobCompletionProcess != null)
				{
					this.jobEvaluationOutcome.CreateJobCompletionMapId = performStatus.JobCompletionProcess.Id;
				}
				this.jobEvaluationOutcome.TerminateAssocJobs = performStatus.TerminateAssocJobs;
			}
			jobEvaluationOutcome.EmbeddedProcessCollection = embeddedProcessCollection;
			jobEvaluationOutcome.Status = jobStatus;
			Logger.LogMessage("End of Jobeval, State count = " + jobEvaluationOutcome.StateCollection.Count, LogCategory.Evaluation);
			return jobEvaluationOutcome;
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="jobEvaluationInput">The job evaluation input.</param>
		private void Initialize(JobEvaluationInput jobEvaluationInput)
		{
            // Variables are read through the normal owner lookup unless creating an embedded
            // process turns this on later in the same evaluation.
            this.currentJob.ForceVariableRetrievalFromJob = false;
			if (jobEvaluationInput.LastExecutedActivity != null)
			{
				this.lastExecutedItem = jobEvaluationInput.LastExecutedActivity;
				this.embeddedProcessCount = jobEvaluationInput.LastExecutedActivity.EmbeddedProcessCount;
                this.evaluateEmbeddedProcessCount = jobEvaluationInput.LastExecutedActivity.EmbeddedProcessCount;
                this.evaluateNodeId = jobEvaluationInput.LastExecutedActivity.NodeId;
			}
            if (jobEvaluationInput.Resource != null)
            {
                this.resourceIdentity.Id = jobEvaluationInput.Resource.Id;
                this.resourceIdentity.Name = jobEvaluationInput.Resource.Name;
            }

			this.newJob = jobEvaluationInput.NewJob;
			this.reevaluationFlag = jobEvaluationInput.ReevaluationMode;
			this.testDebugInput = jobEvaluationInput.JobTestDebugInput;
			this.jobStatus = jobEvaluationInput.NewJobStatus;

			if (jobEvaluationInput.ActivityEvaluationData != null)
			{
				this.evaluationSkinIdentity.Id = jobEvaluationInput.ActivityEvaluationData.SkinId;
			}
			else
			{
				this.evaluationSkinIdentity.Id = this.currentJob.SkinIdentity.Id;
			}

			// The last executed item's process is used when it names a real node in a valid EPC,
			// or when it has no node but sits inside an embedded process (EPC greater than 0).
			// Otherwise the job's primary process is evaluated.
			if ((lastExecutedItem.NodeId != INVALID_NODE_ID && lastExecutedItem.EmbeddedProcessCount != INVALID_EMBEDDED_PROCESS_COUNT) ||
				(lastExecutedItem.NodeId == INVALID_NODE_ID && lastExecutedItem.EmbeddedProcessCount > 0))
			{
				this.evaluateProcess.ProcessIdentity.Id = lastExecutedItem.ProcessId;
				this.evaluateProcess.ProcessIdentity.Version = lastExecutedItem.ProcessVersion;
				this.evaluateProcess.ProcessIdentity.Name = lastExecutedItem.ProcessName;
			}
			else
			{
				this.evaluateProcess.ProcessIdentity.Id = this.primaryProcessIdentity.Id;
				this.evaluateProcess.ProcessIdentity.Version = this.primaryProcessIdentity.Version;
				this.evaluateProcess.ProcessIdentity.Name = this.primaryProcessIdentity.Name;
			}

			// The job carries the process being evaluated so that later readers resolve nodes
			// against it.
			currentJob.EvaluationProcessIdentity = evaluateProcess.ProcessIdentity;

			// The integer input is cast straight to the enum, so an undefined value is kept as it
			// is and not checked.
			this.advancedWorkflowRuleSetting = (AdvancedWorkflowRuleSettings)jobEvaluationInput.UseAdvancedWorkflowRules;
		}

		private void ReadJob()
		{
			// The live job row is read once per evaluator. Later calls, for example from
			// UpdateLastExecutedItem, keep the values already copied.
			if (!jobEntryRead)
			{
				JobReader jobReader = new JobReader();
				Job onlyJob = jobReader.GetLiveJobInfo(this.currentJob.JobIdentity);

				currentJob.CreationTime = onlyJob.CreationTime;
				currentJob.StartTime = onlyJob.StartTime;
				currentJob.FinishTime = onlyJob.FinishTime;
				currentJob.ExpFinishTime = onlyJob.ExpFinishTime;
				currentJob.Status = onlyJob.Status;
				currentJob.Creator.Id = onlyJob.Creator.Id;
				// ProcessIdentity and AssociatedCaseJob get new instances, so later changes to
				// them do not reach the reader's objects.
				currentJob.ProcessIdentity = new ProcessIdentity
				{
					Id = onlyJob.ProcessIdentity.Id,
					Name = onlyJob.ProcessIdentity.Name,
					Version = onlyJob.ProcessIdentity.Version
				};
				currentJob.OriginServerId = onlyJob.OriginServerId;
				currentJob.CostOver = onlyJob.CostOver;
				currentJob.DurationOverrun = onlyJob.DurationOverrun;
				currentJob.RaisedBy = onlyJob.RaisedBy;
				currentJob.ExceptionCode = onlyJob.ExceptionCode;
				currentJob.OwnerProcessId = onlyJob.OwnerProcessId;
				currentJob.JobOwner = onlyJob.JobOwner;
				currentJob.AssociatedCaseJob = new CaseIdentity
				{
					CaseId = onlyJob.AssociatedCaseJob.CaseId,
					CaseReference = onlyJob.AssociatedCaseJob.CaseReference
				};
				currentJob.Budget = onlyJob.Budget;
				currentJob.EmbeddedProcessCount = onlyJob.EmbeddedProcessCount;
				currentJob.Priority = onlyJob.Priority;
				currentJob.WorkQueueDefinitionId = onlyJob.WorkQueueDefinitionId;
				currentJob.Spend = onlyJob.Spend;
				currentJob.JobType = onlyJob.JobType;
				currentJob.RootJobId = onlyJob.RootJobId;
				currentJob.CategoryId = onlyJob.CategoryId;
				currentJob.ExpectedCost = onlyJob.ExpectedCost;
				currentJob.ExpectedDurationInSeconds = onlyJob.ExpectedDurationInSeconds;
				currentJob.SkinId = onlyJob.SkinId;
				currentJob.SlaStatus2Date = onlyJob.SlaStatus2Date;
				currentJob.SlaStatus3Date = onlyJob.SlaStatus3Date;
				currentJob.SlaStatus4Date = onlyJob.SlaStatus4Date;
				currentJob.SlaStatus5Date = onlyJob.SlaStatus5Date;
				currentJob.Score = onlyJob.Score;
				currentJob.CustomData = onlyJob.CustomData;
				currentJob.JobSource = onlyJob.JobSource;
				currentJob.Language = onlyJob.Language;
				currentJob.CaptureEnabled = onlyJob.CaptureEnabled;
				currentJob.TestDebugMode = onlyJob.TestDebugMode;
				currentJob.MachineId = onlyJob.MachineId;
				currentJob.DocumentSetRulesJson = onlyJob.DocumentSetRulesJson;
				jobEntryRead = true;

				// The primary process is taken from the job itself and stays the reference for the
				// states and variable owners of embedded processes.
				primaryProcessIdentity.Name = currentJob.ProcessName;
				primaryProcessIdentity.Id = currentJob.ProcessId;
				primaryProcessIdentity.Version = currentJob.ProcessVersion;
			}
		}

		/// <summary>
		/// This method retrieves the information about the node of type <see cref="NodeType" /> from the database.
		/// </summary>
		/// <param name="nodeToProcess">The node to process</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome</param>
		/// <param name="pendingNodes">The current pending nodes</param>
		/// <param name="currentMapComplete">A flag that confirms the map is complete</param>
		/// <param name="getNextNodes">A flag that indicates whether the next nodes should be retrieved</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "We can live with 3 simple ifs, no need to replace this private method with a strategy pattern adopted one")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045", Justification = "Mathed should return two return types")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need to port Old code as it is, Hence no changes required.")]
		private NodeType ProcessNode(Node nodeToProcess, JobEvaluationOutcome evaluationOutcome, NodeCollection pendingNodes, ref bool currentMapComplete, ref bool getNextNodes)
		{
			// Records states, milestones and events for one next node, loads its runtime data, and
			// then acts on its type. Returns the node type so the caller can decide how to move
			// through NextNodes.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToProcess", nodeToProcess);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobEvaluationOutCome", evaluationOutcome);

			NodeType nodeType = NodeType.Undefined;

			StateSummary specificState = null;
			NodeReader nodeReader = new NodeReader();
			StateSummaryCollection states = new StateSummaryCollection();

			// The variable owner follows the node's EPC, so rules and states resolve variables in
			// the process the node belongs to.
			this.embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(this.currentJob, this.primaryProcessIdentity, nodeToProcess.EmbeddedProcessCount);

			// In test/debug mode the owner id used for each EPC is recorded once. The first owner
			// seen for an EPC is kept.
			if (this.testDebugInput != null && this.testDebugInput.TestInputs != null && !this.testDebugInput.TestInputs.OwnerIdDictionary.ContainsKey(nodeToProcess.EmbeddedProcessCount))
			{
				this.testDebugInput.TestInputs.OwnerIdDictionary.Add(nodeToProcess.EmbeddedProcessCount, this.currentJob.VariableOwnerId);
			}

			short nodeSettings = nodeToProcess.RuntimeSettings;

			// With the flag that applies AWR only on saved activities, only the state on the path
			// from the last executed node is applied, not every state defined on the node.
			if (nodeSettings > 0 && lastExecutedItem.NodeId != INVALID_NODE_ID &&
				(nodeSettings & (short)NodeRuntimeSetting.OnlyApplyAWROnSavedActivities) == (short)NodeRuntimeSetting.OnlyApplyAWROnSavedActivities)
			{
				NodeIdentity sourceNodeIdentity = new NodeIdentity();
				sourceNodeIdentity.Id = lastExecutedItem.NodeId;

				// try and find this state information based on the origin path of the last executed item
				specificState = nodeReader.GetNodeOriginState(this.primaryProcessIdentity,
						nodeToProcess.Identity.Id,
						sourceNodeIdentity.Id);

				// if the state result wasn't found, then look at the state result of the last decision made
				if (specificState == null && lastExecutedDecisionItem.NodeId != INVALID_NODE_ID)
				{
					sourceNodeIdentity.Id = lastExecutedDecisionItem.NodeId;

					specificState = nodeReader.GetNodeOriginState(this.primaryProcessIdentity,
							nodeToProcess.Identity.Id,
							sourceNodeIdentity.Id);
				}

				if (specificState == null)
				{
					// failed to find specific state information - so fallback to using all states defined on node
					states = nodeToProcess.States;
				}
				else
				{
					states.Add(specificState);
				}
			}

			// When there is no path-specific state, or the flag is off, all states defined on the
			// node are used.
			if (states == null || states.Count == 0)
			{
				// If we are still failing to get States, use the states for the GEt node
				states = nodeToProcess.States;
				Logger.LogMessage("Node State count = " + nodeToProcess.States.Count, LogCategory.Evaluation);
			}

			if ((states != null) && (states.Count > 0))
			{
				StateIdentityCollection primaryProcessStates = new StateIdentityCollection();

				// For a job with embedded processes, a state that also exists in the primary or
				// sub process is recorded against that process, so job-level states are not split
				// per embedded map.
				if (currentJob.EmbeddedProcessCount > 0)
				{
					// get states information from primary process for this embedded node
					ProcessReader processReader = new ProcessReader();
					if (String.IsNullOrEmpty(currentJob.SubJobId))
					{
						primaryProcessStates = processReader.GetProcessStatesSummary(this.currentJob.ProcessIdentity);
					}
					else
					{
						primaryProcessStates = processReader.GetProcessStatesSummary(this.currentJob.SubProcessIdentity);
					}
				}

				foreach (StateSummary state in states)
				{
					JobStateSummary jobStateSummary = new JobStateSummary();

					// populate the jobstate summary with the relevant details of the node state
					jobStateSummary.JobIdentity = new JobIdentity(this.currentJob.VariableOwnerId, string.Empty, JobIdentity.INVALID_SUBNODE_ID);
					jobStateSummary.StateIdentity.Name = state.Identity.Name;
					jobStateSummary.Scope = state.Scope;
					jobStateSummary.ProcessIdentity = new ProcessIdentity(nodeToProcess.Process.Identity);


					// check whether this state belongs to the primary process
					if ((primaryProcessStates.Count > 0) &&
							(primaryProcessStates.Find(
									delegate(StateIdentity i)
									{
										return i.Name == state.Identity.Name;
									}
									) != null)
					   )
					{
						// if so, then use the primary process identity rather than working directly with the embedded process identity
						if (String.IsNullOrEmpty(currentJob.SubJobId))
						{
							jobStateSummary.ProcessIdentity = this.currentJob.ProcessIdentity;
						}
						else
						{
							jobStateSummary.ProcessIdentity = this.currentJob.SubProcessIdentity;
						}
					}

					jobEvaluationOutcome.StateCollection.Add(jobStateSummary);
				}
			}

			//ID of the object to which milestones and events are attached to.
			string ownerId = string.IsNullOrEmpty(currentJob.VariableOwnerId) ? this.currentJob.JobIdentity.Id : currentJob.VariableOwnerId;

			if (nodeToProcess.MilestoneAvailable != null &&
					nodeToProcess.MilestoneAvailable.Identity != null && nodeToProcess.MilestoneAvailable.Identity.Name.Length > 0
					&& ownerId != null)
			{
				evaluationOutcome.JobMilestoneCollection.Add(new DalsaTix.Core.Model.Jobs.JobMilestone(ownerId, nodeToProcess.MilestoneAvailable));
			}

			if (nodeToProcess.AvailableFireEvent != null)
			{
				JobEvent jobEvt = new JobEvent(new JobIdentity
				{
					Id = currentJob.JobIdentity.Id,
					SubJobId = currentJob.JobIdentity.SubJobId
				}, currentJob.AssociatedCaseJob.CaseId, nodeToProcess.AvailableFireEvent, "TaldeRo");
				jobEvt.ProcessType = nodeToProcess.Process.ProcessType;
				evaluationOutcome.JobEventCollection.Add(jobEvt);
			}

			var activityNode = nodeToProcess as ActivityNode;
			// Runtime data is loaded only once per node. Start nodes and nodes seen before keep
			// what was already loaded.
			if (nodeToProcess.RuntimeData == null)
				nodeToProcess.RuntimeData = nodeReader.GetNodeDataForEvaluation(this.currentJob, nodeToProcess, currentJob.JobVariables, false, evaluationSkinIdentity != null ? evaluationSkinIdentity.Id : string.Empty);
			// Checking process contains any precondition
			if (nodeToProcess.RuntimeData != null && nodeToProcess.RuntimeData.ActivityNode != null && nodeToProcess.RuntimeData.ActivityNode.PreconditionText.Length > 0)
			{
				jobEvaluationOutcome.HavePreconditions = true;
			}

			nodeType = nodeToProcess.NodeType;

			switch (nodeToProcess.NodeType)
			{
				case NodeType.Decision:
					DecisionNode decisionNode = nodeToProcess as DecisionNode;
					Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("decisionNode", decisionNode);
					if (this.testDebugInput != null)
					{
						testDebugInput.NextBreakpoints.MarkBreakpointAsExecuted(decisionNode, this.currentJob.Id);
					}
					ProcessDecision(this.currentJob, decisionNode, nodeToProcess, evaluationOutcome, pendingNodes);
					break;
				case NodeType.EmbeddedProcess:
					EmbeddedProcessNode embeddedNode = nodeToProcess as EmbeddedProcessNode;
					Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("embeddedNode", embeddedNode);

					// A skin can replace the process an embedded node runs. Its process id and
					// version are then used, and the name stays the node's own.
					if (nodeToProcess.RuntimeData.SkinNode != null && nodeToProcess.RuntimeData.SkinNode.Process != null && !string.IsNullOrEmpty(nodeToProcess.RuntimeData.SkinNode.Process.Id))
					{
						embeddedNode.ProcessIdentity.Id = nodeToProcess.RuntimeData.SkinNode.Process.Id;
						embeddedNode.ProcessIdentity.Version = nodeToProcess.RuntimeData.SkinNode.Process.Version;
						embeddedNode.ProcessIdentity.Name = nodeToProcess.Identity.Name;
					}

					ProcessEmbeddedProcess(embeddedNode, evaluationOutcome);
					break;
				case NodeType.End:
					EndNode endNode = nodeToProcess as EndNode;
					Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("endNode", endNode);
					if (this.testDebugInput != null)
					{
						testDebugInput.NextBreakpoints.MarkBreakpointAsExecuted(endNode, this.currentJob.Id);
					}
					ProcessEndNode(endNode, evaluationOutcome, ref currentMapComplete, ref getNextNodes);
					break;
				case NodeType.Job:
					// Only an activity node can start a sub-job; a Job node of any other class
					// does nothing here.
					if (activityNode != null)
						ProcessSubJob(activityNode);
					break;
				default:
					break;
			}
			return nodeType;
		}

		/// <summary>
		/// The method processes and end node.
		/// </summary>
		/// <param name="endNode">The node to process.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <param name="currentMapComplete">A flag that confirms the map is complete.</param>
		/// <param name="getNextNodes">A flag that indicates whether the next nodes should be retrieved.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011", Justification = "End node will be used later")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045", Justification = "Mathed should return two return types")]
		private void ProcessEndNode(EndNode endNode, JobEvaluationOutcome evaluationOutcome, ref bool currentMapComplete, ref bool getNextNodes)
		{
			// Closes the process that the end node belongs to. It does this only if neither that
			// process nor any of its nested processes still has pending or saved activities;
			// otherwise it only suspends a top-level job.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("endNode", endNode);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobEvaluationOutcome", evaluationOutcome);

			endNode.LoadFromDBForEvaluation();

			// Need to retrieve the variable owner, so the node is evaluated with the right owner, in the context of the process where it belongs into
			embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(this.currentJob, this.primaryProcessIdentity, endNode.EmbeddedProcessCount);

			// The text between the name tags of the design-time XML becomes the history node name.
			// When it is empty, InternalWriteHistoryRecord uses the process name instead.
			string terminationType = GetEndNodePropertyFromDesigntimeXML(endNode.DesignTimeSettingsXml, "<name>", "</name>");

			short historyEmbeddedProcessCount = endNode.EmbeddedProcessCount;

			// This call also rebuilds effectedProcessList with this EPC and everything nested
			// under it, which the loops below rely on.
			if (!ActiveActivitiesInThisProcess(endNode.EmbeddedProcessCount,
					evaluationOutcome.EmbeddedInfoList))
			{
				currentMapComplete = true;

				short endNodeId = endNode.Identity.Id;

				InternalWriteHistoryRecord(endNode, ref endNodeId, terminationType, ref historyEmbeddedProcessCount, false);

				// A finished map removes the runtime records of itself and every nested embedded
				// process.
				foreach (EmbeddedProcessInfo embeddedInfo in this.effectedProcessList)
				{
					//Empty embedded processes of any runtime data.

					short processCount = embeddedInfo.EmbeddedProcessCount;

					this.embeddedProcessCollection.DeleteProcess(processCount, currentJob.Id);
				}

				// Only the end of the top-level map (EPC 0) completes the job; the end of an
				// embedded map does not.
				if (endNode.EmbeddedProcessCount == 0)
				{
					jobStatus = JobStatus.Completed;
				}
			}
			else if (endNode.EmbeddedProcessCount == 0)
			{
				// There are active activities and this is the first process completed -
				// set the job state to suspended
				jobStatus = JobStatus.Suspended;
			}
			else
			{
				currentMapComplete = true;

				short endNodeId = endNode.Identity.Id;

				InternalWriteHistoryRecord(endNode, ref endNodeId, terminationType, ref historyEmbeddedProcessCount, false);

				bool sleepingAssignmentFound = false;

				// The processes are marked Complete in order, and the loop stops at the first one
				// for which SetStatus reports a sleeping assignment.
				foreach (EmbeddedProcessInfo embeddedInfo in this.effectedProcessList)
				{
					//Update status to Complete for these embedded processes
					short processCount = embeddedInfo.EmbeddedProcessCount;

					sleepingAssignmentFound = this.embeddedProcessCollection.SetStatus(processCount,
							EmbeddedProcessStatus.Complete);

					//Break after the first embedded process is processed with a sleeping process
					if (sleepingAssignmentFound)
					{
						break;
					}
				}

				if (!sleepingAssignmentFound)
				{
					//Was not expecting this to ever happen.
					throw ExceptionHandler.CreateUserException(ErrorCode.SleepingEmbeddedProcessNotFound, null);
				}
			}

			/* Leave the EP node If the parent's process is on last activity.
			 * If the next process to evaluate is part of this process then it will go ahead and evaluate the epiws code
			 */
			for (int i = 0; i < evaluationOutcome.NextNodes.Count; i++)
			{
				Node tempMapNode = (Node)evaluationOutcome.NextNodes[i];

				foreach (EmbeddedProcessInfo embeddedInfo in this.effectedProcessList)
				{
					if (embeddedInfo.EmbeddedProcessCount == tempMapNode.EmbeddedProcessCount)
					{
						evaluationOutcome.NextNodes.Remove(tempMapNode);
						i--; //decrement index as we removed an item
						break;
					}
				}
			}

            // If the EPC is part of a subjob and all activities are complete then the job needs to progress
            bool isAwrSubjobActive = false;
            // A sub-job created by AWR can still need evaluation after its map ends. In that case
            // the map is not treated as finished and the next nodes are fetched again.
            ProcessCompletingSubJobIfNecessary(endNode.EmbeddedProcessCount, this.embeddedProcessCollection, evaluationOutcome, ref getNextNodes, ref isAwrSubjobActive);

            if (isAwrSubjobActive && currentMapComplete)
                currentMapComplete = false;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045", Justification = "Refactoring will be done later")]
		private void InternalWriteHistoryRecord(Node node, ref short nodeId, string nodeName, ref short embeddedCount, bool nonTerminatingEndNode)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("node", node);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeName", nodeName);
			// An empty node name is replaced with the name of the node's process at its version.
			if (nodeName.Length == 0)
			{
				ProcessReader processReader = new ProcessReader();
				ProcessIdentity process = new ProcessIdentity();
				process.Id = node.Process.Identity.Id;
				process.Version = node.Process.Identity.Version;
				nodeName = processReader.GetProcessNameForIdAndVersion(process);
			}
			JobHistory histoyRecord = new JobHistory(node);

			histoyRecord.NodeName = nodeName;
			histoyRecord.ProcessId = node.Process.Identity.Id;
			histoyRecord.NodeId = nodeId;
			histoyRecord.Resource = new ResourceIdentity
			{
				Id = this.resourceIdentity.Id,
				Name = this.resourceIdentity.Name
			};
			// End nodes are written with automatic type 1 and all other nodes with 0.
			short autoType = 0; //default to automatic
			if (node is EndNode)
			{
				autoType = 1;
			}
			histoyRecord.AutomaticType = (AutomaticType)autoType;
			WriteHistoryRecord(embeddedCount, histoyRecord, false, nonTerminatingEndNode);
		}

		/// <summary>
		/// Writes the history record.
		/// </summary>
		/// <param name="embeddedCount">The embedded count.</param>
		/// <param name="historyData">The history data.</param>
		/// <param name="addNow">if set to <c>true</c> [add now].</param>
		/// <param name="isNonTerminatingEndNode">if set to <c>true</c> [is non terminating end node].</param>
		private void WriteHistoryRecord(short embeddedCount, JobHistory historyData, bool addNow, bool isNonTerminatingEndNode)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("historyData", historyData);
			RuntimeProcessInfo processInfo = new RuntimeProcessInfo();

			// A non-terminating end node is recorded where it stands, with its own EPC, node and
			// process. All other history is recorded against the parent location worked out by
			// UpdateLastExecutedItem, which also moves lastExecutedItem.
			if (isNonTerminatingEndNode)
			{
				processInfo.EmbeddedProcessCount = embeddedCount;
				processInfo.NodeId = historyData.NodeId;
				processInfo.Version = historyData.Version;
				processInfo.SubJobId = this.currentJob.SubProcessIdentity.Id;
				processInfo.ProcessId = historyData.ProcessId;
			}
			else
			{
				UpdateLastExecutedItem(embeddedCount, processInfo);
			}

			historyData.JobId = currentJob.JobIdentity.Id;
			historyData.SimulationId = currentJob.SimInfo?.SimulationId ?? string.Empty;
			historyData.Resource = new ResourceIdentity
			{
				Id = this.resourceIdentity.Id,
				Name = this.resourceIdentity.Name
			};
			// Evaluation steps cost nothing and take no time themselves. Only sub-job totals,
			// added below, raise these values.
			historyData.Cost = 0;
			historyData.TimeSpentInSeconds = 0;
			historyData.WorkingTimeSpentInSeconds = 0;
			historyData.ProcessName = this.evaluateProcess.ProcessIdentity.Name;
			if (String.IsNullOrEmpty(historyData.ProcessName))
			{
				historyData.ProcessName = this.currentJob.ProcessName;
			}
			historyData.TargetProcessId = historyData.ProcessId;

			//If History within SubJob add cost/time etc to this job.
			GetTotalCostAndDurationForSubJob(historyData);


			// History written inside a sub-job's embedded process names the sub-job's resource,
			// not the evaluation resource.
			if (embeddedCount != 0)
			{
				EmbeddedProcess parentMap = embeddedProcessCollection.Find(embeddedCount);
				if ((parentMap != null) && parentMap.SubJobId.Length > 0)
				{
					historyData.Resource.Id = parentMap.SubJobResourceId;
				}
			}

			// This always come back from a completed activity
			historyData.Status = JobHistoryStatus.Completed;

			if (isNonTerminatingEndNode)
			{
				historyData.Status = JobHistoryStatus.NonTerminatingEndNode;
			}

			// Only the millisecond part of the time (0 to 999) is stored, not the total time in
			// milliseconds.
			int jobMilliseconds = historyData.SetTime.Millisecond;
			historyData.SetTimeInMilliseconds = jobMilliseconds;
			// These overwrite the values set from the node with the location chosen above, so the
			// history shows the parent position for terminating records.
			historyData.EmbeddedProcessCount = processInfo.EmbeddedProcessCount;

			historyData.NodeId = processInfo.NodeId;
			historyData.ProcessId = processInfo.ProcessId;
			historyData.StartedSubJobId = this.currentJob.JobIdentity.SubJobId;
			historyData.SubJobId = processInfo.SubJobId;
			historyData.Version = processInfo.Version;

			if (this.testDebugInput != null)
			{
				var processIdentity = new ProcessIdentity() { Id = processInfo.ProcessId };
				var process = new ProcessSummary() { Identity = processIdentity };
				var nodeIdentity = new NodeIdentity() { Id = processInfo.NodeId };
				var node = new Node() { Process = process, Identity = nodeIdentity };
				testDebugInput.NextBreakpoints.MarkBreakpointAsExecuted(node, this.currentJob.Id);
			}

			// set the activitytype to the right value for the given node
			historyData.ActivityType = Enums.GetLiveActivityTypeFromNodeType(historyData.NodeType, false, false, false, false, false, false, false, false);

			// addNow writes the record straight to the database. Otherwise it is queued on the
			// outcome, and GetNoOfTimesNodeWasPerformed counts the queued records as well.
			if (addNow)
			{
				AddHistoryRecord(historyData);
			}
			else
			{
				jobEvaluationOutcome.HistoryCollection.AddItem(historyData);
			}
		}

		private void AddHistoryRecord(JobHistory historyData)
		{
			// Add it to the Job History write only collection within the jobeval output
			jobEvaluationOutcome.HistoryCollection.AddItemToDb(historyData);
		}

		/// <summary>
		/// The method calculates the total cost and duration for the sub-job
		/// </summary>
		/// <param name="historyData">The current job.</param>
		private void GetTotalCostAndDurationForSubJob(JobHistory historyData)
		{
			// Adds the sub-job's cost and working time from the queued history and from the stored
			// totals to this history record. Jobs without a sub process are left as they are.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("historyData", historyData);

			if (currentJob.SubProcessIdentity.Id.Length > 0)
			{
				double subJobCost = 0.0;
				long subJobDuration = 0;

				jobEvaluationOutcome.HistoryCollection.GetTotalCostAndDurationForSubJobAsync(
						currentJob.SubProcessIdentity.Id,
						ref subJobCost,
						ref subJobDuration);

				historyData.Cost += subJobCost;
				historyData.WorkingTimeSpentInSeconds += subJobDuration;

				subJobCost = 0.0;
				subJobDuration = 0;
				JobReader jobReader = new JobReader();
				jobReader.GetTotalsForSubJobAsync(
						currentJob.JobIdentity.Id,
						currentJob.SubProcessIdentity.Id,
						out subJobCost,
						out subJobDuration);

				historyData.Cost += subJobCost;
				historyData.WorkingTimeSpentInSeconds += subJobDuration;
			}
		}

		/// <summary>
		/// Updates the last executed item.
		/// </summary>
		/// <param name="embeddedCount">The embedded count.</param>
		/// <param name="lastExecutedProcessInfo">The last executed process info.</param>
		private void UpdateLastExecutedItem(short embeddedCount, RuntimeProcessInfo lastExecutedProcessInfo)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processInfo", lastExecutedProcessInfo);
			// Starts from the top-level defaults: EPC 0, no node (-1) and the caller's sub-job.
			lastExecutedProcessInfo.EmbeddedProcessCount = 0;
			lastExecutedProcessInfo.NodeId = -1;
			lastExecutedProcessInfo.Version = 0;
			lastExecutedProcessInfo.SubJobId = this.currentJob.JobIdentity.SubJobId;

			// For a nested EPC, the collection fills in the parent embedded process's EPC, node
			// and process.
			if (embeddedCount != 0)
			{
				this.embeddedProcessCollection.FindParentEmbeddedProcessCount(embeddedCount,
						EmbeddedProcessSearchOption.Parent,
						lastExecutedProcessInfo);
			}

			// if top level (i.e. 0) then we should not store a node/epc count, but just the process id and version
			if (embeddedCount == 0)
			{
				lastExecutedProcessInfo.EmbeddedProcessCount = 0;
				lastExecutedProcessInfo.NodeId = -1;
			}

			// At the top level only the primary process id and version are kept, so ReadJob must
			// have run to supply them.
			if (lastExecutedProcessInfo.EmbeddedProcessCount == 0)
			{
				this.ReadJob();

				lastExecutedProcessInfo.ProcessId = this.currentJob.ProcessId;
				lastExecutedProcessInfo.Version = this.currentJob.ProcessVersion;
				lastExecutedProcessInfo.ProcessName = this.primaryProcessIdentity.Name;
			}

			lastExecutedItem.EmbeddedProcessCount = lastExecutedProcessInfo.EmbeddedProcessCount;
			lastExecutedItem.NodeId = lastExecutedProcessInfo.NodeId;
			lastExecutedItem.ProcessId = lastExecutedProcessInfo.ProcessId;
			lastExecutedItem.ProcessVersion = lastExecutedProcessInfo.Version;
			lastExecutedItem.ProcessName = lastExecutedProcessInfo.ProcessName;
		}

		/// <summary>
		/// Checks for activities in parameter embedded process and in children embedded process.
		/// </summary>
		/// <param name="count">The embedded process count valued of embedded process to be tested.</param>
		/// <param name="embeddedInfoCollection">The embedded process information collection to be updated.</param>
		/// <returns>true - if at least one activity is found.</returns>
		/// <returns>false - if no activities are found.</returns>
		private bool ActiveActivitiesInThisProcess(short count, EmbeddedProcessInfoCollection embeddedInfoCollection)
		{
			// Returns true if the process with this EPC, or any process nested in it, has a
			// pending or pending-completion activity. Saved activities are read but do not count
			// as active.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("embeddedInfoCollection", embeddedInfoCollection);
			bool activeActivitiesFound = false;

			//Get all embedded processes which are effected by the change in this process. Declared as a collection variable, so it is
			//available to later function calls in this class.
			EmbeddedProcessInfo epInfoEPC = new EmbeddedProcessInfo();
			epInfoEPC.EmbeddedProcessCount = count;

			//add the current embedded process to the front of the list
			effectedProcessList.Clear();
			effectedProcessList.Insert(0, epInfoEPC);

			embeddedProcessCollection.GetEmbeddedEmbeddedProcessCounts(count, effectedProcessList);

			ActivityReader liveActivityReader = null;
			ActivityStatusCollection statusCollection = null;
			LiveActivityCollection liveActivities = null;
			//Create new possible states collection.
			statusCollection = new ActivityStatusCollection();

			//Add pending and saved
			statusCollection.Add(LiveActivityStatus.Pending);
			statusCollection.Add(LiveActivityStatus.Saved);

			foreach (EmbeddedProcessInfo embeddedInfoValue in effectedProcessList)
			{
				if (liveActivityReader == null)
				{
					liveActivityReader = new ActivityReader();
				}

				JobIdentity jobIdentity = new JobIdentity { EmbeddedProcessCount = embeddedInfoValue.EmbeddedProcessCount, Id = this.currentJob.JobIdentity.Id };

				liveActivities = liveActivityReader.GetActivityCountAndDetailsInJobWithStatus(jobIdentity,
					statusCollection,
					true);

				int activeActivities = 0;
				int savedActivities = 0;

				GetSavedAndActiveActivityCount(liveActivities,
					out activeActivities,
					out savedActivities);

				bool activeInThisProcess = activeActivities != 0;

				//Update the activity to remove list.
				EmbeddedProcessInfo embeddedInfo = new EmbeddedProcessInfo();
				embeddedInfo.EmbeddedProcessCount = embeddedInfoValue.EmbeddedProcessCount;

				if (activeInThisProcess)
				{
					activeActivitiesFound = true;
					// Action 1 marks an EPC that still has active work and action 3 marks one that
					// has none; an EPC already in the list keeps its first action.
					embeddedInfo.Action = 1;
				}
				else
				{
					embeddedInfo.Action = 3;
				}

				if (!this.FindEmbeddedProcess(embeddedInfoValue.EmbeddedProcessCount, embeddedInfoCollection))
				{
					embeddedInfoCollection.Insert(0, embeddedInfo);
				}
			}

			if (!activeActivitiesFound)
			{
				if (liveActivityReader == null)
				{
					liveActivityReader = new ActivityReader();
				}

				JobIdentity jobIdentity = new JobIdentity { EmbeddedProcessCount = 0, Id = this.currentJob.JobIdentity.Id };

				liveActivities = liveActivityReader.GetActivityCountAndDetailsInJobWithStatus(jobIdentity,
					statusCollection,
					true);

				int activeActivities = 0;
				int savedActivities = 0;

				GetSavedAndActiveActivityCount(liveActivities,
					out activeActivities,
					out savedActivities);
			}

			return activeActivitiesFound;
		}

		/// <summary>
		/// Gets the saved and active activity count.
		/// </summary>
		/// <param name="liveActivities">The live activities.</param>
		/// <param name="activeActivities">The active activities.</param>
		/// <param name="savedActivities">The saved activities.</param>
		private void GetSavedAndActiveActivityCount(LiveActivityCollection liveActivities, out int activeActivities, out int savedActivities)
		{
			activeActivities = 0;
			savedActivities = 0;

			foreach (LiveActivity liveActivity in liveActivities)
			{
				// PendingCompletion still counts as active, so a process whose last activity is
				// completing is not closed under it.
				if (liveActivity.ActivityStatus == LiveActivityStatus.Pending ||
						liveActivity.ActivityStatus == LiveActivityStatus.ActiveActivityPendingCompletion)
				{
					activeActivities++;
				}
				else
					if (liveActivity.ActivityStatus == LiveActivityStatus.Saved)
				{
					++savedActivities;
				}
			}
		}

		/// <summary>
		/// Processes the embedded process.
		/// </summary>
		/// <param name="embeddedNode">The embedded node.</param>
		/// <param name="evaluationOutcome">The evaluation outcome of this job.</param>
		private void ProcessEmbeddedProcess(EmbeddedProcessNode embeddedNode, JobEvaluationOutcome evaluationOutcome)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobEvaluationOutcome", evaluationOutcome);

			bool epAlreadyActive = IsEPAlreadyActive(embeddedNode);

			if (!epAlreadyActive)
			{
				CreateNewEmbeddedProcess(embeddedNode,
						embeddedNode,
						evaluationOutcome,
						null,
						true, string.Empty, string.Empty, true);
			}
			else
			{
				evaluationOutcome.NextNodes.Remove(embeddedNode);
			}
		}


		/// <summary>
		/// Creates the new embedded process.
		/// </summary>
		/// <param name="embeddedNode">The embedded node.</param>
		/// <param name="nodeToRemove">The node to be removed from the next nodes.</param>
		/// <param name="evaluationOutcome">The evaluation outcome of this job.</param>
		/// <param name="subJobResource">The sub job resource.</param>
		/// <param name="addNewVariables">if set to <c>true</c> [add new variables].</param>
		/// <param name="skinId">The skin id.</param>
		/// <param name="subJobId">The sub job id.</param>
		/// <param name="removeNode">if set to <c>true</c> the node is removed from the next nodes.</param>
		/// <returns>The map data required for the embedded process node.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
		private ProcessData CreateNewEmbeddedProcess(
				EmbeddedProcessNode embeddedNode,
				Node nodeToRemove,
				JobEvaluationOutcome evaluationOutcome,
				ResourceIdentity subJobResource,
				bool addNewVariables,
				string skinId,
				string subJobId, bool removeNode)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("embeddedNode", embeddedNode);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobEvaluationOutcome", evaluationOutcome);

			// NestedMapCount is a shared counter raised on every embedded process or sub-job
			// created. Creation stops with an error once it has reached 500.
			if (JobEvaluationSettings.NestedMapCount == 500)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.SubJobNestedMapLimit);
			}
			JobEvaluationSettings.NestedMapCount++;

			// Starts with the dynamic version. A case job may pin a compatible version below.
			double embeddedProcessVersion = NodeOrigin.VERSION_NOT_SELECTED; //indicates dynamic version is to be used
			JobReader jobReader = new JobReader();

			ProcessIdentity embeddedProcessIdentity = new ProcessIdentity();
			embeddedProcessIdentity.Id = embeddedNode.ProcessIdentity.Id;
			if (embeddedNode.EmbeddedProcessIdVariable != null &&
					!string.IsNullOrEmpty(embeddedNode.EmbeddedProcessIdVariable.Id))
			{
				embeddedProcessIdentity.Id = embeddedNode.EmbeddedName;
			}
			else if (embeddedNode.EmbeddedProcessNameVariable != null &&
					!string.IsNullOrEmpty(embeddedNode.EmbeddedProcessNameVariable.Id))
			{
				embeddedProcessIdentity.Id = embeddedNode.EmbeddedName;
			}

			//if dynamic versioning id used,then get the embedded process version.
			if (this.currentJob.AssociatedCaseJob.CaseId.Length != 0)
			{
				try
				{
					JobIdentity jobIdentity = new JobIdentity();
					jobIdentity.Id = this.currentJob.JobIdentity.Id;
					jobIdentity.EmbeddedProcessCount = 0;
					embeddedProcessVersion =
							jobReader.GetCompatibleVersionOfFragmentForCase(jobIdentity, embeddedProcessIdentity);
				}
				catch (UserException ue)
				{
					if (ue.ErrorCode == ErrorCode.FragmentVersionNotFound)
					{
						embeddedProcessVersion = NodeOrigin.VERSION_NOT_SELECTED;
					}
					else
					{
						throw;
					}
				}
			}

			// A version of 0 from the case lookup also means that none was chosen.
			if (embeddedProcessVersion == 0)
			{
				embeddedProcessVersion = NodeOrigin.VERSION_NOT_SELECTED;
			}


			embeddedProcessIdentity.Version = embeddedProcessVersion;

			ProcessReader processReader = new ProcessReader();
			ProcessData embeddedProcessData = processReader.GetMapSttxSettingsAndDuration(embeddedProcessIdentity, skinId);

			// No published map for the chosen id and version stops the evaluation.
			if (embeddedProcessData == null)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.MapNotPublished);
			}

			embeddedProcessIdentity.Version = embeddedProcessData.CurrentVersion;
			embeddedProcessIdentity.Name = embeddedProcessData.Identity.Name;
			// The job's EPC counter is raised before use, so each new embedded process gets the
			// next number. Example: a job at 3 creates embedded process 4.
			IncrementEmbeddedProcessCount();

			EmbeddedProcess embeddedProcess = new EmbeddedProcess();
			embeddedProcess.NodeId = embeddedNode.Identity.Id;
			embeddedProcess.EmbeddedProcessCount = this.currentJob.EmbeddedProcessCount;
			embeddedProcess.ProcessId = embeddedNode.ProcessIdentity.Id;
			// For a dynamic process, the runtime record stores the resolved process id, not the
			// one designed on the node.
			if (embeddedNode.IsDynamicProcess)
			{
				embeddedProcess.ProcessId = embeddedProcessIdentity.Id;
			}

			embeddedNode.ProcessIdentity.Version = embeddedProcessData.CurrentVersion;

			embeddedProcess.ProcessVersion = embeddedProcessData.CurrentVersion;
			embeddedProcess.ProcessName = embeddedProcessIdentity.Name;
			embeddedProcess.ChangeControlStatus = JobVariableChangeControl.Allow; // always allow changes for embedded processes
			embeddedProcess.Status = EmbeddedProcessStatus.Standard;
			embeddedProcess.SkinId = skinId;
			embeddedProcess.SubJobId = subJobId;

			if (subJobResource != null)
			{
				embeddedProcess.SubJobResourceId = subJobResource.Id;
			}

			// An embedded process inside another embedded process is added under its parent EPC; a
			// top-level one is added at the root.
			if (embeddedNode.EmbeddedProcessCount != 0)
			{
				embeddedProcessCollection.AddItem(embeddedProcess, embeddedNode.EmbeddedProcessCount);
			}
			else
			{
				embeddedProcessCollection.Add(embeddedProcess);
			}


			VariableCollection childProcessVariables = new VariableCollection();
			JobVariableCollection jobVariables = new JobVariableCollection();
			// A copy of the job variables from before the new process's variables are added;
			// milestone dates for the child are worked out from it.
			jobVariables.AddRange(this.currentJob.JobVariables ?? new JobVariableCollection());
			if (addNewVariables)
			{
				// While the child's variables are added, values must come from the job and not
				// from cached owner data.
				this.currentJob.ForceVariableRetrievalFromJob = true;
				embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(this.currentJob, this.primaryProcessIdentity, embeddedNode.EmbeddedProcessCount);

				JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
				bool initializedIfNoData = false;
				childProcessVariables = jobVariableProcessor.AddNewProcessVariablesToInternalVariableList(this.currentJob,
						embeddedProcessIdentity,
						initializedIfNoData, embeddedProcessData.Settings.DataObjectVariableFieldMappingCollection);
			}

			SkinIdentity subSkinIdentity = null;
			if (!string.IsNullOrEmpty(skinId))
			{
				subSkinIdentity = new SkinIdentity();
				subSkinIdentity.Id = skinId;
			}

			// The embedded node is replaced in NextNodes by the start nodes of the new process.
			// This also makes the new process the one being evaluated.
			AddStartNodes(embeddedProcessIdentity, evaluationOutcome, nodeToRemove, subSkinIdentity, removeNode);

			ProcessChildJobData(embeddedNode, subJobId, embeddedProcessData, childProcessVariables,
					   jobVariables);

			// Later reads in this evaluation resolve nodes against the embedded process.
			currentJob.EvaluationProcessIdentity = embeddedProcessData.ProcessSummary.Identity;

			return embeddedProcessData;
		}

		/// <summary>
		/// Adds the start nodes to the job evaluation outcome. These are the nodes which are connected to the start node of the map within this job.
		/// </summary>
		/// <param name="newProcessId">The process that the start nodes belong to.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <param name="embeddedNodeToRemove">The calling embedded node to be removed</param>
		/// <param name="skinIdentity">Skin id used in evaluation, can be null which indicates default.</param>
		/// <param name="removeNode">if set to <c>true</c> the embedded node is removed.</param>
		private void AddStartNodes(ProcessIdentity newProcessId, JobEvaluationOutcome evaluationOutcome, Node embeddedNodeToRemove, SkinIdentity skinIdentity, bool removeNode)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("newProcessId", newProcessId);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobEvaluationOutcome", evaluationOutcome);
			// Replaces the embedded node in NextNodes with the first nodes of the new process, and
			// makes that process and its EPC the current evaluation context.
			if (removeNode)
			{
				// Remove the embedded node from the nodes to be processed
				evaluationOutcome.NextNodes.Remove(embeddedNodeToRemove);
			}

			Process currentProcess = new Process(newProcessId);
			this.evaluateProcess = currentProcess;
			// The new process runs under the EPC that IncrementEmbeddedProcessCount has just
			// handed out.
			this.embeddedProcessCount = this.currentJob.EmbeddedProcessCount;

			ProcessSummary process = new ProcessSummary();
			process.Identity = this.evaluateProcess.ProcessIdentity;
			this.currentNode = NodeFactory.CreateNode(NodeType.Start, process, skinIdentity);

			// Get the next nodes. Note that as we have made the current node is the start node,
			// GetNextNodes will not remove anything.
			this.newJob = true;

			NodeCollection startNodes = this.GetNextNodes(this.currentNode, this.existingPendingNodes, evaluationOutcome, skinIdentity, null);

			if (startNodes != null)
			{
				// If dynamic containers are used for awr settings we need to get that data before we iterate through 
				// the NextNodes collection in Evaluate
				NodeReader reader = new NodeReader();

				// Runtime data is loaded now because AWR settings from dynamic containers are
				// needed before Evaluate walks NextNodes.
				foreach (Node compNode in startNodes)
				{
					compNode.RuntimeData = reader.GetNodeDataForEvaluation(this.currentJob, compNode, currentJob.JobVariables, false, skinIdentity != null ? skinIdentity.Id : string.Empty);
				}
			}

			// get the origins from the start node, these will be the start nodes of all processes in the job
			if (evaluationOutcome.NextNodes != null && startNodes != null)
			{
				evaluationOutcome.NextNodes.AddRange(startNodes);

				foreach (Node startNode in startNodes)
				{
					// Start nodes are taken out of processedNodes, so a process entered again in a
					// loop runs its first nodes again.
					processedNodes.RemoveNode((int)startNode.Identity.Id, startNode.EmbeddedProcessCount, startNode.Process.Identity.Id, startNode.Process.Identity.Version);
				}
			}
			else
			{
				evaluationOutcome.NextNodes = startNodes;
				processedNodes.Clear();
			}

			newJob = false;
		}

		/// <summary>
		/// Increments the embedded count.
		/// </summary>
		private void IncrementEmbeddedProcessCount()
		{
			// The EPC is a short, so a job can have at most 32767 embedded processes.
			if (this.currentJob.EmbeddedProcessCount == Int16.MaxValue)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.EmbeddedProcessCountLimit);
			}
			currentJob.EmbeddedProcessCount++;
		}

		/// <summary>
		/// Checks for active embedded process.
		/// </summary>
		/// <param name="nodeToProcess">The node to process.</param>
		/// <returns>True if active embedded process else false.</returns>
		private bool IsEPAlreadyActive(Node nodeToProcess)
		{
			// Returns true if any embedded process started from this node is not yet Complete. A
			// top-level node checks the job-level list; a node inside an embedded process checks
			// only the direct children of its own embedded process.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToProcess", nodeToProcess);

			//Collection to hold all embedded processes available for the current embedded process
			EmbeddedProcessCollection embeddedCollection = new EmbeddedProcessCollection();

			//Indicates that there are currently embedded runtime processes still active.
			bool epSleeping = false;

			//Hold the specific embedded process being used to process the map.
			EmbeddedProcess embedded = null;

			//If no embedded processes are loaded ,go to the database to retrieve associated records.
			if (nodeToProcess.EmbeddedProcessCount == 0)
			{
                embeddedCollection = embeddedProcessCollection.GetEmbeddedProcesses(nodeToProcess.Identity.Id);
			}
			else
			{
				//try and match up the node with an embedded process node, this is necessary for subprocesses because the runtime 
				//id is not extractable by looking at the node itself (the runtime id is looked up using the dynamic map name instead)
				//this means that the runtime id is not contained in the node
				embedded = embeddedProcessCollection.Find(nodeToProcess.EmbeddedProcessCount);
				if (embedded != null)
				{
					embeddedCollection = embedded.GetDirectEmbeddedProcesses(nodeToProcess.Identity.Id);
				}

			}

			foreach (EmbeddedProcess current in embeddedCollection)
			{
				if (current.Status != EmbeddedProcessStatus.Complete)
				{
					epSleeping = true;
					break;
				}
			}

			return epSleeping;
		}

		/// <summary>
		/// This method is used to set job as complete if all the tasks within an embedded process are complete.
		/// It writes a completion meesage to history against the embedded process node.
		/// </summary>
		/// <param name="job">The current job identifier.</param>
		/// <param name="process">The current process.</param>
		/// <param name="processNode">The calling popu node.</param>
		private bool SetJobAsCompleteIfNecessary(Job job, Process process, Node processNode)
		{
			// Completes the job when nothing is pending outside the current node. This happens for
			// the top-level process, or for a finished embedded process of a suspended job.
			// Returns whether the job was handled as a possible embedded-process case at all.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("job", job);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("process", process);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("processNode", processNode);

			EmbeddedProcess embedded = null;
			EmbeddedProcessStatus status = EmbeddedProcessStatus.Standard;

			bool jobMightBeAsEmbeddedProcess = false;

			//If embedded process exists then get the associated object model.
			if (job.JobIdentity.EmbeddedProcessCount != 0)
			{
				embedded = embeddedProcessCollection.Find(job.JobIdentity.EmbeddedProcessCount);
				if (embedded != null)
				{
					status = embedded.Status;
				}
			}

			//Is this job maybe an embedded process?
			if ((status == EmbeddedProcessStatus.Complete) ||
					((job.JobIdentity.EmbeddedProcessCount == 0) && (job.Status == JobStatus.Suspended)))
			{
				jobMightBeAsEmbeddedProcess = true;

				if (!ActiveActivitiesInThisProcessExceptNodeId(job.JobIdentity.EmbeddedProcessCount))
				{
					//check whether the node being processed belongs to the job process itself, or the embedded process
					if (processNode.EmbeddedProcessCount == 0)
					{
						ProcessReader processReader = new ProcessReader();

						process.ProcessIdentity.Name = processReader.GetProcessNameForIdAndVersion(process.ProcessIdentity);

						JobHistory historyData = new JobHistory(processNode);

						historyData.JobId = this.currentJob.JobIdentity.Id;
						historyData.ProcessName = process.ProcessIdentity.Name;
						historyData.NodeName = process.ProcessIdentity.Name;
						historyData.EmbeddedProcessCount = this.embeddedProcessCount;

						this.WriteHistoryRecord(job.JobIdentity.EmbeddedProcessCount, historyData, false,
								false);

						jobStatus = JobStatus.Completed;
					}
					// otherwise we're reached the end of an embedded process node
					else
					{
						if (status == EmbeddedProcessStatus.Complete)
						{
							// A finished embedded process marks its variables as set automatically
							// from here on.
							embedded.ChangeControlStatus = JobVariableChangeControl.AutomaticallySet;

							if (job.Status == JobStatus.Suspended)
							{
								// Use primary process id so name is available.
								ProcessReader processReader = new ProcessReader();
								this.primaryProcessIdentity.Name =
										processReader.GetProcessNameForIdAndVersion(this.primaryProcessIdentity);

								JobHistory historyData = new JobHistory(processNode);

								historyData.ProcessName = this.primaryProcessIdentity.Name;
								historyData.NodeName = historyData.ProcessName;
								historyData.EmbeddedProcessCount = job.JobIdentity.EmbeddedProcessCount;
								this.WriteHistoryRecord(job.JobIdentity.EmbeddedProcessCount, historyData,
										false, false);

								jobStatus = JobStatus.Completed;
							}
						}
					}
				}
			}

			return jobMightBeAsEmbeddedProcess;
		}

		/// <summary>
		/// This method is needed for interval evaluation new job case where all used activities are based on nodeid 0.
		/// </summary>
		/// <param name="embeddedCount">The parent process.</param>
		/// <returns>True if active activities found.</returns>
		private bool ActiveActivitiesInThisProcessExceptNodeId(short embeddedCount)
		{
			// Counts pending activities in the current process other than the current node. A
			// suspended job counts them across the whole job. When the process has none, it is
			// marked with action 3 in the outcome.
			bool retVal = false;

			ActivityReader liveActivityReader = new ActivityReader();

			JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(currentJob.JobIdentity, this.currentNode);

			bool activeActivities = liveActivityReader.GetNumberOfActivitiesInProcessWithStatusExceptNodeId(
							jobActivityIdentity,
							LiveActivityStatus.Pending) > 0;
			retVal = activeActivities;

			if (jobStatus == JobStatus.Suspended)
				retVal = (liveActivityReader.GetNumberOfActivitiesInJobWithStatusExceptNodeId(
						jobActivityIdentity,
						LiveActivityStatus.Pending) > 0);

			if (!activeActivities)
			{
				EmbeddedProcessInfo embeddedInfo = new EmbeddedProcessInfo();
				embeddedInfo.EmbeddedProcessCount = embeddedCount;
				embeddedInfo.Action = 3;

				if (!this.FindEmbeddedProcess(embeddedCount,
						jobEvaluationOutcome.EmbeddedInfoList))
				{
					jobEvaluationOutcome.EmbeddedInfoList.Add(embeddedInfo);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Searches for the embedded count parameter embedded in the parameter collection.
		/// </summary>
		/// <param name="embeddedCount">The embedded count scalar value to be found.</param>
		/// <param name="embeddedInfoList">The embedded collection to be searched for the embedded count value</param>
		/// <returns>True - If scalar value is found. </returns>
		/// <returns>False - If scalar value is not found.</returns>
		private bool FindEmbeddedProcess(short embeddedCount, EmbeddedProcessInfoCollection embeddedInfoList)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("embeddedInfoList", embeddedInfoList);
			bool foundInList = false;

			//Iterate through the complete collection, and try and match up the embedded process value to the scalar value
			foreach (EmbeddedProcessInfo embeddedInfo in embeddedInfoList)
			{
				if (embeddedInfo.EmbeddedProcessCount == embeddedCount)
				{
					foundInList = true;
					break;
				}
			}

			return foundInList;
		}

		/// <summary>
		/// This method checks the list of activities that can be removed (stored as member variables), and modifies that list if necessary to include or exclude new activies.
		/// </summary>
		/// <param name="job">The current job.</param>
		/// <param name="node">The node whose activities need to be removed.</param>
		/// <param name="combinedActivityType">The combined activity type.</param>
		/// <param name="status">The status of the node being evaluated.</param>
		/// <param name="deleteActiveActivities">Flag to indicate whether active activities should be deleted.</param>
		/// <param name="activitiesToRemove">The collection of activies to be removed.</param>
		/// <param name="activitiesToUpdate">The collection of activies to be updated.</param>
		public void UpdateNodeList(
				Job job,
				Node node,
				long combinedActivityType,
				LiveActivityStatus status,
				bool deleteActiveActivities,
				NodeCollection activitiesToRemove,
				NodeCollection activitiesToUpdate)
		{
			// Adds the node's activities to the remove or update lists. AWR sub-job activities
			// that are not in NextNodes are looked up by sub node in the live activities.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("job", job);
			bool isAwrActivity = false;
			short subNodeId = NodeIdentity.INVALID_ID;
			// Activities from sub jobs need to be canceled/removed.
			if ((combinedActivityType & (long)LiveActivityType.AwrCreateSubJob) == (long)LiveActivityType.AwrCreateSubJob)
			{
				combinedActivityType -= (long)LiveActivityType.AwrCreateSubJob;
				isAwrActivity = true;
			}

			if (!jobEvaluationOutcome.NextNodes.GetNodeListForUpdate(
					node,
					subNodeId,
					combinedActivityType,
					status,
					deleteActiveActivities,
					activitiesToRemove,
					activitiesToUpdate))
			{
				if (isAwrActivity)
				{
					ActivityReader liveActivityReader = new ActivityReader();
					JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(job.JobIdentity, node);
					LiveActivitySummaryCollection liveActivities = liveActivityReader.GetLiveActivitySubNodes(jobActivityIdentity);
					if (liveActivities != null)
					{
						foreach (LiveActivitySummary liveActivity in liveActivities)
						{
							if (liveActivity.SubNodeId != NodeIdentity.INVALID_ID)
							{
								LiveActivityStatus actStatus = (LiveActivityStatus)liveActivity.ActivityStatus;
								jobEvaluationOutcome.NextNodes.GetNodeListForUpdate(
													node,
													liveActivity.SubNodeId,
													combinedActivityType,
													actStatus,
													deleteActiveActivities,
													activitiesToRemove,
													activitiesToUpdate);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This method allows processing of sub-process nodes, that are created with AWR rules.
		/// </summary>
		/// <param name="node">The subjob node to process.</param>
		private void ProcessSubJob(ActivityNode node)
		{
			// Starts a sub-job for the node unless one of its embedded processes is still running.
			// Test mode cannot run a sub-job with AWR resource settings.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("node", node);

			// For sub-process with rules, we create sub-process without assigning resources.
			if (!IsEPAlreadyActive(node))
			{
				//Add a new subjob
				if (node.Resources.AdvanceWorkflowRules != null &&
						node.Resources.AdvanceWorkflowRules.UseResourceSettings)
				{
					// If the mode is test mode, return exception
					if (Enums.IsTestMode(this.currentJob.TestDebugMode))
					{
						throw ExceptionHandler.CreateSystemException(ErrorCode.SubJobHasAWRsForTestMode);
					}

					//Call the WorkflowRuleEvaluator
					WorkflowRuleEvaluatorInput workflowRuleEvaluatorInput = new WorkflowRuleEvaluatorInput(this.currentJob,
							0,
							node.Resources.AdvanceWorkflowRules,
							node,
							jobEvaluationOutcome.NextNodes,
							this.currentJob.ProcessIdentity,
							embeddedProcessCollection
							);

					WorkflowRulesEvaluator workflowRulesEvaluator = new WorkflowRulesEvaluator();

					NodeRuntimeData runtimeData = new NodeRuntimeData();

					runtimeData.ActivityNode = node;

					workflowRulesEvaluator.CreateAdvancedWorkflowRulesSubJob(this,
							runtimeData,
							workflowRuleEvaluatorInput);
				}
				else
				{

					bool processSettings = true;
					ResourceIdentity createSubJobUserTask = new ResourceIdentity();
					createSubJobUserTask.Id = "7DF43CCDF24611D2804B00104B71BD10";

					ActivityResourceCollection usableResources = new ActivityResourceCollection();
					ActivityResourceCollection excludedResources = new ActivityResourceCollection();

					CreateSubJob(node,
							node.Resources.AdvanceWorkflowRules,
							createSubJobUserTask,
							usableResources,
							excludedResources, processSettings);
				}
			}
			//If the epc is already active, this job maybe from a subprocess with static resources.
			else
			{
				// With AWR resource settings the running sub-job node stays in NextNodes and the
				// next-node walk is not restarted for it; otherwise it is dropped.
				if ((node.Resources != null) &&
						(node.Resources.AdvanceWorkflowRules != null) &&
						(node.Resources.AdvanceWorkflowRules.UseResourceSettings))
				{
					this.subJobNodeWithRules = true;
				}
				else
				{
					//Remove the subjob from the list of nodes to be processed.
					jobEvaluationOutcome.NextNodes.Remove(node);
				}
			}
		}

		public bool ProcessSubJobOutputVariablesIfNecessary(Node node, SyncType syncType)
		{
			// Copies a finished sub-job's output variables back to the parent. Only Job nodes are
			// handled, and the mapping is read from the last executed item's create-job activity.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("node", node);

			if (node.NodeType != NodeType.Job)
			{
				return false;
			}

			// We want to sync the output.  We will do this by passing the
			// sub job's variable values back to the parent job.


			ProcessReader processReader = new ProcessReader();

			ProcessIdentity processIdentity = new ProcessIdentity();
			processIdentity.Id = this.lastExecutedItem.ProcessId;
			processIdentity.Version = this.lastExecutedItem.ProcessVersion;

			CreateNewJobActivity createJobActivity =
					processReader.GetCreateNewJobInfo(
							processIdentity,
							this.lastExecutedItem.NodeId,
							true,
							true,
							null);

			JobVariableProcessor processor = new JobVariableProcessor();

			// The owner id is swapped only to find the sub-job's owner and is put back right away,
			// so the parent keeps its owner.
			string oldOwnerId = this.currentJob.VariableOwnerId;

			// retrieve variables, considering the EPC of the sub-process
			embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(this.currentJob, primaryProcessIdentity, this.lastExecutedItem.EmbeddedProcessCount);
			string subJobOwnerId = this.currentJob.VariableOwnerId;

			this.currentJob.VariableOwnerId = oldOwnerId;

			if (createJobActivity != null)
			{
				processor.ProcessSubJobOutputVariables(
						this.currentJob,
						processIdentity,
						subJobOwnerId,
						createJobActivity.OutputMappedVariables,
						syncType);
			}

			return true;
		}

		/// <summary>
		/// This method is used to process the case where the createsubjob activity completes with an expection.
		/// It writes a note against the job and terminates the job.
		/// </summary>
		/// <param name="jobActivityIdentity">The job activity identity.</param>
		/// <param name="resource">The resource.</param>
		/// <param name="ex">The ex.</param>
		/// <exception cref="SystemException">Thrown when a problem occurs completing the subjob task.</exception>
		public static void ProcessCompleteActivityFailure(
				JobActivityIdentity jobActivityIdentity,
				ResourceIdentity resource,
				System.Exception ex)
		{
			// Writes a note on the job with the sub-job failure text and then always throws.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("resource", resource);

			String errorMessage = ErrorStrings.GetErrorString(ErrorCode.SubJobActivityFailure);

			JobWriter jobWriter = new JobWriter();
			JobNote jobNote = new JobNote();
			jobNote.JobId = jobActivityIdentity.JobId;
			jobNote.ResourceId = resource.Id;
			jobNote.JobNoteText = errorMessage;

			jobWriter.AddNote(jobNote);

			throw ExceptionHandler.CreateSystemException(ErrorCode.SubJobActivityFailure, ex);
		}

		/// <summary>
		/// This method checks whether the completed embedded process belongs to a sub job created with advanced workflow rules
		/// and decides whether the evaluation should continue with the next nodes.
		/// </summary>
		/// <param name="jobEmbeddedProcessCount">The embedded process count of the completed process.</param>
		/// <param name="embeddedProcesses">The embedded processes of the job.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <param name="getNextNodes">A flag that indicates whether the next nodes should be retrieved.</param>
		/// <param name="isAwrSubjobActive">A flag that indicates whether an AWR sub job is still active.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:No upstream public or protected callers", Justification = "The class in under development")]
		private void ProcessCompletingSubJobIfNecessary(short jobEmbeddedProcessCount,
				EmbeddedProcessCollection embeddedProcesses,
				JobEvaluationOutcome evaluationOutcome, ref bool getNextNodes, ref bool isAwrSubjobActive)
		{

			// This setting needs to be reset back to true in case an embedded AWR creation
			// changes this value to false
			this.currentJob.JobVariables.InitChildMapVars = false;

			// Check for AWR on subjob
			if (jobEmbeddedProcessCount != 0)
			{
				AdvancedWorkflowRules advancedWorkflowRules = new AdvancedWorkflowRules();
				advancedWorkflowRules.SetUseAdvWorkflowRules(0);

				WorkflowRuleEvaluationResult result = new WorkflowRuleEvaluationResult();
				result = CheckForCreateSubJobActivity(evaluationOutcome, embeddedProcesses, ref advancedWorkflowRules, jobEmbeddedProcessCount);
				// With parallel assignment, a sub-job created by AWR either marks its activities
				// and those of nested processes for deletion, or records which processes still
				// have live work, so completion is not assumed early.
				if (result.SubJobActivityCreated && result.GetNextNode && advancedWorkflowRules.UseResourceSettings && !advancedWorkflowRules.ResourceSettings.SeqActivityAssignment)
				{
					EmbeddedProcessCollection createSubJobEmbeddedProcesses =
						embeddedProcessCollection.GetCreateSubJobEmbeddedProcesses(
																	this.lastExecutedItem.NodeId,
																	this.lastExecutedItem.EmbeddedProcessCount);

					// Fetch the live activities associated with subjob.
					// and update the live activities list, if activities need to be delete else
					// add the subjob epc to embedded information list so that js do not go ahead
					// with subjob completion in post ac evaluation.
					if (embeddedProcesses != null)
					{
						foreach (EmbeddedProcess embeddedProcess in createSubJobEmbeddedProcesses)
						{
							if (!result.DeleteActiveActivities)
							{
								this.ActiveActivitiesInThisProcess(embeddedProcess.EmbeddedProcessCount,
									evaluationOutcome.EmbeddedInfoList);
							}
							else
							{
								EmbeddedProcessInfo epInfoEPC = new EmbeddedProcessInfo();
								epInfoEPC.EmbeddedProcessCount = embeddedProcess.EmbeddedProcessCount;
								this.effectedProcessList.Clear();
								this.effectedProcessList.Insert(0, epInfoEPC);
								this.embeddedProcessCollection.GetEmbeddedEmbeddedProcessCounts(embeddedProcess.EmbeddedProcessCount, this.effectedProcessList);
								foreach (EmbeddedProcessInfo epInfo in this.effectedProcessList)
								{
									epInfoEPC = new EmbeddedProcessInfo();
									epInfoEPC.EmbeddedProcessCount = epInfo.EmbeddedProcessCount;
									epInfoEPC.Action = 3;
									evaluationOutcome.EmbeddedInfoList.Insert(0, epInfoEPC);
								}
							}
						}

					}
				}

				if (result != null)
				{
					// When AWR gives no next nodes but decisions, embedded processes, jobs or end
					// nodes are still queued, evaluation goes on and the caller keeps the map
					// open.
					if (!result.GetNextNode &&
							evaluationOutcome.NextNodes.Count > 0)
					{
						isAwrSubjobActive = evaluationOutcome.NextNodes.Exists(
								x => x.NodeType == NodeType.Decision ||
									 x.NodeType == NodeType.EmbeddedProcess ||
									 x.NodeType == NodeType.Job ||
									 x.NodeType == NodeType.End);
						result.GetNextNode = isAwrSubjobActive;
					}
					getNextNodes = result.GetNextNode;
				}
			}

			this.currentJob.JobVariables.InitChildMapVars = true;
		}

		/// <summary>
		/// This method takes a decision node as input and performs the decision process on it, setting the nextNode member variables in the JobEvaluationOutcome.
		/// </summary>
		private void ProcessDecision(Job job, DecisionNode decisionNode, Node nodeToProcess, JobEvaluationOutcome evaluationOutcome, NodeCollection pendingNodes)
		{
			// The decision is replaced in NextNodes by its outcome node. History is recorded
			// against the automatic resource and the current EPC.
			Node decisionOutcome = EvaluateDecision(job, decisionNode);
			evaluationOutcome.NextNodes.Remove(decisionNode);

			//Update Job history for decision.
			JobHistory historyData = new JobHistory(nodeToProcess);

			historyData.NodeName = nodeToProcess.Identity.Name;
			historyData.ProcessId = nodeToProcess.Process.Identity.Id;
			historyData.ProcessName = nodeToProcess.Process.Identity.Name;
			historyData.NodeId = nodeToProcess.Identity.Id;
			historyData.NodeIdAfterDecision = decisionOutcome.Identity.Id;
			historyData.Resource = new ResourceIdentity();
			historyData.Resource.Id = "7DF43CCDF24611D2804B00104B71BD10";
			historyData.Resource.Name = "TaldeRo";
			historyData.SetTimeInMilliseconds = historyData.SetTime.Millisecond;
			historyData.EmbeddedProcessCount = embeddedProcessCount;
			historyData.Version = nodeToProcess.Process.Identity.Version;
			historyData.JobId = this.currentJob.Id;
			historyData.SubJobId = currentJob.JobIdentity.SubJobId;
			historyData.StartedSubJobId = string.Empty;
			historyData.AutomaticType = AutomaticType.DataDriven;


			// set the activitytype to the right value for the given node
			historyData.ActivityType = Enums.GetLiveActivityTypeFromNodeType(historyData.NodeType, false, false, false, false, false, false, false, false);

			jobEvaluationOutcome.HistoryCollection.AddItem(historyData);

			this.currentNode = nodeToProcess;

			// A throwaway outcome is used so the dependency check does not add states or history
			// to the real outcome.
			JobEvaluationOutcome tempOutcome = new JobEvaluationOutcome(new Process(this.primaryProcessIdentity));
			if (IsNodeAddable(decisionOutcome, pendingNodes, tempOutcome, evaluationOutcome.NextNodes))
			{
				evaluationOutcome.NextNodes.AddCopy(decisionOutcome, decisionOutcome.Process);

				// The outcome is taken out of processedNodes so it is processed even if it was
				// reached before in this pass.
				processedNodes.RemoveNode((int)decisionOutcome.Identity.Id, decisionOutcome.EmbeddedProcessCount,
												decisionOutcome.Process.Identity.Id, decisionOutcome.Process.Identity.Version);
			}
		}

		/// <summary>
		/// This method evaluates a decision node using a process assembly and returns a ref to the correct outcome node.
		/// </summary>
		/// <param name="job">The current job.</param>
		/// <param name="decisionNode">The decision to be processed.</param>
		/// <returns>The outcome node of the decision.</returns>
		private Node EvaluateDecision(Job job, DecisionNode decisionNode)
		{
			// Runs the decision rule with the current variable values and returns the node on the
			// chosen branch. The false branch is the first destination that is not the true path.
			NodeReader reader = new NodeReader();
			NodeIdentity decisionNodeIdentity = decisionNode.Identity;

			reader.GetDecisionNode(decisionNode);

			// Field this will self populate for Primary or Embedded process
			embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(this.currentJob, this.primaryProcessIdentity, decisionNode.EmbeddedProcessCount);

			AssemblyJobIdentity decisionIdentity = new AssemblyJobIdentity();
			decisionIdentity.NodeId = decisionNodeIdentity.Id;
			decisionIdentity.JobId = job.Id;
			decisionIdentity.NodeName = decisionNodeIdentity.Name;

			RuleInputCollection ruleInputs = new RuleInputCollection();
			Rule tempRule = new Rule();

			// For old style decision rules (i.e. non delayed) we need to convert the rule inputs
			// from the rule content (i.e. xml string variables) into something we can
			// use in our variable processing routine.
			if (!XmlValidation.IsValidXml(decisionNode.DecisionText))
			{
				VariableReader reader2 = new VariableReader();
				VariableCollection ruleInputVariables = reader2.GetDecisionInputVariables(decisionIdentity, evaluateProcess.ProcessIdentity);
				ruleInputs.ConvertFromVariables(ruleInputVariables);
			}
			Rule rule = tempRule.ConvertRule(decisionNode.DecisionText, RuleEditorType.Decision, ruleInputs);

			JobVariableCollection jobVariables = new JobVariableCollection();
			foreach (RuleInput ruleInput in rule.RuleInputs)
			{
				jobVariables.Add(new JobVariable(ruleInput.Id));
			}
			JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
			jobVariableProcessor.GetValuesForJobVariables(this.currentJob, ref jobVariables, false);

			VariableCollection variables = jobVariables.ConvertToVariables();

			ProcessAssemblyExecutor executor = new ProcessAssemblyExecutor();
			bool truePath = executor.ExecuteDecision(variables, decisionIdentity, this.evaluateProcess.ProcessIdentity);

			Node outcomeNode = null;
			if (truePath)
			{

				outcomeNode = GetNode(decisionNode.Process.Identity, currentJob.SkinIdentity, decisionNode.TruePath.Id);
			}
			else     // falsePath
			{
				foreach (NodeSummary destination in decisionNode.Destinations)
				{
					if (destination.Identity.Id != decisionNode.TruePath.Id)
					{
						outcomeNode = GetNode(decisionNode.Process.Identity, currentJob.SkinIdentity, destination.Identity.Id);
						break;
					}
				}
			}

			outcomeNode.EmbeddedProcessCount = decisionNode.EmbeddedProcessCount;

			if (outcomeNode.NodeType == NodeType.Decision)
			{
				outcomeNode.LoadDestinations();
			}
			if (outcomeNode != null)
			{
				outcomeNode.LoadFromDBForEvaluation();
			}
			// An embedded outcome gets its runtime data, and its process id is taken from the
			// resolved embedded name.
			if (outcomeNode != null && outcomeNode.NodeType == NodeType.EmbeddedProcess)
			{
				reader.GetRuntimeDataForNode(outcomeNode);
				(((EmbeddedProcessNode)outcomeNode).ProcessIdentity).Id = outcomeNode.EmbeddedName;
			}

			// Remembered so that state lookup and dependant path counts can fall back to the last
			// decision.
			lastExecutedDecisionItem.NodeId = decisionNode.Identity.Id;
			lastExecutedDecisionItem.EmbeddedProcessCount = decisionNode.EmbeddedProcessCount;
			lastExecutedDecisionItem.ProcessId = decisionNode.Process.Identity.Id;
			lastExecutedDecisionItem.ProcessVersion = decisionNode.Process.Identity.Version;

			return outcomeNode;
		}

		/// <summary>
		/// This method handles the evaluation of branching rules of a node.
		/// </summary>
		/// <param name="node">The node that has the rules.</param>
		/// <param name="branchingRules">The ruleset to be processed.</param>
		private void EvaluateBranchingRules(Node node, BranchingRules branchingRules)
		{
			// Fills OutcomeNodes once for each rule set, with each destination whose rule holds.
			// Destinations without a rule are always added when at least one destination has a
			// rule. Example: 3 destinations and rules on 2 add the third, plus any rule that
			// holds.
			if (!branchingRules.RulesEvaluated)
			{
				NodeIdentityCollection nodeNoMatch = new NodeIdentityCollection();
				foreach (BranchingRule branchingRule in branchingRules.Rules)
				{
					nodeNoMatch.Add(branchingRule.DestinationNode);
					Rule tempRule = new Rule();

					// For old style decision rules (i.e. non delayed) we need to convert the rule inputs
					// from the rule content (i.e. xml string variables) into something we can
					// use in our variable processing routine.
					RuleInputCollection ruleInputs = new RuleInputCollection();
					if (!XmlValidation.IsValidXml(branchingRule.ConditionText))
					{

						VariableIdentityCollection variableIdentities = ConditionTextParser.GetVariablesFromCondition(branchingRule.ConditionText);
						ruleInputs.ConvertFromVariables(variableIdentities);
					}

					Rule rule = tempRule.ConvertRule(branchingRule.ConditionText, RuleEditorType.BranchingRule, ruleInputs);

					JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
					JobVariableCollection jobVariables = new JobVariableCollection();
					foreach (RuleInput ruleInput in rule.RuleInputs)
					{
						jobVariables.Add(new JobVariable(ruleInput.Id));
					}

					jobVariableProcessor.GetValuesForJobVariables(this.currentJob, ref jobVariables, false);
					VariableCollection variables = jobVariables.ConvertToVariables();

					ProcessAssemblyExecutor executor = new ProcessAssemblyExecutor();
					AssemblyJobIdentity branchingRuleIdentity = new AssemblyJobIdentity(
							new JobNodeIdentity(this.currentJob.Id, node));

					if (executor.ExecuteBranchingRule(variables, branchingRuleIdentity, this.evaluateProcess.ProcessIdentity, branchingRule.DestinationNode.Id))
					{
						NodeSummary outcomeNode = new NodeSummary();
						outcomeNode.Identity.Id = branchingRule.DestinationNode.Id;
						branchingRules.OutcomeNodes.Add(outcomeNode);
					}
				}

				// If we rule out any nodes stored in Destinations list, add rest to outcomeNodes.
				if (nodeNoMatch.Count > 0 && nodeNoMatch.Count < node.Destinations.Count)
				{

					foreach (NodeSummary destination in node.Destinations)
					{
						if (nodeNoMatch.FirstOrDefault(x => x.Id == destination.Identity.Id) == null)
						{
							branchingRules.OutcomeNodes.Add(destination);
						}
					}
				}

				branchingRules.RulesEvaluated = true;

				// Know we have branching rules, indicate it to process, so we do not process it again.
				jobEvaluationOutcome.PreviousCompletedActivityHasBranchingRules = true;

			}
		}

		/// <summary>
		/// This method returns a node of a map.
		/// </summary>
		/// <param name="processIdentity">The calling processes identityy.</param>
		/// <param name="skinIdentity">Skin id used in evaluation, can be null which indicates default.</param>
		/// <param name="nodeId">The Node ID of the requesting node.</param>
		/// <returns>The requested node</returns>
		private Node GetNode(ProcessIdentity processIdentity, SkinIdentity skinIdentity, short nodeId)
		{
			NodeReader reader = new NodeReader();

			NodeSummary node = reader.GetNodeSummary(processIdentity, nodeId);
			node.Identity.Id = nodeId;

			ProcessSummary process = new ProcessSummary(processIdentity);

			Node newNode = NodeFactory.CreateNode(node.Identity.NodeType, node.Identity,
					process, skinIdentity);

			return newNode;
		}


		/// <summary>
		/// The method adds the origins and destinations of the current node
		/// </summary>
		/// <param name="thisNode">The current node being evaluated</param>
		/// <param name="skinIdentity">Skin id used in evaluation, can be null which indicates default.</param>
		/// <param name="activityEvaluationData">The distinct evaluation data available for next node.</param>
		private void HandleCurrentNode(Node thisNode, SkinIdentity skinIdentity, ActivityEvaluationData activityEvaluationData)
		{
			// For a new or newly entered process, every node linked from its start is added as a
			// destination of the start node, and the start node as an origin of each.
			if (newJob)
			{
				//If a new job, the start node might have other processes connected to it, and hence
				//we need to find all these nodes :
				NodeReader reader = new NodeReader();
				NodeSummaryCollection nodes = reader.GetNextNodes(this.evaluateProcess.ProcessIdentity, NodeOrigin.VERSION_NOT_SELECTED);

				//Create the node for the next map
				NodeSummary thisNodeIdentity = new NodeSummary();
				thisNodeIdentity.Identity.Id = thisNode.Identity.Id;
				thisNodeIdentity.Identity.NodeType = thisNode.Identity.NodeType;

				foreach (NodeSummary dest in nodes)
				{
					Node newNode = NodeFactory.CreateNode(dest.Identity.NodeType, dest.Identity,
							evaluateProcess.ProcessSummary, skinIdentity);

					NodeSummaryCollection addedDestination = new NodeSummaryCollection();
					addedDestination.AddRange(thisNode.Destinations);
					addedDestination.Add(dest);
					thisNode.Destinations = addedDestination;

					//also add this node to the origin of all the new nodes
					NodeSummaryCollection origins = new NodeSummaryCollection();
					origins.AddRange(newNode.Origins);
					origins.Add(thisNodeIdentity);
					newNode.Origins = origins;
				}
			}
			else
			{
                // A default branching rule on the activity adds branching rules at runtime. With
                // the saved-activities flag the rules are exclusive, and destinations are loaded
                // with names.
                if (activityEvaluationData != null && activityEvaluationData.DefaultBranchingRuleNodeId != 0)
				{
					//Default branching rule which is found in the activity, not part of map designer
					thisNode.LoadBranchingRules();
					thisNode.BranchingRules.DefaultNode = new NodeIdentity();
					thisNode.BranchingRules.DefaultNode.Id = activityEvaluationData.DefaultBranchingRuleNodeId;
					if ((activityEvaluationData.NodeRuntimeSettings & (short)NodeRuntimeSetting.OnlyApplyBranchingRuleOnSavedActivities) ==
							(short)NodeRuntimeSetting.OnlyApplyBranchingRuleOnSavedActivities)
					{
						thisNode.BranchingRules.BranchingRuleXor = true;
						thisNode.LoadDestinationsWithTheirNames();
					}
					else
					{
						thisNode.LoadDestinations();
					}
				}
				else
				{
					//Just load the current origin nodes
					thisNode.LoadDestinations();
				}
			}
		}

		/// <summary>
		/// The method evaluates the next nodes and assigns node data to the next nodes
		/// </summary>
		/// <param name="node">The job node data whose destinations are to be evaluated</param>
		/// <param name="pendingNodes">The current pending nodes</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome</param>
		/// <param name="skinIdentity">Skin id used in evaluation, can be null which indicates default.</param>
		/// <param name="activityEvaluationData">The distinct evaluation data available for next node.</param>
		/// <returns>A collection of the next nodes</returns>
		private NodeCollection GetNextNodes(Node node, NodeCollection pendingNodes, JobEvaluationOutcome evaluationOutcome, SkinIdentity skinIdentity, ActivityEvaluationData activityEvaluationData)
		{
			NodeCollection nextNodes = new NodeCollection(evaluateProcess);

			// Re-evaluation runs the current node itself again once and marks its pending entry
			// for removal; then the flag is cleared.
			if (this.reevaluationFlag)
			{
				Node currentDbNode = GetNode(evaluateProcess.ProcessIdentity, evaluationSkinIdentity, currentNode.Identity.Id);
				currentDbNode.LoadFromDBForEvaluation();
				currentDbNode.EmbeddedProcessCount = currentNode.EmbeddedProcessCount;
				nextNodes.Add(currentDbNode);
				evaluationOutcome.PendingNodesToRemove = new NodeCollection();
				evaluationOutcome.PendingNodesToRemove.Add(currentNode);
				reevaluationFlag = false;
			}
			else
			{
				HandleCurrentNode(node, skinIdentity, activityEvaluationData);

				NodeCollection nextNodeCol = new NodeCollection(evaluateProcess);

				#region BranchingRules
				// Only evaluate branching rules if needed
				if (node.BranchingRules != null)
				{
					if (!node.BranchingRules.RulesEvaluated)
					{
						EvaluateBranchingRules(node, node.BranchingRules);
					}
				}

				#endregion BranchingRules

				foreach (NodeSummary summary in node.Destinations)
				{
					// If we have evaluated branching rules, then make sure we process the nodes based on
					// the result of branching rules.
					if ((node.BranchingRules != null) && (node.BranchingRules.OutcomeNodes.Count > 0))
					{
						if (node.BranchingRules.OutcomeNodes.GetNodeUsingId((int)summary.Identity.Id) != null)
						{
							Node newNode = new Node();
							newNode.Identity.Id = summary.Identity.Id;
							newNode.EmbeddedProcessCount = node.EmbeddedProcessCount;

							ProcessSummary processSummary = new ProcessSummary(evaluateProcess.ProcessIdentity);
							newNode.Process = processSummary;

							nextNodeCol.Add(newNode);
						}
					}
					else
					{
						Node newNode = new Node();
						newNode.Identity.Id = summary.Identity.Id;
						newNode.EmbeddedProcessCount = node.EmbeddedProcessCount;

						ProcessSummary processSummary = new ProcessSummary(evaluateProcess.ProcessIdentity);
						newNode.Process = processSummary;

						nextNodeCol.Add(newNode);
					}
				}

				foreach (NodeSummary summary in node.Destinations)
				{
					bool loadNode = true;
					DecisionNode decisionNode = node as DecisionNode;

					// From a decision only its chosen outcome is loaded.
					if ((decisionNode != null) && (decisionNode.Outcome.Id != summary.Identity.Id))
					{
						loadNode = false;
					}

					if (loadNode == true)
					{
						Node nextNode = GetNode(evaluateProcess.ProcessIdentity, skinIdentity, summary.Identity.Id);
						nextNode.LoadFromDBForEvaluation();

						nextNode.EmbeddedProcessCount = node.EmbeddedProcessCount;
						JobEvaluationOutcome tempOutcome = new JobEvaluationOutcome(new Process(this.primaryProcessIdentity));

						if (IsNodeAddable(nextNode, pendingNodes, tempOutcome, nextNodeCol))
						{
							if (node.BranchingRules != null)
							{
								if (node.BranchingRules.OutcomeNodes.Count > 0)
								{
									if (node.BranchingRules.OutcomeNodes.GetNodeUsingId((int)summary.Identity.Id) != null)
									{
										nextNodes.AddCopy(nextNode, embeddedProcessCount);
										// Exclusive rules keep only the first matching
										// destination.
										if (node.BranchingRules.BranchingRuleXor)
										{
											break;
										}
									}
								}
								else
								{
									// With branching rules but no matches, only the default
									// destination is followed.
									if (node.BranchingRules.DefaultNode.Id == summary.Identity.Id)
									{
										nextNodes.AddCopy(nextNode, embeddedProcessCount);
										break;
									}
								}
							}
							else
							{
								nextNodes.AddCopy(nextNode, embeddedProcessCount);
							}
						}
					}
				}
			}

			return nextNodes;
		}

		private void ReadEmbeddedProcesses()
		{
			if (!this.embeddedProcessListRead)
			{
				this.embeddedProcessCollection.GetData();
				this.embeddedProcessListRead = true;
			}
		}

		private bool IsNodeAddable(Node node, NodeCollection pendingNodes, JobEvaluationOutcome evaluationOutcome, NodeCollection nextNodes)
		{
			// A node is added only when all its dependants have executed. A non-terminating end
			// node is written to history and never added.
			bool nodeAddable = true;

			HaveAllDependantsExecuted(node, pendingNodes, nextNodes, ref nodeAddable, evaluationOutcome);

			if (nodeAddable && !IsEndNodeTerminating(node))
			{
				nodeAddable = false;
			}

			return nodeAddable;
		}

		/// <summary>
		/// This recursive function will check whether a node can be removed from the list.
		/// It will go through all of the current origins and determine whether any of them can go to the node to become pending
		/// </summary>
		/// <param name="nodeId">The node whose destinations are being checked.</param>
		/// <param name="nodeEmbeddedProcessCount">The embedded process count of the node.</param>
		/// <param name="activityToBecomePendingNodeId">The NodeId of activity that is to become active.</param>
		/// <param name="activityToBecomePendingEmbeddedProcessCount">The embedded process count of the activity that is to become active.</param>
		/// <param name="activityToBecomePendingProcessIdentity">The process of the activity that is to become active.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <returns>A flag to indicate whether the node is removable.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		private bool IsNodeRemovable(short nodeId, short nodeEmbeddedProcessCount, short activityToBecomePendingNodeId, short activityToBecomePendingEmbeddedProcessCount, ProcessIdentity activityToBecomePendingProcessIdentity, JobEvaluationOutcome evaluationOutcome)
		{
			// work out how many times node has been performed
			int nodePerformedCount = GetNoOfTimesNodeWasPerformed(nodeId, nodeEmbeddedProcessCount, evaluationOutcome);

			// Starts the search for whether the origin node can still reach the node that is about
			// to become pending. A true result means it cannot block it and can be removed.
			int pathId = 0;

			// build up a list of all the origins
			NodeCollection nodesEncountered = new NodeCollection(evaluateProcess);
			NodeOriginCollection unreachableOrigins = new NodeOriginCollection();

			Logger.LogMessage("Checking whether this node can be removed from the job...", LogCategory.Evaluation);

			bool unreachableNode = DoesNodeGoToNodeToBecomePending(
							nodeId,
							nodeEmbeddedProcessCount,
							activityToBecomePendingNodeId,
							activityToBecomePendingEmbeddedProcessCount,
							activityToBecomePendingProcessIdentity,
							nodesEncountered,
							unreachableOrigins,
							nodePerformedCount,
							pathId,
							evaluationOutcome);

			if (unreachableNode)
			{
				Logger.LogMessage("Completed Checking. This node can be removed from the job...", LogCategory.Evaluation);
			}
			else
			{
				Logger.LogMessage("Completed Checking. This node cannot be removed from the job...", LogCategory.Evaluation);
			}
			return unreachableNode;
		}

		private int GetNoOfTimesNodeWasPerformed(short nodeId, short nodeEmbeddedProcessCount, JobEvaluationOutcome evaluationOutcome)
		{
			// Counts the node's stored history plus history queued in this outcome and not yet
			// saved.
			short hCount = 0;
			JobReader jobReader = new JobReader();
			JobNodeIdentity jobNodeIdentity = new JobNodeIdentity { JobId = this.currentJob.Id, NodeId = nodeId, EmbeddedProcessCount = nodeEmbeddedProcessCount };

			hCount = (short)jobReader.GetNodeCountInJobHistory(jobNodeIdentity);

			//We need to check all the history and see if there are any non-posted history items that gives us a different path.
			foreach (JobHistory history in evaluationOutcome.HistoryCollection)
			{
				if ((history.NodeId == nodeId) && (history.EmbeddedProcessCount == nodeEmbeddedProcessCount))
				{
					hCount++;
				}
			}

			return hCount;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "unreachableOrigin")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Removeable")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "activityToBecomePending")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		private bool DoesNodeGoToNodeToBecomePending(
				short nodeId,
				short nodeEmbeddedProcessCount,
				short activityToBecomePendingNodeId,
				short activityToBecomePendingEmbeddedProcessCount,
				ProcessIdentity activityToBecomePendingProcessIdentity,
				NodeCollection nodesEncountered,
				NodeOriginCollection unreachableOrigins,
				int pendingNodePerformedCount,
				int pathId,
				JobEvaluationOutcome evaluationOutcome)
		{
			// Walks destinations depth-first. Reaching the pending node with no unreachable
			// origins left means the start node cannot be removed. nodesEncountered stops cycles.
			bool unreachableOrigin = false;
			if (nodeId == activityToBecomePendingNodeId && nodeEmbeddedProcessCount == activityToBecomePendingEmbeddedProcessCount)
			{
				Logger.LogMessage("Origin Node is same as activityToBecomePending Node", LogCategory.Evaluation);
				if (unreachableOrigins.Count == 0)
				{
					Logger.LogMessage("This is not unreachableOrigin and Node is Removeable ", LogCategory.Evaluation);
					unreachableOrigin = true;
				}
			}
			else
			{
				Logger.LogMessage("Get Node Destinations", LogCategory.Evaluation);
				NodeReader reader = new NodeReader();

				// A node already in NextNodes supplies its loaded destinations; otherwise they are
				// read from the map of the pending node's process.
				Node activityToBecomePending = this.jobEvaluationOutcome.NextNodes.GetNodeUsingId((int)nodeId);

				NodeSummaryCollection destinationNodes = new NodeSummaryCollection();

				if ((activityToBecomePending != null) && (activityToBecomePending.Destinations.Count > 0))
				{
					destinationNodes = activityToBecomePending.Destinations;
				}
				else
				{
					destinationNodes = reader.GetNodeDestinations(activityToBecomePendingProcessIdentity, new NodeIdentity { Id = nodeId });
				}

				Logger.LogMessage("Going through each destination checking whether it goes to node to become pending", LogCategory.Evaluation);
				// get the destination node(s)
				for (int i = 0; i < destinationNodes.Count && unreachableOrigin == false; i++)
				{
					Node dest = this.jobEvaluationOutcome.NextNodes.GetNodeUsingId((int)destinationNodes[i].Identity.Id);
					if (dest == null)
					{
						dest = GetNode(this.evaluateProcess.ProcessIdentity, currentJob.SkinIdentity, destinationNodes[i].Identity.Id);
						dest.EmbeddedProcessCount = nodeEmbeddedProcessCount;
					}

					int pNodePerformedCount = 0;
					if (!(dest is DecisionNode))
					{
						pNodePerformedCount = GetNoOfTimesNodeWasPerformed(dest.Identity.Id, dest.EmbeddedProcessCount, evaluationOutcome);
					}

					// if this node hasn't been encountered already, or the node is a start node
					if (nodesEncountered.Contains(dest) == false)
					{
						bool isStartNode = reader.IsStartNode(dest);
						// the node is not a start node, which we can't handle
						if (isStartNode == false || (isStartNode && dest.Identity.Id == activityToBecomePendingNodeId && dest.EmbeddedProcessCount == activityToBecomePendingEmbeddedProcessCount))
						{
							if (unreachableOrigins.Count > 0)
							{
								unreachableOrigins.RemoveAll(
										delegate(NodeOrigin x)
										{
											return x.OriginNodeId == dest.Identity.Id;
										});
							}

							pathId = GetPathIdFromNodeOrigins(unreachableOrigins, pathId);

							dest.PathId = pathId;

							if (activityToBecomePendingNodeId != dest.Identity.Id || activityToBecomePendingEmbeddedProcessCount != nodeEmbeddedProcessCount)
							{
								// A destination performed more often than the pending node has
								// other origins that can still reach it. They are recorded as
								// unreachable under the current path id until the walk passes
								// them.
								if (pNodePerformedCount > pendingNodePerformedCount)
								{
									NodeSummaryCollection originNodes = new NodeSummaryCollection();
									if ((dest.Origins != null) && (dest.Origins.Count > 0))
									{
										originNodes = dest.Origins;
									}
									else
									{
										originNodes = reader.GetNodeOrigins(activityToBecomePendingProcessIdentity, dest.Identity);
									}
									AddNodeOrigins(nodeId, dest.Identity.Id, pathId, originNodes, unreachableOrigins);
								}
								nodesEncountered.AddCopy(dest);
							}
							unreachableOrigin = DoesNodeGoToNodeToBecomePending(
									dest.Identity.Id,
									dest.EmbeddedProcessCount,
									activityToBecomePendingNodeId,
									activityToBecomePendingEmbeddedProcessCount,
									activityToBecomePendingProcessIdentity,
									nodesEncountered,
									unreachableOrigins,
									pendingNodePerformedCount,
									pathId,
									evaluationOutcome);

							// Origins recorded for this path are dropped after it is walked, so
							// sibling paths start clean.
							RemoveNodeFromNodesOriginsForPathId(pathId, unreachableOrigins);
						}
					}

				}
			}

			return unreachableOrigin;
		}

		private int GetPathIdFromNodeOrigins(NodeOriginCollection nodeOrigins, int pathId)
		{
			int minPathId = 1;

			int orginPathId = 0;

			foreach (NodeOrigin origin in nodeOrigins)
			{
				orginPathId = origin.PathId;

				if (pathId >= minPathId)
				{
					minPathId = (short)(orginPathId + 1);
				}
			}

			return minPathId;
		}

		private void AddNodeOrigins(short nodeId, short destinationNodeId, int pathId, NodeSummaryCollection originNodes, NodeOriginCollection unreachableOrigins)
		{
			// The origin the walk came from is left out, because it is already on the path.
			foreach (NodeSummary originNode in originNodes)
			{
				NodeOrigin addOrigin = new NodeOrigin();
				addOrigin.NodeId = destinationNodeId;
				addOrigin.PathId = pathId;
				addOrigin.OriginNodeId = originNode.Identity.Id;
				if (addOrigin.OriginNodeId != nodeId)
				{
					unreachableOrigins.Add(addOrigin);
				}
			}
		}

		private void RemoveNodeFromNodesOriginsForPathId(int pathId, NodeOriginCollection unreachableNodes)
		{
			// The index steps back after each removal so the next element is not skipped.
			for (int i = 0; i < unreachableNodes.Count; i++)
			{
				if (unreachableNodes[i].PathId == pathId)
				{
					unreachableNodes.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Runs the advanced workflow rules of the activity that has just completed. Rules that
		/// are not yet satisfied stop the evaluation; a satisfied exit condition removes the
		/// node's other live activities. The rules are run once per evaluation.
		/// </summary>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <param name="getNextNodes">Whether the evaluation goes on to the next nodes.</param>
		/// <param name="processPendingNodesAfterDeletion">Whether activities were removed, so pending nodes are pruned by the next origin pass.</param>
		private void HandleAdvancedWorkflowRules(JobEvaluationOutcome evaluationOutcome, out bool getNextNodes, out bool processPendingNodesAfterDeletion)
		{
			getNextNodes = true;
			processPendingNodesAfterDeletion = false;
			if (this.newJob || !(this.currentNode is ActivityNode) || this.advancedWorkflowRuleSetting == AdvancedWorkflowRuleSettings.None)
			{
				return;
			}

			WorkflowRuleEvaluatorInput workflowRuleEvaluatorInput = new WorkflowRuleEvaluatorInput(this.currentJob,
					this.advancedWorkflowRuleSetting,
					new AdvancedWorkflowRules(),
					this.currentNode,
					evaluationOutcome.NextNodes,
					this.evaluateProcess.ProcessIdentity,
					this.embeddedProcessCollection);
			WorkflowRuleEvaluationResult result = new WorkflowRulesEvaluator().Evaluate(
					this, workflowRuleEvaluatorInput, SyncType.PreSynchronous, evaluationOutcome, false, this.testDebugInput);
			this.advancedWorkflowRuleSetting = AdvancedWorkflowRuleSettings.None;

			getNextNodes = result.GetNextNode;
			if (result.DeleteActiveActivities)
			{
				UpdateNodeList(this.currentJob, this.currentNode, (long)LiveActivityType.AwrCreateSubJob, LiveActivityStatus.Active, true,
						evaluationOutcome.PendingNodesToRemove, evaluationOutcome.PendingNodesToAdd);
				processPendingNodesAfterDeletion = true;
			}

			// A sequential assignment with live work left keeps the node, so its next turn is offered.
			if (result.AddToNodeCollection && !evaluationOutcome.NextNodes.Contains(this.currentNode))
			{
				evaluationOutcome.NextNodes.Add(this.currentNode);
			}
		}

		/// <summary>
		/// Starts a sub-job of the create-sub-job node: the node's sub process runs as a new
		/// embedded process under its own sub job id, for the given resource (or the first usable
		/// one). An excluded resource gets no sub-job.
		/// </summary>
		/// <param name="node">The create-sub-job node.</param>
		/// <param name="advancedWorkflowRules">The node's advanced workflow rules.</param>
		/// <param name="subJobResource">The resource the sub-job is for.</param>
		/// <param name="usableResources">The resources that may perform the sub-job.</param>
		/// <param name="excludedResources">The resources that may not.</param>
		/// <param name="processSettings">Whether this is the last sub-job of the node, so the node leaves the next nodes.</param>
		public void CreateSubJob(ActivityNode node,
				AdvancedWorkflowRules advancedWorkflowRules,
				ResourceIdentity subJobResource,
				ActivityResourceCollection usableResources,
				ActivityResourceCollection excludedResources,
				bool processSettings)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("node", node);
			if ((subJobResource == null || string.IsNullOrEmpty(subJobResource.Id)) && usableResources != null && usableResources.Count > 0)
			{
				subJobResource = usableResources[0].StaticResource;
			}

			if (subJobResource != null && excludedResources != null && advancedWorkflowRules != null && advancedWorkflowRules.UseExcludedResources &&
					excludedResources.FindResource(subJobResource.Id) != null)
			{
				return;
			}

			CreateNewJobActivity createJobActivity = new ProcessReader().GetCreateNewJobInfo(node.Process.Identity, node.Identity.Id, true, true, NodeType.Job);
			EmbeddedProcessNode subJobNode = new EmbeddedProcessNode(node.Process, node.SkinIdentity);
			subJobNode.Identity.Id = node.Identity.Id;
			subJobNode.Identity.Name = node.Identity.Name;
			subJobNode.EmbeddedProcessCount = node.EmbeddedProcessCount;
			subJobNode.ProcessIdentity = createJobActivity != null ? createJobActivity.CreateJobProcess : new ProcessIdentity();
			subJobNode.IsDynamicProcess = createJobActivity != null && createJobActivity.IsDynamicProcess;

			CreateNewEmbeddedProcess(subJobNode, node, this.jobEvaluationOutcome, subJobResource, true,
					this.evaluationSkinIdentity?.Id ?? string.Empty,
					DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid(), processSettings);
		}

		/// <summary>
		/// Walks back from the node through its origins, which are not its dependants, and lets
		/// ProcessOriginNode remove the origins whose live work can no longer be needed now that
		/// the node is reached. Origins already met are not walked again; a removed origin ends
		/// its path.
		/// </summary>
		/// <param name="nodeId">The id of the node whose origins are walked.</param>
		/// <param name="embeddedProcessCount">The embedded process count of that node.</param>
		/// <param name="processNode">The node whose origins are walked.</param>
		/// <param name="currentNodeBeingEvaluated">The node that is becoming pending.</param>
		/// <param name="pendingNodes">The current pending nodes.</param>
		/// <param name="nextNodes">The next nodes.</param>
		/// <param name="activitiesToRemove">The activities to be removed.</param>
		/// <param name="originNodes">The origins met so far.</param>
		/// <param name="deleteActiveActivities">Whether active activities are removed rather than updated.</param>
		/// <param name="processPendingNodesAfterDeletion">Whether removed origins also leave the existing pending nodes.</param>
		/// <param name="deletionOccured">Set when an origin was removed.</param>
		/// <param name="embeddedProcessInfoList">The embedded process information list.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		private void ProcessOrigins(short nodeId,
				short embeddedProcessCount,
				Node processNode,
				Node currentNodeBeingEvaluated,
				NodeCollection pendingNodes,
				NodeCollection nextNodes,
				NodeCollection activitiesToRemove,
				NodeCollection originNodes,
				bool deleteActiveActivities,
				bool processPendingNodesAfterDeletion,
				ref bool deletionOccured,
				EmbeddedProcessInfoCollection embeddedProcessInfoList,
				JobEvaluationOutcome evaluationOutcome)
		{
			NodeReader nodeReader = new NodeReader();
			NodeSummaryCollection origins = (processNode.Origins != null && processNode.Origins.Count > 0) ?
					processNode.Origins : nodeReader.GetNodeOrigins(processNode.Process.Identity, new NodeIdentity { Id = nodeId });

			foreach (NodeSummary origin in origins)
			{
				// Dependants are waited for, not pruned.
				if (processNode.Dependants != null && processNode.Dependants.Exists(dependant => dependant.Identity.Id == origin.Identity.Id))
				{
					continue;
				}

				Node originNode = GetNode(processNode.Process.Identity, processNode.SkinIdentity, origin.Identity.Id);
				originNode.EmbeddedProcessCount = embeddedProcessCount;
				if (originNodes.Contains(originNode) || nodeReader.IsStartNode(originNode))
				{
					continue;
				}

				originNodes.AddCopy(originNode);
				LiveActivityExtraData extraData = nodeReader.GetNodeTypeAndCombinedActivityType(processNode.Process.Identity, origin.Identity.Id, false);
				LiveActivityType originCombinedActivityType = extraData != null ? extraData.LiveActivityType : 0;
				LiveActivityStatus activityStatus = LiveActivityStatus.Undefined;

				if (ProcessOriginNode(originNode,
						currentNodeBeingEvaluated.Identity.Id,
						currentNodeBeingEvaluated.EmbeddedProcessCount,
						pendingNodes,
						nextNodes,
						activitiesToRemove,
						evaluationOutcome.PendingNodesToAdd,
						currentNodeBeingEvaluated,
						deleteActiveActivities,
						processNode.Process.Identity,
						embeddedProcessCount,
						originCombinedActivityType,
						ref activityStatus,
						embeddedProcessInfoList,
						evaluationOutcome))
				{
					deletionOccured = true;
					if (processPendingNodesAfterDeletion)
					{
						this.existingPendingNodes.RemoveNode((int)originNode.Identity.Id, embeddedProcessCount, processNode.Process.Identity.Id, processNode.Process.Identity.Version);
					}
				}
				else
				{
					ProcessOrigins(originNode.Identity.Id, embeddedProcessCount, originNode, currentNodeBeingEvaluated, pendingNodes, nextNodes,
							activitiesToRemove, originNodes, deleteActiveActivities, processPendingNodesAfterDeletion, ref deletionOccured,
							embeddedProcessInfoList, evaluationOutcome);
				}
			}
		}

		/// <summary>
		/// Processes the sub job if required.
		/// </summary>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <param name="embeddedProcesses">The embedded processes of the job.</param>
		/// <param name="advancedWorkflowRules">The advanced workflow rules.</param>
		/// <param name="subJobEpc">The embedded process count of the sub job.</param>
		/// <returns>Returns the Evaluation Result of evaluating AWR Subjob.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:No upstream public or protected callers", Justification = "The class in under development")]
		private WorkflowRuleEvaluationResult CheckForCreateSubJobActivity(
			JobEvaluationOutcome evaluationOutcome,
			EmbeddedProcessCollection embeddedProcesses,
			ref AdvancedWorkflowRules advancedWorkflowRules, int subJobEpc)
		{
			//Retrieve the embedded Process count from the Activity completion data.
			ProcessSummary embeddedProcess = new ProcessSummary();
			// Rebuilds the last executed create-sub-job node and runs AWR on it. When the rules
			// create a new sequential sub-job, it is started for the first usable resource; when
			// they continue, the node's activities are marked for update.
			embeddedProcess.Identity.Id = this.lastExecutedItem.ProcessId;
			embeddedProcess.Identity.Version = this.lastExecutedItem.ProcessVersion;
			embeddedProcess.Identity.Name = (this.lastExecutedItem.NodeName);

			Node embeddedCreateSubjobNode = NodeFactory.CreateNode(NodeType.Job, embeddedProcess, this.currentJob.SkinIdentity);
			embeddedCreateSubjobNode.Identity.Id = this.lastExecutedItem.NodeId;
			embeddedCreateSubjobNode.Identity.Name = this.lastExecutedItem.NodeName;
			embeddedCreateSubjobNode.EmbeddedProcessCount = this.lastExecutedItem.EmbeddedProcessCount;

			WorkflowRuleEvaluatorInput workflowRuleEvaluatorInput = new WorkflowRuleEvaluatorInput(this.currentJob,
					this.advancedWorkflowRuleSetting,
					advancedWorkflowRules,
					embeddedCreateSubjobNode,
					jobEvaluationOutcome.NextNodes,
					this.primaryProcessIdentity,
					this.embeddedProcessCollection);

			// we are performing a create subjob with AWR option
			workflowRuleEvaluatorInput.CreateSubJobNode = true;

			/*Call the WorkflowRuleEvaluator
			* Here, it has to retrieve the subjob embedded process count.
			* on the basis of which it will decide whether the new subjob 
			* embedded process should be created or not.
			* */
			WorkflowRulesEvaluator workflowRulesEvaluator = new WorkflowRulesEvaluator();
			WorkflowRuleEvaluationResult result = workflowRulesEvaluator.Evaluate(
					this,
					workflowRuleEvaluatorInput,
					SyncType.PreSynchronous,
					evaluationOutcome, true,
					this.testDebugInput);

			advancedWorkflowRuleSetting = workflowRuleEvaluatorInput.UseAdvancedWorkflowRule;
			advancedWorkflowRules = workflowRuleEvaluatorInput.AdvancedWorkflowRules;
			if (result.SubJobActivityCreated && !result.GetNextNode)
			{
				//Only allow 1 createSubJob per users definition
				if (workflowRuleEvaluatorInput.AdvancedWorkflowRules.SequentialActivityAssignment &&
					workflowRuleEvaluatorInput.AdvancedWorkflowRules.UseResourceSettings &&
					result.NodeData.ActivityNode.Resources.UsableResources.Count > 0)
				{
					ActivityResourceCollection usableResources = result.NodeData.ActivityNode.Resources.UsableResources;
					ActivityResourceCollection excludedResources = result.NodeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources;

					// Dynamic excluded resources are resolved now, so rejected tasks refer to
					// resources that are in the excluded list.
					if (excludedResources.UseDynamicResources())
					{
						// if dynamic resources are used, we would like to resolve the resources within the xml immediately
						// otherwise we would get unresolved externally rejected tasks (i.e. xml that contains resources not available in the excluded resources table)
						JobVariableCollection jobVariables = new JobVariableCollection();
						JobVariableCollection resourceVariables = new JobVariableCollection();
						DynamicResourceHelper helper = new DynamicResourceHelper();
						helper.ExtractResourcesFromDynamicResourcesXml(excludedResources, excludedResources, result.NodeData.ActivityNode.Resources.DynamicResourcesOverwriteStatic, currentJob, resourceVariables, jobVariables);
					}

					bool processSettings = false;
					CreateSubJob(
							result.NodeData.ActivityNode,
							result.NodeData.ActivityNode.Resources.AdvanceWorkflowRules,
							usableResources[0].StaticResource,
							usableResources,
							excludedResources, processSettings);

					//Evaluations is yet to take place, so remove the AdvancedWorkflowsSatisfied
					foreach (EmbeddedProcess embeddedProcess1 in embeddedProcesses)
					{
						// The sub-job's embedded process is not treated as AWR-satisfied until its
						// new evaluation has run.
						if (embeddedProcess1.EmbeddedProcessCount == subJobEpc)
						{
							embeddedProcess1.AdvancedWorkflowRulesSatisfied = false;
							break;
						}
					}
				}
			}
			else
				if (result.SubJobActivityCreated && result.GetNextNode)
				{
					/*
					 * Add it in the Pending Nodes since it will be set to pending nodes from 
					 * system so that in the evaluator it will not create new nodes.
					 * */

					UpdateNodeList(this.currentJob,
							result.NodeData.ActivityNode,
							(long)LiveActivityType.SparseAwrCreateSubJob,
							LiveActivityStatus.Undefined,
							result.DeleteActiveActivities,
							evaluationOutcome.PendingNodesToRemove,
							evaluationOutcome.PendingNodesToAdd);
				}

			return result;
		}

		private string GetEndNodePropertyFromDesigntimeXML(string xml, string startTag, string endTag)
		{
			string result = String.Empty;
			// Returns the text between the first end tag and the last start tag before it,
			// ignoring case. Example: "<a><name>Done</name>" gives "Done". No end tag gives an
			// empty string, and no start tag gives everything before the end tag.
			int endPos = xml.IndexOf(endTag, 0, StringComparison.OrdinalIgnoreCase);

			if (endPos >= 0)
			{
				int xmlLength = xml.Length;
				result = xml.Substring(0, endPos);
				int startPos = result.IndexOf(startTag, 0, StringComparison.OrdinalIgnoreCase);
				if (startPos >= 0)
				{
					xmlLength = result.Length;
					result = result.Substring(startPos + startTag.Length, xmlLength - (startPos + startTag.Length));
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the no of times path was performed.
		/// </summary>
		/// <param name="originNodeId">The origin node id.</param>
		/// <param name="destinationNodeId">The destination node id.</param>
		/// <param name="epcCount">The embedded process count.</param>
		/// <param name="nodeType">The type of the origin node.</param>
		/// <returns>The number of times the path was performed.</returns>
		private int GetNoOfTimesPathWasPerformed(short originNodeId, short destinationNodeId, short epcCount, NodeType nodeType)
		{
			int pathCount = 0;
			short inListCacheItems = 0;
			JobReader jobReader = new JobReader();
			// Most origins count their history entries plus queued ones. A decision counts how
			// often it led to this destination.
			if (nodeType != NodeType.Decision)
			{
				JobActivityIdentity jobActivityIdentity = new JobActivityIdentity(this.currentJob.JobIdentity, originNodeId);
				jobActivityIdentity.EmbeddedProcessCount = epcCount;
				pathCount = jobReader.GetItemCountInJobHistory(jobActivityIdentity);
				inListCacheItems = this.jobEvaluationOutcome.HistoryCollection.InListCacheCount(currentJob.JobIdentity, originNodeId, epcCount);
				pathCount += inListCacheItems;
			}
			else
			{
				// is a decision node
				// so check using from node, to node
				JobNodeIdentity fromNodeIdentity = new JobNodeIdentity(
						this.currentJob.Id,
						epcCount,
						originNodeId,
						string.Empty);

				JobNodeIdentity toNodeIdentity = new JobNodeIdentity(
						this.currentJob.Id,
						0,
						destinationNodeId,   //check within destination epc (0 for map nodes)
						string.Empty);

				pathCount = jobReader.GetNoOfTimesDecisionPathExecuted(fromNodeIdentity, toNodeIdentity);
				inListCacheItems = this.jobEvaluationOutcome.HistoryCollection.InListDecisionPathCacheCount(currentJob.JobIdentity, originNodeId, destinationNodeId, epcCount);
				pathCount += inListCacheItems;
			}

			return pathCount;
		}

		/// <summary>
		/// Given a list of activites the method returns an item in the list that is removable.
		/// </summary>
		/// <param name="nodeId">The node id of the activity.</param>
		/// <param name="nodeEmbeddedProcessCount">The embedded process count of the activity.</param>
		/// <param name="activityToBecomePendingNodeId">The node id of the activity that is to become pending.</param>
		/// <param name="activityToBecomePendingEmbeddedProcessCount">The embedded process count of the activity that is to become pending.</param>
		/// <param name="activityToBecomePendingProcessIdentity">The process of the activity that is to become pending.</param>
		/// <param name="pendingNodes">The current pending nodes.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <param name="activityStatus">The status of the activity found.</param>
		/// <returns>True if the activity is removable.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "nodeid")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "pendingNodes")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "System.Int16.ToString")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		private bool IsActivityRemovable(
			short nodeId,
			short nodeEmbeddedProcessCount,
			short activityToBecomePendingNodeId,
			short activityToBecomePendingEmbeddedProcessCount,
			ProcessIdentity activityToBecomePendingProcessIdentity,
			NodeCollection pendingNodes,
			JobEvaluationOutcome evaluationOutcome,
			ref LiveActivityStatus activityStatus)
		{
			bool removable = false;
			bool nodeActive = false;

			int index = 0;
			// With a pending list, the node is active only if it is in that list. Without one, the
			// live activity table decides and also supplies the status.
			if (pendingNodes.Count > 0)
			{
				index = pendingNodes.FindNode((int)nodeId, nodeEmbeddedProcessCount, activityToBecomePendingProcessIdentity.Id, activityToBecomePendingProcessIdentity.Version);

				if (index >= 0)
				{
					Logger.LogMessage("The node id: " + nodeId.ToString() + " is found in pendingNodes List", LogCategory.Evaluation);
					nodeActive = true;
				}
				else
				{
					Logger.LogMessage("The node id: " + nodeId.ToString() + " is Not found in pendingNodes List", LogCategory.Evaluation);
				}
			}
			else
			{
				ActivityReader activityReader = new ActivityReader();

				LiveActivityExtraData extraData = activityReader.GetLiveActivityExtraData(this.currentJob.Id,
					nodeEmbeddedProcessCount, nodeId);

				Logger.LogMessage("Checking if the activity with nodeid: " + nodeId.ToString() + " is Live or Not",
					LogCategory.Evaluation);

				if (extraData != null && extraData.FoundActivity)
				{
					nodeActive = true;
					activityStatus = extraData.ActivityStatus;
				}
				else
				{
					Logger.LogMessage("The activity with node id: " + nodeId.ToString() +
							" is not Pending or Offered and therefore will not be removed", LogCategory.Evaluation);
				}
			}

			if (nodeActive)
			{
				removable = IsNodeRemovable(nodeId, nodeEmbeddedProcessCount, activityToBecomePendingNodeId, activityToBecomePendingEmbeddedProcessCount, activityToBecomePendingProcessIdentity, evaluationOutcome);
			}

			return removable;
		}

		/// <summary>
		/// true if OptionalDependant Path Active.
		/// </summary>
		/// <param name="pendingNode">The node that is to become pending.</param>
		/// <param name="dependantNode">The optional dependant node.</param>
		/// <param name="dependantNodeCombinedActivityType">The combined activity type of the dependant node.</param>
		/// <param name="pendingNodes">The current pending nodes.</param>
		/// <param name="nextNodes">The next nodes.</param>
		/// <param name="evaluationOutcome">The current job evaluation outcome.</param>
		/// <returns>True if the path of the optional dependant is active.</returns>
		private bool IsOptionalDependantPathActive(
			Node pendingNode,
			Node dependantNode,
			LiveActivityType dependantNodeCombinedActivityType,
			NodeCollection pendingNodes,
			NodeCollection nextNodes,
			JobEvaluationOutcome evaluationOutcome)
		{
			// Checks whether an optional dependant can still reach the pending node, first as a
			// direct origin, then through its own origins. A copy of the embedded info list keeps
			// the real one unchanged.
			bool depFound = false;
			bool prunePath = false;
			bool dependantPathActive = false;

			NodeCollection dependants = nextNodes.GetNodeCollection();
			NodeCollection pending = pendingNodes.GetNodeCollection();
			// If optional, this is the node that does not require to be executed
			NodeCollection processNodes = new NodeCollection(evaluateProcess);
			NodeCollection pendingOriginNodes = new NodeCollection(evaluateProcess);
			EmbeddedProcessInfoCollection localEmbeddedProcessInfoList = new EmbeddedProcessInfoCollection();
			localEmbeddedProcessInfoList.AddRange(jobEvaluationOutcome.EmbeddedInfoList);

			// create a temporary pending node to pass to ProcessOriginNode
			Node pendingLocalNode = NodeFactory.CreateNode(pendingNode.Identity.NodeType, pendingNode.Identity, pendingNode.Process, pendingNode.SkinIdentity);
			pendingLocalNode.EmbeddedProcessCount = pendingNode.EmbeddedProcessCount;
			pendingLocalNode.Identity.SubNodeId = NodeIdentity.INVALID_ID;

			LiveActivityStatus activityStatus = LiveActivityStatus.Undefined;

			depFound = ProcessOriginNode(dependantNode,
					pendingNode.Identity.Id,
					pendingNode.EmbeddedProcessCount,
					pending,
					dependants,
					processNodes,
					pendingOriginNodes,
					pendingLocalNode,
					prunePath,
					pendingNode.Process.Identity,
					pendingNode.EmbeddedProcessCount,
					dependantNodeCombinedActivityType,
					ref activityStatus,
					localEmbeddedProcessInfoList, evaluationOutcome);
			if (depFound)
			{
				dependantPathActive = true;
			}
			else
			{
				ProcessOrigins(
						dependantNode.Identity.Id, dependantNode.EmbeddedProcessCount, dependantNode, pendingLocalNode, pending, dependants,
						processNodes, pendingOriginNodes, true, false, ref depFound, localEmbeddedProcessInfoList, evaluationOutcome);

				if (depFound)
				{
					dependantPathActive = true;
				}
			}

			return dependantPathActive;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "NextNodes")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "NodeCollection")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		private bool ProcessOriginNode(Node originNode,
				short processNodeId,
				short processNodeEmbeddedProcessCount,
				NodeCollection pendingNodes,
				NodeCollection nextNodes,
				NodeCollection activitiesToRemove,
				NodeCollection activitiesToUpdate,
				Node currentNodeBeingEvaluated,
				bool deleteActiveActivities,
				ProcessIdentity processIdentity,
				short epcCount,
				LiveActivityType originCombinedActivityType,
				ref LiveActivityStatus activityStatus,
				EmbeddedProcessInfoCollection embeddedProcessInfoList,
				JobEvaluationOutcome evaluationOutcome)
		{
			bool deletionOccured = false;
			NodeType originNodeType = originNode.NodeType;

			// An activity type with the sparse AWR sub-job bit is handled as a sub-job whatever
			// its node type.
			if ((originCombinedActivityType & LiveActivityType.SparseAwrCreateSubJob) != 0)
			{
				originNodeType = NodeType.Job;
			}

			Logger.LogMessage("The origin Type is : " + originNodeType + " Origins", LogCategory.Evaluation);
			switch (originNodeType)
			{
				case NodeType.Decision:
					// we don't need to remove decisions as they don't produce activities
					if ((originNode.Identity.Id != currentNodeBeingEvaluated.Identity.Id) ||
							((processIdentity.Id != currentNodeBeingEvaluated.Process.Identity.Id) ||
							(processIdentity.Version != currentNodeBeingEvaluated.Process.Identity.Version)))
					{
						Logger.LogMessage(String.Format("This origin node, id={0}, jobid={1}, epc={2} is not the node currently being evaluated, so Check if Node is Removable", originNode.Identity.Id, currentJob.Id, epcCount), LogCategory.Evaluation);

						if (IsNodeRemovable(originNode.Identity.Id,
								epcCount,
								processNodeId,
								processNodeEmbeddedProcessCount,
								processIdentity,
								evaluationOutcome)
						)
						{
							nextNodes.RemoveNode((int)originNode.Identity.Id, epcCount, processIdentity.Id, processIdentity.Version);
							Logger.LogMessage("Removed Node from the NodeCollection.", LogCategory.Evaluation);
						}
					}
					else
					{
						Logger.LogMessage(String.Format("This origin node, id={0}, jobid={1}, epc={2} is the node currently being evaluated, so skipping", originNode.Identity.Id, currentJob.Id, epcCount), LogCategory.Evaluation);
					}
					break;

				case NodeType.EmbeddedProcess:
					if (((originNode.Identity.Id != currentNodeBeingEvaluated.Identity.Id) ||
							(processIdentity.Id != currentNodeBeingEvaluated.Process.Identity.Id)) ||
							(processIdentity.Version != currentNodeBeingEvaluated.Process.Identity.Version))
					{
						Logger.LogMessage("This origin node is not the node currently being evaluated, so Check if Node is Removable", LogCategory.Evaluation);
						if (IsNodeRemovable(originNode.Identity.Id,
								epcCount,
								processNodeId,
								processNodeEmbeddedProcessCount,
								processIdentity,
								evaluationOutcome)
						)
						{
							// Removing an embedded origin also deletes its runtime embedded
							// processes and their pending nodes.
							if (embeddedProcessInfoList != null)
							{
								Logger.LogMessage("Remove embedded process information from the database and from member variables", LogCategory.Evaluation);
								deletionOccured = embeddedProcessInfoList.RemoveEmbeddedProcesses(
										this.currentJob,
										originNode.Identity.Id,
										epcCount,
										this.embeddedProcessCollection,
										pendingNodes);
							}

							nextNodes.RemoveNode((int)originNode.Identity.Id, epcCount, processIdentity.Id, processIdentity.Version);
							Logger.LogMessage("Removed Node from the NodeCollection.", LogCategory.Evaluation);
						}
					}
					else
					{
						Logger.LogMessage("This origin node is the node currently being evaluated, so skipping", LogCategory.Evaluation);
					}
					break;

				case NodeType.Job:
				case NodeType.Task:
				case NodeType.MilestoneTask:
					if (Node.IsTask(originNode))
					{
						if ((originNode.Identity.Id != currentNodeBeingEvaluated.Identity.Id) ||
								(processIdentity.Id != currentNodeBeingEvaluated.Process.Identity.Id) ||
								(processIdentity.Version != currentNodeBeingEvaluated.Process.Identity.Version))
						{
							Logger.LogMessage("This origin node is not the node currently being evaluated, so Check if Activity is Removable", LogCategory.Evaluation);

							if (IsActivityRemovable(originNode.Identity.Id,
									epcCount,
									processNodeId,
									processNodeEmbeddedProcessCount,
									processIdentity,
									pendingNodes,
									evaluationOutcome,
									ref activityStatus)
							)
							{
								Logger.LogMessage("Update the Node List", LogCategory.Evaluation);
								UpdateNodeList(currentJob,
										originNode,
										(int)originCombinedActivityType,
										activityStatus,
										deleteActiveActivities,
										activitiesToRemove,
										activitiesToUpdate);
								deletionOccured = true;
							}

							// Not removing as this code removes correct subjobs.
							int index = nextNodes.FindNode((int)originNode.Identity.Id, epcCount, processIdentity.Id, processIdentity.Version);
							if (index >= 0)
							{
								Logger.LogMessage("This origin node is found in the Node Collection List: NextNodes",
									LogCategory.Evaluation);
								if (deletionOccured == false)
								{
									deletionOccured = IsNodeRemovable(originNode.Identity.Id,
										epcCount,
										processNodeId,
										processNodeEmbeddedProcessCount,
										processIdentity,
										evaluationOutcome);
								}

								if (deletionOccured)
								{
									nextNodes.RemoveAt(index);
									Logger.LogMessage("Node is removed from NextNodes List", LogCategory.Evaluation);
								}
							}
						}
					}
					break;

				default:
					break;
			}

			return deletionOccured;
		}

		private void HaveAllDependantsExecuted(Node node, NodeCollection pendingNodes, NodeCollection nextNodes, ref bool allHaveExecuted, JobEvaluationOutcome evaluationOutcome)
		{
			// A node is ready only when each mandatory dependant has taken its path as often as
			// the last executed origin did, and no optional dependant is still on an active path.
			allHaveExecuted = true;

			//Only destinations nodes can have dependants
			if ((node.Dependants != null) && (node.Dependants.Count > 0))
			{
				int noTimesPerformed = 0;

				// cache the number of times we perform the node up front (it doesn't change within this method)
				// (for performance reasons)
				if (node.IsOriginNode(node, this.lastExecutedItem.NodeId))
				{
					noTimesPerformed = GetNoOfTimesPathWasPerformed(
							this.lastExecutedItem.NodeId,
							node.Identity.Id,
							this.lastExecutedItem.EmbeddedProcessCount,
							NodeType.Task);
				}
				else
				{
					noTimesPerformed = GetNoOfTimesPathWasPerformed(
							this.lastExecutedDecisionItem.NodeId,
							node.Identity.Id,
							this.lastExecutedDecisionItem.EmbeddedProcessCount,
							NodeType.Decision);
				}

				NodeReader nodeReader = new NodeReader();

				// If the dependant is optional, check if it has been performed
				foreach (NodeSummary dependant in node.Dependants)
				{
					if (!allHaveExecuted)
					{
						return;
					}
					LiveActivityExtraData extraData = nodeReader.GetNodeTypeAndCombinedActivityType(node.Process.Identity, dependant.Identity.Id, false);
					if (extraData != null)
					{
						// Node type and activity type are read fresh for each dependant, so the
						// optional-path check and the count use current values.
						dependant.Identity.NodeType= extraData.NodeType;
						dependant.CombinedActivityType = (int)extraData.LiveActivityType;
					}

					if (dependant.IsDependentNodeOptional)
					{
						// don't perform the next compare if we are currently evaluating
						// the node we are comparing against (otherwise
						// RuntimeDataRetrievalException will be thrown)
						if ((this.evaluateProcess.ProcessIdentity.Id != node.Process.Identity.Id) ||
								(this.evaluateProcess.ProcessIdentity.Version != node.Process.Identity.Version) ||
								(dependant.Identity.Id != this.evaluateNodeId) ||
								(node.EmbeddedProcessCount != this.evaluateEmbeddedProcessCount))
						{
							Node dependantNode = NodeFactory.CreateNode(dependant.Identity.NodeType, dependant.Identity,
									node.Process, node.SkinIdentity);
							dependantNode.LoadFromDBForEvaluation();

							dependantNode.EmbeddedProcessCount = node.EmbeddedProcessCount;

							if (IsOptionalDependantPathActive(node, dependantNode, (LiveActivityType)dependant.CombinedActivityType, pendingNodes, nextNodes, evaluationOutcome))
							{
								// optional dependant is active, so do not mark node as executed
								allHaveExecuted = false;
							}
						}
					}
					else
					{
						int dependantPerformCount = 0;

						dependantPerformCount = GetNoOfTimesPathWasPerformed(dependant.Identity.Id, node.Identity.Id, node.EmbeddedProcessCount, dependant.Identity.NodeType);

						// Example: the last origin took its path 2 times and a mandatory dependant
						// only once, so the node waits.
						if (noTimesPerformed != dependantPerformCount)
						{
							allHaveExecuted = false;
						}
					}
				}
			}
		}

		private bool DoesJobHaveOtherLiveActivities(NodeCollection nextNodes)
		{
			ActivityReader activityReader = new ActivityReader();
			// True when the job has stored activities with status value 128, or when more than one
			// next node is queued.
			bool noOtherActiveActivities = activityReader.GetNumberOfActivitiesInJobWithStatus(this.currentJob.JobIdentity, 128) > 0;

			if (noOtherActiveActivities == false)
			{
				noOtherActiveActivities = nextNodes.Count > 1;
			}

			return noOtherActiveActivities;
		}

		/// <summary>
		/// Checks whether the node is a terminating end node. A non terminating end node is written to the history.
		/// </summary>
		/// <param name="mapNode">The node to check.</param>
		/// <returns>False if the node is a non terminating end node, otherwise true.</returns>
		private bool IsEndNodeTerminating(Node mapNode)
		{
			// End nodes with an event other than None, CompleteJob or TerminateJob do not end the
			// map. They are written to history where they stand and left out of NextNodes.
			bool isTerminating = true;

			if (mapNode.NodeType == NodeType.End)
			{
				mapNode.SetDesignTimeSettingsFromXML(mapNode.DesignTimeSettingsXml);

				if (mapNode.EndNodeEventType != EndNodeEventType.None &&
						mapNode.EndNodeEventType != EndNodeEventType.CompleteJob &&
						mapNode.EndNodeEventType != EndNodeEventType.Terminate)
				{
					if (this.testDebugInput != null)
					{
						testDebugInput.NextBreakpoints.MarkBreakpointAsExecuted(mapNode, this.currentJob.Id);
					}

					short endNodeId = mapNode.Identity.Id;
					short endNodeEmbeddedProcessCount = mapNode.EmbeddedProcessCount;
					InternalWriteHistoryRecord(mapNode, ref endNodeId, mapNode.Identity.Name, ref endNodeEmbeddedProcessCount, true);

					isTerminating = false;
				}
			}

			return isTerminating;
		}

		/// <summary>
		/// It processes an node with  job variable data.
		/// </summary>
		/// <param name="embeddedNode">To get embedded parameter values.</param>
		/// <param name="subJobId">Identity of the subjob.</param>
		/// <param name="processData">Contains the map Data.</param>
		/// <param name="embeddedProcessVariables">Contains variable with subjob variable IDs and values.</param>
		/// <param name="jobVariables">The job variables.</param>
		private void ProcessChildJobData(
				EmbeddedProcessNode embeddedNode,
				string subJobId,
				ProcessData processData,
				VariableCollection embeddedProcessVariables,
				JobVariableCollection jobVariables)
		{
            Job childJob = new Job();
			// An embedded process shares the parent job's id, owner and start time. A sub-job uses
			// its own id as owner and starts now, which drives its milestone dates.
			if (String.IsNullOrEmpty(subJobId))
			{
				childJob.Id = currentJob.JobIdentity.Id;
				childJob.ProcessIdentity = embeddedNode.ProcessIdentity;
				childJob.VariableOwnerId = currentJob.VariableOwnerId;
				childJob.StartTime = currentJob.StartTime;
				childJob.AssociatedCaseJob = currentJob.AssociatedCaseJob;
			}
			else
			{
				childJob.Id = subJobId;
				childJob.ProcessIdentity = embeddedNode.ProcessIdentity;
				childJob.VariableOwnerId = subJobId;
				childJob.StartTime = DateTime.Now;
				childJob.AssociatedCaseJob = currentJob.AssociatedCaseJob;
			}

			if (processData.HasMilestones)
			{
				JobMilestoneProcessor targetDateCalculator = new JobMilestoneProcessor();
                childJob.JobVariables = jobVariables;
                childJob.ForceVariableRetrievalFromJob = this.currentJob.ForceVariableRetrievalFromJob;

				//This is the list of all milestones in the process
				targetDateCalculator.CalculateTargetDateForMilestones(childJob, embeddedProcessVariables);

				jobEvaluationOutcome.ChildJobMilestones.AddRange(childJob.JobMilestones);
			}

			if (processData.HasMilestoneTriggers)
			{
				JobMilestoneProcessor targetDateCalculator = new JobMilestoneProcessor();
				childJob.JobMilestoneEscalations = targetDateCalculator.CalculateEscalationDateForMilestones(
						childJob,
						primaryProcessIdentity,
						childJob.JobMilestones,
						true);

				jobEvaluationOutcome.ChildJobMilestoneEscalations.AddRange(childJob.JobMilestoneEscalations);
			}

			if (processData.HasFloatingRoles)
			{
				JobRoleProcessor jobRoleProcessor = new JobRoleProcessor();
				jobRoleProcessor.AddAllSubJobFloatingRoles(
						childJob,
						embeddedNode.ProcessIdentity,
						jobEvaluationOutcome);
			}
		}

		private void AddJobEvent(EventIdentity events)
		{
			JobEvent newEvent = new JobEvent(
					new JobIdentity
					{
						Id = currentJob.JobIdentity.Id,
						EmbeddedProcessCount = currentJob.EmbeddedProcessCount,
						SubJobId = currentJob.SubJobId
					},
					currentJob.AssociatedCaseJob.CaseId,
					events,
					"TaldeRo");

			newEvent.ProcessType = Enums.GetProcessTypeFromJobType(this.currentJob.JobType);

			jobEvaluationOutcome.JobEventCollection.Add(newEvent);
		}

		private JobEvaluationOutcome ProcessPendingCompletionStatus(JobEvaluationInput jobEvaluationInput, JobEvaluationOutcome evaluationOutcome)
		{
			//Determine if the Job should be completed
			if ((jobEvaluationInput.PreviousJobStatus == JobStatus.Suspended)
					|| (jobEvaluationInput.ActivityEvaluationData != null && jobEvaluationInput.ActivityEvaluationData.JobPreviousStatus == JobStatus.Suspended))
			{
				this.jobStatus = JobStatus.Suspended;
				jobEvaluationInput.Job.Status = this.jobStatus;
			}

			//Update job as complete if necessary.
			SetJobAsCompleteIfNecessary(jobEvaluationInput.Job, this.evaluateProcess, currentNode);


			if (this.jobStatus == JobStatus.Completed)
			{
				JobProcessor jobProcessor = new JobProcessor();
				PerformStatusChecking performStatus = new PerformStatusChecking(
						currentJob.AssociatedCaseJob.CaseId,
						false,
						currentJob.JobType,
						false,
						primaryProcessIdentity,
						this.jobStatus);

				jobProcessor.PerformStatusChecking(performStatus);
				this.jobStatus = performStatus.JobStatus;
				evaluationOutcome.CaseShouldBeCompleted = performStatus.CaseShouldBeCompleted;
				evaluationOutcome.CreateCloseCaseEvent = performStatus.CreateCloseCaseEvent;
				if ((performStatus.CaseCompletion != null) && (performStatus.CaseCompletion.CompletionEventMap != null))
					evaluationOutcome.CreateCloseCaseEventMapId = performStatus.CaseCompletion.CompletionEventMap.Id;
				if (performStatus.JobCompletionProcess != null)
				{
					evaluationOutcome.CreateJobCompletionMapId = performStatus.JobCompletionProcess.Id;
				}
				evaluationOutcome.TerminateAssocJobs = performStatus.TerminateAssocJobs;
			}

			evaluationOutcome.EmbeddedProcessCollection = embeddedProcessCollection;
			evaluationOutcome.Status = this.jobStatus;

			return evaluationOutcome;
		}


		private void ReadEmbeddedProcessList(JobEvaluationInput jobEvaluationInput)
		{
			// The collection is reset to the top level before loading. An embedded context only
			// looks up its skin.
			embeddedProcessCollection.JobId = jobEvaluationInput.Job.JobIdentity.Id;
			embeddedProcessCollection.EmbeddedProcessCount = 0;
			ReadEmbeddedProcesses();

			if (embeddedProcessCount > 0)
				embeddedProcessCollection.GetSkinIdUsingEPC(currentJob, embeddedProcessCount);
		}

		#endregion Evaluation methods

		#endregion Public Methods
	}
}
