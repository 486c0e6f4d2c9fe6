using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    /// Deploys a Perceptive viewer control for mobile devices. 
    /// </summary>
    public class PerceptiveViewerControlDeployer : DalsaTix.FormsServer.Html.Controls.PerceptiveViewerControlDeployer
    {
        #region Constructors

        /// <summary>
        /// Constructor that initializes the deployer with appropriate form control.
        /// </summary>
        /// <param name="cellOrientation"></param>
        /// <param name="formControl">Form control instance.</param>
        /// <param name="form">Form instance to which the form control belongs.</param>
        /// <param name="theme">The theme associated with the form.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when formControl or formControl.Type are null.</exception>
        /// /// <exception cref="System.ArgumentOutOfRangeException">Thrown when formControl.Type is not equal to FormControlType.PerceptiveViewer.</exception>
        public PerceptiveViewerControlDeployer(short cellOrientation, FormControl formControl, Form form,
            Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Deploys the visible client side state with the addition of the specified property value pairs.
        /// </summary>
        /// <param name="formOutput">The form output where results are placed.</param>
        /// <param name="control">The control to apply the formats on to.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are checked up front, because the statement below reads
            // control.Margin and formOutput.ClientSideCode.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Margins are passed in top, right, bottom, left order using invariant culture, so a
            // value such as 2.5 stays "2.5" and never becomes "2,5".
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetMobileMarginJS, this.ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
        }

        #endregion
    }
}
