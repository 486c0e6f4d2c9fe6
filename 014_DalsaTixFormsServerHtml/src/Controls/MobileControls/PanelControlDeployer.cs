using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using Common = DalsaTix.Common;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    /// Panel control deployer class.
    /// </summary>
    /// <seealso cref="Controls.FormControlDeployer" />
    public class PanelControlDeployer : Html.Controls.PanelControlDeployer
    {
        #region Constructor
        
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The form theme</param>
        /// <param name="formTargetDevice">The target device.</param>
        public PanelControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Deploys the left and top client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are checked because the margin values are read from the control
            // below.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Margins go in Top, Right, Bottom, Left order with invariant culture, matching the
            // touch label deployer.
            formOutput.ClientSideCode.AddCodeStatement(
                 string.Format(
                     CultureInfo.InvariantCulture,
                     SetMobileMarginJS,
                     ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture),
                     control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)),
                     IndentLevel.Three);
        }

        #endregion
    }
}
