using System;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls.Capture
{
    /// <summary>
    /// Mobile control for  MobileCaptureControlDeployer class. 
    /// </summary>
    public class MobileCaptureControlDeployer : Html.Controls.Capture.MobileCaptureControlDeployer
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
        public MobileCaptureControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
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

            // Top, right, bottom and left margins are formatted with the invariant culture, so the
            // emitted JavaScript numbers never depend on the server's regional settings.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture),
                control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Third);
        }
        #endregion
    }

}
