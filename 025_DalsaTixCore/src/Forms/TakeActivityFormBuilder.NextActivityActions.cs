/*
 * Attaches actions that are already defined on the take-activity form to the Clicked events of a
 * button, so that clicking it runs them. Each Add…Action helper finds a form action by its
 * identity name and builds a FormActionSummary that shares that action's Identity. It then, for
 * every Clicked event of the button, removes the first summary with the same name and action type
 * and appends the new summary if GetFormAction reports none left. Calling several helpers one
 * after another therefore sets the order of the button's actions. Two smaller helpers map capture
 * field types to variable types and look up generated control names in controlsNamesList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Forms
{
	public partial class TakeActivityFormBuilder : FormBuilder
	{
		#region Private Methods

		/// <summary>
		/// Maps a capture field type to the variable type used to store its value; only the five
		/// listed field types have their own mapping.
		/// </summary>
		private VariableType ConvertToVariableFromCaptureFieldType(DalsaTix.Core.Model.Enumerations.CaptureFieldType captureFieldType)
		{
			switch (captureFieldType)
			{
				// Text and TextBox differ only in how the field is shown, so both store their
				// value as a Text variable.
				case CaptureFieldType.Text:
				case CaptureFieldType.TextBox:
					return VariableType.Text;
				case CaptureFieldType.Number:
					return VariableType.Number;
				case CaptureFieldType.Date:
					return VariableType.Date;
				case CaptureFieldType.LargeText:
					return VariableType.LargeText;
				case CaptureFieldType.Image:
					return VariableType.Image;
				// Any other capture field type, including values added to the enumeration later,
				// falls back to a Text variable rather than throwing.
				default:
					return VariableType.Text;
			}
		}

		/// <summary>
		/// Adds a the Complete Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddActivityCompleteAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Which completion action to attach depends on the current activity: if any of its
			// output variables has type LastModified, the "onsubmitactions" action is used;
			// otherwise "activitycomplete" is used.
			FormAction actionToAdd = null;
			// FindAll builds the whole list of matches just to test whether it is non-empty, so
			// one LastModified variable is enough to switch actions.
			if (this.currentActivity.OutputVariables.FindAll(vars => vars.VariableType == VariableType.LastModified).Count > 0)
			{
				actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "onsubmitactions");
			}
			else
			{
				// Whichever name is chosen, the form must already define that action; otherwise
				// actionToAdd is null and reading its Identity below throws a
				// NullReferenceException.
				actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "activitycomplete");
			}

			// The same summary object is added to every Clicked event of the button, so all of
			// those events share one instance.
			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			// Only Clicked events are changed; the button's other events keep their action lists
			// as they were.
			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						// A summary counts as the same action only when both its identity name and
						// its action type match, so an action with the same name but a different
						// type is left in place.
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							// The break is needed because the list was just modified inside its
							// own foreach, and going on with the enumeration would throw. It also
							// means only the first matching summary is removed.
							break;
						}
					}
					// After the removal, the new summary is appended only when GetFormAction finds
					// no match. A re-added action therefore moves to the end of the list, after
					// those already present.
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the Take Next Activity Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddTakeNextActivityAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// The form must already contain an action named "TakeNextActivity"; if it does not,
			// actionToAdd is null and the next line throws.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "TakeNextActivity");

			FormActionSummary summaryAction = new FormActionSummary();
			// The summary shares the Identity object of the form action, so it refers to that
			// action by name and type rather than copying its settings.
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					// When GetFormAction finds no match, the summary is appended, which puts the
					// take-next step after any actions already on the click.
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the start of Found Next Activity Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddBeginFoundNextActivityAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// The "beginFoundNextAction" action has to be defined on the form before this runs;
			// the lookup is by exact, case-sensitive name.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "beginFoundNextAction");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the Redirect Next Activity Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddRedirectNextActivityAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "redirNextActivity" using the same remove-then-append steps, so calling it
			// again does not add a second entry of the same name and type.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirNextActivity");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the end of Found Next Activity Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddEndFoundNextActivityAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "endFoundNextAction"; if it is added after "beginFoundNextAction", it comes
			// after that action in the click's list.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "endFoundNextAction");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the Begin Next Activity Not Found Action Methods
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddBeginNextActivityNotFoundAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Unlike the other helpers, the name here comes from the string resource
			// BeginNextActivityNotFount rather than a literal. The form action must be named with
			// exactly that resource value, or the lookup returns null.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == Strings.GetString(StringName.BeginNextActivityNotFount));

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the Redirect Complete Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddRedirectCompleteAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "redirComplete" using the same remove-then-append steps; the form must
			// define an action with this name.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirComplete");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Attaches the "SamePageEvent1" action. Unlike the other helpers, it does not remove an
		/// existing entry first.
		/// </summary>
		private void AddSamePageAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "SamePageEvent1");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent formEvent in completeAndNextButton.FormControlEvents)
			{
				if (formEvent.EventType == FormEventType.Clicked)
				{
					// If a matching action is already on the click, it stays where it is and
					// nothing is added, so calling this again does not change the order.
					if (formEvent.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						formEvent.Actions.Add(summaryAction);
					}
				}
			}

		}

		/// <summary>
		/// Adds a the End Next Activity Not Found Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddEndNextActivityNotFoundAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "endNextActivityNotFound"; being removed and then appended, it ends up
			// after the actions already on the button when it is called.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "endNextActivityNotFound");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the begin Found Associated File Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddBeginFoundNextAssociatedFileAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "beginNextAssociatedFileFound"; the form must define it, or actionToAdd is
			// null and assigning the Identity throws.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "beginNextAssociatedFileFound");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a the end Found Associated File Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddEndFoundNextAssociatedFileAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "endNextAssociatedFileFound" using the same remove-then-append steps as its
			// begin counterpart above.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "endNextAssociatedFileFound");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a begin Not Found Associated File Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddBeginNotFoundNextAssociatedFileAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "beginNextAssociatedFileNotFound"; a summary with the same name but a
			// different action type is kept alongside the new one.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "beginNextAssociatedFileNotFound");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a end Not Found Associated File Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddEndNotFoundNextAssociatedFileAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "endNextAssociatedFileNotFound", moving any earlier entry with the same
			// name and type to the end of each Clicked event's list.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "endNextAssociatedFileNotFound");

			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;

			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Adds a generic Redirect Next Activity Action
		/// </summary>
		/// <param name="takeActivityForm"></param>
		/// <param name="completeAndNextButton"></param>
		private void AddGenericRedirectNextActivityAction(Form takeActivityForm, ButtonControl completeAndNextButton)
		{
			// Attaches "redirectToGenericTakeActivity" using the same lookup, single removal and
			// conditional append as the other redirect helpers.
			FormAction actionToAdd = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirectToGenericTakeActivity");
			FormActionSummary summaryAction = new FormActionSummary();
			summaryAction.Identity = actionToAdd.Identity;
			foreach (FormEvent ev in completeAndNextButton.FormControlEvents)
			{
				if (ev.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary summary in ev.Actions)
					{
						if (summary.Identity.Name == actionToAdd.Identity.Name && summary.Identity.ActionType == actionToAdd.Identity.ActionType)
						{
							ev.Actions.Remove(summary);
							break;
						}
					}
					if (ev.GetFormAction(actionToAdd.Identity.Name, actionToAdd.Identity.ActionType) == null)
					{
						ev.Actions.Add(summaryAction);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first controlsNamesList key whose value equals the variable's Id and whose
		/// key contains postSuffix, or an empty string if there is none.
		/// </summary>
		private string GetControlNameFromDictonary(VariableIdentity variableIdentity, string postSuffix)
		{
			string retVal = string.Empty;
			// The Id comparison ignores case, but Contains compares the suffix by ordinal, so case
			// matters there. For example, the entry ("txtCity_val", "ab12") matches Id "AB12" with
			// suffix "_val" but not with "_VAL".
			KeyValuePair<string, string> keyValue = controlsNamesList.FirstOrDefault(item => item.Value.Equals(variableIdentity.Id, StringComparison.OrdinalIgnoreCase) &&item.Key.Contains(postSuffix));
			// When nothing matches, FirstOrDefault returns a default pair whose Key is null; this
			// check turns that into the empty string, so callers never receive null.
			if (!string.IsNullOrEmpty(keyValue.Key))
			{
				retVal = keyValue.Key;
			}
			return retVal;
		}
		#endregion
	}
}
