namespace DalsaTix.FormsServer.Html.Controls
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.FormsServer.Html.Constants;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Enumerations;
    /// <summary>
    /// Control deployer class for Dashboard control
    /// </summary>
    public class DashboardControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// The template to retrieve a value from another control
        /// </summary>
        private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// The dashboard template
        /// </summary>
        private readonly string DashboardJS =
               "\t\t\t var @ControlVarName@ = this.controlManager.createDashboardControl('@Name@')" +
                    "; " + Environment.NewLine;

        /// <summary>
        /// The set visible template
        /// </summary>
        private readonly string SetVisibleJS =
                   "{0}.setVisible({1});" + "{0}.isUserDefinedHidden = !{1}" + "; " + Environment.NewLine;

        /// <summary>
        /// The Display Title flag template
        /// </summary>
        private readonly string SetDisplayTitleJS =
             "{0}.setDisplayTitle({1})" +
                 "; " + Environment.NewLine;

        /// <summary>
        /// The Dashboard Session Id template
        /// </summary>
        private readonly string SetSessionIdJS =
                 "{0}.setSessionId({1})" +
                     "; " + Environment.NewLine;

        /// <summary>
        /// The Dashboard Resource Id template
        /// </summary>
        private readonly string SetResourceIdJS =
            "{0}.setResourceId({1})" +
                "; " + Environment.NewLine;

        /// <summary>
        /// The Dashboard Refresh Interval template
        /// </summary>
        private readonly string SetRefreshIntervalJS =
            "{0}.setRefreshInterval('{1}')" +
                "; " + Environment.NewLine;

        /// <summary>
        /// The Dashboard Dashboard Id template
        /// </summary>
        private readonly string SetDashboardIdJS =
            "{0}.setDashboardId({1})" +
                "; " + Environment.NewLine;

        /// <summary>
        /// The show Dashboard template
        /// </summary>
        private readonly string ShowDashboardJS =
                 "{0}.ShowDashboard()" +
                     "; " + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the DashboardControlDeployer class
        /// </summary>
        /// <param name="cellOrientation">The placement of the control in its parent container</param>
        /// <param name="formControl">The dashboard control object</param>
        /// <param name="form">The form being deployed</param>
        /// <param name="theme">The theme compiled with</param>
        /// <param name="formTargetDevice">The target device</param>
        public DashboardControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Creates the code to deploy the control
        /// </summary>
        /// <param name="formTargetDevice">the target device to deploy to.</param>
        /// <param name="isDefaultSite">is this for the default site?</param>
        /// <returns>The FormDeployerOutput object</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The cast yields null when the control is not a DashboardControl, and
            // DeployClientSideCode then dereferences it, so this deployer must only be paired with
            // dashboard controls.
            DashboardControl control = this.FormControl as DashboardControl;

            // Deploy data structures
            var serverAndClientOutput = base.Deploy(formTargetDevice, isDefaultSite);
            // The base output is created first so the dashboard script is appended to the same
            // output that already holds the data structures.
            this.DeployClientSideCode(serverAndClientOutput, control);

            return serverAndClientOutput;
        }

        /// <summary>
        /// Deploy the client side code.
        /// </summary>
        /// <param name="formOutput">The output object for the whole form deployer</param>
        /// <param name="control">The control Object</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, DashboardControl control)
        {
            // Only the output is checked here; a null control is not guarded and fails on the
            // first member access below.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The template is loaded before any statement is added, because the placeholders it
            // holds are filled in right after and the setters below refer to the variable it
            // declares.
            formOutput.ClientSideCode.LoadFromTemplate(this.DashboardJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The variable name is substituted after the control name, so a control name that
            // happens to contain the variable placeholder text would also be rewritten.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // Set visible
            if (!control.Visible)
            {
                // The visibility call is emitted only for hidden controls; a visible control
                // relies on the client default, and the statement marks it as hidden by the user.
                formOutput.ClientSideCode.AddCommentStatement("// Set visible", IndentLevel.Level3);
                // Boolean.ToString gives "True" or "False", so it is lowered to match the
                // JavaScript literals true and false.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetVisibleJS, this.ControlVariableName, control.Visible.ToString().ToLowerInvariant()), IndentLevel.Level3);
            }

            // Set display title
            formOutput.ClientSideCode.AddCommentStatement("// Set Dashboard title", IndentLevel.Level3);
            // The title flag is always emitted, lowered the same way as the visibility flag.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDisplayTitleJS, this.ControlVariableName, control.DisplayTitle.ToString().ToLowerInvariant()), IndentLevel.Level3);

            // Set session id
            formOutput.ClientSideCode.AddCommentStatement("// Set Dashboard session id", IndentLevel.Level3);
            // A null or empty session id produces an empty string literal rather than a data
            // lookup, so the client always receives a setSessionId call.
            if (!string.IsNullOrEmpty(control.SessionId))
            {
                // There is potential that this is a async results control type. We need to be able to load the session id from that control
                string controlType = GeneralConstants.DetermineControlType(control.SessionId, this.Form, false);

                // The session id is treated as the name of another control, and the generated code
                // reads its value at run time using that control's resolved type, for example
                // retrieveData('ctl1', Forms.Constants.TYPE.X).
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetSessionIdJS, this.ControlVariableName, (string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId, controlType))), IndentLevel.Level3);
            }
            else
            {
                // Concatenating quotes around an empty string yields the literal '' in the script.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetSessionIdJS, this.ControlVariableName, "'" + string.Empty + "'"), IndentLevel.Level3);
            }

            // Set resource id
            formOutput.ClientSideCode.AddCommentStatement("// Set Dashboard resource id", IndentLevel.Level3);
            // The resource id is always sent as an empty string; no control property feeds it.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetResourceIdJS, this.ControlVariableName, "'" + string.Empty + "'"), IndentLevel.Level3);

            // Set refresh interval
            formOutput.ClientSideCode.AddCommentStatement("// Set Dashboard refresh interval", IndentLevel.Level3);
            // The interval is formatted with the invariant culture and wrapped in quotes by the
            // template, so the client receives it as a string such as '30'.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetRefreshIntervalJS, this.ControlVariableName, control.RefreshInterval.ToString(CultureInfo.InvariantCulture)), IndentLevel.Level3);

            // Set dashboard id
            formOutput.ClientSideCode.AddCommentStatement("// Set Dashboard dashboard id", IndentLevel.Level3);
            // Both a missing identity and an empty id fall through to the empty-string branch,
            // which avoids a null dereference on Id.
            if (control.DashboardIdentity != null && !string.IsNullOrEmpty(control.DashboardIdentity.Id))
            {
                // The Dashboard id can also be loaded from previous controls, if they are async results, so let's try that now
                string controlType = GeneralConstants.DetermineControlType(control.DashboardIdentity.Id, this.Form, false);

                // Like the session id, the dashboard id names a control whose value is fetched on
                // the client at run time.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDashboardIdJS, this.ControlVariableName, (string.Format(CultureInfo.InvariantCulture, GetControlValue, control.DashboardIdentity.Id, controlType))), IndentLevel.Level3);
            }
            else
            {
                // The same empty literal is used as for the session id when no dashboard id is
                // set.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDashboardIdJS, this.ControlVariableName, "'" + string.Empty + "'"), IndentLevel.Level3);
            }
            
            // Show dashboard
            formOutput.ClientSideCode.AddCommentStatement("// Show Dashboard", IndentLevel.Level3);
            // ShowDashboard is emitted last so that every setter above has already run on the
            // client before the dashboard is shown.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.ShowDashboardJS, this.ControlVariableName), IndentLevel.Level3);

            // Append to end of page
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
    }
}
