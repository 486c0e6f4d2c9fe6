/*
 * Generates the client-side JavaScript for an update-control form action. Deploy fills a template
 * with the action's sanitized name, one updateControl() call per listed control, and a catch
 * handler, then passes the resulting function definition to the output through
 * AddUpdateControlActions. DeployClientSideScript emits only the call to that function, so both
 * methods must apply ReplaceCharacters to the same event name for the call to match the
 * definition.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using System;
using System.Globalization;
using System.Text;

namespace DalsaTix.FormsServer.Html.Events
{
    public class UpdateControlActionDeployer : FormEventDeployer
    {
        #region Private Constants

        private const String UpdateControlActionName = "@UPDATE_CONTROL_NAME@";
        private const String Settings = "@SETTINGS@";

        private const String Template = @"
                var updateControlAction_@UPDATE_CONTROL_NAME@ = function () {    
                   
                   Forms.Common.Common.LogMessage('@FormName@: Start of @UPDATE_CONTROL_NAME@ : ');
                  try
                    {                 
                        @SETTINGS@
                    }
                    catch(err)
                    {
                       @EXCEPTION@
                    }

                     Forms.Common.Common.LogMessage('@FormName@: End of @UPDATE_CONTROL_NAME@ : ');

                };
                @UpdateControlActions@";

        private static readonly String CallFunctionValue = "updateControlAction_{0}();" + Environment.NewLine;

        private static readonly String UpdateControlTemplate = "\tthisForm.controlManager.getControlByName('{0}').updateControl();" + Environment.NewLine;
        #endregion

        #region Constructors

        public UpdateControlActionDeployer(FormAction formEvent, FormControl formControl) : base(formEvent, formControl)
        {

        }

        #endregion Constructors

        #region Public Methods

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput formEventOutput = base.Deploy(output);

            StringBuilder updateControlActionCode = new StringBuilder();
            StringBuilder settingsCode = new StringBuilder();

            updateControlActionCode.Append(Template);

            updateControlActionCode.Replace(UpdateControlActionName,
                  GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

            // Each control adds one tab-indented updateControl() line; with no controls, the try
            // block is left empty.
            foreach (var controlIdentity in FormEvent.Controls)
            {
                settingsCode.AppendFormat(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, UpdateControlTemplate, controlIdentity.ControlName));
            }

            String loadErrorMessage = string.Format(CultureInfo.InvariantCulture,
                "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                FormEvent.Identity.Name);
            // The braces are passed as format arguments so the format string itself holds no
            // literal braces. The result redirects through onFormLoadFailure with the localized
            // message while the form is loading, and otherwise opens an else block.
            String redirect = string.Format(CultureInfo.InvariantCulture, 
                "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} " +
                "thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", loadErrorMessage, "}", "{");

            // These lines put the GetErrorMessage output inside the else block and close it.
            redirect += Environment.NewLine;
            redirect += GeneralConstants.GetErrorMessage(loadErrorMessage);
            redirect += Environment.NewLine + "}";

            updateControlActionCode.Replace(Settings, settingsCode.ToString());
            updateControlActionCode.Replace(ExceptionsPlaceholder, redirect);

            // The definition goes into its own FormDeployerOutput, not into the returned
            // formEventOutput, which holds only what base.Deploy produced.
            FormDeployerOutput outputCode = new FormDeployerOutput();
            outputCode.ClientSideCode.Append(updateControlActionCode.ToString());
            output.AddUpdateControlActions(outputCode);

            return formEventOutput;

        }

        public override FormEventDeployerOutput DeployClientSideScript(
           FormDeployerOutput output)
        {
            FormEventDeployerOutput formEventOutput = base.Deploy(output);
            // For a sanitized name X this adds "updateControlAction_X();" plus a newline at indent
            // level five.
            formEventOutput.ClientSideCode.AddCodeStatement(
                   string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name)), IndentLevel.Five);
            return formEventOutput;

        }

        #endregion Public Methods
    }
}
