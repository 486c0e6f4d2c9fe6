namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;

    using FormTargetDevice = DalsaTix.Common.FormTargetDevice;
    using TouchHorizontalRuleControl = DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHorizontalRuleControl;

    /// <summary>
    /// Implements the behavior for HorizontalRuleControlDeployer.
    /// </summary>
    public class HorizontalRuleControlDeployer : FormsServer.Html.Controls.HorizontalRuleControlDeployer
    {
        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the HorizontalRuleControlDeployer class.
        /// </summary>
        public HorizontalRuleControlDeployer(
            short cellOrientation, 
            FormControl formControl, 
            FormActionCollection events, 
            Form form, 
            Theme theme, 
            FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys the form control.
        /// </summary>
        /// <param name="formTargetDevice">
        /// The form Target Device.
        /// </param>
        /// <param name="isDefaultSite">
        /// To include default site additional scripts
        /// </param>
        /// <returns>
        /// FormControlDeployerOutput output
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The mobile model type is TouchHorizontalRuleControl. A control of another type
            // leaves this null for the event deployment below.
            var control = this.FormControl as TouchHorizontalRuleControl;

            // Base Deploy() call prepares and returns the deployer output
            var output = base.Deploy(formTargetDevice, isDefaultSite);

            // Deploys the client side event code
            this.DeployClientSideEventCode(control, output, formTargetDevice);

            // Deploys the server side event code if having any
            this.DeployServerSideEvents(output, control);

            return output;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This overrides the base margin code, which the parent class only forwards, with the
        /// mobile margin script formatted in invariant culture.
        /// </summary>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, this.SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
        }

        #endregion
    }
}
