/*
 * Mobile variant of the embedded page deployer, built on the desktop class through the
 * MobileEmbeddedPage alias, so all URL, listener and border script comes from that class. Its only
 * change is how the margin is written.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Deployer;
using MobileEmbeddedPage = DalsaTix.FormsServer.Html.Controls.EmbeddedPageControlDeployer;
	
namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    public class EmbeddedPageControlDeployer : MobileEmbeddedPage
    {
        public EmbeddedPageControlDeployer(short cellOrientation,
           FormControl formControl,
           Form form,
           Theme theme,
           FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Writes the margin as one SetMobileMarginJS statement with the four sides in top, right,
        /// bottom, left order, in place of the inherited margin code.
        /// </summary>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, DalsaTix.Core.Model.Forms.Controls.FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetMobileMarginJS,
                ControlVariableName,
                control.Margin.Top.ToString(CultureInfo.InvariantCulture),
                control.Margin.Right.ToString(CultureInfo.InvariantCulture),
                control.Margin.Bottom.ToString(CultureInfo.InvariantCulture),
                control.Margin.Left.ToString(CultureInfo.InvariantCulture)
                ), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
        }
    }
}
