using System;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Lookups;


namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    /// <summary>
    /// Device ComboBox control deployer
    /// </summary>
    public class DeviceComboBoxControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// Constructor to initialize the device combo box control and property like cell alignment, localization, events,
        /// form, theme and target device form.
        /// </summary>
        /// <param name="cellOrientation">alignment </param>
        /// <param name="formControl">Contain form control identity,name and control type.</param>
        /// <param name="events">Collections of events present in the form or page.</param>
        /// <param name="form">Contains control, actions, current page, settings and session variables.</param>
        /// <param name="theme">Contain theme css scheme with name and id</param>
        /// <param name="formTargetDevice">Type of Form target device</param>
        public DeviceComboBoxControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, DalsaTix.Common.FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // No control id is deployed for this combo box.
            DeployControlId = false;
        }

        /// <summary>
        /// Method to deploy the device combo box control 
        /// </summary>
        /// <param name="formTargetDevice">Target device of the form.</param>
        /// <param name="isDefaultSite">Flag to check if the site is default or not</param>
        /// <returns>Returns the collections of javascript,css and server sie code which will be added in final FormDeployerOutput.</returns> 
        public override FormControlDeployerOutput Deploy(
            DalsaTix.Common.FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as cast yields null for any control that is not a DordalixComboBoxControl. That null
            // goes straight to DeployServerSideEvents.
            DordalixComboBoxControl comboControl = FormControl as DordalixComboBoxControl;
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);
            // Only the base output and server-side events are produced. No client-side script is
            // generated for this control.
            DeployServerSideEvents(formOutput, comboControl);
            return formOutput;
        }
    }
}
