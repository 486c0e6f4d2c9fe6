/*
 * Attaches named form actions to a take-activity form's Complete and Save buttons and to the
 * form's load events, choosing the actions from the current activity's variables. Each method
 * looks up actions by fixed name in the form's Actions list, wraps each identity in a new
 * FormActionSummary, and puts it on the button's OnRuntimeEvent events and the form's OnLoadEvent
 * events. Output data or data-object variables select a single submit or save action; without them
 * the button gets an invoke action followed by a redirect. Both methods apply the same load-event
 * wiring, which depends on input and output data variables and on the first folder-object input.
 */
using System.Collections.Generic;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Class to builds Process driven TakeActivity forms for a solution template.
    /// </summary>
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        #region Private Methods

        /// <summary>
        /// Wires the Complete button.
        /// </summary>
        /// <param name="takeActivityForm">the form to be configured.</param>
        /// <param name="completeButton">the button to configure.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void AddCompleteActionToButton(Model.Forms.Form takeActivityForm, ButtonControl completeButton)
        {
            // Only DataVariable and DataObjectVariable outputs count here; outputs of other types
            // do not change which action the button runs.
            List<Model.Variables.Variable> dataVariables = currentActivity.OutputVariables.FindAll(vars => vars.VariableType == VariableType.DataVariable || vars.VariableType == VariableType.DataObjectVariable);

            // With at least one data output the button gets only onsubmitactions; the
            // activitycomplete and redirComplete actions of the else branch are not added.
            if (dataVariables.Count > 0)
            {
                // FirstOrDefault returns null when no action is named onsubmitactions, and reading
                // Identity then throws, so the form must already hold this action before wiring.
                FormActionIdentity gdFormActionIdentity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "onsubmitactions").Identity;
                FormActionSummary gdFormActionSummary = new FormActionSummary { Identity = gdFormActionIdentity };

                foreach (FormEvent formEvent in completeButton.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnRuntimeEvent)
                    {
                        // Every OnRuntimeEvent of the button receives this action; events of other
                        // types are left unchanged.
                        formEvent.Actions.AddOrReplace(formEvent, gdFormActionSummary);
                    }
                }
            }
            else
            {
                // Without data outputs the button completes the activity through the
                // activitycomplete action, which must already exist in the form.
                FormActionIdentity invokeCompletionFormActionIdentity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "activitycomplete").Identity;
                FormActionSummary invokeCompletionFormActionSummary = new FormActionSummary { Identity = invokeCompletionFormActionIdentity };

                // wire up runtime event on completeButton (button.event.onruntime)
                foreach (FormEvent formEvent in completeButton.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnRuntimeEvent)
                    {
                        formEvent.Actions.AddOrReplace(formEvent, invokeCompletionFormActionSummary);
                    }
                }

                // The redirect is kept as a FormAction, not just an identity, because its name and
                // action type are needed for the duplicate check below.
                FormAction redirectToCompleteFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirComplete");
                FormActionIdentity redirectToCompleteFormActionIdentity = redirectToCompleteFormAction.Identity;

                FormActionSummary redirectToCompleteFormActionSummary = new FormActionSummary
                {
                    Identity = redirectToCompleteFormActionIdentity
                };

                foreach (FormEvent formEvent in completeButton.FormControlEvents)
                {
                    // A null result from GetFormAction means the event does not yet hold
                    // redirComplete, so calling this wiring again does not add it a second time;
                    // it is added after activitycomplete was set on the event.
                    if (formEvent.EventType == FormEventType.OnRuntimeEvent &&
                        formEvent.GetFormAction(redirectToCompleteFormAction.Identity.Name, redirectToCompleteFormAction.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(redirectToCompleteFormActionSummary);
                    }
                }
            }

            // SamePageEvent1 is wired after either branch, so it follows whatever the branch put
            // on the runtime events; the form must contain an action with this name.
            FormAction samePageEventAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "SamePageEvent1");
            FormActionIdentity samePageEventActionIdentity = samePageEventAction.Identity;

            FormActionSummary samePageEventFormActionSummary = new FormActionSummary
            {
                Identity = samePageEventActionIdentity
            };

            foreach (FormEvent formEvent in completeButton.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.OnRuntimeEvent &&
                    formEvent.GetFormAction(samePageEventAction.Identity.Name, samePageEventAction.Identity.ActionType) == null)
                {
                    formEvent.Actions.Add(samePageEventFormActionSummary);
                }
            }

            // Input data variables matter only for the load-event choice: onloadactions when there
            // is any data input or output, takependingactivity otherwise. Example: no data outputs
            // but one DataObjectVariable input gives activitycomplete plus redirComplete on the
            // button, yet onloadactions on load.
            List<Model.Variables.Variable> inputDataVariables = currentActivity.InputVariables.FindAll(vars => vars.VariableType == VariableType.DataVariable || vars.VariableType == VariableType.DataObjectVariable);
            FormAction loadContinueFormAction = null;
            if (dataVariables.Count > 0 || inputDataVariables.Count > 0)
            {
                loadContinueFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "onloadactions");
            }
            else
            {
                loadContinueFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "takependingactivity");
            }

            FormActionIdentity loadContinueFormActionIdentity = loadContinueFormAction.Identity;

            FormActionSummary loadContinueFormActionSummary = new FormActionSummary
            {
                Identity = loadContinueFormActionIdentity
            };
            // Stays null unless the matching getFolder action exists; in that case no folder
            // action is put on the load events.
            FormActionSummary getFolderFormActionSummary = null;
            if (currentActivity.InputVariables.Count > 0)
            {
                List<Model.Variables.Variable> folderObjectList = currentActivity.InputVariables.FindAll(x => x.VariableType == VariableType.FolderObjectVariable);
                if (folderObjectList != null && folderObjectList.Count > 0)
                {
                    // Only the first FolderObjectVariable input is used; any further folder inputs
                    // get no load action.
                    Model.Variables.Variable folderObject = folderObjectList[0];
                    // The name is getFolder_for_ followed by the variable's identity Id and
                    // InputPostfix, so it must match the name under which the getFolder action for
                    // that input was created.
                    string actionName = "getFolder_for_" + folderObject.Identity.Id + TakeActivityFormBuilder.InputPostfix;
                    FormAction getFolderFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == actionName);
                    // A missing getFolder action is tolerated here and simply skipped, unlike the
                    // fixed-name lookups above, which throw when the action is absent.
                    if (getFolderFormAction != null)
                    {
                        FormActionIdentity getFolderFormActionIdentity = getFolderFormAction.Identity;
                        getFolderFormActionSummary = new FormActionSummary { Identity = getFolderFormActionIdentity };
                    }
                }
            }

            // Every OnLoadEvent of the form receives the load action first and, when one was
            // found, the folder action after it.
            foreach (FormEvent onLoadFormEvent in takeActivityForm.FormEvents)
            {
                if (onLoadFormEvent.EventType == FormEventType.OnLoadEvent)
                {
                    onLoadFormEvent.Actions.AddOrReplace(onLoadFormEvent, loadContinueFormActionSummary);
                    if (getFolderFormActionSummary != null)
                    {
                        onLoadFormEvent.Actions.AddOrReplace(onLoadFormEvent, getFolderFormActionSummary);
                    }
                }
            }
        }

        /// <summary>
        /// Wires the Save button.
        /// </summary>
        /// <param name="takeActivityForm">the form to be configured</param>
        /// <param name="saveButton">the button to configure.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void AddSaveActionToButton(Model.Forms.Form takeActivityForm, ButtonControl saveButton)
        {
            // Same data-output test as for the Complete button; its result also drives the
            // load-event choice below, even when no Save button is requested.
            List<Model.Variables.Variable> dataVariables = currentActivity.OutputVariables.FindAll(vars => vars.VariableType == VariableType.DataVariable || vars.VariableType == VariableType.DataObjectVariable);

            // When AddSaveButton is false the button's events are not touched, but the form's load
            // events are still wired below.
            if (buildFormData.AddSaveButton)
            {
                if (dataVariables.Count > 0)
                {
                    // With data outputs the save runs only onsaveactions, which must already exist
                    // in the form.
                    FormActionIdentity gdFormActionIdentity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "onsaveactions").Identity;
                    FormActionSummary gdFormActionSummary = new FormActionSummary { Identity = gdFormActionIdentity };

                    foreach (FormEvent formEvent in saveButton.FormControlEvents)
                    {
                        if (formEvent.EventType == FormEventType.OnRuntimeEvent)
                        {
                            formEvent.Actions.AddOrReplace(formEvent, gdFormActionSummary);
                        }
                    }
                }
                else
                {
                    // Without data outputs saveactivity is attached instead, followed by a
                    // redirect; the form must contain both actions.
                    FormActionIdentity invokeCompletionFormActionIdentity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "saveactivity").Identity;
                    FormActionSummary invokeCompletionFormActionSummary = new FormActionSummary { Identity = invokeCompletionFormActionIdentity };

                    // wire up runtime event on saveButton (button.event.onruntime)
                    foreach (FormEvent formEvent in saveButton.FormControlEvents)
                    {
                        if (formEvent.EventType == FormEventType.OnRuntimeEvent)
                        {
                            formEvent.Actions.AddOrReplace(formEvent, invokeCompletionFormActionSummary);
                        }
                    }

                    // The redirect added after saveactivity is redirCancel, and unlike the
                    // Complete button no SamePageEvent1 action is attached to the Save button.
                    FormAction redirectToCompleteFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirCancel");
                    FormActionIdentity redirectToCompleteFormActionIdentity = redirectToCompleteFormAction.Identity;

                    FormActionSummary redirectToCompleteFormActionSummary = new FormActionSummary
                    {
                        Identity = redirectToCompleteFormActionIdentity
                    };

                    foreach (FormEvent formEvent in saveButton.FormControlEvents)
                    {
                        // The GetFormAction check keeps redirCancel from being added twice to the
                        // same event when this wiring runs again.
                        if (formEvent.EventType == FormEventType.OnRuntimeEvent &&
                            formEvent.GetFormAction(redirectToCompleteFormAction.Identity.Name, redirectToCompleteFormAction.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(redirectToCompleteFormActionSummary);
                        }
                    }
                }
            }

            // From here the load wiring repeats that of AddCompleteActionToButton step for step,
            // so a change to one should be matched in the other to keep the form's load actions
            // the same whichever button is wired.
            List<Model.Variables.Variable> inputDataVariables = currentActivity.InputVariables.FindAll(vars => vars.VariableType == VariableType.DataVariable || vars.VariableType == VariableType.DataObjectVariable);
            FormAction loadContinueFormAction = null;
            if (dataVariables.Count > 0 || inputDataVariables.Count > 0)
            {
                loadContinueFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "onloadactions");
            }
            else
            {
                loadContinueFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "takependingactivity");
            }

            FormActionIdentity loadContinueFormActionIdentity = loadContinueFormAction.Identity;

            FormActionSummary loadContinueFormActionSummary = new FormActionSummary
            {
                Identity = loadContinueFormActionIdentity
            };

            // Same rule as for the Complete button: only the first folder-object input is
            // considered, and a missing getFolder action leaves this null.
            FormActionSummary getFolderFormActionSummary = null;
            if (currentActivity.InputVariables.Count > 0)
            {
                List<Model.Variables.Variable> folderObjectList = currentActivity.InputVariables.FindAll(x => x.VariableType == VariableType.FolderObjectVariable);
                if (folderObjectList != null && folderObjectList.Count > 0)
                {
                    Model.Variables.Variable folderObject = folderObjectList[0];
                    string actionName = "getFolder_for_" + folderObject.Identity.Id + TakeActivityFormBuilder.InputPostfix;
                    FormAction getFolderFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == actionName);
                    if (getFolderFormAction != null)
                    {
                        FormActionIdentity getFolderFormActionIdentity = getFolderFormAction.Identity;
                        getFolderFormActionSummary = new FormActionSummary { Identity = getFolderFormActionIdentity };
                    }
                }
            }

            // Each OnLoadEvent gets the chosen load action, then the folder action if one was
            // found.
            foreach (FormEvent onLoadFormEvent in takeActivityForm.FormEvents)
            {
                if (onLoadFormEvent.EventType == FormEventType.OnLoadEvent)
                {
                    onLoadFormEvent.Actions.AddOrReplace(onLoadFormEvent, loadContinueFormActionSummary);
                    if (getFolderFormActionSummary != null)
                    {
                        onLoadFormEvent.Actions.AddOrReplace(onLoadFormEvent, getFolderFormActionSummary);
                    }
                }
            }
        }
        #endregion
    }
}
