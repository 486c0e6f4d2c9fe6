/*
 * Generates the client-side script that creates and configures a summary control on an HTML form.
 * Deploy first lets the base deployer build its output, then DeployClientSideCode appends script
 * to that output's ClientSideCode. The script adds a createSummaryControl call filled from a
 * template, the visibility setting, and a setSummaryProperties_ function that reads the session
 * and resource ids from form data. It then adds direct calls for the work queue id, the title, the
 * refresh interval and showing the control. The session and resource ids are set when the script
 * runs and again on each OnInitialiseForm event, while the other values are fixed at deploy time.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Controls
{
    public class SummaryControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// Uses named @ placeholders rather than format slots; DeployClientSideCode loads it as a
        /// template and replaces each placeholder by name.
        /// </summary>
        private readonly string SummaryJS =
          "\t\t\t var @ControlVarName@ = this.controlManager.createSummaryControl('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// The argument is inserted without quotes, so callers pass either a retrieveData
        /// expression or a quoted empty string.
        /// </summary>
        private readonly string SetSessionIdJS =
            "{0}.setSessionId({1}); " + Environment.NewLine;

        /// <summary>
        /// Filled the same way as SetSessionIdJS: a retrieveData expression or ''.
        /// </summary>
        private readonly string SetResourceIdJS =
            "{0}.setResourceId({1}); " + Environment.NewLine;

        /// <summary>
        /// Unlike the session and resource setters, the quotes are part of the template, so the id
        /// is passed as plain text.
        /// </summary>
        private readonly string SetWorkqueueIdJS =
            "{0}.setWorkQueueDefinitionId('{1}'); " + Environment.NewLine;

        private readonly string SetTitleTextJS =
            "{0}.setTitleText('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Receives the interval already formatted with the invariant culture, inserted as a bare
        /// number.
        /// </summary>
        private readonly string SetRefreshIntervaltJS =
           "{0}.setRefreshInterval({1}); " + Environment.NewLine;


        /// <summary>
        /// Client expression that reads a field's current value: {0} is the field name and {1} the
        /// member of Forms.Constants.TYPE returned by DetermineControlType.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        public SummaryControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as cast yields null for a control that is not a SummaryControl, and
            // DeployClientSideCode reads its members without a null check, so FormControl is
            // expected to be a SummaryControl.
            var summaryControl = FormControl as SummaryControl;
            // Base output comes first; everything below is appended to its ClientSideCode.
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);
            this.DeployClientSideCode(formOutput, summaryControl);
            return formOutput;
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, SummaryControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The template must be loaded before the placeholders are replaced; for Name
            // "Summary1" and Id 12 the call becomes createSummaryControl('Summary1', '_12').
            formOutput.ClientSideCode.LoadFromTemplate(this.SummaryJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            this.DeployVisibleProperty(formOutput, control.Visible, false);

            // Set session id

            formOutput.ClientSideCode.AddCodeStatement("var setSummaryProperties_" + this.ControlVariableName + " = function() {", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCommentStatement("// Set Summary session id", IndentLevel.Level4);
            // A session id is bound only when it names a field; for example Name "Sess" gives
            // setSessionId(thisForm.dataHelper.retrieveData('Sess', Forms.Constants.TYPE.<type>)),
            // and otherwise the setter still receives ''.
            if (control.SessionId != null && !string.IsNullOrEmpty(control.SessionId.Name))
            {
                var type = Constants.GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetSessionIdJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, type)), IndentLevel.Level4);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetSessionIdJS, this.ControlVariableName, "'" + string.Empty + "'"), IndentLevel.Level4);
            }

            // Set resource id
            formOutput.ClientSideCode.AddCommentStatement("// Set Summary resource id", IndentLevel.Level4);
            if (control.ResourceId != null && !string.IsNullOrEmpty(control.ResourceId.Name))
            {
                // Same pattern as the session id, except that DetermineControlType is called with
                // false as its last argument.
                var type = Constants.GeneralConstants.DetermineControlType(control.ResourceId.Name, this.Form, false);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetResourceIdJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.ResourceId.Name, type)), IndentLevel.Level4);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetResourceIdJS, this.ControlVariableName, "'" + string.Empty + "'"), IndentLevel.Level4);
            }

            // Closes the setSummaryProperties_ function opened before the session id block.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);
            // Runs the function once immediately.
            formOutput.ClientSideCode.AddCodeStatement("setSummaryProperties_" + this.ControlVariableName + "();", IndentLevel.Level3);

            // Runs it again on every OnInitialiseForm, so the ids are read anew from the form data
            // each time the form initialises.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setSummaryProperties_" + this.ControlVariableName + "();}, thisForm);", IndentLevel.Level3);

            // Set workqueue id

            formOutput.ClientSideCode.AddCommentStatement("// Set Summary workqueue id", IndentLevel.Level3);
            // The Identity id is written into the quoted template as is; a missing or empty id
            // gives setWorkQueueDefinitionId('').
            if (control.Identity != null && !string.IsNullOrEmpty(control.Identity.Id))
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetWorkqueueIdJS, this.ControlVariableName, control.Identity.Id), 
                    IndentLevel.Level3);
            }
            else
            {
                 formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetWorkqueueIdJS, this.ControlVariableName, string.Empty), 
                    IndentLevel.Level3);
            }

            // Set TitleText

            if (!string.IsNullOrEmpty(control.TitleText))
            {
                // The title is put inside single quotes, so quotes, backslashes and line breaks in
                // TitleText are escaped for the generated script.
                formOutput.ClientSideCode.AddCommentStatement("// Set Summary TitleText", IndentLevel.Level3);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetTitleTextJS, this.ControlVariableName, GeneralConstants.FormatText(control.TitleText)), 
                        IndentLevel.Level3);
            }

            // Set RefreshInterval

            formOutput.ClientSideCode.AddCommentStatement("// Set RefreshInterval", IndentLevel.Level3);
            // The refresh interval is emitted unconditionally, whatever its value.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, this.SetRefreshIntervaltJS, this.ControlVariableName, control.RefreshInterval.ToString(CultureInfo.InvariantCulture)),
                IndentLevel.Level3);

            // Show Control

            formOutput.ClientSideCode.AddCommentStatement("// show Control", IndentLevel.Level3);
            // ShowControlJS comes from the base deployer and is formatted with the control
            // variable name only.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.ShowControlJS, this.ControlVariableName), IndentLevel.Level3);

            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
    }
}
