/*
 * Builds the action-button cell of a take-activity form and wires named form actions into the
 * buttons' click events. It also builds the parameter set used to save activity data.
 * AddTakeActivityActionButtonsCell fetches each standard button from the form by name, or creates
 * it, and adds it to the cell only when the form doesn't already hold it. It adds each button's
 * height to the caller's total and hands out tab indexes through the ref counters. Action
 * summaries go onto a button's Clicked events only when that event doesn't already carry them, so
 * a regenerated form gets no duplicates. AddFileUploadActionsToButton places file-upload actions
 * ahead of the save or complete stored-procedure action in each Clicked event's list. The methods
 * share currentActivity, buildFormData and the form's Actions collection.
 */
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Users;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalsaTix.Core.Forms
{
	public partial class TakeActivityFormBuilder : FormBuilder
	{
		/// <summary>
		/// Creates the save activity event parameters.
		/// </summary>
		/// <returns></returns>
		private ParameterCollection CreateSaveActivityEventParameters()
		{
			// The set always gets exactly three entries in this order: sessionId,
			// jobActivityIdentity and jobActivityOutput.
			ParameterCollection returnSet = new ParameterCollection();
			Parameter sessionId = CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
			returnSet.Add(sessionId);

			// jobActivityIdentity has no value of its own. Its members supply the values, and each
			// member reads from the form variable named by its last argument.
			Parameter jobActivityIdentity = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
			jobActivityIdentity.Member = new MemberCollection();
			Member nodeMember = CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
			jobActivityIdentity.Member.Add(nodeMember);
			Member epc = CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
			jobActivityIdentity.Member.Add(epc);
			Member jobIdMember = CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
			jobActivityIdentity.Member.Add(jobIdMember);

			// Unlike its sibling members, ActivityName is bound to a form variable with a fixed
			// literal name rather than to a property of this builder.
			Member activityNameMember = CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
			jobActivityIdentity.Member.Add(activityNameMember);
			returnSet.Add(jobActivityIdentity);

			Parameter jobActivityOutput = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityOutput", "jobActivityOutput");
			jobActivityOutput.Member = new MemberCollection();
			// OutputVariables is an array-typed member; each qualifying output becomes one element
			// in its SubMember collection.
			Member outputVariables = CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.OutputVariable[]", string.Empty, string.Empty);
			outputVariables.SubMember = new MemberCollection();

			// With no current activity or no outputs, the array stays empty but is still added, so
			// the parameter set keeps its three entries.
			if (currentActivity?.OutputVariables != null && currentActivity.OutputVariables.Count > 0)
			{
				foreach (DalsaTix.Core.Model.Variables.Variable var in currentActivity.OutputVariables)
				{
					// Only outputs that pass IsValidOutputVariableType get an array element; the
					// others are left out of the save entirely.
					if (IsValidOutputVariableType(var, true, true))
					{
						Member outputVariableItem = new Member();
						outputVariableItem.Name = string.Empty;
						outputVariableItem.MemberType = "Agility.Sdk.Model.Variables.OutputVariable";
						outputVariableItem.Selection = false;
						outputVariableItem.SubMember = new MemberCollection();

						// Id is "inline": its value is the variable's identity Id, fixed when the
						// form is built rather than read at run time.
						Member invariableId = CreateMember("Id", "inline", "String", var.Identity.Id, string.Empty);
						outputVariableItem.SubMember.Add(invariableId);

						// Array and TextArray outputs both read their value from a form variable
						// named by the variable's Id. RuntimeData outputs use a derived variable
						// name, and every other type reads from a form control.
						if (var.VariableType == VariableType.Array)
						{
							Member value = CreateMember("Value", "formvariable", "System.Object", string.Empty, var.Identity.Id);
							outputVariableItem.SubMember.Add(value);
						}
						else if (var.VariableType == VariableType.TextArray)
						{
							Member value = CreateMember("Value", "formvariable", "System.Object", string.Empty, var.Identity.Id);
							outputVariableItem.SubMember.Add(value);
						}
						else if (var.VariableType == VariableType.RuntimeData)
						{
							Member value = CreateMember("Value", "formvariable", "System.Object", string.Empty, GetRumtimeDataObjectVariableName(var.Identity.Id));
							outputVariableItem.SubMember.Add(value);
						}
						else
						{
							// Here the source is "form", so the value comes from the output
							// control whose name is looked up from the identity plus
							// OutputPostfix.
							Member value = CreateMember("Value", "form", "Object", string.Empty, GetControlNameFromDictonary(var.Identity, OutputPostfix));
							outputVariableItem.SubMember.Add(value);
						}

						outputVariables.SubMember.Add(outputVariableItem);
					}
				}
			}
			jobActivityOutput.Member.Add(outputVariables);
			returnSet.Add(jobActivityOutput);
			return returnSet;
		}

		/// <summary>
		/// Adds the take activity action buttons cell.
		/// </summary>
		/// <param name="takeActivityForm">The take activity form.</param>
		/// <param name="controlCount">The control count.</param>
		/// <param name="totalWidth">The total width.</param>
		/// <param name="totalHeight">The total height.</param>
		/// <param name="regenerate">Whether form will regenerate from the XML (otherwise user is editing from the designer )</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is ok for now")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now")]
		private void AddTakeActivityActionButtonsCell(ref Form takeActivityForm, ref int controlCount, ref double totalWidth, ref double totalHeight, bool regenerate)
		{
			// The form is dereferenced straight away, so it is checked for null first.
			ArgumentValidator.ValidateForNotNull("takeActivityForm", takeActivityForm);
			// The cell column depends on a specific row. If that row is found and column 0 has at
			// least 3 rows, the cell goes at index 2; in every other case, for example when the
			// row is missing, it goes at index 1.
			Row actionButtonRow = takeActivityForm.Columns[0].Rows.FirstOrDefault(x => x.Id == "Row1_E2712BF0EF624F7EB15B304602214CD0");

			int cell2ColIndex = 1;
			if (actionButtonRow != null && takeActivityForm.Columns[0].Rows.Count >= 3)
			{
				cell2ColIndex = 2;
			}

			// The returned form replaces the ref argument, so the caller and the lookups below see
			// the form as it comes back from InjectTakeActivityEventsToForm.
			takeActivityForm = InjectTakeActivityEventsToForm(takeActivityForm);

			//Cell 2
			bool cellCreated = false;
			//we don't want to add actions if we don't have any action. Maybe shouldn't call this function at all but that currently gets a little sticky.
			if (takeActivityForm.Actions != null && takeActivityForm.Actions.Count > 0)
			{
				Cell cell2 = AddCell(takeActivityForm, "Cell2", FormCellOrientation.Horizontal, totalWidth, cell2ColIndex, ref cellCreated);

				// A button already on the form, as when regenerating from XML, is reused. It still
				// gets actions, height and a tab index, but it isn't added to the cell again.
				ButtonControl completeButton = (ButtonControl)takeActivityForm.GetFormControl("buttonComplete");
				if (completeButton == null)
				{
					completeButton = (ButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true);
					completeButton.Name = "buttonComplete";
					completeButton.Text = Strings.GetString(Constants.Strings.Form_Complete_NextActivity);
					completeButton.IsPrimaryButton = false;
					completeButton.IsSubmitButton = true;
					completeButton.ButtonType = ButtonType.LookAndFeel;
					completeButton.ControlLayout = 2;
				}
				// Height is added for every button handled, whether it was created here or already
				// existed.
				totalHeight += completeButton.Height;
				// This runs before AddCompleteActionToButton. While the complete action isn't on
				// the event yet, upload actions go in through AddOrReplace rather than being
				// inserted ahead of it.
				AddFileUploadActionsToButton(takeActivityForm, completeButton);
				AddCompleteActionToButton(takeActivityForm, completeButton);

				//add tab index
				completeButton.TabIndex = controlCount++;
				// This adds the button only when the form doesn't hold it, which keeps a
				// regenerated form from getting a second copy.
				if (takeActivityForm.GetFormControl("buttonComplete") == null)
				{
					cell2.CellControls.Add(completeButton);
				}

				//Save Activity button - Save the Activity data without Completing the activity
				if (buildFormData.AddSaveButton)
				{
					ButtonControl saveActivityButton = (ButtonControl)takeActivityForm.GetFormControl("buttonSave");
					if (saveActivityButton == null)
					{
						saveActivityButton = (ButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true);
						saveActivityButton.Name = "buttonSave";
						saveActivityButton.Text = Strings.GetString(Constants.Strings.Form_Save);
					}
					totalHeight += saveActivityButton.Height;
					AddFileUploadActionsToButton(takeActivityForm, saveActivityButton);
					AddSaveActionToButton(takeActivityForm, saveActivityButton);

					//add tab index
					saveActivityButton.TabIndex = controlCount++;
					// ControlLayout is set on both new and existing save buttons, whereas the
					// complete button sets it only when it is created.
					saveActivityButton.ControlLayout = 2;
					if (takeActivityForm.GetFormControl("buttonSave") == null)
					{
						cell2.CellControls.Add(saveActivityButton);
					}
				}

				// A newly created cancel button doesn't cause validation, so cancelling skips the
				// form's validators.
				ButtonControl cancelButton = (ButtonControl)takeActivityForm.GetFormControl("buttonCancel");
				if (cancelButton == null)
				{
					cancelButton = (ButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true);
					cancelButton.Name = "buttonCancel";
					cancelButton.Text = Strings.GetString(Constants.Strings.Form_Cancel);
					cancelButton.CausesValidation = false;
				}
				totalHeight += cancelButton.Height;

				// The form must already hold an action named "cancelactivity"; otherwise
				// actionCancel is null and the next line throws.
				FormAction actionCancel = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "cancelactivity");
				FormActionIdentity actionCancelIdentity = actionCancel.Identity;
				FormActionSummary summaryCancel = new FormActionSummary();
				summaryCancel.Identity = actionCancelIdentity;
				// The same summary instance is added to every Clicked event that lacks it. The
				// lookup by name and type keeps repeated builds from adding it twice.
				foreach (FormEvent evt in cancelButton.FormControlEvents)
				{
					if (evt.EventType == FormEventType.Clicked &&
						evt.GetFormAction(actionCancel.Identity.Name, actionCancel.Identity.ActionType) == null)
					{
						evt.Actions.Add(summaryCancel);
					}
				}

				// This loop runs after the cancel loop, so on a fresh event the redirect follows
				// cancelactivity in the action list. The form must hold an action named
				// "redirCancel".
				FormAction actionRedirect = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirCancel");
				FormActionIdentity actionRedirectIdentity = actionRedirect.Identity;
				FormActionSummary summaryRedirect = new FormActionSummary();
				summaryRedirect.Identity = actionRedirectIdentity;
				foreach (FormEvent evt in cancelButton.FormControlEvents)
				{
					if (evt.EventType == FormEventType.Clicked && evt.GetFormAction(actionRedirect.Identity.Name, actionRedirect.Identity.ActionType) == null)
					{
						evt.Actions.Add(summaryRedirect);
					}
				}

				cancelButton.ControlLayout = 2;
				cancelButton.TabIndex = controlCount++;
				if (takeActivityForm.GetFormControl("buttonCancel") == null)
				{
					cell2.CellControls.Add(cancelButton);
				}

				// Parent-Child Start Automation rule Button
				ButtonControl requestAutomationRuleButton = (ButtonControl)takeActivityForm.GetFormControl("buttonRequestAutomationRule");
				if (requestAutomationRuleButton == null)
				{
					requestAutomationRuleButton = (ButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true);
					requestAutomationRuleButton.Name = "buttonRequestAutomationRule";
					requestAutomationRuleButton.Text = Strings.GetString(Constants.Strings.Form_RequestAutomationrule);
					requestAutomationRuleButton.ControlLayout = 2;
					requestAutomationRuleButton.CausesValidation = false;
				}
				// This adds the automation request button's height.
				totalHeight += requestAutomationRuleButton.Height;

				// Requires an action named "redirAutomationRequest" on the form; it is attached to
				// Clicked events that don't already have it.
				FormAction actiondocPickeronDoubleClickRedirect = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirAutomationRequest");
				FormActionIdentity actiondocPickeronDoubleClickRedirectIdentity = actiondocPickeronDoubleClickRedirect.Identity;
				FormActionSummary summarydocPickeronDoubleClickRedirect = new FormActionSummary();
				summarydocPickeronDoubleClickRedirect.Identity = actiondocPickeronDoubleClickRedirectIdentity;
				foreach (FormEvent evt in requestAutomationRuleButton.FormControlEvents)
				{
					if (evt.EventType == FormEventType.Clicked &&
						evt.GetFormAction(actiondocPickeronDoubleClickRedirect.Identity.Name, actiondocPickeronDoubleClickRedirect.Identity.ActionType) == null)
					{
						evt.Actions.Add(summarydocPickeronDoubleClickRedirect);
					}
				}

				requestAutomationRuleButton.TabIndex = controlCount++;
				if (takeActivityForm.GetFormControl("buttonRequestAutomationRule") == null && buildFormData.AddRequestAutomationRuleButton)
				{
					cell2.CellControls.Add(requestAutomationRuleButton);
				}

				// The complete-and-next button comes last, so it takes the next tab index after
				// the automation button.
				if (buildFormData.AddCompleteAndNextButton)
				{
					AddCompleteAndTakeNextButton(takeActivityForm, cell2, ref totalHeight, ref controlCount);
				}

				// On regeneration, existing save and complete-next buttons get their upload
				// actions again. Where the stored-procedure action is present, this adds nothing
				// twice, because insertion is skipped when the upload action is already on the
				// event.
				if (regenerate)
				{
					//The next two buttons usually support files, but will only do so if they are in that particular order and they were added off the form.
					ButtonControl button = (ButtonControl)takeActivityForm.GetFormControl("buttonSave");
					if (button != null)
					{
						//add any activity file upload events
						AddFileUploadActionsToButton(takeActivityForm, button);
					}

					button = (ButtonControl)takeActivityForm.GetFormControl("buttonCompleteNext");
					if (button != null)
					{
						//add any activity file upload events
						AddFileUploadActionsToButton(takeActivityForm, button);
					}
				}
			}
		}

		/// <summary>
		/// Adds the named action to the selected index changed events of the table.
		/// </summary>
		/// <param name="takeActivityForm">The take activity form.</param>
		/// <param name="tableControl">The table control.</param>
		/// <param name="actionName">The action name.</param>
		private void AddSamePageActionToTable(Form takeActivityForm, TableControl tableControl, string actionName)
		{
			// The form must hold an action with this name; the summary goes onto each
			// SelectedIndexChanged event of the table that doesn't already carry it.
			var fileUploadAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == actionName);

			FormActionIdentity actionIdentity = fileUploadAction.Identity;

			FormActionSummary actionSummary = new FormActionSummary();

			actionSummary.Identity = actionIdentity;

			foreach (FormEvent evt in tableControl.FormControlEvents)
			{
				if (evt.EventType == FormEventType.SelectedIndexChanged &&
					evt.GetFormAction(fileUploadAction.Identity.Name, fileUploadAction.Identity.ActionType) == null)
				{
					evt.Actions.Add(actionSummary);
				}
			}
		}

		/// <summary>
		/// Adds the file upload actions to the button.
		/// </summary>
		/// <param name="takeActivityForm">The take activity form.</param>
		/// <param name="button">The button.</param>
		private void AddFileUploadActionsToButton(Form takeActivityForm, ButtonControl button)
		{
			// TextArray outputs come first, then Array outputs, and that sets the order in which
			// their upload actions are handled. Unlike CreateSaveActivityEventParameters, this
			// method dereferences currentActivity without a null check.
			List<Model.Variables.Variable> variables = currentActivity.OutputVariables.FindAll(x => (x.VariableType == VariableType.TextArray));
			variables.AddRange(currentActivity.OutputVariables.FindAll(x => (x.VariableType == VariableType.Array)));

			foreach (Model.Variables.Variable variable in variables)
			{
				// The action name is the output control's name with a fixed prefix; for example, a
				// control named "docOut" gives "fileUpload_for_docOut".
				string actionName = "fileUpload_for_" + GetControlNameFromDictonary(variable.Identity, OutputPostfix);
				var fileUploadAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == actionName);

				// An output with no fileUpload_for_ action on the form is skipped: only Document and
				// DocumentClassification outputs get one.
				if (fileUploadAction == null)
				{
					continue;
				}

				FormActionIdentity actionIdentity = fileUploadAction.Identity;

				FormActionSummary actionSummary = new FormActionSummary();

				actionSummary.Identity = actionIdentity;

				foreach (FormEvent evt in button.FormControlEvents)
				{
					if (evt.EventType == FormEventType.Clicked)
					{
						// The save button's uploads must precede "saveactivity"; every other
						// button, buttonCompleteNext included, targets "activitycomplete".
						string activityActionName = "activitycomplete";

						if (button.Name == "buttonSave")
						{
							activityActionName = "saveactivity";
						}

						FormActionSummary activityCompleteAction = evt.GetFormAction(activityActionName, FormActionType.StoredProcedure);
						if (activityCompleteAction == null)
						{
							// When the target stored-procedure action isn't on the event, the
							// upload summary is added or replaced in place and there is no
							// position to insert before.
							evt.Actions.AddOrReplace(evt, actionSummary);
						}
						else
						{
							if (evt.GetFormAction(actionSummary.Identity.Name, actionSummary.Identity.ActionType) == null)
							{
								// Inserting at the target's index shifts the target down one
								// place. For example, [a, activitycomplete] becomes [a, upload,
								// activitycomplete].
								int index = evt.Actions.IndexOf(activityCompleteAction);
								evt.Actions.Insert(index, actionSummary);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the complete and take next button.
		/// </summary>
		/// <param name="takeActivityForm">The take activity form.</param>
		/// <param name="cell2">The cell2.</param>
		/// <param name="totalHeight">The total height.</param>
		/// <param name="controlCount">The control count.</param>
		private void AddCompleteAndTakeNextButton(Model.Forms.Form takeActivityForm, Model.Forms.Cell cell2, ref double totalHeight, ref int controlCount)
		{
			// A new button is made first and then swapped for an existing "buttonCompleteNext" if
			// cell2 already holds one. Only cell2 is searched here, while the add below checks the
			// whole form.
			ButtonControl nextActivityButton = (ButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true);
			nextActivityButton.Name = "buttonCompleteNext";
			foreach (FormControl ctrl in cell2.CellControls)
			{
				if (ctrl.Name == "buttonCompleteNext")
				{
					nextActivityButton = ctrl as ButtonControl;
					break;
				}
			}
			nextActivityButton.Text = Strings.GetString(Constants.Strings.Form_CompleteNextActivity);

			totalHeight += nextActivityButton.Height;

			//add tab index
			nextActivityButton.TabIndex = controlCount++;
			nextActivityButton.ControlLayout = 2;
			// In action-bar mode, the button is restyled as a toolbar button with fixed margins, a
			// width of 160 and a tooltip that matches its text.
			if (Model.GlobalSettings.ActivityFormDisplayInActionBar == true)
			{
				nextActivityButton.ButtonType = ButtonType.Toolbar;
				nextActivityButton.ToolTip = Strings.GetString(Constants.Strings.Form_CompleteNextActivity);
				nextActivityButton.Margin.Right = 10;
				nextActivityButton.Margin.Bottom = 5;
				nextActivityButton.Margin.Left = 0;
				nextActivityButton.Margin.Top = 8;
				nextActivityButton.LoadFromStore = true;
				nextActivityButton.Width = 160;
				nextActivityButton.ControlLayout = 2;
			}
			// This adds the button only when the form doesn't hold it already, as with the other
			// buttons.
			if (takeActivityForm.GetFormControl("buttonCompleteNext") == null)
			{
				cell2.CellControls.Add(nextActivityButton);
			}

			// After the form-level actions are set up, the button-level calls run in this fixed
			// sequence on the same button. File uploads are attached before
			// AddActivityCompleteAction, so at that point they go in through AddOrReplace.
			AddCompleteAndNextActions(takeActivityForm);
			AddFileUploadActionsToButton(takeActivityForm, nextActivityButton);
			AddActivityCompleteAction(takeActivityForm, nextActivityButton);
			AddTakeNextActivityAction(takeActivityForm, nextActivityButton);
			AddBeginFoundNextActivityAction(takeActivityForm, nextActivityButton);
			AddBeginFoundNextAssociatedFileAction(takeActivityForm, nextActivityButton);
			AddRedirectNextActivityAction(takeActivityForm, nextActivityButton);
			AddEndFoundNextAssociatedFileAction(takeActivityForm, nextActivityButton);
			AddBeginNotFoundNextAssociatedFileAction(takeActivityForm, nextActivityButton);
			AddGenericRedirectNextActivityAction(takeActivityForm, nextActivityButton);
			AddEndNotFoundNextAssociatedFileAction(takeActivityForm, nextActivityButton);
			AddEndFoundNextActivityAction(takeActivityForm, nextActivityButton);
			AddBeginNextActivityNotFoundAction(takeActivityForm, nextActivityButton);
			AddRedirectCompleteAction(takeActivityForm, nextActivityButton);
			AddSamePageAction(takeActivityForm, nextActivityButton);
			AddEndNextActivityNotFoundAction(takeActivityForm, nextActivityButton);
		}
	}
}
