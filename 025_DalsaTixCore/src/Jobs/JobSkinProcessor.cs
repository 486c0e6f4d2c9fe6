/*
 * Works out which skin a job should use and applies it, either when a job is first set up or when
 * its skin is reevaluated later. ReevaluateSkin reads the job and its process settings and checks
 * that reevaluation is allowed. It then gathers the job's variables, plus the case's variables for
 * an embedded process, and asks SkinAssemblyExecutor for a skin id. Only if that id differs does
 * it run OverrideSkinProperties, which rewrites the skin identity, durations, finish times, name,
 * cost and triggers, and optionally the variables and live activities; a job note is then added
 * whether or not the skin changed. ProcessSkin picks a skin during setup from the merged case and
 * process variables, and SetSkinVariables copies the latest skin variable values onto the job's
 * variables. The class holds no state, and each method creates its own readers and writers.
 */
using System;
using System.Collections.Generic;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Processes;
using DalsaTix.Core.SkinAssembly;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Jobs
{
	/// <summary>
	/// Handles job skin processing, including reevaluation and variable/activity updates.
	/// </summary>
	public class JobSkinProcessor
	{
		/// <summary>
		/// Reevaluates the skin for a job, updating variables, activities, and skin properties as needed.
		/// </summary>
		public void ReevaluateSkin(JobIdentity jobIdentity, ResourceIdentity resource, SkinEvaluationOptions skinOptions)
		{
			// All five checks run before any database read, so a null identity, resource or
			// options object fails here rather than inside a reader.
			ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resource id", resource.Id);
			ArgumentValidator.ValidateForNotNull("skinOptions", skinOptions);

			JobReader jobReader = new JobReader();
			JobFilter jobFilter = new JobFilter();
			jobFilter.Id = jobIdentity.Id;
			jobFilter.DatabaseConnectionType = DatabaseConnectionType.Business;
			Job job = jobReader.ReadJob(jobFilter);

			// A missing job becomes a user-facing JobNotFound error instead of a null reference
			// further down.
			if (job == null)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.JobNotFound, null);
			}

			// The resource is placed on the job because the note writer reads
			// job.ResourceIdentity.Id and live activity setup is given job.ResourceIdentity.
			job.ResourceIdentity = resource;

			ProcessReader processReader = new ProcessReader();
			var processIdentity = new ProcessIdentity();
			processIdentity.Id = job.ProcessId;
			processIdentity.Version = job.ProcessVersion;

			// Settings are loaded for the job's exact process id and version, and supply
			// SupportsSkinning, the skin rules assembly id and the process type used below.
			ProcessData processData = processReader.GetMapSTAndTXSettingsUsingVersion(processIdentity, true, false);

			//check the Job Skin can be re-evaluated

			jobReader.VerifyJobSkinCanBeReevaluated(jobIdentity.Id, processData.SupportsSkinning);

			// Fetch all variables of the job.

			var collection = new EmbeddedProcessCollection();
			// processInstance is only passed on to OverrideSkinProperties, which may rename its
			// identity and uses it as the template for rebuilt live activities.
			var processInstance = new Process(processIdentity);
			// The collection filled here is handed to OverrideSkinProperties, which calls the same
			// method on it again.
			collection.GetVariablesOwnerIdUsingEPC(job, processIdentity, job.EmbeddedProcessCount);

			var variableReader = new VariableReader();
			var variableIdentityCollection = new VariableIdentityCollection();
			var variableIdentity = new VariableIdentity();
			variableIdentity.OwnerId = job.VariableOwnerId;
			variableIdentity.Version = 0;
			variableIdentityCollection.Add(variableIdentity);

			// For an embedded process the case's variables are read along with the job's so the
			// skin rules see both; job.AssociatedCaseJob must be non-null on this path.
			if (processData.ProcessSummary.ProcessType == ProcessType.Embedded)
			{
				variableIdentity = new VariableIdentity();
				variableIdentity.OwnerId = job.AssociatedCaseJob.CaseId;
				variableIdentity.Version = 0;
				variableIdentityCollection.Add(variableIdentity);
			}

			VariableCollection variables = variableReader.GetVariables(variableIdentityCollection, new ProcessIdentity(), false);

			//call the skin rules URT
			var skinAssemblyExecutor = new SkinAssemblyExecutor();
			// The returned id may be empty, which the note treats as "skin not found" and
			// OverrideSkinProperties treats as clearing the skin.
			string newSkinId = skinAssemblyExecutor.DetermineSkinForJob(processData.SkinRulesAssemblyId, processIdentity,
				variables);

			// Captured before any override so the note compares against the skin the job had on
			// entry.
			string originalSkinId = job.SkinId;

			// The ordinal case-insensitive comparison means "SKINA" against "skina" counts as
			// unchanged, so nothing is rewritten and only the note is written.
			if (string.Compare(newSkinId, job.SkinId, StringComparison.OrdinalIgnoreCase) != 0)
			{
				OverrideSkinProperties(job, collection, processInstance,
					processIdentity, processData, newSkinId, skinOptions,
					variables);
			}

			// Runs whether or not the skin changed, so every reevaluation that gets this far
			// leaves a note.
			AddSkinReevaluationJobNoteText(job, originalSkinId, newSkinId);
		}
		/// <summary>
		/// Sets skin variables for a job using the skin's process and variable definitions.
		/// </summary>

		public void SetSkinVariables(Job job, VariableCollection variables, JobVariableCollection initVars)
		{
			// Only job is validated; a null variables collection makes the copy step do nothing,
			// and a null initVars means no variable is protected from the skin values.
			ArgumentValidator.ValidateForNotNull("job", job);

			var procReader = new ProcessReader();
			var varReader = new VariableReader();

			// A job without a skin id is left untouched.
			if (!String.IsNullOrEmpty(job.SkinId))
			{
				// we have to set up the skin variables for any rule based variables and derived variables
				var skinSummary = new ProcessSummary();

				// Get all variables for this skin.
				var observation = new SkinIdentity();
				{
					var withBlock = observation;
					withBlock.Id = job.SkinId;
				}

				skinSummary.Identity.Id = job.SkinId;
				// The skin's latest version is used to read its variables and is also stored on
				// job.SkinVersion.
				skinSummary.Identity.Version = procReader.GetLatestVersionForSkin(observation);

				// Get the variables
				VariableCollection skinVariables = varReader.GetProcessVariables(skinSummary, DataFormat.Xml, true, false, true, true, false);
				job.SkinVersion = skinSummary.Identity.Version;

				var initSkinVars = new VariableCollection();

				var varProcessor = new JobVariableProcessor();
				// The skin variables are initialised against the skin identity before their values
				// are copied onto the job.
				varProcessor.InitializeVariables(skinVariables, initSkinVars, skinSummary.Identity, true, false);

				OverrideJobVariablesFromSkin(variables, skinVariables, initVars);
			}
		}
		/// <summary>
		/// Processes the skin for a job, updating variables and skin properties as needed.
		/// </summary>
		public void ProcessSkin(ProcessSummary processSummary, Job job, VariableCollection processVariables)
		{
			ArgumentValidator.ValidateForNotNull("job", job);
			ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

			// Stays null unless the job supports skinning and the process is embedded.
			VariableCollection caseVariables = null;

			// Add the Case variables to the collection of process variables for CM specific skin rules evaluation
			if (job.SupportsSkinning && (processSummary.ProcessType == ProcessType.Embedded))
			{
				var variableIdentityCollection = new VariableIdentityCollection();
				var variableIdentity = new VariableIdentity();
				variableIdentity.OwnerId = (job.AssociatedCaseJob.CaseId);
				variableIdentityCollection.Add(variableIdentity);

				var variableReader = new VariableReader();
				caseVariables = variableReader.GetVariables(variableIdentityCollection, new ProcessIdentity(), false);
			}

			// Skin selection runs only when skinning is supported and a skin assembly id is set;
			// otherwise the job is unchanged.
			if (job.SupportsSkinning && !String.IsNullOrEmpty(job.SkinAssemblyId))
			{
				if (caseVariables != null && caseVariables.Count > 0)
				{
					// Process variables are appended to the case variables, and the duplicate
					// removal, keyed on the process id and case id, writes the result into
					// newCollection, which then replaces caseVariables.
					caseVariables.AddRange(processVariables);
					var newCollection = new VariableCollection();
					caseVariables.RemoveDuplicateAccordingToOwnerId(processSummary.Identity.Id, job.AssociatedCaseJob.CaseId, newCollection);
					caseVariables = newCollection;
				}
				else
				{
					// Without case variables, the rules are given the process variables collection
					// itself.
					caseVariables = processVariables;
				}


				var skinAssemblyExecutor = new SkinAssemblyExecutor();
				// job.SkinId is overwritten with whatever the rules return, including an empty
				// result.
				job.SkinId = skinAssemblyExecutor.DetermineSkinForJob(job.SkinAssemblyId, job.ProcessIdentity, caseVariables);
				var processReader = new ProcessReader();
				var skinPropDataEntity = processReader.GetSkinPropertyData(job.SkinId);
				// Overrides apply only when the skin has property data with a non-empty process
				// name; that name replaces job.ProcessName before the remaining job properties are
				// overridden.
				if (skinPropDataEntity != null && (!String.IsNullOrEmpty(skinPropDataEntity.ProcessName)))
				{
					job.ProcessName = skinPropDataEntity.ProcessName;

					if (skinPropDataEntity.SkinPropertyDataEntity != null)
					{
						skinPropDataEntity.SkinPropertyDataEntity.SetOverriddenJobProperties(processSummary, job);
					}
				}
			}
		}

		/// <summary>
		/// Processes overridden variables for skin reevaluation.
		/// </summary>
		private void ProcessOveriddenVariablesForSkinReevaluation(Job job)
		{
			// Reads the variables owned by job.SkinId at job.SkinVersion.
			var variableIdentityCollection = new VariableIdentityCollection();
			var skinVariableIdentity = new VariableIdentity();
			skinVariableIdentity.OwnerId = job.SkinId;
			skinVariableIdentity.Version = job.SkinVersion;
			variableIdentityCollection.Add(skinVariableIdentity);

			var variableReader = new VariableReader();
			VariableCollection skinVariables = variableReader.GetVariables(variableIdentityCollection, new ProcessIdentity(), false);

			var varProcessor = new JobVariableProcessor();
			ProcessIdentity skinProcessIdentity = new ProcessIdentity();
			skinProcessIdentity.Id = job.SkinId;
			skinProcessIdentity.Version = job.SkinVersion;
			varProcessor.InitializeVariables(skinVariables, new VariableCollection(), skinProcessIdentity, true, false);

			var variableWriter = new VariableWriter();
			var variableFilter = new VariableFilter();
			variableFilter.JobIdentity = new JobIdentity();
			variableFilter.JobIdentity.Id = job.Id;
			variableFilter.ServerId = GlobalSettings.ServerId;
			variableFilter.ProcessIdentity = skinProcessIdentity;
			variableFilter.AssociatedCase = job.AssociatedCaseJob;
			// Persists the initialised skin variables for this job, scoped to the current server,
			// the skin's process identity and the associated case.
			variableWriter.UpdateVariables(variableFilter, skinVariables);
		}

		/// <summary>
		/// Processes live activities for a job during skin reevaluation.
		/// </summary>
		private void ProcessLiveActivitiesForJobSkinReevaluation(Job job, Process templateProcess, SkinIdentity skinIdentity)
		{
			var activityReader = new ActivityReader();
			// The existing activities are read before deletion because they are needed both to
			// rebuild the nodes and as input to SetupLiveActivities.
			LiveActivityCollection originalActivities = activityReader.GetAllActivitiesInJob(job.JobIdentity);
			if (originalActivities != null && originalActivities.Count > 0)
			{
				var jobWriter = new JobWriter();
				// Deletion runs only when the job had activities.
				jobWriter.DeleteAllActivitiesFromJob(job.Id);
			}

			NodeCollection nodesList = new NodeCollection();
			// The loop is skipped when the collection came back null; each rebuilt node keeps the
			// original node id so the live activities map back to the same positions in the process.
			for (int i = 0; originalActivities != null && i < originalActivities.Count; i++)
			{
				// Each live activity type is mapped to an activity type and then to the node type
				// the factory needs.
				NodeType activityNodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType(originalActivities[i].ActivityType));

				var processSummary = new ProcessSummary(templateProcess.ProcessIdentity);
				// Every node is created under the template process identity with the new skin
				// identity.
				Node node = NodeFactory.CreateNode(activityNodeType, processSummary, skinIdentity);
				node.Identity.Id = originalActivities[i].Identity.NodeId;

				nodesList.Add(node);
			}

			var jobProcessor = new JobProcessor();
			// The rebuilt nodes and original activities are passed along with empty variable,
			// milestone and embedded process collections.
			jobProcessor.SetupLiveActivities(job.ResourceIdentity, nodesList, job, new JobVariableCollection(), new JobVariableCollection(), new JobMilestoneCollection(), true, new EmbeddedProcessCollection(), templateProcess.ProcessIdentity, originalActivities, false, false, false, 0, 0);
		}

		/// <summary>
		/// Processes triggers for skin reevaluation.
		/// </summary>
		private void ProcessTriggersForSkinReevaluation(Job job)
		{
			var jobWriter = new JobWriter();
			// Existing budget escalations are always deleted and then replaced by the job's own;
			// if the job has none, it ends up with no budget escalations.
			jobWriter.DeleteBudgetEscalations(job.Id);

			if (job.JobBudgetEscalations != null && job.JobBudgetEscalations.Count > 0)
			{
				jobWriter.AddJobBudgetEscalations(job.JobBudgetEscalations);
			}

			// Duration escalations follow the same delete-then-replace pattern.
			jobWriter.DeleteDurationEscalations(job.Id);

			if (job.JobDurationEscalations != null && job.JobDurationEscalations.Count > 0)
			{
				jobWriter.AddJobDurationEscalations(job.JobDurationEscalations, false);
			}
		}

		/// <summary>
		/// Adds a note about skin reevaluation to the job.
		/// </summary>
		private void AddSkinReevaluationJobNoteText(Job job, string originalSkinId, string newSkinId)
		{
			var jobWriter = new JobWriter();
			var jobNote = new JobNote();
			jobNote.JobId = job.JobIdentity.Id;
			jobNote.ResourceId = job.ResourceIdentity.Id;

			// Three outcomes: an empty new id gives the not-found text; a different id gives the
			// change text; otherwise the no-change text. For example, original "A" and new "a"
			// produce the no-change text.
			if (string.IsNullOrEmpty(newSkinId))
			{
				jobNote.JobNoteText = Strings.GetString(StringName.JobNoteSkinNotFoundText);
			}
			else if (string.Compare(newSkinId, originalSkinId, StringComparison.OrdinalIgnoreCase) != 0)
			{
				jobNote.JobNoteText = Strings.GetString(StringName.JobNoteSkinChangeText);
			}
			else
			{
				jobNote.JobNoteText = Strings.GetString(StringName.JobNoteNoSkinChangeText);
			}

			jobWriter.AddNote(jobNote);
		}

		/// <summary>
		/// Updates the SKIN_ID system variable in the given rule variables collection.
		/// </summary>
		private void UpdateSkinSystemVariable(Job job, VariableCollection ruleVariables, string newSkinId)
		{
			// A null collection or a missing SKIN_ID variable means nothing is written.
			if (ruleVariables != null)
			{
				var skinVariable = ruleVariables.FindVariable("SKIN_ID");

				if (skinVariable != null)
				{
					// The value is updated in memory and then persisted; an empty new id is stored
					// as an empty value.
					skinVariable.Value = newSkinId;

					var variableWriter = new VariableWriter();
					var variableFilter = new VariableFilter();
					variableFilter.JobIdentity = new JobIdentity();
					variableFilter.JobIdentity.Id = job.Id;
					variableFilter.ServerId = GlobalSettings.ServerId;
					variableFilter.ProcessIdentity = new ProcessIdentity();
					variableFilter.ProcessIdentity.Id = job.SkinId;
					variableFilter.ProcessIdentity.Version = job.SkinVersion;
					variableWriter.UpdateVariable(variableFilter, skinVariable);
				}
			}
		}

		/// <summary>
		/// Overrides skin properties for a job during skin reevaluation.
		/// </summary>
		private void OverrideSkinProperties(Job job, EmbeddedProcessCollection embeddedProcessCollection,
			Process process, ProcessIdentity templateProcessIdentity,
			ProcessData processData, string newSkinId, SkinEvaluationOptions skinOptions, VariableCollection ruleVariables)
		{
			var processReader = new ProcessReader();

			// An empty id clears the skin identity to an empty id with version 0; otherwise the
			// latest active version of the new skin is used.
			if (newSkinId.Length > 0)
			{
				job.SkinIdentity.Id = newSkinId;
				job.SkinIdentity.Version = processReader.GetLatestActiveVersionForSkin(newSkinId);
			}
			else
			{
				job.SkinIdentity.Id = string.Empty;
				job.SkinIdentity.Version = 0;
			}

			// Duration details come from the template process with the new skin id; a null
			// ExpectedDuration leaves the job's existing expected seconds unchanged.
			ProcessSummary skinProcess = processReader.GetExpectedDurationDetailsOfProcess(templateProcessIdentity, newSkinId);
			if (skinProcess.ExpectedDuration != null)
			{
				job.ExpectedDurationInSeconds = Duration.ConvertIntoSeconds(skinProcess.ExpectedDuration);
			}

			MilestoneSummary processMilestone = processReader.GetMapMilestoneForExpectedFinishTime(templateProcessIdentity);

			// Fetch Primary Embedded Process properties
			embeddedProcessCollection.GetVariablesOwnerIdUsingEPC(job, process.ProcessIdentity, job.EmbeddedProcessCount);

			var jobProcessor = new JobVariableProcessor();
			// Service standards are worked out from the skin process, the finish-time milestone,
			// the rule variables and the job's start time, and give the expected and actual finish
			// times.
			JobServiceStandards jobServiceStandards = jobProcessor.SetupJobServiceStandards(job, skinProcess, processMilestone, ruleVariables, job.StartTime);

			job.ExpFinishTime = jobServiceStandards.ExpectedFinishTime;
			job.FinishTime = jobServiceStandards.FinishTime;
			job.ProcessName = skinProcess.Identity.Name;
			job.ExpectedCost = Convert.ToDecimal(skinProcess.ExpectedCost);

			//set up job budget escalations and duration escalations

			var triggerJobProcessor = new JobProcessor();
			// Fills the job's budget and duration escalations, which
			// ProcessTriggersForSkinReevaluation writes at the end, so this call must come first.
			triggerJobProcessor.GetTriggersForProcess(templateProcessIdentity, processData, job);

			var jobWriter = new JobWriter();
			// Skin properties are persisted before the variable, activity and trigger steps.
			jobWriter.UpdateSkinProperties(job, newSkinId);

			// Variables are reinitialised only when the options ask for it and a skin was found.
			if (skinOptions.UpdateVariableValues && newSkinId.Length > 0)
			{
				ProcessOveriddenVariablesForSkinReevaluation(job);
			}

			// Runs regardless of the options, keeping SKIN_ID in step with the new id.
			UpdateSkinSystemVariable(job, ruleVariables, newSkinId);

			if (skinOptions.UpdateLiveActivities)
			{
				// The template process takes the skin process name before its identity is used for
				// the rebuilt nodes.
				process.ProcessIdentity.Name = skinProcess.Identity.Name;
				ProcessLiveActivitiesForJobSkinReevaluation(job, process, job.SkinIdentity);
			}

			ProcessTriggersForSkinReevaluation(job);
		}

		/// <summary>
		/// Overrides job variables from the skin variables collection.
		/// </summary>
		private void OverrideJobVariablesFromSkin(VariableCollection variables, VariableCollection skinVariables, JobVariableCollection initVars)
		{
			// If either collection is null, nothing is changed.
			if (skinVariables != null && variables != null)
			{
				//Local Variables
				foreach (Variable skinVariable in skinVariables)
				{
					JobVariable initJobVariable = null;
					if (initVars != null)
					{
						// A skin variable listed in initVars is skipped, so explicitly initialised
						// values take precedence.
						initJobVariable = initVars.FindJobVariable(skinVariable.Identity.Id);
					}

					if (initJobVariable == null)
					{
						// Matching is by identity id, and skin variables with no job counterpart
						// are ignored. For example, skin X=5 and Y=7 with initVars holding X and
						// variables holding X and Y changes only Y, to 7.
						Variable variable = variables.FindVariable(skinVariable.Identity.Id);
						if (variable != null)
						{
							variable.Value = skinVariable.Value;
						}
					}
				}
			}
		}
	}
}
