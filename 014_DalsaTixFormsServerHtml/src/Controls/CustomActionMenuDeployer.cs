using System;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Contains the functionality which is required to deploy Custom action menu to the out-put client.
    /// </summary>
    public class CustomActionMenuDeployer : CustomActionButtonDeployer
    {
        #region Constructors

        /// <summary>
        /// Initialises a new instance of the <see cref="CustomActionMenuDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">Cell orientation.</param>
        /// <param name="formControl">Form control definition.</param>
        /// <param name="events">Form events collection.</param>
        /// <param name="form">Form definition.</param>
        /// <param name="theme">Theme object.</param>
        /// <param name="formTargetDevice">FormTargetDevice value.</param>
        /// <param name="parentControlVariableName">Parent control JS variable name.</param>
        public CustomActionMenuDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Core.Model.Forms.Form form, Theme theme, FormTargetDevice formTargetDevice, string parentControlVariableName)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Kept so the generated menu script can attach to the parent control's script
            // variable.
            ParentControlVariableName = parentControlVariableName;

            // ControlImplementation property applies to Button(s).Custom Action Menu cannot have an implementation.
            DeployControlId = false;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Deploys custom action menu.
        /// </summary>
        /// <param name="formTargetDevice">Form target device.</param>
        /// <param name="isDefaultSite">Flag property for default site.</param>
        /// <returns>Form controls deployer output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The base class type is used because the menu is deployed through the custom action
            // button model.
            var formControl = this.FormControl as CustomActionButton;
            var menuDeployerOutput = new FormControlDeployerOutput();
            // The final false argument is passed as it stands. The menu and its items are declared
            // before any event code that refers to them.
            this.DeclareMenuWithItems(menuDeployerOutput, formControl, isDefaultSite, false);

            var formOutput = new FormControlDeployerOutput();
            // The menu script is built in its own output and copied over unconditionally, so it is
            // never dropped by template conditions in the returned output.
            formOutput.ClientSideCode.AppendToTemplateUnconditionally(menuDeployerOutput.ClientSideCode.Code.ToString());
            // Composite actions are expanded before any events are deployed, so the client and
            // server event code below is built from the expanded action list.
            this.ExpandCompositeActions(formControl);

            // Deploy client side events.
            this.DeployClientSideEventCode(formControl, formOutput, formTargetDevice);

            // Deploy server side events.
            this.DeployServerSideEvents(formOutput, formControl);

            // This is a fresh output object, not the base class Deploy result. Only the menu
            // declaration and event code reach the client.
            return formOutput;
        }

        #endregion overridden methods
    }
}
