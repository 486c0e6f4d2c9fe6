/*
 * Compares one activity node with another, section by section, and records each difference in a
 * shared ArtefactCompareResult. The caller's result is passed by ref into each Compare method, and
 * each method adds a Changed entry with a localized label to properties.ChildArtefacts when a
 * setting differs. Simple values are recorded with the value from each side. Collections and
 * nested objects are checked with JsonConverter.CompareComplexValues and recorded only by label
 * and the two version numbers. Three predicates on short node-type codes decide whether an
 * activity counts as a capture activity and whether input or output variables apply to it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Core.Model.Nodes
{
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {

        /// <summary>
        /// Compares the resource-assignment settings of this activity with activityToCompareWith.
        /// Each check adds at most one entry, so a single edit to a setting never produces
        /// duplicate entries from the same check. The checks run in a fixed sequence: user and
        /// resource selection first, then security and skill, then the advanced workflow rules,
        /// exclusions, the exit condition and finally notifications.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "best we can do")]
#pragma warning disable CA1502 // Avoid excessive complexity
        private void CompareResourceAssignmentProperties(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith, double version, double versionToCompareWith)
#pragma warning restore CA1502 // Avoid excessive complexity
        {
            // A helper turns the use-previous-user flag into localized Enabled or Disabled text
            // before recording it, so the entry reads as words rather than true or false.
            CompareUsePreviousUser(ref properties, activityToCompareWith);

            // Only the list returned by GetUsableResources is compared here. Excluded resources
            // are compared further down under their own label, so a change to either list is
            // reported separately.
            if (!JsonConverter.CompareComplexValues(this.Resources?.GetUsableResources(), activityToCompareWith?.Resources?.GetUsableResources()))
            {
                // A complex entry carries the label and both version numbers but not the values
                // themselves, because the compared objects are collections rather than single
                // values.
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_Resources),
                                                                                                           ArtefactCompareResultStatus.Changed,
                                                                                                           version, versionToCompareWith);
            }
            // The SameAs setting is compared by its SameAsType in a helper, which reports a
            // readable type string instead of the raw value.
            CompareSameAsResource(ref properties, activityToCompareWith);

            if (SecurityLevel != (activityToCompareWith?.SecurityLevel | 0))
            {
                // Security level and skill level are recorded with the value from each side, so
                // the entry shows both numbers directly.
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_SecurityLevel),
                                                                                        SecurityLevel,
                                                                                        activityToCompareWith?.SecurityLevel,
                                                                                        ArtefactCompareResultStatus.Changed);
            }

            if (SkillLevel != (activityToCompareWith?.SkillLevel | 0))
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_Skill),
                                                                       SkillLevel,
                                                                       activityToCompareWith?.SkillLevel,
                                                                       ArtefactCompareResultStatus.Changed);
            }
            // This bool is compared with a nullable bool. When activityToCompareWith is null, the
            // right side is null, which never equals true or false, so the flag is reported as
            // changed with an empty value for the other side.
            bool  singleUse = Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules;
            if (singleUse != (activityToCompareWith?.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules))
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_WorkflowRules),
                                                       Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules,
                                                       activityToCompareWith?.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules,
                                                       ArtefactCompareResultStatus.Changed);
            }

            // Access and required-resources rules are compared as the strings built by
            // GetActivityAccess and GetWorkflowRuleResourcesRequired. Any difference in that text
            // counts as a change, even if the underlying settings mean the same thing.
            CompareWorkflowRuleActivityAccess(ref properties, activityToCompareWith);
            CompareWorkflowRuleNoOfResouresRequired(ref properties, activityToCompareWith);

            // The fixed number of required resources is checked apart from the variable that can
            // supply it (next check). A change that affects both the number and the variable
            // therefore produces two entries.
            if (Resources.AdvanceWorkflowRules.NoOfResourcesRequiredValue != (activityToCompareWith?.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredValue | 0))
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_WorkflowRules_NoOfResources),
                                                                       Resources.AdvanceWorkflowRules.NoOfResourcesRequiredValue,
                                                                       activityToCompareWith?.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredValue,
                                                                       ArtefactCompareResultStatus.Changed);
            }

            // The variable is matched by Id rather than by name, so renaming the same variable is
            // not a change here. The entry still shows names from
            // GetNoOfResourcesRequiredVariableName so it is readable. A missing variable on one
            // side gives a null Id there, which differs from any set Id.
            if (Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable?.Id != activityToCompareWith?.Resources.AdvanceWorkflowRules.NoOfResourcesRequiredVariable?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_WorkflowRules_NoOfResourcesVar),
                                                                       Resources.AdvanceWorkflowRules.GetNoOfResourcesRequiredVariableName(),
                                                                       activityToCompareWith?.Resources.AdvanceWorkflowRules.GetNoOfResourcesRequiredVariableName(),
                                                                       ArtefactCompareResultStatus.Changed);
            }

            // This is the same bool-against-nullable pattern as the advanced-rules flag, so a
            // missing activity to compare also reports this flag as changed.
            bool groupresources = Resources.AdvanceWorkflowRules.ExpandGroupResources;
            if (groupresources != (activityToCompareWith?.Resources.AdvanceWorkflowRules.ExpandGroupResources))
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_ExpandGroup),
                                                                       Resources.AdvanceWorkflowRules.ExpandGroupResources,
                                                                       activityToCompareWith?.Resources.AdvanceWorkflowRules.ExpandGroupResources,
                                                                       ArtefactCompareResultStatus.Changed);
            }

            // Excluded resources get their own complex entry, separate from the usable resources
            // compared at the top of the method.
            if (!JsonConverter.CompareComplexValues(this.Resources?.GetExcludedResources(), activityToCompareWith?.Resources?.GetExcludedResources()))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_ExcludedResources),
                                                                                                           ArtefactCompareResultStatus.Changed,
                                                                                                           version, versionToCompareWith);
            }

            // Toggling the use-exit-condition flag and editing the exit condition are separate
            // entries. The flag is recorded with both values, while a change to the condition
            // object is reported as a complex change with versions only.
            if (Resources?.AdvanceWorkflowRules?.UseExitCondition != activityToCompareWith?.Resources?.AdvanceWorkflowRules?.UseExitCondition)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_WorkflowRules_UseExit),
                                                                       Resources.AdvanceWorkflowRules.UseExitCondition,
                                                                       activityToCompareWith?.Resources.AdvanceWorkflowRules.UseExitCondition,
                                                                       ArtefactCompareResultStatus.Changed);
            }

            if (!JsonConverter.CompareComplexValues(this.Resources?.AdvanceWorkflowRules?.ExitCondition, activityToCompareWith?.Resources?.AdvanceWorkflowRules?.ExitCondition))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_UseExitCondition),
                                                                                                           ArtefactCompareResultStatus.Changed,
                                                                                                           version, versionToCompareWith);
            }
            // Notifications are compared only when both activities share the same DesignTimeType.
            // When the types differ, no notification entry is added, whatever the notifications
            // contain.
            if (DesignTimeType == (activityToCompareWith?.DesignTimeType | 0))
            {
                // When this activity has a notification and the other has none, a default
                // ActivityNotification is assigned to the other activity before comparing. A
                // missing notification then compares like an empty one rather than as null. The
                // assignment changes activityToCompareWith, and the new object stays on it after
                // this method returns.
                if (Notification != null)
                {
                    if (activityToCompareWith?.Notification == null) {
                        activityToCompareWith.Notification = new ActivityNotification();
                    }
                }

                if (!JsonConverter.CompareComplexValues(Notification, activityToCompareWith?.Notification))
                {
                    properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_Notifications),
                                                                                                           ArtefactCompareResultStatus.Changed,
                                                                                                           version, versionToCompareWith);
                }
            }
        }

        /// <summary>
        /// Records the use-previous-user flag as localized Enabled or Disabled text. For example,
        /// true here and false on the other side gives an Enabled versus Disabled entry. With no
        /// activity to compare, bool against null is always unequal, so an entry is added with the
        /// current text and an empty string for the other side.
        /// </summary>
        private void CompareUsePreviousUser(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith)
        {
            if (UsePreviousUser != activityToCompareWith?.UsePreviousUser)
            {
                string current = UsePreviousUser ? Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Enabled) : Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Disabled);

                var compare = String.Empty;
                // The other side's text stays empty unless an activity exists, so the entry always
                // receives two strings and never null.
                if (activityToCompareWith != null)
                {
                    compare = activityToCompareWith.UsePreviousUser ? Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Enabled) : Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Disabled);
                }

                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_UsePreviousUser),
                    current, compare, ArtefactCompareResultStatus.Changed);
            }
        }
        /// <summary>
        /// Compares the SameAs setting by SameAsType and reports the text from
        /// GetSameAsTypeAsString on each side. A missing SameAsResource or activity on one side
        /// yields null for both the type and the text there, so null against a set type counts as a
        /// change.
        /// </summary>
        private void CompareSameAsResource(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith)
        {
            if (this.Resources.SameAsResource?.SameAsType != activityToCompareWith?.Resources?.SameAsResource?.SameAsType)
            {
                string current = this.Resources?.SameAsResource?.GetSameAsTypeAsString();
                string compare = activityToCompareWith?.Resources?.SameAsResource?.GetSameAsTypeAsString();
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_SameAsResource),
                        current, compare, ArtefactCompareResultStatus.Changed);
            }
        }
        /// <summary>
        /// Compares activity access as the strings GetActivityAccess builds for each activity.
        /// String != is an ordinal value comparison, so only a textual difference adds an entry.
        /// With no other activity the compare string is null and differs from any non-null current
        /// text.
        /// </summary>
        private void CompareWorkflowRuleActivityAccess(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith)
        {
            string currentAccess = GetActivityAccess();
            string compareAccess = activityToCompareWith?.GetActivityAccess();
            if (currentAccess != compareAccess)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_WorkflowRules_Access),
                                                                       currentAccess,
                                                                       compareAccess,
                                                                       ArtefactCompareResultStatus.Changed);
            }
        }
        /// <summary>
        /// Compares the required-resources rule as the text produced by
        /// GetWorkflowRuleResourcesRequired on each side, with the same ordinal string comparison
        /// and null handling as the access check above.
        /// </summary>
        private void CompareWorkflowRuleNoOfResouresRequired(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith)
        {
            string resourcesRequired = GetWorkflowRuleResourcesRequired();
            string compareResourcesReqired = activityToCompareWith?.GetWorkflowRuleResourcesRequired();
            if (resourcesRequired != compareResourcesReqired)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_WorkflowRules_NoOfResourcesReqd),
                                                                       resourcesRequired,
                                                                       compareResourcesReqired,
                                                                       ArtefactCompareResultStatus.Changed);
            }
        }


        /// <summary>
        /// Compares the digital assistant rule settings. The rule is matched by
        /// DigitalAssistantRuleId but reported by DigitalAssistantRuleName, so a renamed rule with
        /// the same Id is not a change. When DigitalAssistantRuleData is null on one side, its Id,
        /// name and mappings all become null there.
        /// </summary>
        private void CompareWorkQueueAutomationProperties(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith, double version, double versionToCompareWith)
        {
            if (DigitalAssistantRuleData?.DigitalAssistantRuleId != activityToCompareWith?.DigitalAssistantRuleData?.DigitalAssistantRuleId)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_DARule),
                                                                       DigitalAssistantRuleData?.DigitalAssistantRuleName,
                                                                       activityToCompareWith?.DigitalAssistantRuleData?.DigitalAssistantRuleName,
                                                                       ArtefactCompareResultStatus.Changed);
            }
            // Input and output mappings are compared separately, so each direction gets its own
            // entry. Only what GetInputsForCompare and GetOutputsForCompare return takes part in
            // the comparison.
            if (!JsonConverter.CompareComplexValues(DigitalAssistantRuleData?.VariableMapping?.GetInputsForCompare(), activityToCompareWith?.DigitalAssistantRuleData?.VariableMapping?.GetInputsForCompare()))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_DARuleIn),
                    ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }
            if (!JsonConverter.CompareComplexValues(DigitalAssistantRuleData?.VariableMapping?.GetOutputsForCompare(), activityToCompareWith?.DigitalAssistantRuleData?.VariableMapping?.GetOutputsForCompare()))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_DARuleOut),
                    ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
            }
        }

        /// <summary>
        /// Compares scheduling and cost settings: priority, target and lag durations, the sign of
        /// the lag, RAG settings, due-date triggers and alerts, expected and fixed cost, and the
        /// pending delay. Value settings are recorded with both sides, and object settings as
        /// complex entries with both version numbers.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        private void CompareTimeAndCostProperties(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith, double version, double versionToCompareWith)
        {
            // Priority is a plain value, so the entry shows the number from each side.
            if (Priority != (activityToCompareWith?.Priority | 0))
            {
                properties.ChildArtefacts.AddComparisonProperty(
                                                          Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_Priority),
                                                          Priority,
                                                          activityToCompareWith?.Priority,
                                                          ArtefactCompareResultStatus.Changed);
            }

            // Target and lag durations are objects, so a change is recorded as a complex entry
            // with the two versions rather than the durations themselves.
            if (!JsonConverter.CompareComplexValues(TargetDuration, activityToCompareWith?.TargetDuration))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_TargetDuration),
                                                                                                       ArtefactCompareResultStatus.Changed,
                                                                                                       version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(LagDuration, activityToCompareWith?.LagDuration))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_LagDuration),
                                                                                                       ArtefactCompareResultStatus.Changed,
                                                                                                       version, versionToCompareWith);
            }

            // The lag's Negative flag is also reported on its own, using text from
            // GetNegativeText, so the sign of the lag is shown in readable form even though the
            // lag as a whole appears only as a complex entry.
            if (LagDuration.Negative != activityToCompareWith?.LagDuration.Negative)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_NegativeLag),
                                                                                          LagDuration.GetNegativeText(),
                                                                                          activityToCompareWith?.LagDuration.GetNegativeText(),
                                                                                          ArtefactCompareResultStatus.Changed);
            }

            // The RAG settings use a configuration-value label rather than an activity-compare
            // label, but otherwise follow the same complex-entry pattern.
            if (!JsonConverter.CompareComplexValues(Rag, activityToCompareWith?.Rag))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ConfigurationValue_RAG),
                                                                                                       ArtefactCompareResultStatus.Changed,
                                                                                                       version, versionToCompareWith);
            }

            // Triggers and alerts both come from DueDateTriggers but are split by GetTriggers and
            // GetAlerts. A change to either one gets its own labelled entry.
            if (!JsonConverter.CompareComplexValues(DueDateTriggers.GetTriggers(), activityToCompareWith?.DueDateTriggers.GetTriggers()))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_Triggers),
                                                                                                       ArtefactCompareResultStatus.Changed,
                                                                                                       version, versionToCompareWith);
            }

            if (!JsonConverter.CompareComplexValues(DueDateTriggers.GetAlerts(), activityToCompareWith?.DueDateTriggers.GetAlerts()))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_WorkFlowCompare_Alerts),
                                                                                                       ArtefactCompareResultStatus.Changed,
                                                                                                       version, versionToCompareWith);

            }

            // Expected cost and fixed cost are compared directly, and both values are placed in
            // the entry so the amounts are visible side by side.
            if (ExpectedCost != activityToCompareWith?.ExpectedCost)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_Cost),
                                                                    ExpectedCost,
                                                                    activityToCompareWith?.ExpectedCost,
                                                                    ArtefactCompareResultStatus.Changed);
            }

            if (FixedCost != activityToCompareWith?.FixedCost)
            {
                properties.ChildArtefacts.AddComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_ActivityCompare_FixedCost),
                                                                       FixedCost,
                                                                       activityToCompareWith?.FixedCost,
                                                                       ArtefactCompareResultStatus.Changed);
            }
            // The pending delay duration is compared as an object, like the other durations, and
            // reported with versions only.
            if (!JsonConverter.CompareComplexValues(PendingDelayDuration, activityToCompareWith?.PendingDelayDuration))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Activity_PendingDelay),
                                                                                                       ArtefactCompareResultStatus.Changed,
                                                                                                       version, versionToCompareWith);
            }
        }

        /// <summary>
        /// Compares the preconditions returned by GetPreconditionForCompare on each side, using the
        /// != operator of that return type. A difference is reported only as a Changed label with
        /// the two versions, never with the preconditions themselves.
        /// </summary>
        private void CompareDependentsProperties(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith, double version, double versionToCompareWith)
        {
            if (this.GetPreconditionForCompare() != activityToCompareWith?.GetPreconditionForCompare())
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Job_Dependents),
                                                                       ArtefactCompareResultStatus.Changed,
                                                                       version, versionToCompareWith);
            }
        }
        /// <summary>
        /// Compares after-processing business events. Each side's events are first reduced by
        /// GetBusinessEventsForCompare, and a missing BusinessEvents on one side gives null there.
        /// Both collections are then passed to CompareComplexValues, and a mismatch adds one entry
        /// labelled as after-processing.
        /// </summary>
        private void CompareAfterProcessingProperties(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith, double version, double versionToCompareWith)
        {
            BusinessEventCollection currentBEs = this.BusinessEvents?.GetBusinessEventsForCompare();
            BusinessEventCollection compareBEs = activityToCompareWith?.BusinessEvents?.GetBusinessEventsForCompare();
            if (!JsonConverter.CompareComplexValues(currentBEs, compareBEs))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Agility.Common.Strings.GetString(Agility.Common.StringName.STR_Job_AfterProcessing),
                                                                       ArtefactCompareResultStatus.Changed,
                                                                       version, versionToCompareWith);
            }
        }
        /// <summary>
        /// Decides whether input variables apply to a node type. Any type that is not a capture
        /// activity qualifies. Among capture types, only 25 through 30 and 109 qualify. For
        /// example, 27 gives true, 108 (a capture type outside that list) gives false, and a type
        /// outside the capture list, such as 1, gives true.
        /// </summary>
        private bool DoesInputVariablesApplicableForCaptureActivity(short nodeType)
        {
            if (IsCaptureActivity(nodeType))
            {
                if ((nodeType == 25)
                       || (nodeType == 26)
                       || (nodeType == 27)
                       || (nodeType == 28)
                       || (nodeType == 29)
                       || (nodeType == 30)
                       || (nodeType == 109))
                    return true;

                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Decides whether output variables apply to a node type. Non-capture types always qualify,
        /// while among capture types only 27 through 30 do. For example, 25 and 109 return true for
        /// inputs but false for outputs, and 28 returns true for both.
        /// </summary>
        private bool DoesOutputVariablesApplicableForCaptureActivity(short nodeType)
        {
            if (IsCaptureActivity(nodeType))
            {
                if ((nodeType == 27)
                       || (nodeType == 28)
                       || (nodeType == 29)
                       || (nodeType == 30))
                    return true;

                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns true for exactly 17 node-type codes: 25 through 30, 41, 108, 109, 121, 122, 126,
        /// 145, 146, 148, 154 and 155. Any other value, including zero or a negative number,
        /// returns false. The input and output lists above are subsets of this list, so a code
        /// added only to one of those lists has no effect until it is also listed here.
        /// </summary>
        private bool IsCaptureActivity(short nodeType)
        {
            if ((nodeType == 25)
                || (nodeType == 26)
                || (nodeType == 27)
                || (nodeType == 28)
                || (nodeType == 29)
                || (nodeType == 30)
                || (nodeType == 108)
                || (nodeType == 146)
                || (nodeType == 109)
                || (nodeType == 122)
                || (nodeType == 126)
                || (nodeType == 41)
                || (nodeType == 145)
                || (nodeType == 154)
                || (nodeType == 121)
                || (nodeType == 148)
                || (nodeType == 155))
                return true;

            return false;
        }
    }
}
