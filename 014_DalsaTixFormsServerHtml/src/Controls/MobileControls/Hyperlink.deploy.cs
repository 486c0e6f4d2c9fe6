/*
 * Mobile variant of the hyperlink deployer that reuses the desktop hyperlink script and then adds
 * event code and a mobile margin. Deploy runs the inherited Deploy, which writes the creation,
 * text, redirect and font script. Only then does it bind client-side events and deploy server-side
 * events for the control, read as a TouchHyperlinkControl.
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
    public class HyperlinkControlDeployer : DalsaTix.FormsServer.Html.Controls.HyperlinkControlDeployer
    {
        #region Constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation"> </param>
        /// <param name="formControl">The form control.</param>
        /// <param name="events">The events.</param>
        /// <param name="form"> </param>
        /// <param name="theme"> </param>
        /// <param name="formTargetDevice"> </param>
        public HyperlinkControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {

        }
        #endregion


        /// <summary>
        /// Deploys this instance.
        /// </summary>
        /// <returns>
        /// A form control deployer output
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // If FormControl is not a TouchHyperlinkControl, control is null, and that null is
            // what both event calls below receive.
            var control = FormControl as TouchHyperlinkControl;
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            //bind the client side events
            DeployClientSideEventCode(control, formOutput, formTargetDevice);

            //deploy the control actions
            DeployServerSideEvents(formOutput, control);

            return formOutput;
        }

        /// <summary>
        /// Replaces the inherited margin output instead of calling base. It writes one
        /// SetMobileMarginJS statement with the control variable and the margins in Top, Right,
        /// Bottom, Left order, each formatted with the invariant culture so the output does not
        /// depend on the server's culture.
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
