/*
 * Generates the browser function for the apply validation action, which calls ValidForm on the
 * form inside a try block, and the single call of that function. Deploy adds the function to the
 * form output's apply validation events. DeployClientSideScript returns only the call, indented at
 * level 5, with no per-language branches.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// Deploys the apply validation action: a function that validates the form, and its call.
    /// </summary>
    public class ApplyValidationEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// The placeholder occurs several times in Template, and StringBuilder.Replace replaces
        /// every occurrence.
        /// </summary>
        private const string EventName = "@APPLY_VALIDATION_NAME@";

        private static readonly string CallFunctionValue = "applyValidationEvent_{0}();" + Environment.NewLine;

        private const string Template = "\r\n" +
            "                var applyValidationEvent_@APPLY_VALIDATION_NAME@ = function () {\r\n" +
            "                    Forms.Common.Common.LogMessage('@FormName@: Start of @APPLY_VALIDATION_NAME@ : ');\r\n" +
            "                    try\r\n" +
            "                    {\r\n" +
            "                        ValidForm(thisForm);\r\n" +
            "                    }\r\n" +
            "                    catch(err)\r\n" +
            "                    {\r\n" +
            "                        @EXCEPTION@\r\n" +
            "                    }\r\n" +
            "                    Forms.Common.Common.LogMessage('@FormName@: End of @APPLY_VALIDATION_NAME@ : ');\r\n" +
            "                };\r\n" +
            "                @ApplyValidationEvents@";

        public ApplyValidationEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
        }

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput result = base.Deploy(output);

            var function = new StringBuilder(Template);
            function.Replace(EventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

            // While the form loads a failure redirects, otherwise the error is shown.
            string error = string.Format(
                CultureInfo.InvariantCulture,
                "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                FormEvent.Identity.Name);
            // The generated check tests onFormLoadFailure for null before calling IsLoadingForm;
            // the message is the localized text formatted with the action name, followed by
            // err.message.
            string exceptions = "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) { thisForm.onFormLoadFailure.Redirect(thisForm, " + error + "); } else {"
                + Environment.NewLine + GeneralConstants.GetErrorMessage(error) + Environment.NewLine + "}";
            function.Replace(ExceptionsPlaceholder, exceptions);

            var functionOutput = new FormDeployerOutput();
            functionOutput.ClientSideCode.Append(function.ToString());
            // A fresh output holds just this function for AddApplyValidationEvents, while the
            // result from the base stays empty.
            output.AddApplyValidationEvents(functionOutput);
            return result;
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput result = base.Deploy(output);
            // One unconditional call at indent level 5.
            result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name)), IndentLevel.L5);
            return result;
        }
    }
}
