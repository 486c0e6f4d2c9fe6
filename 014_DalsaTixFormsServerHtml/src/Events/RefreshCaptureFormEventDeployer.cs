using System;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This class handles the deployment of refresh capture form event deployment.
    /// </summary>
    public class RefreshCaptureFormEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// TemplateName: RefreshCaptureFormEvent.Template        
        /// It constant holds the event name.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string EventName = "@REFRESH_CAPTURE_FORM_EVENT_NAME@";

        /// <summary>
        /// TemplateName: RefreshCaptureFormEvent.Template
        /// This constant represents the javascript method template which is called.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string RefreshCaptureFormEvent = "@RefreshCaptureFormEvent@";

        /// <summary>
        /// Template for the JS code.
        /// It holds these patterns:
        /// @REFRESH_CAPTURE_FORM_EVENT_NAME@
        /// @FormName@
        /// @RefreshCaptureFormEvent@
        /// @RefreshCaptureFormEventName@
        /// </summary>
        private const string Template = @"
        var refreshCaptureFormEvent_@REFRESH_CAPTURE_FORM_EVENT_NAME@ = function(userData, callNextBatch) {
                Forms.Common.Common.LogMessage('@FormName@: Start of @REFRESH_CAPTURE_FORM_EVENT_NAME@ : ');
                @RefreshCaptureFormEvent@
                Forms.Common.Common.LogMessage('@FormName@: End of @REFRESH_CAPTURE_FORM_EVENT_NAME@ : ');
        } @RefreshCaptureFormEventName@
        ";

        /// <summary>
        /// This gets the batch changes and then calls the next batch.
        /// </summary>
        private readonly string TemplateJS = @"
                var refreshCallback = function () {
                    if (callNextBatch != undefined) {
                        callNextBatch(userData);
                    }
                };

                CEBPM.controller.AppConfig.getMainView().getBatchChanges(refreshCallback);
        " + Environment.NewLine;

        /// <summary>
        /// A constant representing the signature of the synchronous client event.
        /// function_name(customFormArgs, next) where:
        ///    customFormArgs is the JS object representing the event arguments
        ///    next is the next batch that contains the JS instructions for the subsequent commands that are needed to be executed if the user doesn't have to wait till the execution of the current command
        /// </summary>
        private readonly string FunctionSyntax = @"refreshCaptureFormEvent_{0}(userData, @NEXT_BATCH_REF@);" + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the RefreshCaptureFormEventDeployer.
        /// </summary>
        /// <param name="formAction">Form Command Button Action Event.</param>
        /// <param name="formControl">Control that the event belongs to.</param>
        public RefreshCaptureFormEventDeployer(FormAction formAction, FormControl formControl)
            : base(formAction, formControl)
        {
        }

        /// <summary>
        /// Deploy the server side javascript code.
        /// </summary>
        /// <param name="output">FormDeployerOutput object.</param>
        /// <returns>FormEventDeployerOutput object containing server side javascript code.</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // An output is required because the generated function is registered on it, not
            // returned.
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput outputObject = base.Deploy(output);
            if (FormEvent != null)
            {
                var refreshCaptureFormEvent = new StringBuilder();
                refreshCaptureFormEvent.Append(Template);
                // The function name uses the sanitized event name. The client call below uses
                // the same sanitized name, so the two match.
                refreshCaptureFormEvent.Replace(
                    EventName,
                    GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));
                // The body is inserted after the name replacement, so any
                // @REFRESH_CAPTURE_FORM_EVENT_NAME@ text inside TemplateJS would stay unexpanded.
                refreshCaptureFormEvent.Replace(RefreshCaptureFormEvent, TemplateJS);
                var refreshCaptureFormEventObj = new FormDeployerOutput();
                // @FormName@ and @RefreshCaptureFormEventName@ are not replaced here, so they
                // remain in the generated code.
                refreshCaptureFormEventObj.ClientSideCode.Append(refreshCaptureFormEvent.ToString());
                output.AddRefreshCaptureFormEvent(refreshCaptureFormEventObj);
            }

            // Only the base output is returned. The refresh function reaches the page through
            // output.AddRefreshCaptureFormEvent.
            return outputObject;
        }

        /// <summary>
        /// Deploy the client side javascript code.
        /// </summary>
        /// <param name="output">FormDeployerOutput object.</param>
        /// <returns>FormEventDeployerOutput object containing client side javascript code.</returns>
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Unlike the MFP scan deployer, this calls base.DeployClientSideScript.
            FormEventDeployerOutput outputObject = base.DeployClientSideScript(output);
            outputObject.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.NoIndent);
            // Calls for the level 1 conditions come before the level 2 ones, and both come before
            // the default call.
            this.DeployLanguageScript(outputObject, FunctionCallConditionLevel1);
            this.DeployLanguageScript(outputObject, FunctionCallConditionLevel2);
            // @NEXT_BATCH_REF@ is left in the statement, so the next batch reference is passed
            // through to be filled later. For action "Refresh1", this produces
            // refreshCaptureFormEvent_Refresh1(userData, @NEXT_BATCH_REF@);.
            string jsSyntax =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.FunctionSyntax,
                            GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

            string functionCall =
                    string.Format(
                        CultureInfo.InvariantCulture,
                        FunctionCallDefault,
                        jsSyntax);

            outputObject.ClientSideCode.AddCodeStatement(functionCall, IndentLevel.NoIndent);
            return outputObject;
        }

        /// <summary>
        /// Deploy the syntax based on the language level
        /// </summary>
        /// <param name="eventDeployerOutput">The FormEventDeployerOutput Object</param>
        /// <param name="functionCall">The level of the syntax call</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "The language comparison is done in lower case")]
        private void DeployLanguageScript(FormEventDeployerOutput eventDeployerOutput, string functionCall)
        {
            string eventName;
            foreach (EventLanguage language in FormEvent.Languages)
            {
                // "Default" is skipped here, because DeployClientSideScript always adds the
                // default call separately.
                if (language.Language != "Default")
                {
                    // The language suffix wraps the sanitized language between underscores. For
                    // example, "Refresh1" with "de" gives Refresh1_de_.
                    eventName = GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_";
                    string jsSyntax =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.FunctionSyntax,
                            eventName);

                    // The language is lower-cased only for the condition argument. The function
                    // name above keeps the language's original casing.
                    eventDeployerOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            functionCall,
                            language.Language.ToLowerInvariant(),
                            jsSyntax),
                        IndentLevel.NoIndent);
                }
            }
        }
    }
}
