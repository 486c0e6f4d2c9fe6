/*
 * Generates the client-side JavaScript for a form's clear action. Deploy builds one function named
 * clearEvent_ plus the cleaned event name. Its body empties, resets or blanks each control listed
 * on the event, chosen by the field type the form reports for that control, inside a try/catch
 * that reports failures. Deploy then passes the text to the form output through AddClearEvents.
 * DeployClientSideScript writes the calling code: two rounds of conditions for each non-Default
 * language, then a call to the default function. The stored form is consulted by every type check,
 * so it has to be non-null before Deploy runs.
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
    /// A class representing a ClearEventDeployer object.
    /// </summary>
    public class ClearEventDeployer : FormEventDeployer
    {
        #region Fields/Constants
        /// <summary>
        /// Placeholder in Template that is replaced by the cleaned event name, both in the variable
        /// name and in the two log messages.
        /// </summary>
        private const String ClearEventName = "@CLEAR_EVENT_NAME@";
        /// <summary>
        /// Placeholder in Template that receives the generated clearing statements, one per
        /// control.
        /// </summary>
        private const String Settings = "@SETTINGS@";
        /// <summary>
        /// Form whose GetFieldType answers decide which clearing statement each control gets.
        /// </summary>
        private Form form;
        private const String Template = @"
                var clearEvent_@CLEAR_EVENT_NAME@ = function () {
                   
                    Forms.Common.Common.LogMessage('@FormName@: Start of @CLEAR_EVENT_NAME@ : ');
                  try
                    {
                      
                        @SETTINGS@
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }

                     Forms.Common.Common.LogMessage('@FormName@: End of @CLEAR_EVENT_NAME@ : ');

                };
                @ClearEvents@";
        /// <summary>
        /// The clearing statements each begin with a tab, end with a newline and take the control
        /// or variable name as {0}. This one is used for controls that have a field type but are
        /// neither dropdown, table nor capture types.
        /// </summary>
        private static readonly String ClearControlTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').reset();" + Environment.NewLine;
        /// <summary>
        /// Used for dropdown, autocomplete, table, touch table, sync capture table and the four
        /// capture types, which are emptied with clearData instead of reset.
        /// </summary>
        private static readonly String ClearDropDownTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').clearData();" + Environment.NewLine;
        /// <summary>
        /// Fallback for names that are neither a typed field nor a field property; they are treated
        /// as form variables and set to an empty string.
        /// </summary>
        private static readonly String ClearFormVariableTemplateJs = "\tthisForm.formVariables.getFormVariableByName('{0}').setVariableValue('');" + Environment.NewLine;
        /// <summary>
        /// {0} is the field part of a name such as Amount.IsValid, so the property is blanked on
        /// the control Amount.
        /// </summary>
        private static readonly String ClearIsValidFormFieldPropertyTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').isFieldValid = '';" + Environment.NewLine;
        private static readonly String ClearErrorMessageFormFieldPropertyTemplateJs = "\tthisForm.controlManager.getControlByName('{0}').blankText = '';" + Environment.NewLine;
        /// <summary>
        /// Call statement for a generated function; {0} is the cleaned event name, or the name with
        /// a language suffix.
        /// </summary>
        private static readonly String CallFunctionValue = "clearEvent_{0}();" + Environment.NewLine;
        #endregion

        /// <summary>
        /// Constructor for ClearEventDeployer
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form</param>
        public ClearEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            // Stored for the type checks in Deploy and the helper methods; the base constructor
            // only receives the event and control.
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
            // The base result is returned unchanged; the generated function reaches the form only
            // through output.AddClearEvents.
            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);
            // With no event nothing is generated, and only the base result is returned.
            if (FormEvent != null)
            {
                StringBuilder sbClearEvent = new StringBuilder();
                StringBuilder sbSettings = new StringBuilder();
                sbClearEvent.Append(Template);

                sbClearEvent.Replace(ClearEventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                // The branch order matters. A name that is a typed field is always cleared as a
                // control, even if it contains a dot. Only names with no field type are tested as
                // IsValid or ErrorMessage properties, and anything left over is treated as a form
                // variable.
                foreach (ControlIdentity controlIdentity in FormEvent.Controls)
                {
                    if (IsDropdownOrTable(controlIdentity.ControlName)|| IsCaptureField(controlIdentity.ControlName))
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearDropDownTemplateJs, controlIdentity.ControlName));
                    }
                    else
                        if (!String.IsNullOrEmpty( form.GetFieldType(controlIdentity.ControlName)))
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearControlTemplateJs, controlIdentity.ControlName));
                    }
                    else if (IsFormFieldProperty(controlIdentity.ControlName))
                    {
                        // IsFormFieldProperty has already confirmed at least two segments, so
                        // index 1 exists here.
                        String[] formFieldAndProperty = controlIdentity.ControlName.Split('.');

                        // Only IsValid and ErrorMessage pass IsFormFieldProperty, so the else
                        // branch handles ErrorMessage.
                        if (formFieldAndProperty[1] == "IsValid")
                        {
                            sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearIsValidFormFieldPropertyTemplateJs, formFieldAndProperty[0]));
                        }
                        else // ErrorMessage
                        {
                            sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearErrorMessageFormFieldPropertyTemplateJs, formFieldAndProperty[0]));
                        }

                    }
                    else
                    {
                        sbSettings.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, ClearFormVariableTemplateJs, controlIdentity.ControlName));
                    }
                }

                // Builds a JavaScript expression: a localized message formatted with the raw event
                // name (not cleaned), followed by the caught error's message.
                String exceptionBody = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",FormEvent.Identity.Name);
                // The braces are passed as format arguments so that the format string has none to
                // escape. For body B the result is: if (...) {
                // thisForm.onFormLoadFailure.Redirect(thisForm, B); } else {
                String messageBoxFailureFunction = string.Format(CultureInfo.InvariantCulture, @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}", '{', exceptionBody, '}', '{');
                // The else block opened above gets the error-message statement for the same body
                // and is closed by the brace added below. A failure during form loading redirects;
                // any other failure shows the error.
                String exception = messageBoxFailureFunction;
                exception += Environment.NewLine;
                exception += GeneralConstants.GetErrorMessage(exceptionBody);

                exception += Environment.NewLine;
                exception += @"}";
                // If the event lists no controls, the try block is left empty and the function
                // only logs its start and end.
                sbClearEvent.Replace(Settings, sbSettings.ToString());
                sbClearEvent.Replace(ExceptionsPlaceholder, exception);

                // A separate output object carries the finished function so that AddClearEvents
                // can merge it into the form output.
                FormDeployerOutput deployerOutput = new FormDeployerOutput();
                deployerOutput.ClientSideCode.Append(sbClearEvent.ToString());
                output.AddClearEvents(deployerOutput);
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
            // FormEvent is dereferenced below without a null check, so this method needs an event,
            // unlike Deploy.
            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);
           
            // The default variable statement comes first, so the language conditions that follow
            // come after it.
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            // First round: a Level1 condition for each non-Default language, matched on the
            // lowercased language, that calls that language's function.
            foreach (EventLanguage eventLanguage in FormEvent.Languages)
            {
                if (eventLanguage.Language != "Default")
                {
                    // The function name for a language is the event name, an underscore, the
                    // cleaned language and a trailing underscore, for example Clear_fr_, which
                    // gives clearEvent_Clear_fr_(); the event name is cleaned as in Deploy.
                    formEventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, eventLanguage.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, CallFunctionValue, String.Concat(GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name), "_", GeneralConstants.ReplaceCharacters(eventLanguage.Language), "_"))), IndentLevel.Zero);
                }
            }

            // Second round over the same languages with the Level2 condition, keeping the order of
            // the first round.
            foreach (EventLanguage eventLanguage in FormEvent.Languages)
            {
                if (eventLanguage.Language != "Default")
                {
                    formEventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, eventLanguage.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, CallFunctionValue, String.Concat(GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name), "_", GeneralConstants.ReplaceCharacters(eventLanguage.Language), "_"))), IndentLevel.Zero);
                }
            }

            // Last comes the call to the function Deploy generates, clearEvent_ plus the cleaned
            // event name without a language suffix.
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallDefault, String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))), IndentLevel.Zero);

            return formEventDeployerOutput;
        }

          
        /// <summary>
        /// Determines whether the specified control name is dropdown.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        ///   <c>true</c> if the specified control name is dropdown; otherwise, <c>false</c>.
        /// </returns>
        private Boolean IsDropdownOrTable( String controlName )
        {
            // The type is compared with enum member names as strings. An empty or unknown type
            // matches none of them.
            String aFieldType = form.GetFieldType(controlName);

            if (aFieldType == FormControlType.DropDown.ToString() || aFieldType == FormControlType.AutoComplete.ToString() || aFieldType == FormControlType.Table.ToString() || aFieldType == FormControlType.TouchTable.ToString() || aFieldType == FormControlType.SyncCaptureTable.ToString() )
            {
                return true;
            }
            
            return false;
        }
        /// <summary>
        /// Determines whether the specified control name is a form field property. Only IsValid and ErrorMessage
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        ///   <c>true</c> if the specified control name is a form field property; otherwise, <c>false</c>.
        /// </returns>
        private Boolean IsFormFieldProperty(String controlName)
        {
            // The two-element array is replaced by the result of Split. A name without a dot
            // splits into one element and returns false. In Amount.IsValid.X only the second
            // segment is checked, so it returns true.
            String[] formFieldAndProperty = new String[2];
            // if '.' is present then we have a form field property
            formFieldAndProperty = controlName.Split('.');

            if (formFieldAndProperty.Length > 1)
            {
                if ((formFieldAndProperty[1] == "IsValid") ||
                    (formFieldAndProperty[1] == "ErrorMessage"))
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified control name is one of the 4 capture fields.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        ///   <c>true</c> if the specified control name is one of the 4 capture fields; otherwise, <c>false</c>.
        /// </returns>
        private Boolean IsCaptureField(String controlName)
        {
            // Matches the four capture types, CaptureChoice, CaptureData, CaptureList and
            // CaptureSelection. Deploy clears these with clearData, the same as dropdowns.
            String aFieldType = form.GetFieldType(controlName);

            if (aFieldType == FormControlType.CaptureChoice.ToString() || aFieldType == FormControlType.CaptureData.ToString() || aFieldType == FormControlType.CaptureList.ToString() || aFieldType == FormControlType.CaptureSelection.ToString())
            {
                return true;
            }

            return false;
        }
  }
}
