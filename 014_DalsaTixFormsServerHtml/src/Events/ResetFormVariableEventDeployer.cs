/*
 * Generates the browser-side JavaScript for a form event that resets form variables to their
 * stored values. Deploy builds one named function from a text template, filling in one data-helper
 * call per event control that matches a form variable by name, plus an error handler. It hands
 * that function to the shared form output rather than to its returned result.
 * DeployClientSideScript emits the statements that call the function. Those calls may target
 * per-language variants or the plain default name, with the conditions coming from inherited
 * format strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// ResetFormVariableEventDeployer
    /// </summary>
    public class ResetFormVariableEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Marker in Template that is replaced with the sanitized event name, both in the function
        /// name and in its two log messages.
        /// </summary>
        private const String ResetFormVariableEventName = "@RESET_FORM_VAR_EVENT_NAME@";
        private const String Settings = "@SETTINGS@";

        /// <summary>
        /// One JavaScript statement per reset variable: {0} is the variable name and {1} is the
        /// value, written inside single quotes and ended with a tab and a newline.
        /// </summary>
        private static readonly String resetFormVarTemplateJs = "\tthisForm.dataHelper.setData('{0}',Forms.Constants.TYPE.FORM_VARIABLE.value,'{1}');" + Environment.NewLine;

        private const String Template = @"
                function resetFormVarEvent_@RESET_FORM_VAR_EVENT_NAME@() {  
                 Forms.Common.Common.LogMessage('@FormName@: Start of @RESET_FORM_VAR_EVENT_NAME@ : ');
                try
                    {
                @SETTINGS@   
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }
                   Forms.Common.Common.LogMessage('@FormName@: End of @RESET_FORM_VAR_EVENT_NAME@ : ');
                };
                @ResetFormVariableEvents@";

        /// <summary>
        /// Call statement for a generated function; {0} is the function suffix, for example "X"
        /// gives "resetFormVarEvent_X();".
        /// </summary>
        private static readonly String CallFunction = "resetFormVarEvent_{0}();" + Environment.NewLine;

        /// <summary>
        /// Form whose FormVariables supply the values that Deploy writes into the reset statements.
        /// </summary>
        private Form form;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetFormVariableEventDeployer"/> class
        /// </summary>
        /// <param name="formEvent">Reset settings form event</param>
        /// <param name="formControl">Form control</param>
        /// <param name="form">a Form</param>
        public ResetFormVariableEventDeployer(FormAction formEvent, FormControl formControl,Form form) : base(formEvent, formControl)
        {
            this.form = form;
        }

        /// <summary>
        /// Deploys the <see cref="ResetFormVariableEventDeployer"/> object.
        /// </summary>
        /// <param name="output">Deployer output</param>
        /// <returns>Event deployer output</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull(nameof(output), output);

            // The base output is returned unchanged; the generated function reaches the caller
            // only through output.AddResetFormVarEvents.
            FormEventDeployerOutput result = base.Deploy(output);
            if (FormEvent != null)
            {
                var template = new StringBuilder();
                var settings = new StringBuilder();

                template.Append(Template);
                template.Replace(ResetFormVariableEventName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));

                // With no variables collection, the settings stay empty and the function body
                // holds only the try/catch and the log calls.
                if(form.FormVariables != null) {
                    foreach (ControlIdentity control in this.FormEvent.Controls)
                    {
                        foreach (FormVariable formVariable in form.FormVariables)
                        {
                            // Names match without regard to case, so a control named "total" picks
                            // up a variable named "Total". If several variables match one control,
                            // each adds its own statement.
                            if (string.Compare(formVariable.Identity.Name, control.ControlName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Date variables are parsed as invariant DateTime values and then
                                // written in the invariant short date pattern: two-digit month,
                                // two-digit day and four-digit year, separated by slashes.
                                if (string.Equals(formVariable.VariableType.ToString(), "Date", StringComparison.OrdinalIgnoreCase))
                                {
                                    settings.AppendFormat(
                                    CultureInfo.InvariantCulture,
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        resetFormVarTemplateJs,
                                        control.ControlName,
                                        Convert.ToDateTime(formVariable.Value, CultureInfo.InvariantCulture).ToString("d", CultureInfo.InvariantCulture)));

                                }
                                else
                                {
                                    // Any other type is written from its ToString() text without
                                    // change.
                                    settings.Append(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        resetFormVarTemplateJs,
                                        control.ControlName,
                                        formVariable.Value.ToString()));
                                }
                            }
                        }
                    }
                }

                // JavaScript expression that builds a localized message from a resource key and
                // the raw event name, then appends the caught error's message.
                var errorMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                    this.FormEvent.Identity.Name);

                 // The braces are passed in as arguments so they reach the script as literal
                 // braces. Written directly in the format string, they would be read as
                 // placeholders. While a form is loading, the snippet redirects through the
                 // failure handler; otherwise it opens an else block.
                 string exceptionSnippet = string.Format(CultureInfo.InvariantCulture,
                                                    "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}",
                                                    "{",
                                                    errorMessage,
                                                    "}",
                                                    "{"
                                                    );

                            // The else branch reports the same message through the shared error
                            // helper, and the next line closes that block.
                            exceptionSnippet += Environment.NewLine + GeneralConstants.GetErrorMessage(errorMessage);

                            exceptionSnippet += Environment.NewLine + "}";
                
                // Settings are substituted after the name, so a variable value that contains a
                // marker text is not replaced a second time.
                template.Replace(Settings, settings.ToString());
                template.Replace(ExceptionsPlaceholder, exceptionSnippet);

                var formOutput = new FormDeployerOutput();
                formOutput.ClientSideCode.Append(template.ToString());
                output.AddResetFormVarEvents(formOutput);
            }

            return result;
        }

        /// <summary>
        /// Deploy client side script for the Reset settings form event.
        /// </summary>
        /// <param name="output">Deployer output</param>
        /// <returns>Event deployer output</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Starts from base.Deploy rather than the base client-script method, then appends the
            // call statements to that result's code.
            var result = base.Deploy(output);
            
            result.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.None);
            
            // First pass: for each language except the literal "Default", the level-1 condition,
            // keyed by the lower-cased language, calls the name-plus-language variant. For event
            // "X" and language "L", this gives "resetFormVarEvent_X_L_();".
            foreach (var language in this.FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunction, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.None);
                }
            }

            // Second pass over the same languages, using the level-2 condition format. It emits
            // the same calls, so every non-default language appears once per level.
            foreach (var language in this.FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunction, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.None);
                }
            }
            
            // The final fallback calls the function under the plain event name, which is the name
            // Deploy gives its generated function.
            result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunction, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name))), IndentLevel.None);
           
            return result;
        }
    }
}
