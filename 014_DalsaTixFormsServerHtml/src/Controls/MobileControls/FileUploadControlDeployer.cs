/*
 * Specialises the file upload deployer for mobile forms by overriding how margins, size and label
 * styling become client-side JavaScript statements. The constructor clears the inherited
 * DeployHeightAndWidth flag, and Deploy returns the base output unchanged, so every mobile
 * difference comes from the overridden hooks that the base deployment calls. Numbers are written
 * with the invariant culture, so decimals always use a dot in the generated script. Label styling
 * comes either from the control's font settings under a generated class name or from an existing
 * CSS class, and both apply to the label's span element.
 */
namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using FileUploadControl = DalsaTix.Core.Model.Forms.Controls.FileUploadControl;
    using FormTargetDevice = DalsaTix.Common.FormTargetDevice;

    public class FileUploadControlDeployer : FormsServer.Html.Controls.FileUploadControlDeployer
    {
        #region Constants

        /// <summary>
        /// The three tabs indent the second statement, because both statements are added through a
        /// single AddCodeStatement call.
        /// </summary>
        private readonly string SetControlHeightWidthJS = "{0}.setControlHeight({1}); " + Environment.NewLine + "\t\t\t{0}.setWidth({2}); " + Environment.NewLine;

        #endregion

        #region Constructors

        public FileUploadControlDeployer(
            short cellOrientation, 
            FormControl formControl, 
            FormActionCollection events, 
            Form form, 
            Theme theme, 
            FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // The flag is cleared at construction, before any Deploy call can read it.
            this.DeployHeightAndWidth = false;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Deploys the form control.
        /// </summary>
        /// <param name="formTargetDevice">
        /// The form Target Device.
        /// </param>
        /// <param name="isDefaultSite">
        /// To include default site additional scripts
        /// </param>
        /// <returns>
        /// FormControlDeployerOutput output
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // No mobile-specific code is added here; the overridden hooks shape the output while
            // the base deploys.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            return output;
        }

        #endregion

        #region Methods

        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // SetMobileMarginJS receives the margins in the order Top, Right, Bottom, Left as
            // slots 1 to 4, with the variable name in slot 0.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, this.SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
        }

        protected override void SetHeightAndWidth(DeployerOutput formOutput, double height, double width, double percentageWidth)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The split height and percentage width path is taken only for a MobileResponsive
            // layout with a positive percentage. A percentage of 0 falls through to fixed sizes
            // even in a responsive layout.
            if (this.Form.FormLayout == FormLayout.MobileResponsive && percentageWidth > 0)
            {
                formOutput.ClientSideCode.AddCodeStatement(
                   string.Format(CultureInfo.InvariantCulture, "{0}.setControlHeight({1}); ", ControlVariableName, height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                // Width is delegated to SetControlWidth, which receives both the percentage and
                // the fixed width.
                this.SetControlWidth(formOutput, percentageWidth, width);
            }
            else
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Control height and width", IndentLevel.Three);
                // For example, variable "fu1" with height 30 and width 200 yields
                // "fu1.setControlHeight(30);" and then "fu1.setWidth(200);" on the next line.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetControlHeightWidthJS, ControlVariableName, height.ToString(CultureInfo.InvariantCulture), width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, FileUploadControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Both branches require a non-null Label whose Style is "Default" and whose Font is
            // non-null. Otherwise no label styling is emitted.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Library && control.Label.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label font", IndentLevel.Three);
                // A style class named after the control variable plus "Css" is built from the
                // label font and applied to the span selector. Boolean flags become "true" or
                // "false" through ToLowerInvariant, and the alignment enum name is lowercased as
                // well.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        CreateStyleClassWithSelectorsJS, 
                        ControlVariableName + "Css", 
                        control.Label.Font.Name, 
                        control.Label.Font.Size, 
                        FormsServer.Html.Constants.GeneralConstants.ConvertColor(control.Label.Font.Color), 
                        control.Label.Font.Bold.ToString().ToLowerInvariant(), 
                        control.Label.Font.Italic.ToString().ToLowerInvariant(), 
                        control.Label.Font.Underline.ToString().ToLowerInvariant(), 
                        control.Label.Font.Strikeout.ToString().ToLowerInvariant(), 
                        control.Label.Font.Overline.ToString().ToLowerInvariant(), 
                        control.Label.TextAlignment.ToString().ToLowerInvariant(), 
                        "span"), 
                    IndentLevel.Three);
                // The label is pointed at the class created just above, using the trimmed variable
                // name as the target and the untrimmed name plus "Css" as the class.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture, this.SetLabelClsJS, ControlVariableName.Trim(), ControlVariableName + "Css"), 
                    IndentLevel.Three);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Css && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture, this.CreateCssClassWithSelectorsJS, control.Label.Font.CssClass, "span"), 
                    IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture, this.SetLabelClsJS, ControlVariableName.Trim(), control.Label.Font.CssClass), 
                    IndentLevel.Three);
            }
        }

        #endregion
    }
}
