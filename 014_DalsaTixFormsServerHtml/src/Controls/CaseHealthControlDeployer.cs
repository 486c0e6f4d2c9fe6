/*
 * Generates the browser script for a case health form control. Deploy lets the base deployer build
 * the output first, then DeployClientSideCode appends to it. That script creates the control from
 * a placeholder template and defines an init function that sets the session id and, when
 * configured, the job id. The init function runs at once and again on each OnInitialiseForm event.
 * The script then sets the refresh interval and title text, shows the control and applies
 * visibility. The format strings at the end of the class all take the control's script variable
 * name as {0}.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;
using System;
using System.Web;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Defines an object to deploy a form metadata case health control to the client browser.
    /// </summary>
    public class CaseHealthControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseHealthControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation of the control.</param>
        /// <param name="formControl">The form metadata control to deploy.</param>
        /// <param name="form">The form the control resides on.</param>
        /// <param name="theme">The form theme.</param>
        /// <param name="formTargetDevice">The targeted form device.</param>
        public CaseHealthControlDeployer(short cellOrientation, Core.Model.Forms.Controls.FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys the control.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <returns>
        /// An object which contains any deployed code or script.
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            CaseHealthControl control = this.FormControl as CaseHealthControl;

            // The base output has to exist first, because every statement below is appended to it.
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            this.DeployClientSideCode(formOutput, control);

            return formOutput;
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output object which is to be used for the resulting form.</param>
        /// <param name="control">The form control.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "ok")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, CaseHealthControl control)
        {
            // Stops on a null formOutput before any script is written into it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The template must be loaded before the placeholder replacements below, since they
            // act on the loaded text.
            formOutput.ClientSideCode.LoadFromTemplate(CaseHealthJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", HttpUtility.JavaScriptStringEncode(control.Name));
            // The control id gets an underscore prefix, so an id of 42 becomes '_42' in the
            // emitted script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", HttpUtility.JavaScriptStringEncode("_" + control.Id));
            // The variable name is inserted without JavaScript encoding because it serves as a
            // script identifier, not a string literal.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            // Opens the init function that is closed further down; the IndentLevel.Four statements
            // in between form its body.
            formOutput.ClientSideCode.AddCodeStatement("var initCaseHealthProperties_" + this.ControlVariableName + " = function() {", IndentLevel.Three);

            // A configured SessionId goes into setSppSessionID without quotes, so it lands in the
            // script as an expression. With none configured, the emitted script asks
            // Forms.Common.Common.GetSessionID() for the id at run time.
            if (!string.IsNullOrEmpty(control.SessionId))
            {
                formOutput.ClientSideCode.AddCommentStatement("// set session id ", IndentLevel.Four);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        this.setSessionIdJS,
                        ControlVariableName,
                        control.SessionId),
                    IndentLevel.Four);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        this.setSessionIdJS,
                        ControlVariableName,
                        "Forms.Common.Common.GetSessionID()"),
                    IndentLevel.Four);
            }

            // The job id is set only when JobId exists and has a non-empty Name; otherwise the
            // init function sets only the session id.
            if (control.JobId != null && !string.IsNullOrEmpty(control.JobId.Name))
            {
                // The control type taken from the job id's source chooses the Forms.Constants.TYPE
                // member used when reading the value.
                string controlType = Html.Constants.GeneralConstants.DetermineControlType(control.JobId.Source);
                formOutput.ClientSideCode.AddCommentStatement("// set case job id ", IndentLevel.Four);
                // The two formats nest. With variable v and name Job this gives
                // v.setSppJobID(thisForm.dataHelper.retrieveData('Job',
                // Forms.Constants.TYPE.<controlType>)), so the value is read from form data in the
                // browser.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        this.setJobIdJS,
                        ControlVariableName,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, HttpUtility.JavaScriptStringEncode(control.JobId.Name), controlType)),
                    IndentLevel.Four);
            }

            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("initCaseHealthProperties_" + this.ControlVariableName + "();", IndentLevel.Three);
            // Registering the init function on OnInitialiseForm reapplies the session and job ids
            // each time the form initialises, not only on first load.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){{initCaseHealthProperties_" + this.ControlVariableName + "();}}, thisForm);", IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set refresh interval ", IndentLevel.Three);
            // Invariant culture keeps the formatted refresh interval independent of the server's
            // regional settings.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    this.setRefreshIntervalJS,
                    ControlVariableName,
                    control.RefreshInterval),
                IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set title text ", IndentLevel.Three);
            // The title is JavaScript-encoded because setTitleTextJS wraps it in single quotes.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    this.setTitleTextJS,
                    ControlVariableName,
                    HttpUtility.JavaScriptStringEncode(control.TitleText)),
                IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// show case Health", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    this.ShowControlJS,
                    ControlVariableName),
                IndentLevel.Three);

            // Visibility is applied after the show call, so it follows the control's configured
            // Visible value.
            this.DeployVisibleProperty(formOutput, control.Visible, true);

            // Runs last, once every statement for this control has been added.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// {0} takes the data item name and {1} takes the TYPE constant name.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        private readonly string CaseHealthJS =
            "\t\t\t var @ControlVarName@ = this.controlManager.createCaseHealthControl('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// {1} is a raw script expression, here the retrieveData call built from GetControlValue.
        /// </summary>
        private readonly string setJobIdJS = "{0}.setSppJobID({1}); " + Environment.NewLine;

        /// <summary>
        /// {1} is the control's RefreshInterval, formatted with invariant culture.
        /// </summary>
        private readonly string setRefreshIntervalJS = "{0}.setRefreshInterval({1}); " + Environment.NewLine;

        /// <summary>
        /// {1} is either the configured session id or the GetSessionID() call, both unquoted.
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSppSessionID({1}); " + Environment.NewLine;

        /// <summary>
        /// {1} is quoted here, so callers must pass JavaScript-encoded text.
        /// </summary>
        private readonly string setTitleTextJS = "{0}.setTitleText('{1}'); " + Environment.NewLine;

    }
}
