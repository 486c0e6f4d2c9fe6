using System;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Controls;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.FormsServer.Html.Constants;
using Agility.Common.Validation;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    /// <summary>
    /// Contains methods for deploying DeviceTextFieldControl elements.  A subclass of <see cref="CaptureControlDeployer"/>.
    /// </summary>
    public class DeviceTextFieldControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DeviceTextFieldControlDeployer"/>.
        /// </summary>
        /// <param name="cellOrientation">The orientation of the HTML table cell containing the form control.</param>
        /// <param name="formControl">The form control to deploy forms and scripts for.</param>
        /// <param name="events">The events associated with the form control.</param>
        /// <param name="form">The form that the form control to deploy belongs to.</param>
        /// <param name="theme">The theme definition.</param>
        /// <param name="formTargetDevice">the target device.</param>
        public DeviceTextFieldControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme,FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // The device text field never emits its control id in the generated markup; the base
            // deployer reads this flag when writing the element.
            this.DeployControlId = false;
        }

        /// <summary>
        /// Deploy scripts and/or HTML for the DeviceTextField element's form control. 
        /// </summary>
        /// <param name="formTargetDevice">The form target device</param>
        /// <param name="isDefaultSite">Whether we are deploying the default site or not</param>
        /// <returns>Returns a <see cref="FormControlDeployerOutput"/> with the output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // A failed cast leaves control null rather than throwing, so a mismatched form control
            // only fails later inside DeployServerSideEvents.
            var control = this.FormControl as DordalixTextFieldControl;

            // Base output must exist first because the server-side event handlers are appended to
            // its client-side code.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            // Events are deployed after the base output so their handler registration follows the
            // control's own script.
            DeployServerSideEvents(output, control);

            return output;
        }
    }
}
