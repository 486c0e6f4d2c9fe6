/*
 * Mobile variant of the image deployer: the inherited Deploy builds the single-image or
 * multiple-images script, then client-side and server-side events are added, and margins are
 * written as a mobile margin statement. Only the constructor taking a FormActionCollection is
 * provided.
 */
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{   
    public class ImageControlDeployer : DalsaTix.FormsServer.Html.Controls.ImageControlDeployer
    {
        #region Constructor(s)

        public ImageControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // The base constructor already sets this to false, and the inherited Deploy still
            // switches it on for multiple images.
            DeployHeightAndWidth = false;
        }
        #endregion

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The control is read as the shared ImageControl type, so the MultipleImages handling
            // in base.Deploy applies unchanged.
            var control = FormControl as ImageControl;
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            //bind the client side events
            DeployClientSideEventCode(control, formOutput, formTargetDevice);

            //deploy the control actions
            DeployServerSideEvents(formOutput, control);

            return formOutput;
        }

        /// <summary>
        /// Replaces the inherited margin output with one SetMobileMarginJS statement, with the
        /// margins in Top, Right, Bottom, Left order, each formatted with the invariant culture.
        /// </summary>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture),
                                                            control.Margin.Right.ToString(CultureInfo.InvariantCulture),
                                                            control.Margin.Bottom.ToString(CultureInfo.InvariantCulture),
                                                            control.Margin.Left.ToString(CultureInfo.InvariantCulture)),
                                                        IndentLevel.Three);
        }
    }
}
