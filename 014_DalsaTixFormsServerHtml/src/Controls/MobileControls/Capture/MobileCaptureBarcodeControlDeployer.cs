using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls.Capture
{
    /// <summary>
    /// Mobile control for  MobileCaptureBarcodeControlDeployer class. (MobileRuntime)
    /// </summary>
    public class MobileCaptureBarcodeControlDeployer : Html.Controls.Capture.MobileCaptureBarcodeControlDeployer
    {
        #region Constructors

        /// <summary>
        /// Constructor for MobileCaptureControlDeployer class
        /// </summary>
        /// <param name="cellOrientation"></param>
        /// <param name="formControl"></param>
        /// <param name="events"></param>
        /// <param name="form"></param>
        /// <param name="theme"></param>
        /// <param name="formTargetDevice"></param>
        public MobileCaptureBarcodeControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {

        }

        #endregion
        #region Protected Methods
        /// <summary>
        /// Deploys Margin Client sidecode for the control based on the targetdevice.
        /// </summary>
        /// <param name="formOutput"></param>
        /// <param name="control"></param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            //Validate the arguments for null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The margin statement reads control.Margin, so a null control must be rejected first.
            ArgumentValidator.ValidateForNotNull("control", control);

            // Margins are emitted as top, right, bottom and left with the invariant culture, which
            // keeps decimal points valid in the generated script regardless of server locale.
            // Unlike the calendar deployer, the variable name is used untrimmed.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Third);
        }
        #endregion
    }

}
