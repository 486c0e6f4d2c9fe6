/*
 * Builds the shared parts of a take-activity form and reads the data they depend on.
 * IncludeDesktopForm fetches a stored capture form through a form-service channel and may copy its
 * identity, audit fields and tablet form into the form being built. CheckIsMfpFriendly fetches the
 * process and checks the node matching the current activity. AddCommonActions adds named click,
 * redirect and load actions, and reuses any the form already holds.
 * GetRumtimeDataObjectVariableName turns a job variable id into a flat runtime name. The methods
 * share the instance fields currentActivity, buildFormData and dataObjectFormBuilder, and each
 * service call passes the caller's session id.
 */
#pragma warning disable 1591

namespace DalsaTix.Core.Forms
{
    using System.Collections.Generic;

    using Common;
    using Common.Constants;
    using Core.Model;
    using Core.Model.DotNet;
    using Core.Model.Enumerations;
    using Core.Model.Factories;
    using Core.Model.Forms;
    using Core.Model.Forms.BuildForms;
    using Core.Model.Forms.Events;
    using Core.Model.Forms.Controls;
    using Core.Model.Interfaces.Services;
    using Core.Model.Nodes;
    using Core.Model.Processes;
    using Core.Model.Variables;
    using Core.Reporting;
    using Common.Utilities;

    public partial class TakeActivityFormBuilder : FormBuilder
    {
        /// <summary>
        /// When the activity has no form identity yet, one is created and named from the process
        /// name followed by the activity name, with illegal characters removed. The name is written
        /// back onto captureActivity, so later calls reuse it instead of building it again.
        /// </summary>
        private SimpleForm IncludeDesktopForm(string sessionId, Form form, TakeActivityProcessActivityHelper captureActivity)
        {
            if (captureActivity.FormIdentity == null)
            {
                captureActivity.FormIdentity = new FormIdentity();
                captureActivity.FormIdentity.Name = FormConstants.RemoveIllegalCharacters((this.currentActivity.ProcessIdentity.Name + this.currentActivity.Activity.Name), false);
            }

            // The lookup runs even when the identity already existed, and GetCaptureForm clears
            // that identity's Id before asking the service.
            Form captureForm = this.GetCaptureForm(sessionId, captureActivity.FormIdentity);

            SimpleForm takeActivityForm = form as SimpleForm;

            // The helper returns true for a null form and for a form with zero controls. The merge
            // below therefore runs only for a stored form that has no controls. A stored form with
            // one or more controls leaves the built form untouched.
            if (CheckIfTakeActivityFormDoesntExists(captureForm))
            {
                // Only a capture form found as a SimpleForm is merged in; when none is stored the
                // form is returned unchanged.
                SimpleForm simpleform = captureForm as SimpleForm;
                if (simpleform != null)
                {
                    takeActivityForm.CategoryId = simpleform.CategoryId;
                    takeActivityForm.FormIdentity = simpleform.FormIdentity;
                    takeActivityForm.LastModifiedByUser = simpleform.LastModifiedByUser;
                    takeActivityForm.LastModifiedDateTime = simpleform.LastModifiedDateTime;
                    // The default tablet form is built from the stored form's identity, so it
                    // carries that identity even when it is kept.
                    takeActivityForm.TabletForm = CreateDefaultForm(captureForm.FormIdentity, FormType.SimpleFormType, FormTargetDevice.Tablet) as SimpleForm;
                    // The stored form's tablet form replaces the default made on the line above
                    // only when it exists.
                    if (simpleform.TabletForm != null)
                    {
                        takeActivityForm.TabletForm = simpleform.TabletForm;
                    }

                    // Whenever a merge happens, the tablet form becomes the primary form.
                    takeActivityForm.PrimaryForm = FormTargetDevice.Tablet;
                }
            }

            return takeActivityForm;
        }

