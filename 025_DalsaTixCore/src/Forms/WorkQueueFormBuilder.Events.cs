/*
 * Builds the work queue form's events and attaches them to the form. It adds .NET calls that load
 * work queue data, a redirect that opens the selected activity, a table-row action, display rules,
 * begin and end conditions, and same-page submit actions. InjectWorkQueueEventsToForm creates each
 * action with a fresh GUID id, the Default language and hard-coded method, rule or parameter
 * settings, then stores it in a builder field. The SDK load calls and the meta filter row action
 * replace any form action with the same name and type, and the load calls are also listed in each
 * Load form event. Most other actions are added only when the form has no action of that name and
 * type, so existing ones keep their old settings. The two definition-field load calls are built
 * only when buildFormData has a WorkType.
 */
namespace DalsaTix.Core.Forms
{
    // System Namespaces
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// The Form Builder implementation to build WorkQueue forms.
    /// </summary>
    /// <seealso cref="DalsaTix.Core.Forms.FormBuilder" />
    public partial class WorkQueueFormBuilder : FormBuilder
    {
        /// <summary>
        /// Injects the work queue events to form.
        /// Makes sure that the form being generated contains necessary events to hook up Get Work Queue and Get Fields For Work Queue Definition forms.
        /// </summary>
        /// <param name="workQueueForm">The work queue form.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
             Justification = "Need to refactor")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "This is ok here")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
            Justification = "This is ok here")]
        private void InjectWorkQueueEventsToForm(Form workQueueForm)
        {
            // Both null checks run before anything on the form is touched, so a missing argument
            // stops the method before any action is removed or added. The second check is on the
            // builder's buildFormData field, not on a parameter, and reports it under the name
            // dataContext.
            ArgumentValidator.ValidateForNotNull("workQueueForm", workQueueForm);
            ArgumentValidator.ValidateForNotNull("dataContext", this.buildFormData);

            // A single Default language entry is set up here and placed in the Languages list of
            // every action built below. Each action gets its own new EventLanguageCollection
            // holding that entry.
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            
            // Each replace-style block below resets this flag to false before its removal loop.
            // The add that each block guards runs while the flag stays false.
            bool actionExists = false;

            #region Firing Events

            // The definition-field load calls are injected only when the build data carries a work
            // type. Without one, the method skips straight to the getWorkQueue block and
            // everything after it, and no definition-field load actions are added or refreshed in
            // this run.
            if (buildFormData != null && buildFormData.WorkType != null)
            {
                // Each injected .NET action calls a named method in TaldeRo.Sdk.dll, loaded
                // from file. The assembly path, class name and method name must match that SDK, or
                // the call fails at run time.
                getFiedsForWQDefinition = new DotNetAction();
                // A new collection per action keeps one action's language list apart from every
                // other action's list.
                getFiedsForWQDefinition.Languages = new EventLanguageCollection();
                getFiedsForWQDefinition.Languages.Add(defaultLanguage);

                // A new GUID is generated on every call, so the id differs each time the form is
                // rebuilt. This method matches existing actions by name and action type, not by
                // this id.
                getFiedsForWQDefinition.Identity.Id = BinaryConverter.GenerateGuid();
                getFiedsForWQDefinition.Identity.Name = "GetFiedsForWQDefinition";
                // The Load action type is what the later loop pairs with each Load form event when
                // it lists this action.
                getFiedsForWQDefinition.Identity.ActionType = FormActionType.Load;
                getFiedsForWQDefinition.Method = new Method();
                getFiedsForWQDefinition.Method.Name = "GetFieldDetailsForDefinition";
                getFiedsForWQDefinition.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
                getFiedsForWQDefinition.Method.AssemblyLoadType = "File";
                getFiedsForWQDefinition.Method.AssemblyName = "TaldeRo.Sdk.dll";
                getFiedsForWQDefinition.Method.ClassName = "TaldeRo.Sdk.WorkQueueDefinitionService";
                // DupMethodNo is 1 and flagged as specified, as on every SDK call built in this
                // method. None of the other actions below set DupMethodNoSpecified to true.
                getFiedsForWQDefinition.Method.DupMethodNo = 1;
                getFiedsForWQDefinition.Method.DupMethodNoSpecified = true;
                // The argument list comes from CreateGetFiedsForWQDefinitionEventParameters in
                // this builder. Per the comment above, it has to fit the named SDK method for the
                // call to succeed at run time.
                getFiedsForWQDefinition.Method.Parameters = this.CreateGetFiedsForWQDefinitionEventParameters();

                // This is the replace step. The first action already on the form with this name
                // and the Load type is removed, so the freshly built one, with its new id and
                // parameters, takes its place. Only that first match is removed.
                foreach (FormAction action in workQueueForm.Actions)
                {
                    if (action.Identity.Name == "GetFiedsForWQDefinition" && action.Identity.ActionType == FormActionType.Load)
                    {
                        // If the action already exists, remove it from the collection.
                        workQueueForm.Actions.Remove(action);
                        // Leaving the loop right after Remove stops the enumeration of the
                        // collection it has just changed.
                        break;
                    }
                }

                //Form Actions
                if (!actionExists)
                {
                    // Because the removal loop ran first, this add puts the new action in place of
                    // the removed one. Rebuilding a form that already had this action therefore
                    // swaps in the new one instead of leaving the old definition.
                    workQueueForm.Actions.Add(getFiedsForWQDefinition);
                }
                //Add Form Action to FormEvents
                foreach (FormEvent formEvent in workQueueForm.FormEvents)
                {
                    // The action is listed as a summary in every Load form event, and events of
                    // other types are left untouched. If the form has no Load event, the action
                    // sits in Actions but no event lists it.
                    if (formEvent.EventType == FormEventType.Load)
                    {
                        // An old summary with the same name and type is dropped first, so the
                        // summary added next refers to the new identity and not to the replaced
                        // action's.
                        foreach (FormActionSummary summary in formEvent.Actions)
                        {
                            if (summary.Identity.Name == getFiedsForWQDefinition.Identity.Name && summary.Identity.ActionType == getFiedsForWQDefinition.Identity.ActionType)
                            {
                                formEvent.Actions.Remove(summary);
                                break;
                            }
                        }

                        // The add is skipped only when GetFormAction still finds a summary with
                        // this name and type in the event, for example a second duplicate that the
                        // single removal above left in place.
                        if (formEvent.GetFormAction(getFiedsForWQDefinition.Identity.Name, getFiedsForWQDefinition.Identity.ActionType) == null)
                        {
                            // The summary holds just the identity (id, name and type), and that
                            // identity is what links the event to the action added to the form.
                            formEvent.Actions.Add(new FormActionSummary() { Identity = getFiedsForWQDefinition.Identity });
                        }
                    }
                }

                // This second definition-field load action is built and hooked into Load events
                // with the same remove-and-replace steps as the one above. It names the same SDK
                // class and method, so what sets it apart is its action name and the parameter
                // list from CreateGetFiedTypesForWQDefinitionEventParameters.
                getFiedTypesForWQDefinition = new DotNetAction();
                getFiedTypesForWQDefinition.Languages = new EventLanguageCollection();
                getFiedTypesForWQDefinition.Languages.Add(defaultLanguage);

                getFiedTypesForWQDefinition.Identity.Id = BinaryConverter.GenerateGuid();
                // This name must match the literal string tested in the removal loop below. If the
                // two differ, rebuilding the form keeps the old action and adds a second one
                // beside it.
                getFiedTypesForWQDefinition.Identity.Name = "GetFieldTypesForWQDefinition";
                getFiedTypesForWQDefinition.Identity.ActionType = FormActionType.Load;
                getFiedTypesForWQDefinition.Method = new Method();
                getFiedTypesForWQDefinition.Method.Name = "GetFieldDetailsForDefinition";
                getFiedTypesForWQDefinition.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
                getFiedTypesForWQDefinition.Method.AssemblyLoadType = "File";
                getFiedTypesForWQDefinition.Method.AssemblyName = "TaldeRo.Sdk.dll";
                getFiedTypesForWQDefinition.Method.ClassName = "TaldeRo.Sdk.WorkQueueDefinitionService";
                getFiedTypesForWQDefinition.Method.DupMethodNo = 1;
                getFiedTypesForWQDefinition.Method.DupMethodNoSpecified = true;
                getFiedTypesForWQDefinition.Method.Parameters = this.CreateGetFiedTypesForWQDefinitionEventParameters();

                // The flag is reset before the second replace block, so each block's guarded add
                // does not depend on the previous block.
                actionExists = false;
                foreach (FormAction action in workQueueForm.Actions)
                {
                    // The comparison uses C# string ==, which is ordinal and case-sensitive.
                    // "GetFieldTypesForWQDefinition" must agree with the identity name exactly,
                    // letter case included.
                    if (action.Identity.Name == "GetFieldTypesForWQDefinition" && action.Identity.ActionType == FormActionType.Load)
                    {
                        // If the action already exists, remove it from the collection.
                        workQueueForm.Actions.Remove(action);
                        break;
                    }
                }
                //Form Actions
                if (!actionExists)
                {
                    // The new action takes the place of the first matching action removed above,
                    // so its fresh id is the one that the Load event summaries below point to.
                    workQueueForm.Actions.Add(getFiedTypesForWQDefinition);
                }
                //Add Form Action to FormEvents
                foreach (FormEvent formEvent in workQueueForm.FormEvents)
                {
                    // Only Load events are changed here, the same as for the first
                    // definition-field action.
                    if (formEvent.EventType == FormEventType.Load)
                    {
                        foreach (FormActionSummary summary in formEvent.Actions)
                        {
                            // A summary whose name and type match the new action is removed first,
                            // so the event lists the rebuilt action and not a summary left from an
                            // earlier build.
                            if (summary.Identity.Name == getFiedTypesForWQDefinition.Identity.Name && summary.Identity.ActionType == getFiedTypesForWQDefinition.Identity.ActionType)
                            {
                                formEvent.Actions.Remove(summary);
                                break;
                            }
                        }

                        // The summary is added unless GetFormAction still returns a match in this
                        // event after the single removal above.
                        if (formEvent.GetFormAction(getFiedTypesForWQDefinition.Identity.Name, getFiedTypesForWQDefinition.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = getFiedTypesForWQDefinition.Identity });
                        }
                    }
                }
            }

            // This action is built whether or not a work type is present. getWorkQueue calls
            // GetWorkQueue2 on the SDK ActivityService class and, like the definition-field calls,
            // it is replaced on each build and listed in every Load form event.
            getWorkQueueEvent = new DotNetAction();
            getWorkQueueEvent.Languages = new EventLanguageCollection();
            getWorkQueueEvent.Languages.Add(defaultLanguage);

            getWorkQueueEvent.Identity.Id = BinaryConverter.GenerateGuid();
            // The name starts with a lowercase g, and the removal loop below compares it with
            // ordinal ==. Both places must keep the same spelling and case.
            getWorkQueueEvent.Identity.Name = "getWorkQueue";
            getWorkQueueEvent.Identity.ActionType = FormActionType.Load;
            getWorkQueueEvent.Method = new Method();
            getWorkQueueEvent.Method.Name = "GetWorkQueue2";
            getWorkQueueEvent.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            getWorkQueueEvent.Method.AssemblyLoadType = "File";
            getWorkQueueEvent.Method.AssemblyName = "TaldeRo.Sdk.dll";
            getWorkQueueEvent.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            getWorkQueueEvent.Method.DupMethodNo = 1;
            getWorkQueueEvent.Method.DupMethodNoSpecified = true;
            // The arguments for GetWorkQueue2 come from CreateGetWorkQueueEventParameters in this
            // builder.
            getWorkQueueEvent.Method.Parameters = this.CreateGetWorkQueueEventParameters();
          

            // The flag is reset again, so the getWorkQueue add below runs after its own removal
            // loop.
            actionExists = false;
            // The first form action named getWorkQueue with the Load type is removed, so the add
            // below replaces it with the new definition.
            foreach (FormAction action in workQueueForm.Actions)
            {
                if (action.Identity.Name == "getWorkQueue" && action.Identity.ActionType == FormActionType.Load)
                {
                    // If the action already exists, remove it from the collection.
                    workQueueForm.Actions.Remove(action);
                    break;
                }
            }
            //Form Actions
            if (!actionExists)
            {
                workQueueForm.Actions.Add(getWorkQueueEvent);
            }
            //Add Form Action to FormEvents
            foreach (FormEvent formEvent in workQueueForm.FormEvents)
            {
                // Load event summaries are refreshed the same way as for the definition-field
                // calls. When buildFormData has no work type, this is the only SDK load call that
                // this run adds to the Load events.
                if (formEvent.EventType == FormEventType.Load)
                {
                    foreach (FormActionSummary summary in formEvent.Actions)
                    {
                        if (summary.Identity.Name == getWorkQueueEvent.Identity.Name && summary.Identity.ActionType == getWorkQueueEvent.Identity.ActionType)
                        {
                            formEvent.Actions.Remove(summary);
                            break;
                        }
                    }

                    // The summary is added unless the event still has another summary with this
                    // name and type after the single removal.
                    if (formEvent.GetFormAction(getWorkQueueEvent.Identity.Name, getWorkQueueEvent.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(new FormActionSummary() { Identity = getWorkQueueEvent.Identity });
                    }
                }
            }
            #endregion

           
            // This is a redirect, not a .NET call, and it opens a page chosen from the work queue
            // table in a new window. It is added only if the form lacks a takeActivity redirect,
            // so an existing one keeps its own page and settings.
            takeActivityEvent = new RedirectAction();
            takeActivityEvent.Languages = new EventLanguageCollection();
            takeActivityEvent.Languages.Add(defaultLanguage);

            takeActivityEvent.Identity.Id = BinaryConverter.GenerateGuid();
            takeActivityEvent.Identity.Name = "takeActivity";
            takeActivityEvent.Identity.ActionType = FormActionType.Redirect;
            takeActivityEvent.Method = new Method();
            // No method is called for a redirect, so the method number is marked as not specified.
            takeActivityEvent.Method.DupMethodNoSpecified = false;
            takeActivityEvent.Redirect = new Redirect();
            takeActivityEvent.Redirect.IsModalWindow = false;
            // The page string refers to tableWorkQueue fields for the target page and for the
            // JOB_ID, EPC and NODE_ID query values, plus SESSION_ID. It is stored exactly as
            // written and marked Dynamic below.
            takeActivityEvent.Redirect.Page = "tableWorkQueue.AssociatedFile?SESSION_ID=SESSION_ID&JOB_ID=tableWorkQueue.JobId&EPC=tableWorkQueue.Epc&NODE_ID=tableWorkQueue.NodeId";
            // The target is stored as the text name of WindowType.New. The popup width and height
            // of 800 and 500 go with a non-modal window.
            takeActivityEvent.Redirect.Target = WindowType.New.ToString();
            takeActivityEvent.Redirect.RedirectType = "Dynamic";
            takeActivityEvent.Redirect.PopupWidth = 800;
            takeActivityEvent.Redirect.PopupHeight = 500;
            takeActivityEvent.Redirect.RedirectFormType = RedirectEventType.CustomWorkType;
          

            // This is the keep-existing pattern. Unlike the load calls, an action already on the
            // form under this name and type stays in place, and the newly built object is only
            // kept in the builder field.
            if (workQueueForm.GetFormAction(takeActivityEvent.Identity.Name, takeActivityEvent.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(takeActivityEvent);
            }

            // add meta filter event
            addMetaFilterEvent = new AddTableRowAction();
            addMetaFilterEvent.Languages = new EventLanguageCollection();
            addMetaFilterEvent.Languages.Add(defaultLanguage);

            addMetaFilterEvent.Identity.Id = BinaryConverter.GenerateGuid();
            // The name is spelled addMetaFileter, and the removal loop below matches that exact
            // spelling. If one changes without the other, the old action stays on the form beside
            // the new one.
            addMetaFilterEvent.Identity.Name = "addMetaFileter";
            addMetaFilterEvent.Identity.ActionType = FormActionType.TableAddRow;
            addMetaFilterEvent.Method = new Method();
            addMetaFilterEvent.Method.DupMethodNoSpecified = false;
            // The TableAddRow action gets its parameters from CreateAddMetaFilterEventParameters
            // in this builder.
            addMetaFilterEvent.Method.Parameters = this.CreateAddMetaFilterEventParameters();

            actionExists = false;
            // This uses the replace pattern, as the load calls do, but adds no form event summary.
            // The action is only placed in the form's Actions list.
            foreach (FormAction action in workQueueForm.Actions)
            {
                if (action.Identity.Name == "addMetaFileter" 
                    && action.Identity.ActionType == FormActionType.TableAddRow)
                {
                    // If the action already exists, remove it from the collection.
                    workQueueForm.Actions.Remove(action);
                    break;
                }
            }

            //Form Actions
            if (!actionExists)
            {
                // With the first matching action removed above, the rebuilt row action takes its
                // place in Actions.
                workQueueForm.Actions.Add(addMetaFilterEvent);
            } 


            // This display rule is driven by the chkShowSearch check box. When the box's value
            // equals "true" the true display settings apply, and any other value applies the false
            // settings.
            showHideSearchEvent = new DisplayRuleAction();
            showHideSearchEvent.Languages = new EventLanguageCollection();
            showHideSearchEvent.Languages.Add(defaultLanguage);

            showHideSearchEvent.Identity.Id = BinaryConverter.GenerateGuid();
            showHideSearchEvent.Identity.Name = "showHideSearch";
            showHideSearchEvent.Identity.ActionType = FormActionType.DisplayRule;
            showHideSearchEvent.Method = new Method();
            showHideSearchEvent.Method.DupMethodNoSpecified = false;
            showHideSearchEvent.Rule = new DisplayRule();
            showHideSearchEvent.Rule.Conditions = new ConditionCollection();
            // The value "true" is compared as text (FieldType Text), so the check box value has to
            // arrive as that string for the rule to take its true branch.
            showHideSearchEvent.Rule.Conditions.Add(new Condition()
            {
                Id = "chkShowSearch",
                Operator = "EQUALS",
                Value = "true",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.CheckBox,
                FieldType = SourceDataType.Text
            });
            // Both setting lists come from the builder's
            // GetTrueDisplaySettingsForShowSearchDisplayRule and
            // GetFalseDisplaySettingsForShowSearchDisplayRule methods. For example, ticking the
            // box applies the first list and clearing it applies the second.
            showHideSearchEvent.Rule.DisplaySettings = this.GetTrueDisplaySettingsForShowSearchDisplayRule();
            showHideSearchEvent.Rule.DisplaySettingsFalse = this.GetFalseDisplaySettingsForShowSearchDisplayRule();

            // The rule is added only when missing, so a showHideSearch rule already on the form
            // keeps its older conditions and settings.
            if (workQueueForm.GetFormAction(showHideSearchEvent.Identity.Name, showHideSearchEvent.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(showHideSearchEvent);
            }

            //Added new same page event to update activity priority
            setActivityPrioritySamePageAction = new SamePageAction();
            setActivityPrioritySamePageAction.Languages = new EventLanguageCollection();
            setActivityPrioritySamePageAction.Languages.Add(defaultLanguage);

            setActivityPrioritySamePageAction.Identity.Id = BinaryConverter.GenerateGuid();
            setActivityPrioritySamePageAction.Identity.Name = "SetActivityPrioritySamePageAction";
            // This is a Submit action with no SDK method. Its one in-parameter names the form
            // field ddlPriority with an inline subfield of All.
            setActivityPrioritySamePageAction.Identity.ActionType = FormActionType.Submit;
            setActivityPrioritySamePageAction.Method = new Method() { DupMethodNoSpecified = false };
            setActivityPrioritySamePageAction.Method.Parameters = new ParameterCollection();
            Parameter activityPriorityParameter = new Parameter();
            activityPriorityParameter.Direction = "in";
            activityPriorityParameter.Source = "form";
            activityPriorityParameter.Field = "ddlPriority";
            activityPriorityParameter.Value = "Value";
            activityPriorityParameter.SubfieldSource = "inline";
            activityPriorityParameter.Subfield = "All";
            activityPriorityParameter.Selection = false;
            // The job-priority action below is built the same way, with only the action name and
            // the field ddlJobPriority changed.
            setActivityPrioritySamePageAction.Method.Parameters.Add(activityPriorityParameter);

            // The action is added only when the form has no Submit action with this name, so its
            // parameter list is not refreshed on a rebuild.
            if (workQueueForm.GetFormAction(setActivityPrioritySamePageAction.Identity.Name, setActivityPrioritySamePageAction.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(setActivityPrioritySamePageAction);
            }

            //Added new same page event to update job priority
            setJobPrioritySamePageAction = new SamePageAction();
            setJobPrioritySamePageAction.Languages = new EventLanguageCollection();
            setJobPrioritySamePageAction.Languages.Add(defaultLanguage);

            setJobPrioritySamePageAction.Identity.Id = BinaryConverter.GenerateGuid();
            setJobPrioritySamePageAction.Identity.Name = "SetJobPrioritySamePageAction";
            setJobPrioritySamePageAction.Identity.ActionType = FormActionType.Submit;
            setJobPrioritySamePageAction.Method = new Method() { DupMethodNoSpecified = false };
            setJobPrioritySamePageAction.Method.Parameters = new ParameterCollection();
            Parameter jobPriorityParameter = new Parameter();
            jobPriorityParameter.Direction = "in";
            jobPriorityParameter.Source = "form";
            // ddlJobPriority replaces ddlPriority here. Otherwise the parameter matches the
            // activity version field for field.
            jobPriorityParameter.Field = "ddlJobPriority";
            jobPriorityParameter.Value = "Value";
            jobPriorityParameter.SubfieldSource = "inline";
            jobPriorityParameter.Subfield = "All";
            jobPriorityParameter.Selection = false;
            setJobPrioritySamePageAction.Method.Parameters.Add(jobPriorityParameter);

            if (workQueueForm.GetFormAction(setJobPrioritySamePageAction.Identity.Name, setJobPrioritySamePageAction.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(setJobPrioritySamePageAction);
            }

            //Added show hide action when priority type dropdown changed
            showHidePriorityDropdownRuleAction = new DisplayRuleAction();
            showHidePriorityDropdownRuleAction.Languages = new EventLanguageCollection();
            showHidePriorityDropdownRuleAction.Languages.Add(defaultLanguage);

            showHidePriorityDropdownRuleAction.Identity.Id = BinaryConverter.GenerateGuid();
            showHidePriorityDropdownRuleAction.Identity.Name = "ShowHidePriorityControlsDisplayRule";
            showHidePriorityDropdownRuleAction.Identity.ActionType = FormActionType.DisplayRule;
            showHidePriorityDropdownRuleAction.Method = new Method() { DupMethodNoSpecified = false };
            showHidePriorityDropdownRuleAction.Rule = new DisplayRule();
            showHidePriorityDropdownRuleAction.Rule.Conditions = new ConditionCollection();
            // A ddlPriorityType value of "0" gives the true display settings, and any other value
            // gives the false ones. The same "0" is the firing condition of
            // IfPriorityTypeIsActivityBeginCondition below, while "1" fires the job condition.
            showHidePriorityDropdownRuleAction.Rule.Conditions.Add(new Condition()
            {
                Id = "ddlPriorityType",
                Operator = "EQUALS",
                Value = "0",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });
            // The true and false setting lists come from the builder's
            // GetTrueDisplaySettingsForShowHidePriorityDisplayRule and
            // GetFalseDisplaySettingsForShowHidePriorityDisplayRule methods.
            showHidePriorityDropdownRuleAction.Rule.DisplaySettings = this.GetTrueDisplaySettingsForShowHidePriorityDisplayRule();
            showHidePriorityDropdownRuleAction.Rule.DisplaySettingsFalse = this.GetFalseDisplaySettingsForShowHidePriorityDisplayRule();

            if (workQueueForm.GetFormAction(showHidePriorityDropdownRuleAction.Identity.Name, showHidePriorityDropdownRuleAction.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(showHidePriorityDropdownRuleAction);
            }

            //Add Start Begin Exicution condition
            ifPriorityTypeIsActivityBeginCondition = new BeginConditionAction();
            ifPriorityTypeIsActivityBeginCondition.Languages = new EventLanguageCollection();
            ifPriorityTypeIsActivityBeginCondition.Languages.Add(defaultLanguage);

            ifPriorityTypeIsActivityBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifPriorityTypeIsActivityBeginCondition.Identity.Name = "IfPriorityTypeIsActivityBeginCondition";
            ifPriorityTypeIsActivityBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifPriorityTypeIsActivityBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            // The test sits in a FiringCondition rather than a display rule. The Begin action
            // holds the test, and the End partner built next carries no condition of its own.
            ifPriorityTypeIsActivityBeginCondition.FiringCondition = new ConditionCollection();
            ifPriorityTypeIsActivityBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "ddlPriorityType",
                Operator = "EQUALS",
                Value = "0",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifPriorityTypeIsActivityBeginCondition.Identity.Name, ifPriorityTypeIsActivityBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifPriorityTypeIsActivityBeginCondition);
            }

            //Add End Condition Execution
            ifPriorityTypeIsActivityEndCondition = new EndConditionAction();
            ifPriorityTypeIsActivityEndCondition.Languages = new EventLanguageCollection();
            ifPriorityTypeIsActivityEndCondition.Languages.Add(defaultLanguage);

            ifPriorityTypeIsActivityEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifPriorityTypeIsActivityEndCondition.Identity.Name = "IfPriorityTypeIsActivityEndCondition";
            ifPriorityTypeIsActivityEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifPriorityTypeIsActivityEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifPriorityTypeIsActivityEndCondition.Identity.Name, ifPriorityTypeIsActivityEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifPriorityTypeIsActivityEndCondition);
            }

            //Add Start Begin Exicution condition
            ifPriorityTypeIsJobBeginCondition = new BeginConditionAction();
            ifPriorityTypeIsJobBeginCondition.Languages = new EventLanguageCollection();
            ifPriorityTypeIsJobBeginCondition.Languages.Add(defaultLanguage);

            ifPriorityTypeIsJobBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifPriorityTypeIsJobBeginCondition.Identity.Name = "IfPriorityTypeIsJobBeginCondition";
            ifPriorityTypeIsJobBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifPriorityTypeIsJobBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifPriorityTypeIsJobBeginCondition.FiringCondition = new ConditionCollection();
            // This job variant fires when ddlPriorityType equals "1". A value that is neither "0"
            // nor "1" fires neither of the two Begin conditions.
            ifPriorityTypeIsJobBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "ddlPriorityType",
                Operator = "EQUALS",
                Value = "1",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifPriorityTypeIsJobBeginCondition.Identity.Name, ifPriorityTypeIsJobBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifPriorityTypeIsJobBeginCondition);
            }

            //Add End Condition Execution
            ifPriorityTypeIsJobEndCondition = new EndConditionAction();
            ifPriorityTypeIsJobEndCondition.Languages = new EventLanguageCollection();
            ifPriorityTypeIsJobEndCondition.Languages.Add(defaultLanguage);

            ifPriorityTypeIsJobEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifPriorityTypeIsJobEndCondition.Identity.Name = "IfPriorityTypeIsJobEndCondition";
            ifPriorityTypeIsJobEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifPriorityTypeIsJobEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifPriorityTypeIsJobEndCondition.Identity.Name, ifPriorityTypeIsJobEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifPriorityTypeIsJobEndCondition);
            }

            //Added new same page event to update priority form variable
            setActivityPriorityFormVariableSamePageAction = new SamePageAction();
            setActivityPriorityFormVariableSamePageAction.Languages = new EventLanguageCollection();
            setActivityPriorityFormVariableSamePageAction.Languages.Add(defaultLanguage);

            setActivityPriorityFormVariableSamePageAction.Identity.Id = BinaryConverter.GenerateGuid();
            setActivityPriorityFormVariableSamePageAction.Identity.Name = "UpdatePriorityForActivityFormVariableSamePage";
            setActivityPriorityFormVariableSamePageAction.Identity.ActionType = FormActionType.Submit;
            setActivityPriorityFormVariableSamePageAction.Method = new Method() { DupMethodNoSpecified = false };
            setActivityPriorityFormVariableSamePageAction.Method.Parameters = new ParameterCollection();

            Parameter actPriorityParameter = new Parameter();
            actPriorityParameter.Direction = "in";
            // Here the source field is the PriorityFormVariable form variable, and the subfield
            // comes from the ddlPriority control. SetActivityPrioritySamePageAction above instead
            // uses the control itself as its source with an inline subfield.
            actPriorityParameter.Source = "formvariable";
            actPriorityParameter.Field = "PriorityFormVariable";
            actPriorityParameter.Value = "Value";
            actPriorityParameter.SubfieldSource = "form";
            actPriorityParameter.Subfield = "ddlPriority";
            actPriorityParameter.Selection = false;

            setActivityPriorityFormVariableSamePageAction.Method.Parameters.Add(actPriorityParameter);

            if (workQueueForm.GetFormAction(setActivityPriorityFormVariableSamePageAction.Identity.Name, setActivityPriorityFormVariableSamePageAction.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(setActivityPriorityFormVariableSamePageAction);
            }


            //Added new same page event to update priority form variable
            setJobPriorityFormVariableSamePageAction = new SamePageAction();
            setJobPriorityFormVariableSamePageAction.Languages = new EventLanguageCollection();
            setJobPriorityFormVariableSamePageAction.Languages.Add(defaultLanguage);

            setJobPriorityFormVariableSamePageAction.Identity.Id = BinaryConverter.GenerateGuid();
            setJobPriorityFormVariableSamePageAction.Identity.Name = "UpdatePriorityForJobFormVariableSamePage";
            setJobPriorityFormVariableSamePageAction.Identity.ActionType = FormActionType.Submit;
            setJobPriorityFormVariableSamePageAction.Method = new Method() { DupMethodNoSpecified = false };
            setJobPriorityFormVariableSamePageAction.Method.Parameters = new ParameterCollection();

            Parameter jobPriorityFormVariableParameter = new Parameter();
            jobPriorityFormVariableParameter.Direction = "in";
            // This names the same PriorityFormVariable as the activity action above. The two
            // actions differ only in which dropdown supplies the subfield (ddlJobPriority here)
            // and in their names.
            jobPriorityFormVariableParameter.Source = "formvariable";
            jobPriorityFormVariableParameter.Field = "PriorityFormVariable";
            jobPriorityFormVariableParameter.Value = "Value";
            jobPriorityFormVariableParameter.SubfieldSource = "form";
            jobPriorityFormVariableParameter.Subfield = "ddlJobPriority";
            jobPriorityFormVariableParameter.Selection = false;

            setJobPriorityFormVariableSamePageAction.Method.Parameters.Add(jobPriorityFormVariableParameter);

            if (workQueueForm.GetFormAction(setJobPriorityFormVariableSamePageAction.Identity.Name, setJobPriorityFormVariableSamePageAction.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(setJobPriorityFormVariableSamePageAction);
            }
            //Add Start Begin Exicution condition
            ifShowSearchBeginCondition = new BeginConditionAction();
            ifShowSearchBeginCondition.Languages = new EventLanguageCollection();
            ifShowSearchBeginCondition.Languages.Add(defaultLanguage);

            ifShowSearchBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifShowSearchBeginCondition.Identity.Name = "IfShowSearchBeginCondition";
            ifShowSearchBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifShowSearchBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifShowSearchBeginCondition.FiringCondition = new ConditionCollection();
            // The action fires when chkShowSearch equals "true", the same test as the
            // showHideSearch display rule. IfHideSearchBeginCondition below fires on "false", so a
            // value that is neither string fires neither of them.
            ifShowSearchBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "chkShowSearch",
                Operator = "EQUALS",
                Value = "true",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.CheckBox,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifShowSearchBeginCondition.Identity.Name, ifShowSearchBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifShowSearchBeginCondition);
            }

            //Add End Condition Execution
            ifShowSearchEndCondition = new EndConditionAction();
            ifShowSearchEndCondition.Languages = new EventLanguageCollection();
            ifShowSearchEndCondition.Languages.Add(defaultLanguage);

            ifShowSearchEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifShowSearchEndCondition.Identity.Name = "IfShowSearchEndCondition";
            ifShowSearchEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifShowSearchEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifShowSearchEndCondition.Identity.Name, ifShowSearchEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifShowSearchEndCondition);
            }

            //Add Start Begin Exicution condition
            ifHideSearchBeginCondition = new BeginConditionAction();
            ifHideSearchBeginCondition.Languages = new EventLanguageCollection();
            ifHideSearchBeginCondition.Languages.Add(defaultLanguage);

            ifHideSearchBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifHideSearchBeginCondition.Identity.Name = "IfHideSearchBeginCondition";
            ifHideSearchBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifHideSearchBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifHideSearchBeginCondition.FiringCondition = new ConditionCollection();
            // "false" is compared as text, the counterpart of "true" in
            // IfShowSearchBeginCondition.
            ifHideSearchBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "chkShowSearch",
                Operator = "EQUALS",
                Value = "false",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.CheckBox,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifHideSearchBeginCondition.Identity.Name, ifHideSearchBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifHideSearchBeginCondition);
            }

            //Add End Condition Execution
            ifHideSearchEndCondition = new EndConditionAction();
            ifHideSearchEndCondition.Languages = new EventLanguageCollection();
            ifHideSearchEndCondition.Languages.Add(defaultLanguage);

            ifHideSearchEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            // The identity name is IfhideSearchEndCondition, with a lowercase h, unlike
            // IfShowSearchEndCondition. Any lookup by name has to use this exact spelling.
            ifHideSearchEndCondition.Identity.Name = "IfhideSearchEndCondition";
            ifHideSearchEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifHideSearchEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifHideSearchEndCondition.Identity.Name, ifHideSearchEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifHideSearchEndCondition);
            }

            //Add Start Begin Exicution condition
            ifActivityPriorityForAllBeginCondition = new BeginConditionAction();
            ifActivityPriorityForAllBeginCondition.Languages = new EventLanguageCollection();
            ifActivityPriorityForAllBeginCondition.Languages.Add(defaultLanguage);

            ifActivityPriorityForAllBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifActivityPriorityForAllBeginCondition.Identity.Name = "IfActivityPriorityForAllBeginCondition";
            ifActivityPriorityForAllBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifActivityPriorityForAllBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifActivityPriorityForAllBeginCondition.FiringCondition = new ConditionCollection();
            // ddlPriority is compared with the inline value "101". The NotAll pair below uses "NOT
            // EQUALS" with the same value, so for any ddlPriority value one or the other of the
            // two firing conditions holds.
            ifActivityPriorityForAllBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "ddlPriority",
                Operator = "EQUALS",
                Value = "101",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifActivityPriorityForAllBeginCondition.Identity.Name, ifActivityPriorityForAllBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifActivityPriorityForAllBeginCondition);
            }

            //Add End Condition Execution
            ifActivityPriorityForAllEndCondition = new EndConditionAction();
            ifActivityPriorityForAllEndCondition.Languages = new EventLanguageCollection();
            ifActivityPriorityForAllEndCondition.Languages.Add(defaultLanguage);

            ifActivityPriorityForAllEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifActivityPriorityForAllEndCondition.Identity.Name = "IfActivityPriorityForAllEndCondition";
            ifActivityPriorityForAllEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifActivityPriorityForAllEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifActivityPriorityForAllEndCondition.Identity.Name, ifActivityPriorityForAllEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifActivityPriorityForAllEndCondition);
            }
            //Add Start Begin Exicution condition
            ifActivityPriorityForNotAllBeginCondition = new BeginConditionAction();
            ifActivityPriorityForNotAllBeginCondition.Languages = new EventLanguageCollection();
            ifActivityPriorityForNotAllBeginCondition.Languages.Add(defaultLanguage);

            ifActivityPriorityForNotAllBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifActivityPriorityForNotAllBeginCondition.Identity.Name = "IfActivityPriorityForNotAllBeginCondition";
            ifActivityPriorityForNotAllBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifActivityPriorityForNotAllBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifActivityPriorityForNotAllBeginCondition.FiringCondition = new ConditionCollection();
            // This is the complement of the condition above: same control and value, with the
            // operator "NOT EQUALS".
            ifActivityPriorityForNotAllBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "ddlPriority",
                Operator = "NOT EQUALS",
                Value = "101",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifActivityPriorityForNotAllBeginCondition.Identity.Name, ifActivityPriorityForNotAllBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifActivityPriorityForNotAllBeginCondition);
            }

            //Add End Condition Execution
            ifActivityPriorityForNotAllEndCondition = new EndConditionAction();
            ifActivityPriorityForNotAllEndCondition.Languages = new EventLanguageCollection();
            ifActivityPriorityForNotAllEndCondition.Languages.Add(defaultLanguage);

            ifActivityPriorityForNotAllEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifActivityPriorityForNotAllEndCondition.Identity.Name = "IfActivityPriorityForNotAllEndCondition";
            ifActivityPriorityForNotAllEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifActivityPriorityForNotAllEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifActivityPriorityForNotAllEndCondition.Identity.Name, ifActivityPriorityForNotAllEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifActivityPriorityForNotAllEndCondition);
            }

            //Add Start Begin Exicution condition
            ifJobPriorityForAllBeginCondition = new BeginConditionAction();
            ifJobPriorityForAllBeginCondition.Languages = new EventLanguageCollection();
            ifJobPriorityForAllBeginCondition.Languages.Add(defaultLanguage);

            ifJobPriorityForAllBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            // The identity names in this pair read IfJobPriorityIs..., while the builder fields
            // are called ifJobPriorityFor.... Lookups on the form go by the identity name.
            ifJobPriorityForAllBeginCondition.Identity.Name = "IfJobPriorityIsForAllBeginCondition";
            ifJobPriorityForAllBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifJobPriorityForAllBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifJobPriorityForAllBeginCondition.FiringCondition = new ConditionCollection();
            // This is the same "101" test as the activity pair, applied to ddlJobPriority instead
            // of ddlPriority.
            ifJobPriorityForAllBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "ddlJobPriority",
                Operator = "EQUALS",
                Value = "101",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifJobPriorityForAllBeginCondition.Identity.Name, ifJobPriorityForAllBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifJobPriorityForAllBeginCondition);
            }

            //Add End Condition Execution
            ifJobPriorityForAllEndCondition = new EndConditionAction();
            ifJobPriorityForAllEndCondition.Languages = new EventLanguageCollection();
            ifJobPriorityForAllEndCondition.Languages.Add(defaultLanguage);

            ifJobPriorityForAllEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifJobPriorityForAllEndCondition.Identity.Name = "IfJobPriorityIsForAllEndCondition";
            ifJobPriorityForAllEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifJobPriorityForAllEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifJobPriorityForAllEndCondition.Identity.Name, ifJobPriorityForAllEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifJobPriorityForAllEndCondition);
            }

            //Add Start Begin Exicution condition
            ifJobPriorityForNotAllBeginCondition = new BeginConditionAction();
            ifJobPriorityForNotAllBeginCondition.Languages = new EventLanguageCollection();
            ifJobPriorityForNotAllBeginCondition.Languages.Add(defaultLanguage);

            ifJobPriorityForNotAllBeginCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifJobPriorityForNotAllBeginCondition.Identity.Name = "IfJobPriorityIsNotAllBeginCondition";
            ifJobPriorityForNotAllBeginCondition.Identity.ActionType = FormActionType.BeginCondition;
            ifJobPriorityForNotAllBeginCondition.Method = new Method() { DupMethodNoSpecified = false };
            ifJobPriorityForNotAllBeginCondition.FiringCondition = new ConditionCollection();
            // This is the complement for the job dropdown. Together with the condition above, it
            // splits ddlJobPriority values into "101" and everything else.
            ifJobPriorityForNotAllBeginCondition.FiringCondition.Add(new Condition()
            {
                Id = "ddlJobPriority",
                Operator = "NOT EQUALS",
                Value = "101",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.DropDownList,
                FieldType = SourceDataType.Text
            });

            if (workQueueForm.GetFormAction(ifJobPriorityForNotAllBeginCondition.Identity.Name, ifJobPriorityForNotAllBeginCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifJobPriorityForNotAllBeginCondition);
            }

            //Add End Condition Execution
            ifJobPriorityForNotAllEndCondition = new EndConditionAction();
            ifJobPriorityForNotAllEndCondition.Languages = new EventLanguageCollection();
            ifJobPriorityForNotAllEndCondition.Languages.Add(defaultLanguage);

            ifJobPriorityForNotAllEndCondition.Identity.Id = BinaryConverter.GenerateGuid();
            ifJobPriorityForNotAllEndCondition.Identity.Name = "IfJobPriorityIsNotAllEndCondition";
            ifJobPriorityForNotAllEndCondition.Identity.ActionType = FormActionType.EndCondition;
            ifJobPriorityForNotAllEndCondition.Method = new Method() { DupMethodNoSpecified = false };

            if (workQueueForm.GetFormAction(ifJobPriorityForNotAllEndCondition.Identity.Name, ifJobPriorityForNotAllEndCondition.Identity.ActionType) == null)
            {
                workQueueForm.Actions.Add(ifJobPriorityForNotAllEndCondition);
            }

            // This is a Submit action with three in-parameters and no SDK call. It passes
            // txtPageDirection with the inline subfield "1", txtStartDueDate with the
            // txtFirstDueDate control, and txtStartPendingTime with txtFirstPendingTime.
            // nextSamePage below uses "0" and the Last fields instead.
            backSamePageEvent = new SamePageAction();
            backSamePageEvent.Languages = new EventLanguageCollection();
            backSamePageEvent.Languages.Add(defaultLanguage);

            backSamePageEvent.Identity.Id = BinaryConverter.GenerateGuid();
            backSamePageEvent.Identity.Name = "backSamePage";
            backSamePageEvent.Identity.ActionType = FormActionType.Submit;
            backSamePageEvent.Method = new Method();
            backSamePageEvent.Method.Parameters = new ParameterCollection();
            Parameter directionParameter = new Parameter();
            directionParameter.Direction = "in";
            // The sources here are written "Form" and "Inline" with capitals, while the priority
            // actions use "form" and "inline". Each spelling is stored as given.
            directionParameter.Source = "Form";
            directionParameter.Field = "txtPageDirection";
            directionParameter.Value = "Value";
            directionParameter.SubfieldSource = "Inline";
            directionParameter.Subfield = "1";
            directionParameter.Selection = false;
            backSamePageEvent.Method.Parameters.Add(directionParameter);

            Parameter startDueDateParameter = new Parameter();
            startDueDateParameter.Direction = "in";
            startDueDateParameter.Source = "Form";
            startDueDateParameter.Field = "txtStartDueDate";
            startDueDateParameter.Value = "Value";
            startDueDateParameter.SubfieldSource = "Form";
            startDueDateParameter.Subfield = "txtFirstDueDate";
            startDueDateParameter.Selection = false;
            backSamePageEvent.Method.Parameters.Add(startDueDateParameter);

            Parameter startPendingTimeParameter = new Parameter();
            startPendingTimeParameter.Direction = "in";
            startPendingTimeParameter.Source = "Form";
            startPendingTimeParameter.Field = "txtStartPendingTime";
            startPendingTimeParameter.Value = "Value";
            startPendingTimeParameter.SubfieldSource = "Form";
            startPendingTimeParameter.Subfield = "txtFirstPendingTime";
            startPendingTimeParameter.Selection = false;
            backSamePageEvent.Method.Parameters.Add(startPendingTimeParameter);

            backSamePageEvent.Method.DupMethodNoSpecified = false;

            // The action is added only when missing, so an existing backSamePage keeps its earlier
            // parameters even if the list above changes.
            var backSamePageAction = workQueueForm.GetFormAction(backSamePageEvent.Identity.Name, backSamePageEvent.Identity.ActionType);
            if (backSamePageAction == null)
            {
                workQueueForm.Actions.Add(backSamePageEvent);
            }

            nextSamePageEvent = new SamePageAction();
            nextSamePageEvent.Languages = new EventLanguageCollection();
            nextSamePageEvent.Languages.Add(defaultLanguage);

            nextSamePageEvent.Identity.Id = BinaryConverter.GenerateGuid();
            nextSamePageEvent.Identity.Name = "nextSamePage";
            nextSamePageEvent.Identity.ActionType = FormActionType.Submit;
            nextSamePageEvent.Method = new Method();
            nextSamePageEvent.Method.Parameters = new ParameterCollection();
            Parameter nextPageDirectionParameter = new Parameter();
            nextPageDirectionParameter.Direction = "in";
            nextPageDirectionParameter.Source = "Form";
            nextPageDirectionParameter.Field = "txtPageDirection";
            nextPageDirectionParameter.Value = "Value";
            nextPageDirectionParameter.SubfieldSource = "Inline";
            // The subfield "0" is the value this action pairs with txtPageDirection, where
            // backSamePage uses "1" for the same field.
            nextPageDirectionParameter.Subfield = "0";
            nextPageDirectionParameter.Selection = false;
            nextSamePageEvent.Method.Parameters.Add(nextPageDirectionParameter);

            Parameter nextStartDueDateParameter = new Parameter();
            nextStartDueDateParameter.Direction = "in";
            nextStartDueDateParameter.Source = "Form";
            nextStartDueDateParameter.Field = "txtStartDueDate";
            nextStartDueDateParameter.Value = "Value";
            nextStartDueDateParameter.SubfieldSource = "Form";
            // The due date and pending time subfields point at the Last controls, which mirrors
            // the First controls that backSamePage uses.
            nextStartDueDateParameter.Subfield = "txtLastDueDate";
            nextStartDueDateParameter.Selection = false;
            nextSamePageEvent.Method.Parameters.Add(nextStartDueDateParameter);

            Parameter nextStartPendingTimeParameter = new Parameter();
            nextStartPendingTimeParameter.Direction = "in";
            nextStartPendingTimeParameter.Source = "Form";
            nextStartPendingTimeParameter.Field = "txtStartPendingTime";
            nextStartPendingTimeParameter.Value = "Value";
            nextStartPendingTimeParameter.SubfieldSource = "Form";
            nextStartPendingTimeParameter.Subfield = "txtLastPendingTime";
            nextStartPendingTimeParameter.Selection = false;
            nextSamePageEvent.Method.Parameters.Add(nextStartPendingTimeParameter);

            nextSamePageEvent.Method.DupMethodNoSpecified = false;

            // As with backSamePage, an existing nextSamePage action is kept and this new
            // definition is not added.
            var nextSamePageAction = workQueueForm.GetFormAction(nextSamePageEvent.Identity.Name, nextSamePageEvent.Identity.ActionType);
            if (nextSamePageAction == null)
            {
                workQueueForm.Actions.Add(nextSamePageEvent);
            }

            setDefinitionDisplayNameForTypeEvent = new SamePageAction();
            setDefinitionDisplayNameForTypeEvent.Languages = new EventLanguageCollection();
            setDefinitionDisplayNameForTypeEvent.Languages.Add(defaultLanguage);

            setDefinitionDisplayNameForTypeEvent.Identity.Id = BinaryConverter.GenerateGuid();
            setDefinitionDisplayNameForTypeEvent.Identity.Name = "SetDefinitionDisplayNameForType";
            setDefinitionDisplayNameForTypeEvent.Identity.ActionType = FormActionType.Submit;
            setDefinitionDisplayNameForTypeEvent.Method = new Method();
            setDefinitionDisplayNameForTypeEvent.Method.Parameters = new ParameterCollection();
            Parameter definitionNameParameter = new Parameter();
            definitionNameParameter.Direction = "in";
            definitionNameParameter.Source = "form";
            definitionNameParameter.Field = "ddlDefinitionFields";
            definitionNameParameter.Value = "Value";
            definitionNameParameter.SubfieldSource = "form";
            // The subfield is a dotted control-and-property reference, ddlDefinitionField.Value,
            // stored as one string with SubfieldSource form.
            definitionNameParameter.Subfield = "ddlDefinitionField.Value";
            definitionNameParameter.Selection = false;
            setDefinitionDisplayNameForTypeEvent.Method.Parameters.Add(definitionNameParameter);
            setDefinitionDisplayNameForTypeEvent.Method.DupMethodNoSpecified = false;

            // The action is added only if no SetDefinitionDisplayNameForType Submit action exists
            // yet.
            var definitionTypeAction = workQueueForm.GetFormAction(setDefinitionDisplayNameForTypeEvent.Identity.Name, setDefinitionDisplayNameForTypeEvent.Identity.ActionType);
            if (definitionTypeAction == null)
            {
                workQueueForm.Actions.Add(setDefinitionDisplayNameForTypeEvent);
            }

            setWorkQueueFieldTypeEvent = new SamePageAction();
            setWorkQueueFieldTypeEvent.Languages = new EventLanguageCollection();
            setWorkQueueFieldTypeEvent.Languages.Add(defaultLanguage);

            setWorkQueueFieldTypeEvent.Identity.Id = BinaryConverter.GenerateGuid();
            setWorkQueueFieldTypeEvent.Identity.Name = "SetWorkQueueFieldType";
            setWorkQueueFieldTypeEvent.Identity.ActionType = FormActionType.Submit;
            setWorkQueueFieldTypeEvent.Method = new Method();
            setWorkQueueFieldTypeEvent.Method.Parameters = new ParameterCollection();
            Parameter fieldTypeParameter = new Parameter();
            fieldTypeParameter.Direction = "in";
            // The source is the WQFieldType form variable, and its subfield is the displayed text
            // of ddlDefinitionFields (ddlDefinitionFields.Text). ShowHideTimeFormatLabel below
            // reads WQFieldType.
            fieldTypeParameter.Source = "FormVariable";
            fieldTypeParameter.Field = "WQFieldType";
            fieldTypeParameter.Value = "Value";
            fieldTypeParameter.SubfieldSource = "Form";
            fieldTypeParameter.Subfield = "ddlDefinitionFields.Text";
            fieldTypeParameter.Selection = false;
            setWorkQueueFieldTypeEvent.Method.Parameters.Add(fieldTypeParameter);
            setWorkQueueFieldTypeEvent.Method.DupMethodNoSpecified = false;

            var fieldTypeAction = workQueueForm.GetFormAction(setWorkQueueFieldTypeEvent.Identity.Name, setWorkQueueFieldTypeEvent.Identity.ActionType);
            if (fieldTypeAction == null)
            {
                workQueueForm.Actions.Add(setWorkQueueFieldTypeEvent);
            }
            showHideBackButtonEvent = new DisplayRuleAction();
            showHideBackButtonEvent.Languages = new EventLanguageCollection();
            showHideBackButtonEvent.Languages.Add(defaultLanguage);

            showHideBackButtonEvent.Identity.Id = BinaryConverter.GenerateGuid();
            showHideBackButtonEvent.Identity.Name = "showHideBackButton";
            showHideBackButtonEvent.Identity.ActionType = FormActionType.DisplayRule;
            showHideBackButtonEvent.Method = new Method();
            showHideBackButtonEvent.Method.DupMethodNoSpecified = false;
            showHideBackButtonEvent.Rule = new DisplayRule();
            showHideBackButtonEvent.Rule.Conditions = new ConditionCollection();
            // This condition carries OR, which joins it to the next one. The rule is true when
            // txtStartDueDate equals the inline text "null" or equals the txtFirstDueDate form
            // variable, compared as dates.
            showHideBackButtonEvent.Rule.Conditions.Add(new Condition()
            {
                Id = "txtStartDueDate",
                Operator = "EQUALS",
                Value = "null",
                Source = ValueSource.Inline,
                LogicalOperator = "OR",
                ControlType = SourceControlType.Calendar,
                FieldType = SourceDataType.Date
            });
            // With Source FormVariable, Value is not literal text. It names the txtFirstDueDate
            // form variable whose value is compared.
            showHideBackButtonEvent.Rule.Conditions.Add(new Condition()
            {
                Id = "txtStartDueDate",
                Operator = "EQUALS",
                Value = "txtFirstDueDate",
                Source = ValueSource.FormVariable,
                ControlType = SourceControlType.Calendar,
                FieldType = SourceDataType.Date
            });
            // When the rule is true, butWorkQueueBack is disabled, and when it is false the button
            // is enabled again. For example, if txtStartDueDate holds the same date as
            // txtFirstDueDate the button is disabled, and any other non-null date enables it.
            showHideBackButtonEvent.Rule.DisplaySettings = new DisplaySettingCollection();
            showHideBackButtonEvent.Rule.DisplaySettings.Add(new DisplaySetting()
            {
                Id = "butWorkQueueBack",
                Setting = DisplayRuleSetting.Disable,
                ControlType = FormControlType.Button
            });
            showHideBackButtonEvent.Rule.DisplaySettingsFalse = new DisplaySettingCollection();
            showHideBackButtonEvent.Rule.DisplaySettingsFalse.Add(new DisplaySetting()
            {
                Id = "butWorkQueueBack",
                Setting = DisplayRuleSetting.Enable,
                ControlType = FormControlType.Button
            });

            // This mirrors the back-button rule but compares against txtLastDueDate and switches
            // butWorkQueueNext.
            showHideNextButtonEvent = new DisplayRuleAction();
            showHideNextButtonEvent.Languages = new EventLanguageCollection();
            showHideNextButtonEvent.Languages.Add(defaultLanguage);

            showHideNextButtonEvent.Identity.Id = BinaryConverter.GenerateGuid();
            showHideNextButtonEvent.Identity.Name = "showHideNextButton";
            showHideNextButtonEvent.Identity.ActionType = FormActionType.DisplayRule;
            showHideNextButtonEvent.Method = new Method();
            showHideNextButtonEvent.Method.DupMethodNoSpecified = false;
            showHideNextButtonEvent.Rule = new DisplayRule();
            showHideNextButtonEvent.Rule.Conditions = new ConditionCollection();
            showHideNextButtonEvent.Rule.Conditions.Add(new Condition()
            {
                Id = "txtStartDueDate",
                Operator = "EQUALS",
                Value = "null",
                Source = ValueSource.Inline,
                LogicalOperator = "OR",
                ControlType = SourceControlType.Calendar,
                FieldType = SourceDataType.Date
            });
            showHideNextButtonEvent.Rule.Conditions.Add(new Condition()
            {
                Id = "txtStartDueDate",
                Operator = "EQUALS",
                Value = "txtLastDueDate",
                Source = ValueSource.FormVariable,
                ControlType = SourceControlType.Calendar,
                FieldType = SourceDataType.Date
            });
            // For example, if txtStartDueDate equals txtLastDueDate or "null", Next is disabled,
            // and any other date enables it.
            showHideNextButtonEvent.Rule.DisplaySettings = new DisplaySettingCollection();
            showHideNextButtonEvent.Rule.DisplaySettings.Add(new DisplaySetting()
            {
                Id = "butWorkQueueNext",
                Setting = DisplayRuleSetting.Disable,
                ControlType = FormControlType.Button
            });
            showHideNextButtonEvent.Rule.DisplaySettingsFalse = new DisplaySettingCollection();
            showHideNextButtonEvent.Rule.DisplaySettingsFalse.Add(new DisplaySetting()
            {
                Id = "butWorkQueueNext",
                Setting = DisplayRuleSetting.Enable,
                ControlType = FormControlType.Button
            });

            // This rule reads the WQFieldType form variable that SetWorkQueueFieldType fills. When
            // it is true lblDateFormat is shown, and when it is false the label is hidden.
            showHideTimeFormatLabel = new DisplayRuleAction();
            showHideTimeFormatLabel.Languages = new EventLanguageCollection();
            showHideTimeFormatLabel.Languages.Add(defaultLanguage);

            showHideTimeFormatLabel.Identity.Id = BinaryConverter.GenerateGuid();
            showHideTimeFormatLabel.Identity.Name = "ShowHideTimeFormatLabel";
            showHideTimeFormatLabel.Identity.ActionType = FormActionType.DisplayRule;
            showHideTimeFormatLabel.Method = new Method();
            showHideTimeFormatLabel.Method.DupMethodNoSpecified = false;
            showHideTimeFormatLabel.Rule = new DisplayRule();
            showHideTimeFormatLabel.Rule.Conditions = new ConditionCollection();
            // ControlType FormVariable makes WQFieldType name a form variable rather than a
            // control on the page.
            showHideTimeFormatLabel.Rule.Conditions.Add(new Condition()
            {
                Id = "WQFieldType",
                Operator = "EQUALS",
                Value = "7",
                Source = ValueSource.Inline,
                LogicalOperator = "OR",
                ControlType = SourceControlType.FormVariable,
                FieldType = SourceDataType.DateTimeOffset
            });
            // Either of the two WQFieldType values satisfies this rule, because the first
            // condition carries the "OR" joiner. Both values are compared as text against the
            // WQFieldType form variable, so they must match the field type text that
            // SetWorkQueueFieldType writes into it.
            showHideTimeFormatLabel.Rule.Conditions.Add(new Condition()
            {
                Id = "WQFieldType",
                Operator = "EQUALS",
                Value = "32763",
                Source = ValueSource.Inline,
                ControlType = SourceControlType.FormVariable,
                FieldType = SourceDataType.DateTimeOffset
            });
            // For example, a WQFieldType of "7" makes the rule true and lblDateFormat is shown.
            // Any value other than the two listed leaves the label hidden.
            showHideTimeFormatLabel.Rule.DisplaySettings = new DisplaySettingCollection();
            showHideTimeFormatLabel.Rule.DisplaySettings.Add(new DisplaySetting()
            {
                Id = "lblDateFormat",
                Setting = DisplayRuleSetting.Show,
                ControlType = FormControlType.Label
            });
            showHideTimeFormatLabel.Rule.DisplaySettingsFalse = new DisplaySettingCollection();
            showHideTimeFormatLabel.Rule.DisplaySettingsFalse.Add(new DisplaySetting()
            {
                Id = "lblDateFormat",
                Setting = DisplayRuleSetting.Hide,
                ControlType = FormControlType.Label
            });

            // The rule is added only when missing, so a ShowHideTimeFormatLabel rule already on
            // the form keeps its old conditions.
            var timeFormat = workQueueForm.GetFormAction(showHideTimeFormatLabel.Identity.Name, showHideTimeFormatLabel.Identity.ActionType);
            if (timeFormat == null)
            {
                workQueueForm.Actions.Add(showHideTimeFormatLabel);
            }


            setPrioritySettingForAllSamePageEvent = new SamePageAction();
            setPrioritySettingForAllSamePageEvent.Languages = new EventLanguageCollection();
            setPrioritySettingForAllSamePageEvent.Languages.Add(defaultLanguage);

            setPrioritySettingForAllSamePageEvent.Identity.Id = BinaryConverter.GenerateGuid();
            setPrioritySettingForAllSamePageEvent.Identity.Name = "SetUsePrioritySettingForAll";
            setPrioritySettingForAllSamePageEvent.Identity.ActionType = FormActionType.Submit;
            setPrioritySettingForAllSamePageEvent.Method = new Method();
            setPrioritySettingForAllSamePageEvent.Method.Parameters = new ParameterCollection();
            // lblUsePrioritySetting gets the inline subfield "0" here.
            // SetUsePrioritySettingForNotNull below sets the same field with "3".
            Parameter usePrioritySetForAllParameter = new Parameter();
            usePrioritySetForAllParameter.Direction = "in";
            usePrioritySetForAllParameter.Source = "Form";
            usePrioritySetForAllParameter.Field = "lblUsePrioritySetting";
            usePrioritySetForAllParameter.Value = "Value";
            usePrioritySetForAllParameter.SubfieldSource = "Inline";
            usePrioritySetForAllParameter.Subfield = "0";
            usePrioritySetForAllParameter.Selection = false;
            setPrioritySettingForAllSamePageEvent.Method.Parameters.Add(usePrioritySetForAllParameter);

            // The action is added only when the form has no SetUsePrioritySettingForAll Submit
            // action.
            var allPriorityTypeAction = workQueueForm.GetFormAction(setPrioritySettingForAllSamePageEvent.Identity.Name, setPrioritySettingForAllSamePageEvent.Identity.ActionType);
            if (allPriorityTypeAction == null)
            {
                workQueueForm.Actions.Add(setPrioritySettingForAllSamePageEvent);
            }


            setPrioritySettingForNotAllSamePageEvent = new SamePageAction();
            setPrioritySettingForNotAllSamePageEvent.Languages = new EventLanguageCollection();
            setPrioritySettingForNotAllSamePageEvent.Languages.Add(defaultLanguage);

            setPrioritySettingForNotAllSamePageEvent.Identity.Id = BinaryConverter.GenerateGuid();
            // The builder field is named ...ForNotAll... while the identity name ends in
            // ForNotNull. The form is searched by the identity name.
            setPrioritySettingForNotAllSamePageEvent.Identity.Name = "SetUsePrioritySettingForNotNull";
            setPrioritySettingForNotAllSamePageEvent.Identity.ActionType = FormActionType.Submit;
            setPrioritySettingForNotAllSamePageEvent.Method = new Method();
            setPrioritySettingForNotAllSamePageEvent.Method.Parameters = new ParameterCollection();
            Parameter usePrioritySetForNotNullParameter = new Parameter();
            usePrioritySetForNotNullParameter.Direction = "in";
            usePrioritySetForNotNullParameter.Source = "Form";
            usePrioritySetForNotNullParameter.Field = "lblUsePrioritySetting";
            usePrioritySetForNotNullParameter.Value = "Value";
            usePrioritySetForNotNullParameter.SubfieldSource = "Inline";
            usePrioritySetForNotNullParameter.Subfield = "3";
            usePrioritySetForNotNullParameter.Selection = false;
            setPrioritySettingForNotAllSamePageEvent.Method.Parameters.Add(usePrioritySetForNotNullParameter);

            // The action is added only when missing, which leaves any earlier definition of this
            // action untouched.
            var notNullPriorityTypeAction = workQueueForm.GetFormAction(setPrioritySettingForNotAllSamePageEvent.Identity.Name, setPrioritySettingForNotAllSamePageEvent.Identity.ActionType);
            if (notNullPriorityTypeAction == null)
            {
                workQueueForm.Actions.Add(setPrioritySettingForNotAllSamePageEvent);
            }
        }
    }
}
