namespace DalsaTix.FormsServer.Html.Controls
{
    using System;
    using System.Globalization;
    using Agility.Common.Validation;

    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.FormsServer.Html.Constants;

    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Security;

    /// <summary>
    /// Control deployer class for Entity control
    /// </summary>
    public class EntityControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// The form template
        /// </summary>
        private readonly string EntityJS =
                "\t\t\t var @ControlVarName@ = Ext.create('Forms.Controls.Standard.EmbeddedPage', { " + Environment.NewLine  +
                "\t\t\t });";

        /// <summary>
        /// Initializes a new instance of the EntityControlDeployer class
        /// </summary>
        /// <param name="cellOrientation">The placement of the control in its parent container</param>
        /// <param name="formControl">The entity control object</param>
        /// <param name="form">The form being deployed</param>
        /// <param name="theme">The theme compiled with</param>
        /// <param name="formTargetDevice">The target device</param>
        public EntityControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Creates the code to deploy the control
        /// </summary>
        /// <param name="formTargetDevice">the target device to deploy to.</param>
        /// <param name="isDefaultSite">is this for the default site?</param>
        /// <returns>The FormDeployerOutput object</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Deploy data structures
            var serverAndClientOutput = base.Deploy(formTargetDevice, isDefaultSite);
            // The client script is added to the output returned by the base deployer, so both
            // parts travel together.
            this.DeployClientSideCode(serverAndClientOutput);

            // The same object is returned, now carrying the embedded-page script as well.
            return serverAndClientOutput;
        }
 
        /// <summary>
        /// Deploy the client side code.
        /// </summary>
        /// <param name="formOutput">The output object for the whole form deployer</param>
        private void DeployClientSideCode(FormControlDeployerOutput formOutput)
        {
            // The output is validated before use because it is the only argument this method
            // receives.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The template declares the embedded-page variable; the setter added below depends on
            // that declaration coming first.
            formOutput.ClientSideCode.LoadFromTemplate(this.EntityJS);
            // This is the only placeholder in the template, so no control name is substituted
            // here.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // Set entity src
            formOutput.ClientSideCode.AddCommentStatement("// Set Entity src", IndentLevel.Level3);
            // SetDataJS comes from the base class; the source is always set to an empty string, so
            // the page starts with no content.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS, this.ControlVariableName, string.Empty), IndentLevel.Level3);

            // Append to end of page 
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
    }
}