        private Form GetCaptureForm(string sessionId, FormIdentity formIdentity)
        {
            Form takeActivityPreloadedForm = null;

            // Clearing Id changes the caller's FormIdentity object, not a copy, so the request
            // carries no id and the cleared value stays on captureActivity.FormIdentity after the
            // call.
            formIdentity.Id = string.Empty;

            // A new channel factory is made for each lookup. The using block disposes it once the
            // single GetForm call returns.
            using (CoreServiceChannelFactory<IFormService> formServiceFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                takeActivityPreloadedForm = formServiceFactory.CreateChannel().GetForm(sessionId, formIdentity, false);
            }

            return takeActivityPreloadedForm;
        }

        private bool CheckIfTakeActivityFormDoesntExists(Form captureForm)
        {
            // Both conditions must hold for false: the form exists and reports at least one
            // control.
            if ((captureForm != null) && (captureForm.GetAllControlsOfForm().Count > 0))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any activity node matching the current activity is marked ready
        /// or partially ready. Returns false when the process cannot be fetched or no node
        /// qualifies. Nodes that are not ActivityNode are skipped.
        /// </summary>
        private bool CheckIsMfpFriendly(string sessionId, ProcessIdentity processIdentity)
        {
            Process captureProcess = GetCaptureProcess(sessionId, processIdentity);
            if (captureProcess != null)
            {
                foreach (Node node in captureProcess.Nodes)
                {
                    ActivityNode activityNode = node as ActivityNode;
                    if (activityNode != null)
                    {
                        bool isReadyForMFP = CheckNodeIsMFPFriendly(activityNode);
                        if (isReadyForMFP)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool CheckNodeIsMFPFriendly(ActivityNode activityNode)
        {
            // A node counts as the current activity only when its name, id and node type all
            // match. A node that matches by name alone is ignored.
            if ((activityNode.Identity.Name == this.currentActivity.Activity.Name)
                    && (activityNode.Identity.Id == this.currentActivity.Activity.Id)
                    && (activityNode.Identity.NodeType == this.currentActivity.Activity.NodeType))
            {
                // Any MFPReady value other than Yes or PartiallyReady gives false for a matching
                // node.
                if ((activityNode.MFPReady == MFPReady.Yes) || (activityNode.MFPReady == MFPReady.PartiallyReady))
                {
                    return true;
                }
            }
            return false;
        }

        private Process GetCaptureProcess(string sessionId, ProcessIdentity processIdentity)
        {
            Process takeActivityPreloadedProcess = null;

            // The factory is created and disposed around one GetProcess call, as in
            // GetCaptureForm.
            using (CoreServiceChannelFactory<IProcessService> processServiceFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                takeActivityPreloadedProcess = processServiceFactory.CreateChannel().GetProcess(sessionId, processIdentity, false);
            }

            return takeActivityPreloadedProcess;
        }

        /// <summary>
        /// Builds seven actions, each with a fresh generated id, and looks up each one on the form
        /// by name and action type. An action missing from the form is added. A click action
        /// already on the form is kept, and its parameters are replaced by what
        /// RetainEventParameters returns from the new defaults and the stored list. Redirect and
        /// load actions already on the form are left as they are. Running this twice adds no
        /// duplicates, because the later run finds every name already present.
        /// </summary>
        private void AddCommonActions(Form takeActivityForm, EventLanguage defaultEventLanguage)
        {
            DotNetAction action = new DotNetAction();
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(defaultEventLanguage);
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "takependingactivity";
            action.Identity.ActionType = FormActionType.OnClick;

            action.Method = new Method();
            action.Method.Name = "TakeActivity";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Method.Parameters = CreateTakePendingActivityEventParameters();

            // The existing action's id, method and languages stay as stored. Only its parameter
            // list is replaced, and this call alone passes true as the last argument of
            // RetainEventParameters.
            DotNetAction takePendingEvent = takeActivityForm.GetFormAction("takependingactivity", FormActionType.OnClick) as DotNetAction;
            if (takePendingEvent == null)
            {
                takeActivityForm.Actions.Add(action);
            }
            else
            {
                takePendingEvent.Method.Parameters = RetainEventParameters(
                    action.Method.Parameters, takePendingEvent.Method.Parameters, true);
            }

            // A new instance is needed here because the previous object may already sit in the
            // form's action list. Changing it would change that entry.
            action = new DotNetAction();
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(defaultEventLanguage);
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "cancelactivity";
            action.Identity.ActionType = FormActionType.OnClick;

            action.Method = new Method();
            action.Method.Name = "CancelActivity";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Method.Parameters = CreateCancelActivityEventParameters();

            DotNetAction cancelEvent = takeActivityForm.GetFormAction("cancelactivity", FormActionType.OnClick) as DotNetAction;
            if (cancelEvent == null)
            {
                takeActivityForm.Actions.Add(action);
            }
            else
            {
                cancelEvent.Method.Parameters = RetainEventParameters(
                    action.Method.Parameters, cancelEvent.Method.Parameters, false);
            }

            RedirectAction redirection = new RedirectAction();
            redirection.Languages = new EventLanguageCollection();
            redirection.Languages.Add(defaultEventLanguage);
            redirection.Redirect = new Redirect();
            redirection.Redirect.Target = "SameWindow";
            redirection.Redirect.IsModalWindow = false;
            redirection.Identity.Id = BinaryConverter.GenerateGuid();
            redirection.Identity.Name = "redirCancel";
            redirection.Identity.ActionType = FormActionType.OnRedirect;
            // With the complete-and-next button, cancelling redirects dynamically to the page
            // named by the session field WORKQUEUE_FORM. Without it, the redirect goes back to the
            // origin and no page or source is set.
            if (this.buildFormData.AddCompleteAndNextButton)
            {
                redirection.Redirect.Page = "WORKQUEUE_FORM";
                redirection.Redirect.Source = "Session";
                redirection.Redirect.RedirectType = "Dynamic";
            }
            else
            {
                redirection.Redirect.RedirectType = "Origin";
            }

            redirection.Redirect.IgnoreRedirectConfirmation = true;
            // The redirect is added only if the form lacks one. An existing redirCancel keeps its
            // old target even if AddCompleteAndNextButton has changed since it was stored.
            if (takeActivityForm.GetFormAction("redirCancel", FormActionType.OnRedirect) == null)
            {
                takeActivityForm.Actions.Add(redirection);
            }

            action = new DotNetAction();
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(defaultEventLanguage);
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "activitycomplete";
            action.Identity.ActionType = FormActionType.OnClick;

            action.Method = new Method();
            action.Method.Name = "CompleteActivity";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Method.Parameters = CreateActivityCompleteEventParameters();

            DotNetAction activityComplete = takeActivityForm.GetFormAction("activitycomplete", FormActionType.OnClick) as DotNetAction;
            if (activityComplete == null)
            {
                takeActivityForm.Actions.Add(action);
            }
            else
            {
                activityComplete.Method.Parameters = RetainEventParameters(
                    action.Method.Parameters, activityComplete.Method.Parameters, false);
            }

            action = new DotNetAction();
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(defaultEventLanguage);
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "saveactivity";
            action.Identity.ActionType = FormActionType.OnClick;

            action.Method = new Method();
            action.Method.Name = "SaveActivity";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Method.Parameters = CreateSaveActivityEventParameters();

            DotNetAction saveActivity = takeActivityForm.GetFormAction("saveactivity", FormActionType.OnClick) as DotNetAction;
            if (saveActivity == null)
            {
                takeActivityForm.Actions.Add(action);
            }
            else
            {
                saveActivity.Method.Parameters = RetainEventParameters(
                    action.Method.Parameters, saveActivity.Method.Parameters, false);
            }

            // Unlike redirCancel, the complete redirect always goes dynamically to the session's
            // WORKQUEUE_FORM page, whatever the build data says.
            RedirectAction redirection1 = new RedirectAction();
            redirection1.Languages = new EventLanguageCollection();
            redirection1.Languages.Add(defaultEventLanguage);
            redirection1.Redirect = new Redirect();
            redirection1.Redirect.Target = "SameWindow";
            redirection1.Redirect.Page = "WORKQUEUE_FORM";
            redirection1.Redirect.Source = "Session";
            redirection1.Redirect.IsModalWindow = false;
            redirection1.Identity.Id = BinaryConverter.GenerateGuid();
            redirection1.Identity.Name = "redirComplete";
            redirection1.Identity.ActionType = FormActionType.OnRedirect;
            redirection1.Redirect.RedirectType = "Dynamic";
            redirection1.Redirect.IgnoreRedirectConfirmation = true;
            if (takeActivityForm.GetFormAction("redirComplete", FormActionType.OnRedirect) == null)
            {
                takeActivityForm.Actions.Add(redirection1);
            }

            // This on-load action gets its own "Default" language entry instead of
            // defaultEventLanguage. Its single inbound parameter reads the session field
            // WORKQUEUE_FORM.
            SamePageAction action1 = new SamePageAction();
            action1.Languages = new EventLanguageCollection();
            EventLanguage language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action1.Languages.Add(language);
            action1.Method = new Method();
            action1.Method.Parameters = new ParameterCollection();
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = "Session";
            parameter.Field = "WORKQUEUE_FORM";
            parameter.Value = "value";
            parameter.SubfieldSource = "Inline";
            parameter.Subfield = string.Empty;
            parameter.Selection = false;
            action1.Method.Parameters.Add(parameter);
            action1.Identity.Id = BinaryConverter.GenerateGuid();
            action1.Identity.Name = "SamePageEvent1";
            action1.Identity.ActionType = FormActionType.OnLoad;
            if (takeActivityForm.GetFormAction("SamePageEvent1", FormActionType.OnLoad) == null)
            {
                takeActivityForm.Actions.Add(action1);
            }

            // Runs after all seven actions have been added or reused, so it sees the final action
            // list.
            this.InjectRedirectAutomationRequest(takeActivityForm, defaultEventLanguage);
        }

        /// <summary>
        /// Copies the list into a VariableCollection before wrapping it, so later changes to the
        /// list's membership do not reach the collection. An empty list gives an empty job variable
        /// collection.
        /// </summary>
        private JobVariableCollection GetJobVariables(List<Variable> dataObjectvariables)
        {
            VariableCollection variables = new VariableCollection();
            foreach (Variable var in dataObjectvariables)
            {
                variables.Add(var);
            }

            return new JobVariableCollection(variables);
        }

        private string GetRumtimeDataObjectVariableName(string jobVariableId)
        {
            string name = jobVariableId;
            string subfield = string.Empty;

            // Both arguments are passed by ref. name starts as the whole id and subfield starts
            // empty, so a non-empty subfield afterwards means the id held a further part beyond
            // the name.
            DataObjectProcessor.ProcessPotentialField(ref name, ref subfield, VariableType.Internal);

            if (string.IsNullOrEmpty(subfield))
            {
                return name;
            }

            // The subfield part is mapped through the data object builder's field-name table. The
            // mapped name, not the raw subfield, goes into the result.
            string subfieldName = this.dataObjectFormBuilder.ModelObjectFieldName[subfield];

            // The mapped name is copied first so that the second split cannot alter subfieldName,
            // which is still needed for the returned string.
            string subSubField = subfieldName;
            string subSubSubField = string.Empty;
            DataObjectProcessor.ProcessPotentialField(ref subSubField, ref subSubSubField, VariableType.Internal);

            // If name ends as "call" and the lookup gives "Amount", the result is "callAmount". If
            // the mapped name splits further, the same inputs give "call_Amount" instead.
            if (string.IsNullOrEmpty(subSubSubField))
            {
                //it's a 2-part field of the form dataobject.property
                return name + subfieldName;
            }

            //it's a 3 part field of the form dataobject.property.property so make it dataobject + field1 + _ + field2+field3 e.g. call.CustomerAddress.Address1
            return name + "_" + subfieldName;
        }
    }
}

#pragma warning restore 1591
