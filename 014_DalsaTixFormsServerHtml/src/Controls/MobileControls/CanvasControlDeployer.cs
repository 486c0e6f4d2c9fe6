using System;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    ///  A class that handles deployment of scripts for canvas controls
    /// </summary>
    public class CanvasControlDeployer : DalsaTix.FormsServer.Html.Controls.CanvasControlDeployer
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DalsaTix.FormsServer.Html.Controls.MobileControls.CanvasControlDeployer"/>.
        /// </summary>
        /// <param name="cellOrientation">The orientation of the HTML table cell containing the form control.</param>
        /// <param name="formControl">The form control to deploy forms and scripts for.</param>
        /// <param name="events">The events associated with the form control.</param>
        /// <param name="form">The form that the form control to deploy belongs to.</param>
        /// <param name="theme">The theme definition.</param>
        /// <param name="formTargetDevice">the target device.</param>
        public CanvasControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys the JS for margin properties.
        /// </summary>
        /// <param name="formOutput">The FormOutput object to deploy into.</param>
        /// <param name="control">The form control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are checked before the margin is read, so a null control fails here
            // with a clear argument name.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Deploy margins code
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, this.ControlVariableName,  control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.USING);
        }

    }
}
