/*
 * Builds logon forms (a main form plus tablet and phone variants) and regenerates existing ones,
 * using the shared buildFormData options to pick one of three logon styles: system account, manual
 * logon with or without a password, or federated security. Both GenerateForm and RegenerateForm
 * first settle the logon type and ensure a single column with a starting row, then call
 * BuildLogOnForm. BuildLogOnForm adds form variables, then layout cells and controls, then actions
 * wired to OnLoad or to the logon button's Clicked event. Each step looks up existing variables,
 * cells, controls and actions by name before creating them, so running it on an already built form
 * fills gaps instead of duplicating.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Users;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using RedirectTarget = DalsaTix.Core.Model.Enumerations.WindowType;
using RedirectType = DalsaTix.Core.Model.Enumerations.RedirectEventType;

namespace DalsaTix.Core.Forms
{
	/// <summary>
	/// Handle generation of Logon forms.
	/// </summary>
	public partial class LogOnFormBuilder: FormBuilder
	{		
		/// <summary>
		/// Cells and controls are found again by these names when a form is regenerated; renaming
		/// one makes regeneration miss the existing item and add a second one.
		/// </summary>
		private const string RightMarginCellName = "rightMarginCell";
		private const string HeaderCellName = "headerCell";
		private const string HeaderSeperatorCellName = "headerSeparatorCell";
		private const string GaltarixImageName = "imgGaltarixLogo";
		/// <summary>
		/// The name used for the TA workspace. 
		/// changing this value will impact on Elements and invertual grids which all use the same name
		/// </summary>
		private const string WorkspaceName = "TAWorkspace";		
        
		/// <summary>
		/// Shared option state read by almost every builder method. The constructor sets it with an
		/// "as" cast, so it is null when the argument is not a BuildLogOnFormData; RegenerateForm
		/// replaces it with values read back from the form's own generation settings.
		/// </summary>
		private Core.Model.Forms.BuildForms.BuildLogOnFormData buildFormData;
		/// <summary>
		/// Client script for the federated OnLoad action. It starts provider sign-in only when the
		/// ProviderLogOnSucceeded form variable reads 'false' (any case); otherwise it shows
		/// FederatedSecurityOffMessage. It always writes its flag into UseFederatedSecurity, which
		/// the BeginCheckSessionId condition tests later.
		/// </summary>
		private string javascriptFunctionForLogOn =
           @"
            if (useFederatedAuthentication) {
                Forms.Common.Lang.Init(Forms.Common.Common.GetFormsLocation() + '/Forms/Custom/Localization/Logon');

                var fedSecHelper = Ext.create('Forms.FederatedSecurityHelper', { 
	                callbackUrl: Forms.Constants.FEDERATED_LOGIN_CALLBACK_URL, 
	                userService: Ext.create('Forms.Custom.ServiceCalls.UserService'), 
	                protocol: Forms.Constants.FEDERATED_CALLBACK_PROTOCOL.Workspace 
                });

                var providerLogOnSucceeded = thisForm.dataHelper.retrieveData('ProviderLogOnSucceeded', Forms.Constants.TYPE.FORM_VARIABLE);
                // below check will prevent a relogin when redirecting back from provider.
                if (providerLogOnSucceeded && (providerLogOnSucceeded.toLowerCase() === 'false')) {
                    fedSecHelper.GetAuthenticationProviders(); 
                }
            }
            else {
                if (thisForm && Forms) {
                    var errorMessage =  thisForm.dataHelper.retrieveData('FederatedSecurityOffMessage', Forms.Constants.TYPE.FORM_VARIABLE);
                }
                Forms.MessageHelper.Display(errorMessage);
            }

            thisForm.formVariables.updateFormVariable('UseFederatedSecurity', useFederatedAuthentication);";
		/// <summary>
        /// Initializes a new instance of the LogOnFormBuilder class.
        /// </summary>
        /// <param name="buildFormData">Additional Logon form options has to be specified in this object.</param>
		public LogOnFormBuilder(Core.Model.Forms.BuildForms.BuildFormData buildFormData)
             :base() 
        {
			// Any other BuildFormData subtype leaves the field null, and GenerateForm then builds
			// nothing.
			this.buildFormData = buildFormData as Core.Model.Forms.BuildForms.BuildLogOnFormData;
        }
        /// <summary>
        /// Generates the logon form together with its tablet and mobile variants.
        /// </summary>
        /// <param name="sessionId"></param>
		/// <returns>BuildFormResultCollection</returns>
		public override Core.Model.Forms.BuildForms.BuildFormResultCollection GenerateForm(string sessionId)
		{
			// With no logon options nothing is built or saved, and the method still returns an
			// empty new result collection.
			if (this.buildFormData != null)
			{		
				Core.Model.Forms.LogOnForm newForm = new Core.Model.Forms.LogOnForm();
				//IS808 change ticks to relative-height
				newForm.UseRelativeHeight = true;
				// Name and category come from the build data; a blank name falls back to the
				// localized default logon name below.
				SetFormNameAndCategory(newForm, this.buildFormData);

				if (string.IsNullOrEmpty(newForm.FormIdentity.Name))
				{
					newForm.FormIdentity.Name = Strings.GetString(StringName.SSGLOBAL_RESORCE_DEFAULT_NAME_LOGON);
				}
				// The title is the form name with illegal title characters stripped, so a renamed
				// form needs its title rebuilt the same way.
				newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name);
				SetFormDefaults(newForm, sessionId);

				// Logon forms show no header bar and no navigation of either kind.
				newForm.UseHeader = false;
				newForm.UseHorizontalNavigation = false;
				newForm.UseVerticalNavigation = false;

				// The column must exist before the row is added, and the column plus starting row
				// must exist before BuildLogOnForm, which indexes Columns[0] directly.
				AddColumnToForm(newForm);
                AddRowWithCellToColumn(newForm, newForm.FormLayout);
				// Settings are created on demand because the logon type and password flag are
				// stored in them for RegenerateForm to read back.
				if (newForm.FormGenerationSettings == null)
				{
					newForm.FormGenerationSettings = new FormGenerationSettings();
				}
				// An unset type is resolved from UseSystemAccount: true gives SystemAccount, false
				// gives ManualLogOn. FederatedSecurity is never chosen here and has to be
				// requested explicitly.
				if (this.buildFormData.LogOnFormType == LogOnFormType.Unknown)
				{
					if (this.buildFormData.UseSystemAccount)
					{
						this.buildFormData.LogOnFormType = Model.Enumerations.LogOnFormType.SystemAccount;
					}
					else
					{
						this.buildFormData.LogOnFormType = Model.Enumerations.LogOnFormType.ManualLogOn;
					}
				}
				// These two settings are what RegenerateForm later copies back into a fresh
				// BuildLogOnFormData, so they must match the options the form was built with.
				newForm.FormGenerationSettings.LogOnFormType = buildFormData.LogOnFormType;
				newForm.FormGenerationSettings.UsePassword = this.buildFormData.UsePassword;
				// The tablet and phone variants share the main form's identity and get only a
				// column and a row; BuildLogOnForm below runs on the main form alone.
				newForm.TabletForm = CreateDefaultForm(newForm.FormIdentity, FormType.LogOn, FormTargetDevice.Tablet) as LogOnForm;
				AddColumnToForm(newForm.TabletForm as LogOnForm);
				AddRowWithCellToColumn(newForm.TabletForm, newForm.TabletForm.FormLayout);
				newForm.MobileForm = CreateDefaultForm(newForm.FormIdentity, FormType.LogOn, FormTargetDevice.Phone) as LogOnForm;
				AddColumnToForm(newForm.MobileForm as LogOnForm);
				AddRowWithCellToColumn(newForm.MobileForm, newForm.MobileForm.FormLayout);

				// Variables, controls and actions are added only after the logon type has been
				// resolved, because every step branches on it.
				BuildLogOnForm(newForm);

				// Save the form
				SaveForm(sessionId, this.buildFormData.BuildAndRelease, newForm);
			}
			// The saved form is not part of the returned collection.
			return new BuildFormResultCollection();
		}


		/// <summary>
		/// Regenerate the form based on regenerateFormOptions.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="form">The logon form which needs to be regenerated.</param>
		/// <param name="regenerateFormOptions">The options for regenerating the form.</param>
		/// <returns>RegenerateFormsResult that contains the details of regenerated forms.</returns>
		public override RegenerateFormsResult RegenerateForm(string sessionId, Core.Model.Forms.Form form, RegenerateFormOptions regenerateFormOptions)
		{
			// Both arguments are checked; the rest of the method also assumes the form is a
			// LogOnForm with non-null FormGenerationSettings.
			ArgumentValidator.ValidateForNotNull("form", form);
			ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);
			// The identity is copied before the form is changed so it can be stored as
			// SourceFormIdentity just before saving.
			FormIdentity sourceFormIdentity = new FormIdentity()
			{
				Id = form.FormIdentity.Id,
				Name = form.FormIdentity.Name,
				Version = form.FormIdentity.Version
			};
			LogOnForm newForm = form as LogOnForm;
			//The following is temp logic is to cater migration forms, where the LogonFormType attribute is 'Unknown' existing logon form. 
			if (newForm.FormGenerationSettings.LogOnFormType == LogOnFormType.Unknown)
			{
				// For forms whose type was never recorded, UseManualLogon picks ManualLogOn and
				// anything else becomes SystemAccount; the resolved type is written back into the
				// form's settings.
				if (newForm.FormGenerationSettings.UseManualLogon)
				{
					newForm.FormGenerationSettings.LogOnFormType = Model.Enumerations.LogOnFormType.ManualLogOn;
				}
				else
				{
					newForm.FormGenerationSettings.LogOnFormType = Model.Enumerations.LogOnFormType.SystemAccount;
				}
			}

			// The options are rebuilt from the form's own settings, so regeneration keeps its
			// logon type and password choice whatever options the builder was constructed with.
			this.buildFormData = new BuildLogOnFormData();
			this.buildFormData.UsePassword = newForm.FormGenerationSettings.UsePassword;
			// A regenerated logon form is always saved with build-and-release set.
			this.buildFormData.BuildAndRelease = true;
			this.buildFormData.LogOnFormType = newForm.FormGenerationSettings.LogOnFormType;

			//Regenerate the Form by Appending and retaining existing controls
			UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);
			// On an existing form AddColumnToForm adds nothing because a column is already
			// present; it only matters for a form that lost all its columns.
			AddColumnToForm(newForm);
			AddRowWithCellToColumn(newForm, newForm.FormLayout);
			// Runs after UpdateFormUsingRegenerateOptions so the name-based lookups see the form
			// as the regenerate options left it.
			BuildLogOnForm(newForm);
			// Remove Lines
			var existFormControl = form.GetFormControl("HorizontalRule1");
			// HorizontalRule1 and HorizontalRule2 are deleted from regenerated forms whenever
			// present; GenerateForm never creates them.
			if (existFormControl != null)
			{
				form.RemoveControlUsingId(existFormControl.Id);
			}
			existFormControl = form.GetFormControl("HorizontalRule2");
			if (existFormControl != null)
			{
				form.RemoveControlUsingId(existFormControl.Id);
			}
			// Set last so it records the identity the form had before regeneration, as captured
			// above.
			newForm.SourceFormIdentity = sourceFormIdentity;
			// Save the form
			SaveForm(sessionId, this.buildFormData.BuildAndRelease, newForm, regenerateFormOptions);
			// Returns the RegenerateFormsResult member rather than building a new result here.
			return RegenerateFormsResult;
		}
        /// <summary>
        /// Add formVariables,controls and actions to logon form.
        /// </summary>
        /// <param name="form">logon form which needs to be build.</param>
        private void BuildLogOnForm(LogOnForm form)
		{
            // The order matters: AddActionsToLogOnForm puts the logon button into Cell1, which
            // AddControlsToLogonForm creates for manual forms, and the actions read variables such
            // as RedirectUrl and SessionId added first.
            AddFormVariables(form);
            AddControlsToLogonForm(form);
            AddActionsToLogOnForm(form);
		}

        /// <summary>
        /// Add the actions of the logon form: federated forms sign in on load, system account
        /// forms log on on load, manual forms log on from the logon button; each then redirects.
        /// </summary>
        /// <param name="form">Logon form.</param>
		private void AddActionsToLogOnForm(LogOnForm form)
		{
			// The redirect action is added for every logon type; only where it is wired (OnLoad or
			// the button) differs.
			RedirectAction redirectAction = CreateRedirectActionForLogOn();
			AddOrUpdateFormAction(form, redirectAction);
			// Summaries are built after AddOrUpdateFormAction because that call may swap in an
			// existing action's identity; a summary built earlier would point at an identity the
			// form no longer uses.
			FormActionSummary redirectSummary = new FormActionSummary { Identity = redirectAction.Identity };

			// Federated forms get no logon DotNet action and no button wiring; the method returns
			// right after wiring OnLoad.
			if (buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.FederatedSecurity)
			{
				JavaScriptAction scriptAction = CreateJavaScriptActionForLogOnForm();
				BeginConditionAction beginCondition = CreateBeginConditionForProviderLogOnSucceeded();
				DotNetAction validateAction = CreateValidateSessionDotNetAction();
				EndConditionAction endCondition = CreateEndConditionForProviderLogOnSucceeded();
				// The JavaScript action and the logon DotNet action are both named LogonForm, but
				// AddOrUpdateFormAction matches on name and type, so they never replace each
				// other.
				AddOrUpdateFormAction(form, scriptAction);
				AddOrUpdateFormAction(form, beginCondition);
				AddOrUpdateFormAction(form, validateAction);
				AddOrUpdateFormAction(form, endCondition);
				// Argument order differs from the run order; AddFederatedSecurityActions places
				// them on OnLoad as script, begin condition, validate session, redirect, end
				// condition.
				AddFederatedSecurityActions(form,
					new FormActionSummary { Identity = scriptAction.Identity },
					new FormActionSummary { Identity = beginCondition.Identity },
					redirectSummary,
					new FormActionSummary { Identity = endCondition.Identity },
					new FormActionSummary { Identity = validateAction.Identity });
				return;
			}

			// The method and parameters this action calls are chosen from the logon type and
			// UsePassword.
			DotNetAction logOnAction = CreateDotNetActionForLogOnForm();
			AddOrUpdateFormAction(form, logOnAction);
			FormActionSummary logOnSummary = new FormActionSummary { Identity = logOnAction.Identity };

			// System account forms log on and redirect from OnLoad without any controls.
			if (buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.SystemAccount)
			{
				// Two calls in this order put the logon action ahead of the redirect on OnLoad, so
				// the redirect can use the RedirectUrl value the logon returns.
				AddWindowsLogOnRedirectAction(form, logOnSummary);
				AddWindowsLogOnRedirectAction(form, redirectSummary);
				return;
			}

			// Manual: the logon button runs the logon, stores the session, then redirects.
			FormActionSummaryCollection clickActions = new FormActionSummaryCollection();
			// Click order for manual forms: log on, then (with a password) copy SessionId into the
			// session only when it was not stored as a cookie, then redirect.
			clickActions.Add(logOnSummary);
			// The cookie and session actions are created only when SamePageSetSessionVariable is
			// not already on the form; on such forms the click list holds just log on and
			// redirect.
			if (this.buildFormData.UsePassword && form.GetFormAction("SamePageSetSessionVariable", FormActionType.SamePage) == null)
			{
				FormAction beginCookieAction, endCookieAction, samePageAction;
				// These three actions go straight into form.Actions because the guard above has
				// already ruled out a duplicate.
				AddActionsForLogonWithPassword(form, out beginCookieAction, out endCookieAction, out samePageAction);
				clickActions.Add(new FormActionSummary { Identity = beginCookieAction.Identity });
				clickActions.Add(new FormActionSummary { Identity = samePageAction.Identity });
				clickActions.Add(new FormActionSummary { Identity = endCookieAction.Identity });
			}
			// Redirect is always the last click action.
			clickActions.Add(redirectSummary);

			// An existing btnLogOn is reused with its own settings; only a missing button is
			// created with the defaults below.
			ButtonControl logOnButton = form.GetFormControl("btnLogOn") as ButtonControl;
			if (logOnButton == null)
			{
				// The button is made primary and submit so it acts as the form's main action.
				logOnButton = (ButtonControl)FormControlFactory.CreateControl(form.FormIdentity, (short)Model.Enumerations.FormControlType.ButtonControl, true);
				logOnButton.Name = "btnLogOn";
				logOnButton.Text = Strings.GetString(StringName.SSGLOBAL_RESOURCE_LOGON);
				logOnButton.IsPrimaryButton = true;
				logOnButton.IsSubmitButton = true;
				// The top margin of 18 matches the username and password boxes, keeping the
				// spacing even.
				logOnButton.Margin.Top = 18;
				SetFormButtonControlWidth(logOnButton, form.FormLayout, logOnButton.Width);
				// Relies on AddControlsToLogonForm having already created Cell1, which it does for
				// ManualLogOn forms.
				GetExistingCell(form, "Cell1").CellControls.Add(logOnButton);
			}

			// Wires every Clicked event on the button, which on a freshly created button means
			// whatever events the factory gave it.
			foreach (FormEvent formEvent in logOnButton.FormControlEvents)
			{
				if (formEvent.EventType == FormEventType.Clicked)
				{
					foreach (FormActionSummary clickAction in clickActions)
					{
						// Only missing actions are appended, so an event that already holds some
						// keeps them in their current position and gets the rest after them.
						if (formEvent.GetFormAction(clickAction.Identity.Name, clickAction.Identity.ActionType) == null)
						{
							formEvent.Actions.Add(clickAction);
						}
					}
				}
			}
		}

		/// <summary>
		/// Add the header row above the rest of the form: the logo cell and a separator cell.
		/// </summary>
		/// <param name="form">Logon form.</param>
		private void AddHeaderCells(LogOnForm form)
		{
			// The header row is created only when headerCell is absent; an existing header row is
			// left as it is.
			Cell headerCell = GetExistingCell(form, HeaderCellName);
			if (headerCell == null)
			{
				Row headerRow = new Row();
				headerRow.Id = BinaryConverter.GenerateGuid();
				// The header row spans the single column, taking its width from Columns[0].
				headerRow.Width = form.Columns[0].Width;
				headerRow.Height = 84;
				// Inserting at the top moves every other row down, so display indexes are
				// renumbered from 0; with two existing rows the header becomes 0 and the others 1
				// and 2.
				form.Columns[0].Rows.Insert(0, headerRow);
				for (int i = 0; i < form.Columns[0].Rows.Count; i++)
				{
					form.Columns[0].Rows[i].DisplayIndex = i;
				}

				// The logo cell takes 20 percent and the separator 80 percent; for a 1000-wide
				// form that is 200 and 800, with the percentages passed alongside the absolute
				// widths.
				headerCell = CreateCell(form.FormLayout, HeaderCellName, headerRow.Height, form.Width * 0.2, 20);
				headerRow.Cells.Add(headerCell);
				Cell separatorCell = CreateCell(form.FormLayout, HeaderSeperatorCellName, headerRow.Height, form.Width * 0.8, 80);
				separatorCell.DisplayIndex = 1;
				headerRow.Cells.Add(separatorCell);
			}

			// The logo is checked on its own, so a removed logo is added back into an existing
			// header cell.
			if (form.GetFormControl(GaltarixImageName) == null)
			{
				ImageControl logo = (ImageControl)FormControlFactory.CreateControl(form.FormIdentity, (short)Model.Enumerations.FormControlType.Image, true);
				logo.Name = GaltarixImageName;
				logo.AlternateText = "Galtarix";
				logo.ResizeToFit = true;
				headerCell.CellControls.Add(logo);
			}
		}

        /// <summary>
        /// Add actions of logon form to form
        /// </summary>
        /// <param name="form">Logon form.</param>
        /// <param name="beginConditionStoreWorkspaceSessionIdAsCookieAction">properties of BeginConditionStoreWorkspaceSessionAsCookie action bag.</param>
        /// <param name="endConditionStoreWorkspaceSessionIdAsCookieAction">properties of EndConditionStoreWorkspaceSessionAsCookie action bag.</param>
        /// <param name="samepageSetSessionVariableAction">properties of SamePageSetSessionVariable action bag.</param>
        private void AddActionsForLogonWithPassword(LogOnForm form, 
            out FormAction beginConditionStoreWorkspaceSessionIdAsCookieAction, 
            out FormAction endConditionStoreWorkspaceSessionIdAsCookieAction,
            out FormAction samepageSetSessionVariableAction)
		{
            //Checking strore SessionId using cookie setting is selected.
		    beginConditionStoreWorkspaceSessionIdAsCookieAction = CreateBeginConditionForStoreWorkSpaceSessionAsCookie();
			// Added directly rather than through AddOrUpdateFormAction; the only caller does so
			// only when SamePageSetSessionVariable is missing from the form.
			form.Actions.Add(beginConditionStoreWorkspaceSessionIdAsCookieAction);

			endConditionStoreWorkspaceSessionIdAsCookieAction = CreateEndConditionStoreWorkspaceSessionAsCookie();
			form.Actions.Add(endConditionStoreWorkspaceSessionIdAsCookieAction);

			// Begin, end and same-page actions all go into form.Actions here; their run order
			// comes from the click list built by the caller.
			samepageSetSessionVariableAction = CreateSetSessionVariableSamePageAction();
			form.Actions.Add(samepageSetSessionVariableAction);
		}
        
        /// <summary>
        /// Add form Actions to logon form.
        /// </summary>
        /// <param name="form">current form which needs to be updated with actions.</param>
        /// <param name="newFormAction">form action which is added or replaces an existing action of the same name and type.</param>
		private void AddOrUpdateFormAction(Core.Model.Forms.Form form, FormAction newFormAction)
		{ 
			// Existing actions are matched by both name and action type.
			FormAction existingFormAction = form.GetFormAction(newFormAction.Identity.Name, newFormAction.Identity.ActionType);
			if (existingFormAction != null)
			{
				// The replacement takes over the existing identity, so event summaries already
				// pointing at the old action now reach the new one.
				newFormAction.Identity = existingFormAction.Identity;
				form.Actions.Remove(existingFormAction);
			}
			form.Actions.Add(newFormAction);
		}

        /// <summary>
        /// Add WindowsLogOnRedirectAction action to logon form.
        /// </summary>
        /// <param name="form">logon form.</param>
        /// <param name="formOnLoadRedirectAction">Redirect action which needs to be added to logon form.</param>
		private void AddWindowsLogOnRedirectAction(Core.Model.Forms.Form form, FormActionSummary formOnLoadRedirectAction)
        {
            // Adds the summary to every OnLoad event that does not already hold an action of that
            // name and type; repeated calls append in call order.
            foreach (FormEvent formEvent in form.FormEvents)
            {
				if (formEvent.EventType == FormEventType.OnLoad && formEvent.GetFormAction(formOnLoadRedirectAction.Identity.Name, formOnLoadRedirectAction.Identity.ActionType) == null)
                {
					formEvent.Actions.Add(formOnLoadRedirectAction);
                }
            }
        }
        /// <summary>
        /// Add Federated security actions to logon form.
        /// </summary>
        /// <param name="form">current form which needs to be updated with actions.</param>
        /// <param name="formOnLoadActionSummary">formOnLoad action SummaryInfo.</param>
        /// <param name="beginConditionSessionIdActionSummary">BeginConditionSessionId action SummaryInfo.</param>
        /// <param name="formOnLoadRedirectAction">InvokeFormRedirectAction action SummaryInfo.</param>
        /// <param name="endConditionSessionIdActionSummary">EndConditionSessionId action SummaryInfo.</param>
        /// <param name="validateActionSummary">ValidateSessionAction SummaryInfo.</param>
		private void AddFederatedSecurityActions(Core.Model.Forms.Form form,
			FormActionSummary formOnLoadActionSummary,
			FormActionSummary beginConditionSessionIdActionSummary,
			FormActionSummary formOnLoadRedirectAction,
			FormActionSummary endConditionSessionIdActionSummary,
			FormActionSummary validateActionSummary)
		{
			// For each OnLoad event the actions are appended in run order: script, begin
			// condition, validate session, redirect, end condition. That puts validation and
			// redirect inside the ProviderLogOnSucceeded check; any of them already present is
			// skipped and keeps its place.
			foreach (FormEvent formEvent in form.FormEvents)
			{
				if (formEvent.EventType == FormEventType.OnLoad)
				{
					if (formEvent.GetFormAction(formOnLoadActionSummary.Identity.Name, formOnLoadActionSummary.Identity.ActionType) == null)
					{
						formEvent.Actions.Add(formOnLoadActionSummary);
					}

					if (formEvent.GetFormAction(beginConditionSessionIdActionSummary.Identity.Name, beginConditionSessionIdActionSummary.Identity.ActionType) == null)
					{
						formEvent.Actions.Add(beginConditionSessionIdActionSummary);
					}

					if (formEvent.GetFormAction(validateActionSummary.Identity.Name, validateActionSummary.Identity.ActionType) == null)
					{
						formEvent.Actions.Add(validateActionSummary);
					}

					if (formEvent.GetFormAction(formOnLoadRedirectAction.Identity.Name, formOnLoadRedirectAction.Identity.ActionType) == null)
					{
						formEvent.Actions.Add(formOnLoadRedirectAction);
					}

					if (formEvent.GetFormAction(endConditionSessionIdActionSummary.Identity.Name, endConditionSessionIdActionSummary.Identity.ActionType) == null)
					{
						formEvent.Actions.Add(endConditionSessionIdActionSummary);
					}
				}
			}
		}
        /// <summary>
        /// Add logon form controls.
        /// </summary>
        /// <param name="form">logon form.</param>
		private void AddControlsToLogonForm(LogOnForm form)
		{
			// Only forms that end up with this flag set get the logon row, label and credential
			// boxes; system account and federated forms get just the header.
			bool isUsingLogOnWindowsCredentialsOption = false;
			form.IsThemePageColor = false;
			form.BackgroundColor = "#FFF4F4F8"; // Theme PageColorPrimary

			// Add header logo and other cells
			AddHeaderCells(form);

			// The flag is true for ManualLogOn, follows UseSystemAccount when the type is Unknown,
			// and stays false for every other type.
			if (buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.Unknown)
			{
				isUsingLogOnWindowsCredentialsOption = buildFormData.UseSystemAccount;
			}
			else if (buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.ManualLogOn)
			{
				isUsingLogOnWindowsCredentialsOption = true;
			}

			if (isUsingLogOnWindowsCredentialsOption)
			{
				// Cell1 is the centre cell holding the label, the credential boxes and, later, the
				// logon button.
				Cell existingCell = GetExistingCell(form, "Cell1");
				Row rowIndex = null;
				if (existingCell == null)
				{
					rowIndex = new Row();
					// The new row goes below every existing row, including the header row added
					// just before.
					rowIndex.DisplayIndex = form.Columns[0].Rows.Count;
					rowIndex.Id = "Row1_E2712BF0EF624F7EB15B304602214CD0";

					// The row is split 20/60/20 into left margin, centre and right margin; on a
					// 1000-wide form that is 200, 600 and 200, each 84 high.
					existingCell = CreateCell(form.FormLayout, "Cell1", 84, form.Width * 0.6, 60);
					existingCell.Alignment = Model.Enumerations.CellAlign.Center;
					rowIndex.Cells.Add(existingCell);// Put center cell between the left and right
					form.Columns[0].Rows.Add(rowIndex);
				}
				else
				{
					// An existing Cell1 is forced back to centre alignment and 60 percent width so
					// old forms match the layout of new ones.
					existingCell.Alignment = Model.Enumerations.CellAlign.Center;
					// Ensure matches style of Manual Logon form
					existingCell.Width = form.Width * 0.6;
					existingCell.PercentageWidth = 60;
					// The parent row is needed so margin cells can be added beside the existing
					// Cell1.
					rowIndex = GetParentRow(form, existingCell.Id);
				}

				// The left margin is inserted at position 0 so it sits before Cell1; the right
				// margin is appended after it.
				Cell leftMarginCell = GetExistingCell(form, "Cell3");
				if (leftMarginCell == null)
				{
					leftMarginCell = CreateCell(form.FormLayout, "Cell3", 84, form.Width * 0.2, 20);
					rowIndex.Cells.Insert(0, leftMarginCell);// Add in a left blank cell so that the page does not look off centre
				}

				Cell rightMargonCell = GetExistingCell(form, RightMarginCellName);
				if (rightMargonCell == null)
				{
					rightMargonCell = CreateCell(form.FormLayout, RightMarginCellName, 84, form.Width * 0.2, 20);
					rowIndex.Cells.Add(rightMargonCell);// Add in a right blank cell so that the page does not look off centre
				}

				// Add in the Logon label
				LabelControl logOnLabel = form.GetFormControl("lblLogOn") as LabelControl;
				// A missing label is created, while an existing label has its text, font and left
				// margin reset to the expected values.
				if (logOnLabel == null)
				{
					// Create a new login label
					logOnLabel = CreateLabel(form.FormIdentity, Strings.GetString(StringName.SSGLOBAL_RESOURCE_LOGON), true);
					logOnLabel.Name = "lblLogOn";
					logOnLabel.Font = new FontInfo { Name = "Noto Sans", Size = 24, Color = "#FF32323C" };
					logOnLabel.StyleSource = StyleSource.CustomStyle; // Use a font ID
					logOnLabel.Margin.Bottom = 12;
					logOnLabel.LabelType = Model.Enumerations.LabelType.Plain;
					logOnLabel.HeadingSize = 2;

					SetFormControlLayoutAndWidth(logOnLabel, form.FormLayout, logOnLabel.Width);
					// Position 0 keeps the label above controls that are already in the cell.
					existingCell.CellControls.Insert(0, logOnLabel);// Add "Logon" label to the beginning of cell
					logOnLabel.Margin.Bottom = 12;
				}
				else
				{
					// Ensure the existing label has expected properties
					logOnLabel.Text = Strings.GetString(StringName.SSGLOBAL_RESOURCE_LOGON);
					logOnLabel.Font = new FontInfo { Name = "Noto Sans", Size = 24 };
					logOnLabel.StyleSource = StyleSource.CustomStyle; // Use a font ID
					logOnLabel.Margin.Left = 0;
				}

				// AddUserNameTextbox must run first because the label then copies the username
				// box's width and percentage width, whether that box was just created or already
				// existed.
				AddUserNameTextbox(form, existingCell);
				FormControl userNameTextbox = form.GetFormControl("txtUserName");
				logOnLabel.Width = userNameTextbox.Width;
				logOnLabel.PercentageWidth = userNameTextbox.PercentageWidth;

				// Without UsePassword no password box is added, and an existing one is left
				// untouched.
				if (this.buildFormData.UsePassword)
				{
					TextBoxControl passwordControl = form.GetFormControl("txtPassword") as TextBoxControl;
					if (passwordControl == null)
					{
						// Create new password control
						passwordControl = FormControlFactory.CreateControl(form.FormIdentity, (short)0, true) as TextBoxControl;
						passwordControl.Name = "txtPassword";
						passwordControl.Label = CreateLabel(form.FormIdentity, Strings.GetString(StringName.SSGLOBAL_RESORCE_CREDENTIAL_PASSWORD), true);
						passwordControl.State = "Mandatory";
						passwordControl.FieldType = FieldTypesTextBox.Password;
						passwordControl.ControlLayout = (double)form.FormLayout;
						passwordControl.LabelPosition = LabelPosition.Top;
						passwordControl.Margin.Top = 18;

						SetFormControlLayoutAndWidth(passwordControl, form.FormLayout, passwordControl.Width);
						existingCell.CellControls.Add(passwordControl);
                    }
                    else
					{
						// Ensure the label is bolted on to the top left
						passwordControl.LabelPosition = LabelPosition.Top;
						// An existing password box is only realigned; its other properties are
						// kept.
						passwordControl.Margin.Top = 18;
						passwordControl.Margin.Left = 0;
					}
				}
			}
        }
        
        /// <summary>
        /// Add logon form variables.
        /// </summary>
        /// <param name="form">Logon form.</param>
		private void AddFormVariables(LogOnForm form)
		{
			// Add RedirectUrl (if it doesn't already exist) for use with Federated Security
			if (!form.FormVariables.Exists(x => x.Identity.Name == "RedirectUrl"))
			{
				// RedirectUrl is shared by three parts: it starts with this value, the logon and
				// validate calls write LogonState.FormName into it, and the redirect action reads
				// it as its target.
				FormVariable formVariable = new FormVariable();
				formVariable.Identity.Name = "RedirectUrl";
                formVariable.VariableType = FormVariableType.Text.ToString();
				formVariable.Value = "GeneralWorkQueue.form";
				form.FormVariables.Add(formVariable);
			} 

			// SessionId and SessionIdStoredAsCookie exist only on manual forms, where the logon
			// return value writes into them and the cookie condition and same-page action read
			// them.
			if (buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.ManualLogOn)
			{
				if (!form.FormVariables.Exists(x => x.Identity.Name == "SessionId"))
				{
					FormVariable formVariable = new FormVariable();
					formVariable.Identity.Name = "SessionId";
                    formVariable.VariableType = FormVariableType.Text.ToString();
					formVariable.Value = string.Empty;
					form.FormVariables.Add(formVariable);
				}

				if (!form.FormVariables.Exists(x => x.Identity.Name == "SessionIdStoredAsCookie"))
				{
					FormVariable formVariable = new FormVariable();
					formVariable.Identity.Name = "SessionIdStoredAsCookie";
                    formVariable.VariableType = FormVariableType.Boolean.ToString();
					// Starts false, so unless the logon call reports otherwise the same-page
					// action copies SessionId into the session.
					formVariable.Value = false;
					form.FormVariables.Add(formVariable);
				}
			}

			// The three federated variables serve the client script and the BeginCheckSessionId
			// condition.
			if (buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.FederatedSecurity)
			{
				AddUseFederatedSecurityVariable(form);
				AddFederatedSecurityMessageVariable(form);
				AddProviderLogOnSucceededVariable(form);
			}
		}

        /// <summary>
        /// Add UseFederatedSecurity variable to logon form.
        /// </summary>
        /// <param name="form">Logon form.</param>
		private void AddUseFederatedSecurityVariable(LogOnForm form)
		{
			// Starts false; the federated client script overwrites it on load.
			if (!form.FormVariables.Exists(x => x.Identity.Name == "UseFederatedSecurity"))
			{
				FormVariable formVariable = new FormVariable();
				formVariable.Identity.Name = "UseFederatedSecurity";
                formVariable.VariableType = FormVariableType.Boolean.ToString();
				formVariable.Value = false;
				form.FormVariables.Add(formVariable);
			}
		}
        /// <summary>
        /// Add ProviderLogOnSucceeded variable to logon form.
        /// </summary>
        /// <param name="form">Logon form.</param>
		private void AddProviderLogOnSucceededVariable(LogOnForm form)
		{
			// The initialization entry is added only together with a new variable, so regenerating
			// a form does not register ProviderLogOnSucceeded twice.
			if (!form.FormVariables.Exists(x => x.Identity.Name == "ProviderLogOnSucceeded"))
			{
				FormVariable formVariable = new FormVariable();
				formVariable.Identity.Name = "ProviderLogOnSucceeded";
                formVariable.VariableType = FormVariableType.Boolean.ToString();
				formVariable.Value = false;
				form.FormVariables.Add(formVariable);

				// InitializationVars is created when the form has none.
				form.InitializationVars = form.InitializationVars ?? new InitializationVarsCollection();
				form.InitializationVars.Add(new InitializationVar { VarId = "ProviderLogOnSucceeded", VarSource = "FormVariable" });
			}
		}
        /// <summary>
        /// Add FederatedSecurityOffMessage variable to logon form.
        /// </summary>
        /// <param name="form">Logon form.</param>
		private void AddFederatedSecurityMessageVariable(LogOnForm form)
		{
			if (!form.FormVariables.Exists(x => x.Identity.Name == "FederatedSecurityOffMessage"))
			{
				FormVariable formVariable = new FormVariable();
				formVariable.Identity.Name = "FederatedSecurityOffMessage";
                formVariable.VariableType = FormVariableType.Text.ToString();
				// Shown by the client script when federated authentication is off.
				formVariable.Value = "This Logon Form requires Federated Security to be turned on";
				form.FormVariables.Add(formVariable);
			}
		}
		/// <summary>
		/// Add userName textbox to cell.
		/// </summary>
		/// <param name="form">Logon form.</param>
		/// <param name="cell">Cell which is rendered on logon form.</param>
		private void AddUserNameTextbox(LogOnForm form, Cell cell)
		{
			// The username box is found by the name txtUserName; the logon parameters bind to that
			// same name, so both must change together.
			TextBoxControl userNameControl = form.GetFormControl("txtUserName") as TextBoxControl;
			if (userNameControl == null)
			{
				// Create new username control
				userNameControl = FormControlFactory.CreateControl(form.FormIdentity, (short)0, true) as TextBoxControl;
				userNameControl.Name = "txtUserName";
				userNameControl.Label = CreateLabel(form.FormIdentity, Strings.GetString(StringName.SSGLOBAL_RESORCE_CREDENTIAL_USERNAME), true);
				userNameControl.State = "Mandatory";
				// User names are limited to 40 characters and the box is mandatory.
				userNameControl.MaxLength = 40;
				userNameControl.LabelPosition = LabelPosition.Top;
                //37762 Increasing Manual logon username textbox margin top to evenly space elements
                userNameControl.Margin.Top = 18;

				SetFormControlLayoutAndWidth(userNameControl, form.FormLayout, userNameControl.Width);
				cell.CellControls.Add(userNameControl);
			} 
            else
			{
				// Ensure the label is bolted on to the top left
				userNameControl.Label = CreateLabel(form.FormIdentity, Strings.GetString(StringName.SSGLOBAL_RESORCE_CREDENTIAL_USERNAME), true);
				userNameControl.LabelPosition = LabelPosition.Top;
                //37762 Increasing Manual logon username textbox margin top to evenly space elements
                userNameControl.Margin.Top = 18;
				// An existing box gets a freshly created label, top label position and margins of
				// 18 top and 0 left, keeping it in line with a new one.
				userNameControl.Margin.Left = 0;
			}
		}
        /// <summary>
        /// Create JavaScriptAction object for Logon form.
        /// </summary>
		/// <returns>JavaScriptAction</returns>
		private JavaScriptAction CreateJavaScriptActionForLogOnForm()
		{
			// The action carries the embedded client script and is marked read-only.
			JavaScriptAction javaScriptAction = new JavaScriptAction();	
			javaScriptAction.Identity.Id = BinaryConverter.GenerateGuid();
			javaScriptAction.Identity.Name = "LogonForm";
			javaScriptAction.Identity.ActionType = Model.Enumerations.FormActionType.JavaScript;
			javaScriptAction.Method = new Method();
			javaScriptAction.Method.DupMethodNoSpecified = false;
			javaScriptAction.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			javaScriptAction.Languages.Add(language);
			javaScriptAction.Script = this.javascriptFunctionForLogOn;
			javaScriptAction.IsReadOnly = true;
			return javaScriptAction;
		}
        /// <summary>
        /// Create Validate session DotNetAction object for Logon form.
        /// </summary>
		/// <returns>DotNetAction</returns>
		private DotNetAction CreateValidateSessionDotNetAction()
		{
			DotNetAction validateSessionDotNetAction = new DotNetAction();
			validateSessionDotNetAction.Identity.Id = BinaryConverter.GenerateGuid();
			// Run on federated forms only after the begin condition passes; it checks the session
			// and fills session and RedirectUrl values from the result.
			validateSessionDotNetAction.Identity.Name = "ValidateFederatedSession";
			validateSessionDotNetAction.Identity.ActionType = Model.Enumerations.FormActionType.DotNet;
			validateSessionDotNetAction.Method = new Method();
			validateSessionDotNetAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
			validateSessionDotNetAction.Method.AssemblyLoadType = "File";
			validateSessionDotNetAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			validateSessionDotNetAction.Method.DupMethodNo = 1;
			validateSessionDotNetAction.Method.DupMethodNoSpecified = true;
			validateSessionDotNetAction.Method.ClassName = "TaldeRo.Sdk.ClientService";
			validateSessionDotNetAction.Method.Name = "ValidateSession";
			// Parameters: the session's SESSION_ID, an inline protocol value, a client identity,
			// and the return mapping.
			validateSessionDotNetAction.Method.Parameters = CreateValidateSessionParameters();
			validateSessionDotNetAction.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			validateSessionDotNetAction.Languages.Add(language);
			return validateSessionDotNetAction;
		}
        /// <summary>
        /// create custom action BeginConditionAction object for Logon form.
        /// </summary>
		/// <returns>BeginConditionAction</returns>
		private BeginConditionAction CreateBeginConditionForProviderLogOnSucceeded()
		{
			// Opens the block that guards session validation and redirect on federated forms.
			BeginConditionAction beginCondition = new BeginConditionAction();
			beginCondition.Identity.Id = BinaryConverter.GenerateGuid();
			beginCondition.Identity.Name = "BeginCheckSessionId";
			beginCondition.Identity.ActionType = Model.Enumerations.FormActionType.BeginCondition;
			beginCondition.Method = new Method();
			beginCondition.Method.DupMethodNoSpecified = false;
			beginCondition.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			beginCondition.Languages.Add(language);
			// Both conditions compare a Boolean form variable with "True": the first is
			// ProviderLogOnSucceeded, the second UseFederatedSecurity.
			beginCondition.FiringCondition = new ConditionCollection();
			Condition condition = new Condition();
			condition.Id = "ProviderLogOnSucceeded";
			condition.Operator = "EQUALS";
			condition.Source = Model.Enumerations.ValueSource.Variable;
			condition.ControlType = Model.Enumerations.SourceControlType.FormVariable;
			condition.FieldType = Model.Enumerations.SourceDataType.Boolean;
			condition.Value = bool.TrueString;
			// The AND on the first condition joins it to the second, so both variables must be
			// true for the block to run.
			condition.LogicalOperator = LogicalOperatorType.And.ToString().ToUpperInvariant();

			Condition condition2 = new Condition();
			condition2.Id = "UseFederatedSecurity";
			condition2.Operator = "EQUALS";
			condition2.Source = Model.Enumerations.ValueSource.Variable;
			condition2.ControlType = Model.Enumerations.SourceControlType.FormVariable;
			condition2.FieldType = Model.Enumerations.SourceDataType.Boolean;
			condition2.Value = bool.TrueString;

			beginCondition.FiringCondition.Add(condition);
			beginCondition.FiringCondition.Add(condition2);

			return beginCondition;
		}
        /// <summary>
        /// create custom action EndConditionAction object for Logon form.
        /// </summary>
		/// <returns>EndConditionAction</returns>
		private EndConditionAction CreateEndConditionForProviderLogOnSucceeded()
		{
			// Closes the block opened by BeginCheckSessionId; OnLoad places it after the redirect.
			EndConditionAction endCondition = new EndConditionAction();
			endCondition.Identity.Id = BinaryConverter.GenerateGuid();
			endCondition.Identity.Name = "EndCheckSessionId";
			endCondition.Identity.ActionType = Model.Enumerations.FormActionType.EndCondition;
			endCondition.Method = new Method();
			endCondition.Method.DupMethodNoSpecified = false;
			endCondition.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			endCondition.Languages.Add(language);
			return endCondition;
		}
        /// <summary>
        /// Create custom action BeginConditionAction object for Logon form.
        /// </summary>
		/// <returns>BeginConditionAction</returns>
		private BeginConditionAction CreateBeginConditionForStoreWorkSpaceSessionAsCookie()
		{
			BeginConditionAction beginConditionAction = new BeginConditionAction();
			beginConditionAction.Identity.Id = BinaryConverter.GenerateGuid();
			// Opens the block that copies SessionId into the session only when
			// SessionIdStoredAsCookie is false.
			beginConditionAction.Identity.Name = "BeginStoreWorkspaceSessionAsCookie";
			beginConditionAction.Identity.ActionType = Model.Enumerations.FormActionType.BeginCondition;
			beginConditionAction.Method = new Method();
			beginConditionAction.Method.DupMethodNoSpecified = false;
			beginConditionAction.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			beginConditionAction.Languages.Add(language);
			// The rule reads the SessionIdStoredAsCookie form variable, declared as its single
			// rule input.
			beginConditionAction.RuleData = new Rule();
			beginConditionAction.RuleData.RuleInputs = new RuleInputCollection();
			beginConditionAction.RuleData.Script = "¬SessionIdStoredAsCookie¬ =false";
			beginConditionAction.RuleData.RuleType = RuleEditorType.Rules;
			RuleInput ruleInput = new RuleInput();
			ruleInput.Id = "SessionIdStoredAsCookie";
			ruleInput.Scope = Model.Enumerations.SourceControlType.FormVariable;
			ruleInput.VariableType = Model.Enumerations.VariableType.FormVariable;
			beginConditionAction.RuleData.RuleInputs.Add(ruleInput);
			// The forms server builds the test from the firing condition, as the other builders write it.
			beginConditionAction.FiringCondition = new ConditionCollection { new Condition { Id = ruleInput.Id, Operator = "EQUALS", Value = "false", Source = Model.Enumerations.ValueSource.Given,
				ControlType = Model.Enumerations.SourceControlType.FormVariable, FieldType = Model.Enumerations.SourceDataType.Boolean } };
			return beginConditionAction;
		}
        /// <summary>
        /// create custom action EndConditionAction object for Logon form.
        /// </summary>
		/// <returns>EndConditionAction</returns>
		private EndConditionAction CreateEndConditionStoreWorkspaceSessionAsCookie()
		{
			EndConditionAction endConditionAction = new EndConditionAction();
			endConditionAction.Identity.Id = BinaryConverter.GenerateGuid();
			endConditionAction.Identity.Name = "EndStoreWorkspaceSessionAsCookie";
			endConditionAction.Identity.ActionType = Model.Enumerations.FormActionType.EndCondition;
			endConditionAction.Method = new Method();
			endConditionAction.Method.DupMethodNoSpecified = false;
			endConditionAction.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			endConditionAction.Languages.Add(language);
			return endConditionAction;
		}
        /// <summary>
        /// Create custom action SamePageAction object for Logon form.
        /// </summary>
		/// <returns>SamePageAction</returns>
		private SamePageAction CreateSetSessionVariableSamePageAction()
		{
			// Copies the SessionId form variable into the session's SESSION_ID value; it runs
			// between the cookie begin and end conditions on the logon button.
			SamePageAction action = new SamePageAction();
			action.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			action.Languages.Add(language);	
			action.Method = new Method();
			action.Method.Parameters = new ParameterCollection();
			// The parameter targets the session field SESSION_ID, and its value comes from the
			// SessionId form variable via the subfield settings.
			Parameter item2 = CreateParameter("in", "Session", "SESSION_ID", string.Empty, string.Empty);
			item2.SubfieldSource = "FormVariable";
			item2.Subfield = "SessionId";
			action.Method.Parameters.Add(item2);
			action.Identity.Id = BinaryConverter.GenerateGuid();
			action.Identity.Name = "SamePageSetSessionVariable";
			action.Identity.ActionType = Model.Enumerations.FormActionType.SamePage;    
			// Do not write SessionId to _DeployedForm
			action.ExcludeFromVariablesDeployedForm = true;
			return action;
		}

        /// <summary>
        /// Create custom action DotNetAction object for Logon form.
        /// </summary>
		/// <returns>DotNetAction</returns>
		private DotNetAction CreateDotNetActionForLogOnForm()
		{
			// Builds the logon call; the class and method come from the switch below and the
			// parameters from CreateLogOnFormActionParameters, both driven by the same logon type.
			DotNetAction dotNetFunction = null;
			dotNetFunction = new DotNetAction();
			dotNetFunction.Identity.Id = BinaryConverter.GenerateGuid();
			dotNetFunction.Identity.Name = "LogonForm";
			dotNetFunction.Identity.ActionType = FormActionType.DotNet;
			dotNetFunction.Method = new Method();
			dotNetFunction.Method.AssemblyName = "TaldeRo.Sdk.dll";
			dotNetFunction.Method.AssemblyLoadType = "File";
			dotNetFunction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
			dotNetFunction.Method.DupMethodNo = 1;
			dotNetFunction.Method.DupMethodNoSpecified = true;
			dotNetFunction.Languages = new EventLanguageCollection();
			EventLanguage language = new EventLanguage();
			language.Id = "Default";
			language.Language = "Default";
			dotNetFunction.Languages.Add(language);

			// Call different User.LogOn methods depending upon LogOnFormType
			switch (this.buildFormData.LogOnFormType)
			{
				// Only SystemAccount and ManualLogOn set a class and method; callers never build
				// this action for federated forms.
				case Model.Enumerations.LogOnFormType.SystemAccount: // The logon form is setup to use the system account
					dotNetFunction.Method.ClassName = "TaldeRo.Sdk.UserService";
					dotNetFunction.Method.Name = "LogOnWithWindowsAuthentication2";
					break;
				case Model.Enumerations.LogOnFormType.ManualLogOn: // The logon form is setup manually
					// With a password the call goes to the client service, which returns a client
					// session; without one it goes to the user service, which returns a session.
					if (this.buildFormData.UsePassword) // Using user credentials
					{
						dotNetFunction.Method.ClassName = "TaldeRo.Sdk.ClientService";
						dotNetFunction.Method.Name = "LogOnWithPassword3";
					}
					else // Plain login, no password
					{
						dotNetFunction.Method.ClassName = "TaldeRo.Sdk.UserService";
						dotNetFunction.Method.Name = "LogOn2";
					}
					break;
			}

			// Must be consistent with the method chosen above: each logon type gets a different
			// parameter list and return shape.
			dotNetFunction.Method.Parameters = CreateLogOnFormActionParameters();

			return dotNetFunction;
		}

        /// <summary>
        /// Create logOn form action parameters for the DotNetAction object
        /// </summary>
		/// <returns>Parameter collection</returns>
		private ParameterCollection CreateLogOnFormActionParameters()
		{
			ParameterCollection parameters = new ParameterCollection();

			// System account logon takes only inline values and writes the returned session
			// straight into the session fields.
			if (this.buildFormData.LogOnFormType == Model.Enumerations.LogOnFormType.SystemAccount)
			{
				Parameter logOnProtocol = CreateParameter("in", "inline", string.Empty, "System.Int16", "logOnProtocol");
				logOnProtocol.Value = "7";
				parameters.Add(logOnProtocol);
				Parameter unconditionalLogOn = CreateParameter("in", "inline", string.Empty, "System.Boolean", "unconditionalLogOn");
				unconditionalLogOn.Value = bool.TrueString;
				parameters.Add(unconditionalLogOn);
				parameters.Add(CreateReturnParameter());
			}
			else if (this.buildFormData.LogOnFormType == LogOnFormType.ManualLogOn && this.buildFormData.UsePassword == false)
			{
				// Without a password the user identity carries just the user name and inline
				// values, and the return value is written to form variables.
				parameters.Add(CreateUserIdParameter(false));
				parameters.Add(CreateReturnParameterForManualLogonNoPassword());
			}
			else if (this.buildFormData.LogOnFormType == LogOnFormType.ManualLogOn && this.buildFormData.UsePassword)
			{
				// With a password the identity also carries txtPassword, and a Boolean
				// checkForSecureSession parameter is declared with empty source and field.
				parameters.Add(CreateUserIdParameter(true));
				parameters.Add(CreateParameter("in", string.Empty, string.Empty, "System.Boolean", "checkForSecureSession"));
				parameters.Add(CreateReturnParameterForManualLogonWithPassword());
			}

			// Any other type gets an empty collection.
			return parameters;
		}

        /// <summary>
        /// Create ValidateSession parameters.
        /// </summary>
		/// <returns>Parameter collection</returns>
		private ParameterCollection CreateValidateSessionParameters()
		{
			ParameterCollection parameterCollection = new ParameterCollection();

			// The session id to validate is read from the session field SESSION_ID.
			Parameter parameter = CreateParameter("in", "session", "SESSION_ID", "System.String", "sessionId");
			parameterCollection.Add(parameter);

			// Passed inline, the same value used by the other logon calls.
			Parameter logOnProtocol = CreateParameter("in", "inline", string.Empty, "System.Int16", "logOnProtocol");
			logOnProtocol.Value = "7";
			parameterCollection.Add(logOnProtocol);

			Parameter clientPlatform = CreateClientPlatformParameter();
			parameterCollection.Add(clientPlatform);
			
			Parameter validateSessionReturnParameter = CreateValidateSessionReturnParameter();
			parameterCollection.Add(validateSessionReturnParameter);
			return parameterCollection;
		}

        /// <summary>
        /// Create client pltform parameter for ValidateSession DotnetAction parameters.
        /// </summary>
		/// <returns>Parameter</returns>
		private Parameter CreateClientPlatformParameter()
		{
			// The client identity is passed inline with its ClientPlatform member set to "0".
			Member member = CreateMember("ClientPlatform", "inline", "System.Int16", "0", string.Empty);
			Parameter parameter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Client.ClientIdentity", "clientIdentity");
			parameter.Member = new MemberCollection();
			parameter.Member.Add(member);

			return parameter;
		}
        /// <summary>
        /// Create validate session return parameter for validate DotnetAction parameters.
        /// </summary>
		/// <returns>Parameter</returns>
		private Parameter CreateValidateSessionReturnParameter()
		{
			// Session results map ResourceId to RESOURCE_ID, DisplayName to RESOURCE_NAME and
			// LogonState to RedirectUrl; SessionId is not mapped back here.
			Member session = CreateMember("Session", string.Empty, "Agility.Sdk.Model.Users.Session2", string.Empty, string.Empty);
			session.SubMember = new MemberCollection();

			Member resourceId = CreateMember("ResourceId", "session", "System.String", string.Empty, "RESOURCE_ID");
			Member displayName = CreateMember("DisplayName", "session", "System.String", string.Empty, "RESOURCE_NAME");

			session.SubMember.Add(resourceId);
			session.SubMember.Add(displayName);

			Member logonState = CreateLogonStateMember();
			session.SubMember.Add(logonState);

			// The return type is the client session, with the mapped Session nested as its single
			// member.
			Parameter parameter = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Client.ClientSession3", "Return Parameter");
			parameter.Member = new MemberCollection();
			parameter.Member.Add(session);
            
			return parameter;
		}
        /// <summary>
        /// Create UserId parameter for the manual logon DotnetAction parameters.
        /// </summary>
		/// <param name="usingPassword">To determine password is used or not.</param>
		/// <returns>Parameter</returns>
		private Parameter CreateUserIdParameter(bool usingPassword)
		{
			// CR 65610 - code was using same name variable for different types and resulting in a compile error.
			Parameter parameter;
			// The password flag picks both the parameter's type and its name.
			if (usingPassword)
			{
				parameter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Users.UserIdentityWithPassword", "userIdentityWithPassword");
			}
			else
			{
				parameter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Users.UserIdentity", "userIdentity");
			}

			MemberCollection collection = new MemberCollection();
			// UserId and Password are read from the form controls txtUserName and txtPassword
			// created by this builder.
			collection.Add(CreateMember("UserId", "form", "System.String", string.Empty, "txtUserName"));
			if (usingPassword)
			{
				collection.Add(CreateMember("Password", "form", "System.String", string.Empty, "txtPassword"));
			}
			// Protocol and unconditional logon are inline constants, the same values the system
			// account call uses.
			collection.Add(CreateMember("LogOnProtocol", "inline", "System.Int16", "7", string.Empty));
			collection.Add(CreateMember("UnconditionalLogOn", "inline", "System.Boolean", bool.TrueString, string.Empty));

			parameter.Member = collection;
			return parameter;
		}
        /// <summary>
        /// Create return parameter for 'LogOnWithWindowsAuthentication2' method.
        /// </summary>
		/// <returns>Parameter</returns>
		private Parameter CreateReturnParameter()
		{
			// For the system account call the returned SessionId goes straight to the session's
			// SESSION_ID, so no form variables or same-page action are needed.
			Parameter parameter = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Users.Session2", "Return Parameter");
			parameter.Member = new MemberCollection();
			parameter.Member.Add(CreateMember("SessionId", "session", "System.String", string.Empty, "SESSION_ID"));
			parameter.Member.Add(CreateMember("ResourceId", "session", "System.String", string.Empty, "RESOURCE_ID"));
			parameter.Member.Add(CreateMember("DisplayName", "session", "System.String", string.Empty, "RESOURCE_NAME"));
			parameter.Member.Add(CreateLogonStateMember());
			return parameter;
		}

        /// <summary>
        /// Create return parameter for 'LogOn2' method without password.
        /// </summary>
		/// <returns>Parameter</returns>
		private Parameter CreateReturnParameterForManualLogonNoPassword()
		{
			Parameter parameter = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Users.Session2", "Return Parameter");
			parameter.Member = new MemberCollection();
			// The manual no-password call writes SessionId and SessionIdStoredAsCookie into form
			// variables, leaving the cookie condition and same-page action to move the id into the
			// session.
			parameter.Member.Add(CreateMember("SessionId", "formvariable", "System.String", string.Empty, "SessionId"));
			parameter.Member.Add(CreateMember("ResourceId", "session", "System.String", string.Empty, "RESOURCE_ID"));
			parameter.Member.Add(CreateMember("DisplayName", "session", "System.String", string.Empty, "RESOURCE_NAME"));
			parameter.Member.Add(CreateLogonStateMember());
			parameter.Member.Add(CreateMember("SessionIdStoredAsCookie", "formvariable", "System.Boolean", string.Empty, "SessionIdStoredAsCookie"));
			return parameter;
		}
        /// <summary>
        /// Create return parameter for 'LogOnWithPassword3' method.
        /// </summary>
		/// <returns>Parameter</returns>
		private Parameter CreateReturnParameterForManualLogonWithPassword()
		{
			// The password logon returns a client session: Session is nested inside it, while
			// SessionIdStoredAsCookie sits at the top level beside it.
			Parameter parameter2 = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Client.ClientSession3", "Return Parameter");

			Member session = CreateMember("Session", string.Empty, "Agility.Sdk.Model.Users.Session2", string.Empty, string.Empty);

			// ResourceId and DisplayName sub members.
			session.SubMember.Add(CreateMember("ResourceId", "session", "System.String", string.Empty, "RESOURCE_ID"));
			session.SubMember.Add(CreateMember("DisplayName", "session", "System.String", string.Empty, "RESOURCE_NAME"));
			session.SubMember.Add(CreateLogonStateMember());
			// SessionId goes to the SessionId form variable rather than the session, as in the
			// no-password case.
			session.SubMember.Add(CreateMember("SessionId", "formvariable", "System.String", string.Empty, "SessionId"));

			parameter2.Member = new MemberCollection();
			parameter2.Member.Add(session);
			// Lets the logon call tell the form whether the session id was already stored as a
			// cookie.
			parameter2.Member.Add(CreateMember("SessionIdStoredAsCookie", "formvariable", "System.Boolean", string.Empty, "SessionIdStoredAsCookie"));

			return parameter2;
		}

        
        /// <summary>
        /// Create LogonState Member 
        /// </summary>
		/// <returns>Member</returns>
		private Member CreateLogonStateMember()
		{ 
			// Shared by every return mapping here: LogonState's FormName sub-member is bound to
			// the RedirectUrl form variable, which the redirect action then reads.
			Member logonState = new Member();
            //string valid in loc context
			logonState.Name = "LogonState";
            // Agility.Sdk.Model.Users.LogonState
			logonState.MemberType = "Agility.Sdk.Model.Users.LogonState";
            logonState.Selection = false;
			logonState.SubMember = new MemberCollection();
			// Source "formvariable" with Field "RedirectUrl" names the target variable; the
			// existing comment notes the source must be lower case.
			Member formName = new Member();
			// Agility.Sdk.Model.Users.LogonState.FormName
			formName.Name = "FormName";
			// System.String
			formName.MemberType = "System.String";
			// string valid in loc context
			formName.Field = "RedirectUrl";
			// lower case required
			formName.Source = "formvariable";
            formName.Selection = false;
			logonState.SubMember.Add(formName);
			return logonState;
		}

        /// <summary>
        /// Create parameter using parameter details.
        /// </summary>
        /// <param name="direction">Direction of parameter.</param>
        /// <param name="source">Parmeter Source.</param>
        /// <param name="field">Parameter Field.</param>
        /// <param name="fieldType">Parameter DataType.</param>
        /// <param name="name">Parameter Name.</param>
		/// <returns>Parameter</returns>
		private Parameter CreateParameter(string direction, string source, string field, string fieldType, string name)
		{
            // Arguments are positional strings in the order direction, source, field, data type,
            // name; swapping two compiles but binds to the wrong place. Value, prelim type and
            // subfield settings start empty.
            Parameter parameter = new Parameter();
			parameter.Direction = direction;
			parameter.Source = source;
			parameter.Field = field;
			parameter.DataType = fieldType;
			parameter.Name = name;
			parameter.PrelimDataType = string.Empty;
			parameter.Value = string.Empty;
			parameter.PrelimDataType = string.Empty;
			parameter.SubfieldSource = string.Empty;
			parameter.Subfield = string.Empty;
			parameter.Selection = false;			
			return parameter;
		}
        /// <summary>
        /// Create Member using member details.
        /// </summary>
        /// <param name="name">Member name.</param>
        /// <param name="source">Member Source.</param>
        /// <param name="type">Member MemberType</param>
        /// <param name="value">Member Value.</param>
        /// <param name="field">Member Field.</param>
		/// <returns>Member</returns>
		private Member CreateMember(string name, string source, string type, string value, string field)
		{
			// Arguments are positional strings in the order name, source, type, value, field,
			// which differs from CreateParameter's order.
			Member unconditionalLogOn = new Member();
			unconditionalLogOn.Name = name;
			unconditionalLogOn.Source = source;
			unconditionalLogOn.MemberType = type;
			unconditionalLogOn.Value = value;
			unconditionalLogOn.Field = field;
			return unconditionalLogOn;
		}
        /// <summary>
        /// Create Redirect action for the logon form.
        /// </summary>
		/// <returns>RedirectAction</returns>
		private RedirectAction CreateRedirectActionForLogOn()
		{
			// Built fresh on each call; AddOrUpdateFormAction then swaps in the identity of an
			// existing redir action.
			RedirectAction redirectAction = new RedirectAction();
            //create EventLanguage object 
			EventLanguage el = new EventLanguage();
			el.Id = "Default";
			el.Language = "Default";
			redirectAction.Languages = new EventLanguageCollection();
			redirectAction.Languages.Add(el);
			redirectAction.Redirect = new Model.Forms.Events.Redirect();
			// The redirect opens in the same window, not as a modal.
			redirectAction.Redirect.Target = RedirectTarget.SameWindow.ToString();
			redirectAction.Redirect.IsModalWindow = false;

			redirectAction.Identity.Id = BinaryConverter.GenerateGuid();
			redirectAction.Identity.Name = "redir";
			// Page names the RedirectUrl form variable rather than a form file, and the Dynamic
			// redirect type goes with that, so the target is whatever RedirectUrl holds when the
			// redirect runs.
			redirectAction.Redirect.Page = "RedirectUrl";
			redirectAction.Identity.ActionType = Model.Enumerations.FormActionType.Redirect;

			redirectAction.Redirect.RedirectType = RedirectType.Dynamic.ToString();
			return redirectAction;
		}
        /// <summary>
        /// Create Redirect action to the forgotten password page.
        /// </summary>
		/// <returns>RedirectAction</returns>
		private RedirectAction CreateRedirectActionForForgotPassword()
		{
			RedirectAction redirectAction = new RedirectAction();
			EventLanguage el = new EventLanguage();
			el.Id = "Default";
			el.Language = "Default";
			redirectAction.Languages = new EventLanguageCollection();
			redirectAction.Languages.Add(el);
			redirectAction.Redirect = new Model.Forms.Events.Redirect();
			redirectAction.Redirect.Target = RedirectTarget.SameWindow.ToString();
			redirectAction.Redirect.IsModalWindow = false;

			redirectAction.Identity.Id = BinaryConverter.GenerateGuid();
			redirectAction.Identity.Name = "RedirectToForgottenPasswordPage";
			redirectAction.Redirect.Page = "ForgotPassword.form";
			redirectAction.Identity.ActionType = Model.Enumerations.FormActionType.Redirect;
			redirectAction.Redirect.RedirectType = RedirectType.External.ToString();
			return redirectAction;
		}
        /// <summary>
        /// Create form column for logon form.
        /// </summary>
        /// <param name="newForm">Logon form</param>
		private void AddColumnToForm(LogOnForm newForm)
		{
			// Width is taken from the form, so the form's size must be set before the first call.
			FormColumn column = new FormColumn();
			if (newForm.Columns.Count == 0)
			{
				column.Width = newForm.Width;
			}
			else
			{
				column.Width = newForm.Width / newForm.Columns.Count;
			}
			column.Height = newForm.Height;
			column.DisplayIndex = newForm.Columns.Count;
			column.BackgroundColor = "Transparent";

			// Only a form with no columns gets one, so the repeated calls from GenerateForm and
			// RegenerateForm never stack columns; a form that already has columns is left
			// unchanged.
			if (newForm.Columns.Count == 0) // Add only one column to each form generated by the LogOnFormBuilder class.
			{
				newForm.Columns.Add(column);
			}
		}
	}
}
