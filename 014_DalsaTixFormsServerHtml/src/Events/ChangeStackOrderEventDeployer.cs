/*
 * Generates the client-side JavaScript for a change-stack-order form action and the script that
 * calls it. Deploy fills a text template with the action's image control, stack order, stack order
 * source, event name and an error handler. It then hands the resulting function definition to the
 * shared FormDeployerOutput through AddChangeStackOrderEvents instead of returning it.
 * DeployClientSideScript separately emits call statements that pick a language-suffixed function
 * name for each non-default language and fall back to the plain name. Both methods start from
 * base.Deploy, and that base output is what callers receive.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// The new modifier hides the base Template constant, so Deploy here uses this template while
    /// base members that refer to Template still see the base one.
    /// </summary>
    public class ChangeStackOrderEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Holds reference for ChangeStackOrderEvent event name
        /// </summary>
        private const string ChangeStackOrderEventName = "@CHANGE_STACK_ORDER_EVENT_NAME@";

        /// <summary>
        /// Holds reference to placeholder for stack order
        /// </summary>
        private const string StackOrder = "@STACK_ORDER@";

        /// <summary>
        /// Holds reference to placeholder for stack order source
        /// </summary> 
        private const string StackOrderSource = "@STACK_ORDER_SOURCE@";

        /// <summary> 
        /// Holds reference to placeholder for control name
        /// </summary>
        private const string ImageControlName = "@NAME@";

        /// <summary>
        /// Holds reference to template 
        /// </summary>
        private new const string Template = @"
                var changeStackOrderEvent_@CHANGE_STACK_ORDER_EVENT_NAME@ = function () {  
                    Forms.Common.Common.LogMessage('@FormName@: Start of @CHANGE_STACK_ORDER_EVENT_NAME@ : ');
                    try
                    {
                       var multipleImagePanel = thisForm.controlManager.getControlByName('@NAME@');
                       multipleImagePanel.changeImagesStackOrder(thisForm.dataHelper.retriveRedirectInputData('@STACK_ORDER@', Forms.Constants.TYPE.@STACK_ORDER_SOURCE@));
                    }
                    catch(err)
                    {
                       @EXCEPTION@
                    }
                   Forms.Common.Common.LogMessage('@FormName@: End of @CHANGE_STACK_ORDER_EVENT_NAME@ : ');
                  };
                @ChangeStackOrderEvents@";

        /// <summary>
        /// Holds reference to call function value template
        /// </summary>
        private static readonly string CallFunctionValue = string.Concat("changeStackOrderEvent_{0}();", Environment.NewLine);

        /// <summary>
        /// ChangeStackOrderEventDeployer - constructor
        /// </summary>
        /// <param name="formEvent">Form Action</param>
        /// <param name="formControl">Form Control</param>
        public ChangeStackOrderEventDeployer(
            FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
        }

        /// <summary>
        /// Generates change stack order event code
        /// </summary>
        /// <param name="output">Form deployer output</param>
        /// <returns>Returns generated code</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput eventOutput = base.Deploy(output);

            // Only a ChangeStackOrderAction produces code; any other action leaves output
            // untouched and returns just the base result.
            if (FormEvent != null && FormEvent is ChangeStackOrderAction)
            {
                ChangeStackOrderAction csoEvent = FormEvent as ChangeStackOrderAction;

                StringBuilder codeString = new StringBuilder();
                codeString.Append(Template);
                // @STACK_ORDER@ is not a substring of @STACK_ORDER_SOURCE@, because an underscore
                // follows ORDER there, so replacing the stack order first leaves the source marker
                // intact; @FormName@ and @ChangeStackOrderEvents@ are not replaced here and stay
                // in the appended code.
                codeString.Replace(ImageControlName, GeneralConstants.ReplaceCharacters(csoEvent.ImageControl));
                codeString.Replace(StackOrder, GeneralConstants.ReplaceCharacters(csoEvent.StackOrder));
                codeString.Replace(StackOrderSource, GeneralConstants.GetParameterSourceIndicator(csoEvent.StackOrderSource));
                codeString.Replace(ChangeStackOrderEventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                // Builds a script expression that formats a localized message with the event name
                // in double quotes and appends err.message; for an event named Save it yields a
                // call ending in "Save") + err.message. The name goes in unmodified, unlike the
                // name passed through ReplaceCharacters in the template.
                string formatCode = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", FormEvent.Identity.Name);

                // Braces are passed as format arguments because literal braces in the format
                // string would be read as placeholders; the result redirects through
                // onFormLoadFailure while the form is loading, then opens an else block.
                string exceptionHandlingCode = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n" +
                          "                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n" +
                          "                   {2} else {3}", "{", formatCode, "}", "{");

                // The else block gets the shared error-message code and is closed on the next
                // step, so these pieces must be joined in this order to keep the braces balanced.
                exceptionHandlingCode += Environment.NewLine + GeneralConstants.GetErrorMessage(formatCode);

                exceptionHandlingCode += Environment.NewLine + "}";

                codeString.Replace(ExceptionsPlaceholder, exceptionHandlingCode);

                // A fresh FormDeployerOutput holds only this function so it can be merged into the
                // caller's output.
                FormDeployerOutput deployerOutput = new FormDeployerOutput();
                deployerOutput.ClientSideCode.Append(codeString.ToString());

                output.AddChangeStackOrderEvents(deployerOutput);
            }

            // The generated function is not in this return value; callers find it in output.
            return eventOutput;
        }

        /// <summary>
        /// Build client side script for script deployment
        /// </summary>
        /// <param name="output">Form deployer output</param>
        /// <returns>returns script</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput eventOutput = base.Deploy(output);

            eventOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            // The two loops emit every Level1 statement before any Level2 statement, and both skip
            // entries named "Default". For event Save and language FR, the condition gets "fr" and
            // the call is changeStackOrderEvent_Save_FR_(); when ReplaceCharacters leaves those
            // names unchanged.
            foreach (var language in FormEvent.Languages)
            {
                if(language.Language != "Default")
                {
                    eventOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, (language.Language).ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
                }
            }

            foreach (var language in FormEvent.Languages)
            {
                if(language.Language != "Default")
                {
                    eventOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, (language.Language).ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
                }
            }

            // The last statement calls the unsuffixed function, which is the one Deploy defines,
            // as the default case.
            eventOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))), IndentLevel.Zero);
            return eventOutput;
        }
    }
}
