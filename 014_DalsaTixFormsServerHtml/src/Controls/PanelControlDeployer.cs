using System.Linq;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Panel control deployer class.
    /// </summary>
    /// <seealso cref="Controls.FormControlDeployer" />
    public class PanelControlDeployer : FormControlDeployer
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
        #region Public Methods

        /// <summary>
        /// Deploys the specified <see cref="FormControl" />.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> if the site is Default.</param>
        /// <returns>
        /// A <see cref="FormControlDeployerOutput" /> object
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Markup from the base deploy is returned as is; panels add no content of their own.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);            
            output.Markup.Append(string.Empty);
            return output;
        }

        /// <summary>
        /// Deploys the left and top client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Kept as an explicit override so the touch panel can replace margin output while
            // desktop panels keep the base behaviour.
            base.DeployMarginClientSideCode(formOutput, control);
        }
        #endregion

    }
}
