/*
 * Validates an activity node's settings and compares it with another version of the same activity,
 * collecting problems or differences instead of throwing. Validate runs the base node checks
 * first, then looks for secure server variables used by the activity, unfilled exit conditions and
 * unset lag durations, and appends a message to the caller's list for each. CompareWith takes the
 * base comparison result and passes it by reference through each section comparer, which append
 * their changed properties to it in turn. Other helpers check partial-completion settings, rebuild
 * document output variables from variable mappings, set defaults, and load process variables
 * through repository objects made by RepositoryFactory.
 */
#region

using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;

#endregion

// ReSharper disable CheckNamespace
namespace DalsaTix.Core.Model.Nodes {
    // ReSharper restore CheckNamespace
    /// <summary>
    /// This class represents the Workflow Activity data object.
    /// </summary>
    // ReSharper disable InconsistentNaming
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    // ReSharper restore InconsistentNaming
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            bool overwrite,
            ref bool isSecureVariableUsedInactivity)
        {
            // The list is checked first because every later branch appends to it.
            ArgumentValidator.ValidateForNotNull("error list", errorsList);

            // Set when an input or output variable of this activity is a secure server variable
            // that is not declared in both the process and the case variables; it drives the final
            // security error.
            bool isServerSecureVariableUsed = false;

            // Base node validation runs before the activity checks, so its messages come first in
            // errorsList and it may already set the ref flag.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // When overwrite is true none of the activity-specific checks run, and only the base
            // validation has any effect.
            if (this != null && !overwrite)
            {
                // Automatic activities skip both variable scans. Ids are compared
                // case-insensitively.
                if (OutputVariables != null && automatic == false)
                {
                    foreach (Variable var in OutputVariables)
                    {
                        // secureServerVariables is searched without a null check, so callers must
                        // pass a collection, even an empty one.
                        if (secureServerVariables.FirstOrDefault(secureVariable => secureVariable.Identity.Id.Equals(var.Identity.Id, StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            // A secure variable is flagged if it is missing from either list.
                            // Example: id "A" is in secureServerVariables and processVariables but
                            // not caseVariables, so the flag is set; it is flagged only if it is
                            // in neither list or in just one of them.
                            if (!processVariables.Any(processVariable => processVariable.Identity.Id.Equals(var.Identity.Id, StringComparison.OrdinalIgnoreCase)) ||
                                !caseVariables.Any(caseVariable => caseVariable.Identity.Id.Equals(var.Identity.Id, StringComparison.OrdinalIgnoreCase)))
                            {
                                isServerSecureVariableUsed = true;
                                // One match is enough for the single error, so the scan stops
                                // here.
                                break;
                            }
                        }
                    }
                }

                // Inputs are scanned only if no output already raised the flag, so at most one
                // security error is added.
                if (InputVariables != null && isServerSecureVariableUsed == false && automatic == false)
                {
                    foreach (Variable var in InputVariables)
                    {
                        if (secureServerVariables.FirstOrDefault(secureVariable => secureVariable.Identity.Id.Equals(var.Identity.Id, StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            if (!processVariables.Any(processVariable => processVariable.Identity.Id.Equals(var.Identity.Id, StringComparison.OrdinalIgnoreCase)) ||
                                !caseVariables.Any(caseVariable => caseVariable.Identity.Id.Equals(var.Identity.Id, StringComparison.OrdinalIgnoreCase)))
                            {
                                isServerSecureVariableUsed = true;
                                break;
                            }
                        }
                    }
                }
                // All rule and lag checks below run only when Resources and its
                // AdvanceWorkflowRules are present.
                if (this.Resources != null && this.Resources.AdvanceWorkflowRules != null)
                {
                    // An exit condition that is switched on but has null or empty text is reported
                    // with the activity name.
                    if (this.Resources.AdvanceWorkflowRules.UseExitCondition && String.IsNullOrEmpty(this.Resources.AdvanceWorkflowRules.ExitCondition))
                    {
                        string strMsg = ErrorStrings.GetErrorString(ErrorCode.WorkflowRuleExitConditionNotDefined, Identity.Name);
                        errorsList.Add(strMsg);
                    }
                    // A variable-based lag duration needs a dynamic variable with a non-empty id.
                    if (LagDuration.DurationType == DurationType.Variable)
                    {
                        if (LagDuration.DynamicVariable == null || String.IsNullOrEmpty(LagDuration.DynamicVariable.Id))
                        {
                            // The message is built as name, question mark, space, lookup text,
                            // question mark, space, error text; the StringBuilder itself, not a
                            // string, is what is added to the list.
                            StringBuilder errMsg = new StringBuilder();
                            errMsg.Append(Identity.Name);
                            errMsg.Append(Agility.Common.Strings.GetString(StringName.QuestionMark)).Append(" ");
                            errMsg.Append(Agility.Common.Strings.GetString(StringName.DynamicVarNotFound));
                            errMsg.Append(Agility.Common.Strings.GetString(StringName.QuestionMark)).Append(" ");
                            errMsg.Append(ErrorStrings.GetErrorString(ErrorCode.ActivityLagDurationVariableNotDefined));
                            errorsList.Add(errMsg);
                        }
                    }
                    // A milestone-based lag duration needs a milestone whose identity name is
                    // non-empty.
                    if (LagDuration.DurationType == DurationType.Milestone)
                    {
                        if (LagDuration.Milestone == null || String.IsNullOrEmpty(LagDuration.Milestone.Identity.Name))
                        {
                            StringBuilder errMsg = new StringBuilder();
                            errMsg.Append(Identity.Name);
                            errMsg.Append(Agility.Common.Strings.GetString(StringName.QuestionMark)).Append(" ");
                            errMsg.Append(Agility.Common.Strings.GetString(StringName.DynamicVarNotFound));
                            errMsg.Append(Agility.Common.Strings.GetString(StringName.QuestionMark)).Append(" ");
                            errMsg.Append(ErrorStrings.GetErrorString(ErrorCode.ActivityLagDurationMilestoneNotDefined));
                            errorsList.Add(errMsg);
                        }

                    }
                }
                // The ref flag is only ever set to true here; otherwise it keeps whatever value
                // the caller or the base validation left in it.
                if (isServerSecureVariableUsed)
                {
                    isSecureVariableUsedInactivity = true;
                    string strMsg = ErrorStrings.GetErrorString(ErrorCode.ActivityVariableSecurityCheck, Identity.Name);
                    errorsList.Add(strMsg);
                }
            }
        }



        /// <summary>
        /// Adds the digital assistant mapping references.
        /// </summary>
        /// <param name="variableStore">Variable Store object</param>
        public void AddDigitalAssistantMappingReferences(VariableStore variableStore)
        {
            // A new node repository is made for each call, and this node with the store is passed
            // straight to it.
            RepositoryFactory.CreateNodeRepository().AddDigitalAssistantMappingReferences(this, variableStore);
        }

        /// <summary>
        /// Adds the Rule variable references.
        /// </summary>
        /// <param name="variableStore">Variable Store object</param>
        /// <param name="isUpgrade"> True - When this function is being called during upgrade, False - otherwise</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "This is required for upgarde")]
        public void AddRuleVariableReferences(VariableStore variableStore, bool isUpgrade = false)
        {
            // The isUpgrade flag, false by default, is passed unchanged to the node repository.
            RepositoryFactory.CreateNodeRepository().AddRuleVariableReferences(this, variableStore, isUpgrade);
        }

        /// <summary>
        /// Returns true if any Folder or Document variable from the process or case lists is among
        /// this activity's inputs or outputs, and false if there are no such variables or none is
        /// used.
        /// </summary>
        public bool ValidateCaptureActivityDocumentVariable(VariableCollection caseVariables, VariableCollection processVariables)
        {
            // Starts true, but both paths below assign it before it is returned.
            bool isDocumentVariablesModified = true;
            VariableCollection documentVariables = new VariableCollection();
            // Process variables are gathered before case variables; null or empty lists add
            // nothing.
            if (processVariables != null && processVariables.Count > 0)
            {
                foreach (Variable var in processVariables)
                {
                    if (var.VariableType == VariableType.Folder ||
                        var.VariableType == VariableType.Document)
                    {
                        documentVariables.Add(var);
                    }
                }
            }

            if (caseVariables != null && caseVariables.Count > 0)
            {
                foreach (Variable var in caseVariables)
                {
                    if (var.VariableType == VariableType.Folder ||
                        var.VariableType == VariableType.Document)
                    {
                        documentVariables.Add(var);
                    }
                }
            }

            // With no document or folder variables at all, the result is false without looking at
            // InputVariables or OutputVariables.
            if (documentVariables.Count == 0)
            {
                isDocumentVariablesModified = false;
            }
            else
            {
                foreach (Variable var in documentVariables)
                {
                    // Ids are matched with ==, so case matters here, unlike in Validate.
                    // InputVariables and OutputVariables are used without null checks on this
                    // path.
                    Variable inputVar = InputVariables.FirstOrDefault(candidate => candidate.Identity.Id == var.Identity.Id);
                    Variable outputVar = OutputVariables.FirstOrDefault(candidate => candidate.Identity.Id == var.Identity.Id);
                    // Example: document variable "D1" is in neither list, so the result is false
                    // and the loop goes on; "D2" is an output, so the result becomes true and the
                    // loop stops.
                    isDocumentVariablesModified = inputVar == null && outputVar == null ? false : true;
                    if (isDocumentVariablesModified)
                    {
                        break;
                    }
                }
            }
            return isDocumentVariablesModified;
        }

        /// <summary>
        /// Appends one message per missing setting to errorList: a source variable for new-case or
        /// in-case job creation, and in every case a target process.
        /// </summary>
        public void ValidatePartialCompletionCreateNewJobNodeData(ArrayList errorList, CreateJobType createJobType, VariableIdentity selectedVariable, ProcessIdentity createJobProcess)
        {
            // The list must not be null, because every branch may add to it.
            ArgumentValidator.ValidateForNotNull("errorList", errorList);

            // CreateNewCase and CreateJobInCase both need a selected variable with a non-empty id
            // but report different messages; other job types skip this check.
            if (createJobType == CreateJobType.CreateNewCase)
            {
                // For subactivity Validate for source variable.
                if (selectedVariable == null || (selectedVariable != null && string.IsNullOrEmpty(selectedVariable.Id)))
                {
                    errorList.Add(Identity.Name + Strings.GetString(StringName.QuestionMark) + Strings.GetString(StringName.StaticSourceDocNotDefined));
                }
            }

            if (createJobType == CreateJobType.CreateJobInCase)
            {
                // For subactivity Validate for source variable.
                if (selectedVariable == null || (selectedVariable != null && string.IsNullOrEmpty(selectedVariable.Id)))
                {
                    errorList.Add(Identity.Name + Strings.GetString(StringName.QuestionMark) + Strings.GetString(StringName.StaticCreateSubJobNotDefined));
                }
            }

            // The process check runs whatever the job type is, so one call can add two messages.
            if (createJobProcess == null || string.IsNullOrEmpty(createJobProcess.Id))
            {
                errorList.Add(Identity.Name + Strings.GetString(StringName.QuestionMark) + Strings.GetString(StringName.StaticValidateProcessNotDefined));
            }
        }

        /// <summary>
        /// Rebuilds OutputVariables from the target variables of the mappings, keeping only those
        /// that resolve to Document-type variables.
        /// </summary>
        public void AddDocumentOutputVariableForPartialCompletion(VariableCollection caseVariables, VariableCollection processVariables, VariableMappingCollection variableMappings)
        {
            // A null mapping list leaves OutputVariables untouched. A non-null but empty list
            // still replaces it with an empty collection.
            if (variableMappings != null)
            {
                OutputVariables = new VariableCollection();
                foreach (VariableMapping variableMapping in variableMappings)
                {
                    if (variableMapping.TargetVariable != null)
                    {
                        // Process variables are looked up first. A case variable is used only if
                        // the process lookup finds nothing usable, such as no match, an empty id,
                        // or a non-Document type.
                        Variable outputVariable = processVariables.FirstOrDefault(x => x.Identity.Id == variableMapping.TargetVariable.Identity.Id);
                        if (outputVariable != null &&
                            !string.IsNullOrEmpty(outputVariable.Identity.Id) &&
                            outputVariable.VariableType == VariableType.Document)
                        {
                            OutputVariables.Add(outputVariable);
                        }
                        else
                        {
                            // caseVariables is searched without a null check on this path. A
                            // mapping whose target resolves to nothing adds no output.
                            outputVariable = caseVariables.FirstOrDefault(x => x.Identity.Id == variableMapping.TargetVariable.Identity.Id);
                            if (outputVariable != null &&
                                !string.IsNullOrEmpty(outputVariable.Identity.Id) &&
                                outputVariable.VariableType == VariableType.Document)
                            {
                                OutputVariables.Add(outputVariable);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares with current object to compared object
        /// </summary>
        /// <returns>Compare information of both objects</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Best we can do")]
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            // Both the compare info and the node it holds must be present; NodeToCompareWith may
            // still be a node of another type, in which case the cast below gives null.
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            // The base result is the accumulator: each section comparer below receives it by
            // reference and adds its own changed properties, in the order listed.
            ArtefactCompareResult properties = base.CompareWith(nodeCompareInfo);
            ActivityNode activityToCompare = nodeCompareInfo.NodeToCompareWith as ActivityNode;

            CompareConfigurationProperties(ref properties, activityToCompare, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
            CompareResourceAssignmentProperties(ref properties, activityToCompare, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
            CompareWorkQueueAutomationProperties(ref properties, activityToCompare, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
            CompareTimeAndCostProperties(ref properties, activityToCompare, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
            CompareDependentsProperties(ref properties, activityToCompare, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
            CompareAfterProcessingProperties(ref properties, activityToCompare, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
            // This comparer takes the whole compare info because it also needs the variable sets
            // of both versions to describe the suspend reasons.
            CompareErrorHandlingProperties(ref properties, nodeCompareInfo);

            return properties;
        }

        /// <summary>
        /// Sets default values to properties of this Node..
        /// </summary>
        public void SetDefaults()
        {
            // Fixed starting values: security and skill levels of 10 and priority 1.
            InheritNodeGroupColorFromSystem = true;
            SecurityLevel = 10;
            SkillLevel = 10;
            Priority = 1;
            // Any existing advanced workflow rules are replaced by a new instance. Resources must
            // already exist.
            Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();

            // Only ordinary activities get a default usable resource; other node types keep their
            // resource list as it is.
            if (NodeType == NodeType.OrdinaryActivity)
            {
                var activityResource = new ActivityResource();
                // The same fixed id and name are given to the activity resource entry and to its
                // static group-of-workers identity.
                activityResource.Id = "7DF43CCDF24611D2804B00104B71BD15";
                activityResource.Name = @"Everyone";
                activityResource.StaticResource = new ResourceIdentity() { Id = "7DF43CCDF24611D2804B00104B71BD15", Name = "Everyone", ResourceType = ResourceType.GroupOfWorkers }; ;
                // This call adds an entry each time SetDefaults runs.
                Resources.UsableResources.Add(activityResource);


            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        protected string GetActivityAccess()
        {
            // Maps the two access flags to display text: both off gives NoSharedResource,
            // sequential without concurrent gives ConcurrentAndSequential, and any case with
            // concurrent access on gives ConcurrentAccess.
            if (!Resources.AdvanceWorkflowRules.ConcurrentActivityAccess &&
                !Resources.AdvanceWorkflowRules.SequentialActivityAssignment)

            {
                return Strings.GetString(StringName.NoSharedResource);
            }

            if (!Resources.AdvanceWorkflowRules.ConcurrentActivityAccess &&
                Resources.AdvanceWorkflowRules.SequentialActivityAssignment)
            {
                return Strings.GetString(StringName.ConcurrentAndSequential);
            }

            return Strings.GetString(StringName.ConcurrentAccess);
        }

        private void CompareErrorHandlingProperties(ref ArtefactCompareResult properties, NodeCompareInfo nodeCompareInfo)
        {
            // When the other node is not an ActivityNode, no error-handling differences are
            // recorded.
            ActivityNode nodeToCompareWith = nodeCompareInfo.NodeToCompareWith as ActivityNode;

            if (nodeToCompareWith != null)
            {
                // Check if reset limit has been added, removed or changed.
                if (ResetLimit == -1 && nodeToCompareWith.ResetLimit != -1)
                {
                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ErrorHandlingProperty),
                                                                          Strings.GetString(StringName.Unlimited),
                                                                          Strings.GetString(StringName.Limited),
                                                                          ArtefactCompareResultStatus.Changed);
                }

                // Example: this node has 3 and the other has -1, so one entry reads Limited
                // against Unlimited, and the numeric check below also adds "3" against an empty
                // string.
                if (ResetLimit != -1 && nodeToCompareWith.ResetLimit == -1)
                {
                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ErrorHandlingProperty),
                                                                          Strings.GetString(StringName.Limited),
                                                                          Strings.GetString(StringName.Unlimited),
                                                                          ArtefactCompareResultStatus.Changed);
                }

                // Check if any other error handling property has been changed.
                if (ResetLimit != nodeToCompareWith.ResetLimit)
                {
                    string resetLimitValue = ResetLimit == -1 ? string.Empty : ResetLimit.ToString(CultureInfo.InvariantCulture);
                    string resetLimitToCompareWithValue = nodeToCompareWith.ResetLimit == -1
                                                              ? string.Empty
                                                              : nodeToCompareWith.ResetLimit.ToString(CultureInfo.
                                                                                                          InvariantCulture);

                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ResetLimit),
                                                                          resetLimitValue,
                                                                          resetLimitToCompareWithValue,
                                                                          ArtefactCompareResultStatus.Changed);
                }

                // Any action other than Suspend is shown with the Fail text, so two different
                // non-Suspend actions both show the same Fail text in the comparison.
                if (ActivityTimedOutAction != nodeToCompareWith.ActivityTimedOutAction)
                {
                    string resetLimitExceedValue = ActivityTimedOutAction == ActivityTimedOutAction.Suspend ? Strings.GetString(StringName.ActivityTimedOutActionSuspend) : Strings.GetString(StringName.ActivityTimedOutActionFail);
                    string resetLimitExceedToCompareWithValue = nodeToCompareWith.ActivityTimedOutAction == ActivityTimedOutAction.Suspend ? Strings.GetString(StringName.ActivityTimedOutActionSuspend) : Strings.GetString(StringName.ActivityTimedOutActionFail);

                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ActivityTimedOutAction),
                                                                          resetLimitExceedValue,
                                                                          resetLimitExceedToCompareWithValue,
                                                                          ArtefactCompareResultStatus.Changed);
                }

                // Each node builds its suspend reason text from its own version's variable set, so
                // references are resolved in the right context.
                string currentSuspendReason = GetSuspendReason(nodeCompareInfo.AllVariables);
                string suspendReasonToCompareWith = nodeToCompareWith.GetSuspendReason(nodeCompareInfo.AllVariablesToCompareWith);

                // The two texts are compared case-insensitively, so a change only in letter case
                // is not reported.
                if (!currentSuspendReason.Equals(suspendReasonToCompareWith, StringComparison.OrdinalIgnoreCase))
                {
                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SuspendReason),
                                                                         currentSuspendReason,
                                                                         suspendReasonToCompareWith,
                                                                         ArtefactCompareResultStatus.Changed);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        protected string GetWorkflowRuleResourcesRequired()
        {
            // -1 means no resource count is set and is shown as None.
            if (Resources.AdvanceWorkflowRules.NoOfResourcesRequired == -1)
            {
                return Strings.GetString(StringName.None);
            }

            int noOfResourcesRequired = Resources.AdvanceWorkflowRules.NoOfResourcesRequired;

            // Any other count, 0 included, is put into the ResourcesRequired format with the
            // current culture; for example 3 gives that text with 3 filled in.
            return string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.ResourcesRequired), noOfResourcesRequired);
        }

        /// <summary>
        /// Loads the initialization variables of a process for partial completion, and gives an
        /// empty collection when the identity is null or the repository returns no output.
        /// </summary>
        protected VariableCollection GetProcessVariablesForDocumentProcessPartialCompletion(ProcessIdentity processIdentity)
        {
            VariableCollection processVariables = new VariableCollection();
            if (processIdentity != null)
            {
                IProcessRepository repo = RepositoryFactory.CreateProcessRepository();
                IVariableRepository variableRepo = RepositoryFactory.CreateVariableRepository();
                // A version of 0.0 is resolved to the latest map version, which is written back
                // into the processIdentity object passed in, so the caller sees the resolved
                // version too.
                if (processIdentity.Version == 0.0)
                {
                    var latestVersion = repo.GetLatestMapVersion(processIdentity, ProcessStatusType.None, false);
                    processIdentity.Version = latestVersion.LatestVersion;
                }
                // All five flags are passed as false.
                InitializationVariablesOutput output = variableRepo.GetInitializationVariables(processIdentity, false, false, false, false, false);
                if (output != null)
                {
                    processVariables = output.Variables;
                }
            }
            return processVariables;
        }
    }
}
