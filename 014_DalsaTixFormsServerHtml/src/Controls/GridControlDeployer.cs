using System;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.FormsServer.Common;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common;
using Agility.Common.Validation;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// A class representing a GridControlDeployer object.
    /// </summary>
    public class GridControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// Constructor for GridControlDeployer.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form.</param>
        public GridControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// This method deploys the output of the control.
        /// </summary>
        /// <returns>The deployer output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, Boolean isDefaultSite)
        {
            // Output is built by the base deployer, and only a trailing new line is added to the
            // markup so the grid's markup is kept apart from whatever follows it.
            FormControlDeployerOutput formControlDeployerOutput = base.Deploy(formTargetDevice, isDefaultSite);
            formControlDeployerOutput.Markup.AddNewLine();
            return formControlDeployerOutput;
        }
    }
}
