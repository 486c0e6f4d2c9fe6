/*
 * Generates the client-side JavaScript for a form's clear-selection action. Deploy builds a
 * function named clearSelectionEvent_ plus the cleaned event name. For each listed control it adds
 * a statement that removes the selection, using the call that fits the field type the stored form
 * reports. Controls of other types get no statement. The text is passed to the form output through
 * AddClearSelectionEvents. DeployClientSideScript writes the language-dependent and default calls
 * to that function in the same pattern as the clear event.
 */
using System;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// A class representing a ClearSelectionEventDeployer object.
    /// </summary>
    public class ClearSelectionEventDeployer : FormEventDeployer
    {
        #region Fields/Constants
        /// <summary>
        /// Replaced by the cleaned event name in the variable name and in both log messages of
        /// Template.
        /// </summary>
        private const String ClearSelectionEventName = "@CLEAR_SELECTION_EVENT_NAME@";
        /// <summary>
        /// Receives the per-control deselection statements. With no matching controls it becomes
        /// empty and the function only logs.
        /// </summary>
        private const String Settings = "@SETTINGS@";
        /// <summary>
        /// Form consulted for each control's field type; it must be set before Deploy runs.
        /// </summary>
        private Form form;
        private const String Template = @"
                var clearSelectionEvent_@CLEAR_SELECTION_EVENT_NAME@ = function () {
                     Forms.Common.Common.LogMessage('@FormName@: Start of @CLEAR_SELECTION_EVENT_NAME@ : ');
                    try
                    {
                        @SETTINGS@    
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }
                   
                    Forms.Common.Common.LogMessage('@FormName@: End of @CLEAR_SELECTION_EVENT_NAME@ : ');
 
                };
                @ClearSelectionEvents@";

        /// <summary>
        /// Plain tables are cleared through their selection model, while touch tables take
        /// deselectAll directly on the control. Each statement begins with a tab and ends with a
        /// newline.
        /// </summary>
        private static readonly String ClearTableSelectionTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').getSelectionModel().deselectAll();" + Environment.NewLine;
        private static readonly String ClearTouchTableSelectionTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').deselectAll();" + Environment.NewLine;
        /// <summary>
        /// Shared by dropdown, autocomplete, multi-select list and token field, which are cleared
        /// by a full reset.
        /// </summary>
        private static readonly String ClearTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').reset();" + Environment.NewLine;
        /// <summary>
        /// Used for CaptureList and CaptureSelection. CaptureChoice and CaptureData are not handled
        /// in Deploy and get no statement.
        /// </summary>
        private static readonly String ClearCaptureChoiceSelectionTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').clearSelection();" + Environment.NewLine;
        /// <summary>
        /// Call statement; {0} is the cleaned event name, optionally followed by a language suffix.
        /// </summary>
        private static readonly String CallFunctionValue = "clearSelectionEvent_{0}();" + Environment.NewLine;
        #endregion
       
        /// <summary>
        /// Constructor for ClearSelectionEventDeployer
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form</param>
        public ClearSelectionEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            // Kept for the field-type lookups in Deploy, since the base constructor takes only the
            // event and control.
            this.form = form;
        }

        /// <summary>
        /// This method deploys the output of an event.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <returns>The deployer output.</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            // The base result is returned unchanged; the generated function is delivered only
            // through output.AddClearSelectionEvents.
            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);
            if (FormEvent != null)
            {
                StringBuilder sbClearSelectionEvent = new StringBuilder();
                StringBuilder sbSettings = new StringBuilder();
                sbClearSelectionEvent.Append(Template);

                // The name is cleaned only here; the exception text below uses the raw
                // Identity.Name.
                sbClearSelectionEvent.Replace(ClearSelectionEventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                foreach (ControlIdentity controlIdentity in FormEvent.Controls)
                {
                    // Some branches below use this stored type and others call GetFieldType again;
                    // both give the same string for the same control.
                    String theType = form.GetFieldType(controlIdentity.ControlName);

                    if ((form.GetFieldType(controlIdentity.ControlName) == FormControlType.DropDown.ToString()) || (form.GetFieldType(controlIdentity.ControlName) == FormControlType.AutoComplete.ToString()))
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearTemplateJs, controlIdentity.ControlName));
                    }
                    else
                        if ((theType == FormControlType.CaptureList.ToString()) || (theType == FormControlType.CaptureSelection.ToString()))
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearCaptureChoiceSelectionTemplateJs, controlIdentity.ControlName));
                    }
                    else
                            if (form.GetFieldType(controlIdentity.ControlName) == FormControlType.Table.ToString())
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearTableSelectionTemplateJs, controlIdentity.ControlName));
                    }
                    else
                                if (form.GetFieldType(controlIdentity.ControlName) == FormControlType.TouchTable.ToString())
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearTouchTableSelectionTemplateJs, controlIdentity.ControlName));
                    }
                    else
                        if ((form.GetFieldType(controlIdentity.ControlName) == FormControlType.MultiSelectList.ToString()) || (form.GetFieldType(controlIdentity.ControlName) == FormControlType.TokenField.ToString()))
                    {
                        // No final else: a control of any other type, or a name that is not a
                        // field, such as a SyncCaptureTable or a form variable, adds nothing.
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearTemplateJs, controlIdentity.ControlName));
                    }
                    
                }

                String exceptionBody = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",FormEvent.Identity.Name);
                // The braces are passed as arguments to avoid escaping. This produces: if
                // (loading) { redirect with the message; } else { followed by the error statement
                // and a closing brace.
                String messageBoxFailureFunction = string.Format(CultureInfo.InvariantCulture, @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}", '{', exceptionBody, '}', '{');
                String exception = messageBoxFailureFunction;
                exception += Environment.NewLine;
                exception += GeneralConstants.GetErrorMessage(exceptionBody);

                exception += Environment.NewLine;
                exception += @"}";

                // Settings are inserted before the exception text. Both are inserted after the
                // event name has already been replaced.
                sbClearSelectionEvent.Replace(Settings, sbSettings.ToString());
                sbClearSelectionEvent.Replace(ExceptionsPlaceholder, exception);

                FormDeployerOutput deployerOutput = new FormDeployerOutput();
                deployerOutput.ClientSideCode.Append(sbClearSelectionEvent.ToString());
                output.AddClearSelectionEvents(deployerOutput);
            }
            return formEventDeployerOutput;
        }

        /// <summary>
        /// This method deploys the client side script. 
        /// decide to which function to branch based on Form.Language
        /// </summary>
        /// <param name="output">The output.</param>
        /// <returns>The deployer output.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // FormEvent is read without a null check here, so an event is required.
            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);
            
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            // First round: one Level1 condition for each language other than Default, matched on
            // the lowercased language, that calls clearSelectionEvent_ with the name, an
            // underscore, the cleaned language and a trailing underscore.
            foreach (EventLanguage eventLanguage in FormEvent.Languages)
            {
                if (eventLanguage.Language != "Default")
                {
                    formEventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, eventLanguage.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, CallFunctionValue, String.Concat(GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name), "_", GeneralConstants.ReplaceCharacters(eventLanguage.Language), "_"))), IndentLevel.Zero);
                }
            }

            // Second round over the same languages in the same order, using the Level2 condition.
            foreach (EventLanguage eventLanguage in FormEvent.Languages)
            {
                if (eventLanguage.Language != "Default")
                {
                    formEventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, eventLanguage.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, CallFunctionValue, String.Concat(GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name), "_", GeneralConstants.ReplaceCharacters(eventLanguage.Language), "_"))), IndentLevel.Zero);
                }
            }

            // The default call goes last and has no language suffix, so it targets the function
            // that Deploy generates.
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallDefault, String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))), IndentLevel.Zero);

            return formEventDeployerOutput;
        }
  }
}
