namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;

    using Agility.Common.Validation;

    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// Contains the logic to deploy an JavaScript event.
    /// </summary>
    public class JavaScriptEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Call to the javascript action function
        /// </summary>
        private static readonly string CallFunctionValue = "JavaScriptEvent_{0}(userData);" + Environment.NewLine;

        #region Template

        /// <summary>
        /// Name of the JavaScript event
        /// </summary>
        private const string JavaScriptActionName = "@JAVASCRIPT_ACTION_NAME@";

        /// <summary>
        /// JavaScript code for the JavaScript event
        /// </summary>
        private const string JavaScriptCode = "@JAVASCRIPT_CODE@";

        /// <summary>
        /// Template Javascript code.
        /// </summary>
        private const string Template = "\r\n                var JavaScriptEvent_@JAVASCRIPT_ACTION_NAME@ = function (userData) {\r\n                   Forms.Common.Common.LogMessage('@FormName@: Start of @JAVASCRIPT_ACTION_NAME@ : ');\r\n                    try\r\n                    {\r\n                      @JAVASCRIPT_CODE@\r\n                    }\r\n                    catch(err)\r\n                    {\r\n                      @EXCEPTION@\r\n                    }\r\n                \r\n                    Forms.Common.Common.LogMessage('@FormName@: End of @JAVASCRIPT_ACTION_NAME@ : ');\r\n                };\r\n                @JavaScriptEvents@";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="JavaScriptEventDeployer" /> class.
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control associated to this event.</param>
        /// <param name="form">The Form instance</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "form", Justification = "OK")]
        public JavaScriptEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
        }

        /// <summary>
        /// This method validates the parameters and save the deployed code to the specified output.
        /// </summary>
        /// <param name="output">Target form output that the deployed code is written to.</param>
        /// <returns>The full client-side function name that should be invoked to raise this event.</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            var result = base.Deploy(output);

            // With no event, only the base result is returned and no function is emitted.
            if (FormEvent != null)
            {
                var sb = new StringBuilder();
                sb.Append(Template);
                // The name is substituted before the script is inserted, so any name placeholder
                // text inside the user's script is left as written. Replace hits every occurrence,
                // including both log lines.
                sb.Replace(JavaScriptActionName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));
                // FormEvent must be a JavaScriptAction here; any other action type throws
                // InvalidCastException at this cast.
                string mainCode = ((JavaScriptAction)this.FormEvent).Script;
                sb.Replace(JavaScriptCode, mainCode);

                // Uses the raw Identity.Name, not the ReplaceCharacters form used for the function
                // name. The name goes inside a double-quoted JS string, and err.message is
                // appended after the localized text.
                string exceptionGeneratingPageLocations = string.Format(
                    CultureInfo.InvariantCulture,
                    "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                    this.FormEvent.Identity.Name);
                // Braces are passed as arguments because a literal brace in a composite format
                // string would need escaping. The result is "if (...) { Redirect } else {", and
                // the else block stays open until below.
                var exceptions = string.Format(
                    CultureInfo.InvariantCulture,
                    "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}",
                    "{",
                    exceptionGeneratingPageLocations,
                    "}",
                    "{");
                // The else branch reports the same message through the general error output when
                // the form is not loading.
                exceptions = exceptions + Environment.NewLine + GeneralConstants.GetErrorMessage(exceptionGeneratingPageLocations);
                // Closes the else block opened by the last "{" argument above.
                exceptions = exceptions + Environment.NewLine + "}";
                // This replacement runs after the script is inserted, so it also matches
                // placeholder text inside the script. @FormName@ and @JavaScriptEvents@ are still
                // left in the text.
                sb.Replace(ExceptionsPlaceholder, exceptions);

                // The function definition goes into its own output handed to AddJavaScriptEvents,
                // not into output.ClientSideCode.
                var javaScriptEventsOutput = new FormDeployerOutput();
                javaScriptEventsOutput.ClientSideCode.Append(sb.ToString());
                output.AddJavaScriptEvents(javaScriptEventsOutput);
            }

            return result;
        }

        /// <summary>
        /// This method validates the parameters and save the deployed code to <see cref="FormDeployerOutput.ClientSideCode"/>.
        /// The default <see cref="FormDeployerOutput.CodeSegmentPlaceholders"/> are used to specify where the code will be written.
        /// </summary>
        /// <param name="output">Target form output that the deployed code is written to</param>
        /// <returns>The full client-side function name that should be invoked to raise this event.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            var result = base.Deploy(output);

            result.ClientSideCode.AddCodeStatement(
                DefaultVariable,
                0);

            // Two passes are needed so every level-1 condition is added before any level-2
            // condition. For action "Save" and language "en", the call is JavaScriptEvent_Save_ +
            // ReplaceCharacters("en") + _(userData).
            foreach (var languageStructure in FormEvent.Languages)
            {
                // Case-sensitive match; "Default" is skipped here because its call is added last,
                // after all language conditions.
                if (languageStructure.Language != "Default")
                {
                    // The condition uses the lower-cased language, while the function name uses
                    // the ReplaceCharacters form.
                    result.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, languageStructure.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(languageStructure.Language) + "_")),
                        0);
                }
            }

            foreach (var languageStructure in FormEvent.Languages)
            {
                if (languageStructure.Language != "Default")
                {
                    result.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            FunctionCallConditionLevel2, 
                            languageStructure.Language.ToLowerInvariant(),
                            string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(languageStructure.Language) + "_")),
                        0);
                }
            }

            // Always added last as the fallback; it calls the function without a language suffix.
            result.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture, 
                    FunctionCallDefault, 
                    string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))),
                0);
            
            return result;
        }
    }
}
