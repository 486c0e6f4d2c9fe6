/*
 * Produces the client-side JavaScript and server-side events for a check box form control on top
 * of the shared form-control deployment. Deploy first runs the base deployment, then
 * DeployClientSideCode, then DeployServerSideEvents, and every step writes into the same
 * FormControlDeployerOutput. DeployClientSideCode emits its statements in a fixed order: it
 * creates the control, sets its checked value, then handles the box text, the label and its sizes,
 * the state, the error text, the control and label fonts and the live events. Last, it appends the
 * control variable to the item collection. Localised strings are not written inline; they are
 * emitted as runtime lookups keyed through the form's string mappings.
 */
namespace DalsaTix.FormsServer.Html.Controls
{
    #region Namespaces

    using System;
    using System.Web;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;

    #endregion

    /// <summary>
    /// Checkbox form control.
    /// </summary>
    public class CheckBoxControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// The check box java script.
        /// </summary>
        /// <remarks>
        /// The following place holders can be used to easily generate the persisted values:
        ///  @ControlVarName@       - The control variable name.
        ///  @Name@                 - The control name.
        ///  @Id@                   - The control id.
        /// </remarks>
        private readonly string CheckBoxJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCheckBox('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// The java script used to set Label Text
        /// </summary>
        private readonly string setLabelTextJS = "{0}.setBoxLabelText({1}); " + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the CheckBoxControlDeployer class.
        /// </summary>
        /// <param name="cellOrientation">cell orientation</param>
        /// <param name="formControl">Form control</param>
        /// <param name="events">Events</param>
        /// <param name="form">Form</param>
        /// <param name="theme">Form theme</param>
        /// <param name="formTargetDevice">Client device type</param>
        public CheckBoxControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Turned off because DeployClientSideCode calls SetHeightAndWidth itself with sizes
            // that include the label; setting it in the constructor puts it in place before Deploy
            // runs.
            DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Deploys a check box Form control for specified device
        /// </summary>
        /// <param name="formTargetDevice">Client device</param>
        /// <param name="isDefaultSite">Check if default site</param>
        /// <returns>The deployment output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as-cast gives null when FormControl is not a CheckBoxControl; that null is only
            // rejected later by the validator in DeployClientSideCode, after the base deployment
            // has already run.
            var control = FormControl as CheckBoxControl;

            // The base deployment creates the output object, and the check box statements below
            // are appended to it, so this call must come first.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // Deploy client-side code
            this.DeployClientSideCode(formOutput, control, formTargetDevice);

            // Deploy server-side events
            this.DeployServerSideEvents(formOutput, control);

            // The same output instance returned by the base deployment is returned here, now
            // carrying both the client-side code and the server-side events.
            return formOutput;
        }

        /// <summary>
        /// Deploys visible state with additional hidden state
        /// </summary>
        /// <param name="formOutput">form output</param>
        /// <param name="control">form control</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification="ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // A check box deploys both its visible and its hidden state rather than only the
            // visible state handled by the base method.
            this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the margins for the specified control.
        /// </summary>
        /// <param name="formOutput">the form output.</param>
        /// <param name="control">The form control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Only delegates to the base implementation, so margins are deployed exactly as for
            // other controls.
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deploys the client-side code for the check box.
        /// </summary>
        /// <param name="formOutput">The deployment output.</param>
        /// <param name="control">The check box control.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This string is fine to be a lower case string")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, CheckBoxControl control, FormTargetDevice formTargetDevice)
        {
            // These checks come before any output is written, so a failed cast or null output
            // throws without leaving a half-built script.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Initialization
            formOutput.ClientSideCode.LoadFromTemplate(this.CheckBoxJS);
            // The template has three distinct placeholders, so the order of the replacements does
            // not affect the result.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id is prefixed with an underscore, so a control with Id 42 is created with '_42'
            // as its id.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);


            // Set checkbox value
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set CheckBox value");
            // The boolean prints as "True" or "False" and is lowercased to a valid JavaScript
            // literal, so a checked box emits true; it goes into the initialization section rather
            // than the main code statements.
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, control.IsChecked.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()));

            // Set Label text alignment
            formOutput.ClientSideCode.AddCommentStatement("// Set Label text alignment");

            // Box text is emitted only when Text is non-empty, and it is not written inline: the
            // mapping key for this control id and "text" is wrapped in
            // Forms.Common.Lang.GetLocaleString so the browser resolves the locale string.
            if (!string.IsNullOrEmpty(control.Text))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Label text");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setLabelTextJS, ControlVariableName, string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text"))));
            }

            // Label code runs only when a label object exists and ShowLabel is set; otherwise the
            // else branch sizes the bare control and zeroes the label width.
            if (control.Label != null && control.ShowLabel)
            {
                // The label text is looked up by the label's own id, not the control's id.
                var labelText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName, labelText));

                // The same runtime lookup expression is reused for the label text property, so
                // both refer to the same mapping key.
                this.DeployLabelTextProperty(formOutput, labelText);

                // Set checkbox label align and dimensions
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label Align");
                // Only Left is treated as a side label; every other LabelPosition value takes the
                // top layout below.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "left"));
                    // A side label widens the control: a label 80 wide next to a box 20 wide gives
                    // a total width of 100, with the control height unchanged.
                    SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "top"));
                    // A top label adds height instead: the adjusted label height is added to the
                    // control height, and the width stays the control width.
                    SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }

                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label height");
                // The label height goes through the same SetLabelHeight adjustment used for the
                // top-layout total height, so the two values stay consistent.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName, GeneralConstants.SetLabelHeight(control.Label.Height)));

                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label width");
                // The label width is formatted with the invariant culture so the emitted number
                // never picks up a locale-specific format.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)));
            }
            else
            {
                // Without a visible label, the stored height and width are used as they are.
                SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                formOutput.ClientSideCode.AddCommentStatement("// Set CheckBox label width");
                // An explicit label width of 0 is still emitted, so the client control reserves no
                // label space.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, 0));
            }


            // Set visible, readable, enabled states
            DeployState(formOutput, control);

            // Deploy Error Message
            if (!string.IsNullOrEmpty(control.ErrorMessage))
            {
                // The error text uses the "errormessage" mapping key for the control id and is
                // emitted only when ErrorMessage is non-empty.
                string errorMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "errormessage"));
                formOutput.ClientSideCode.AddCommentStatement("// Set control error text");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetErrorTextJS, ControlVariableName, errorMessage));
            }

            // If the style source is local, apply it
            if (control.Style == "Default" && control.StyleSource == StyleSource.Local && control.Font != null)
            {
                // A local font applies only when Style is exactly "Default" (case-sensitive) and a
                // font is set; each boolean flag and the alignment are lowercased for JavaScript.
                formOutput.ClientSideCode.AddCommentStatement("// Set textbox font");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldStyleJS, ControlVariableName, control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(),
                                            control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), control.TextAlignment.ToString().ToLowerInvariant()));
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.Theme && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
            {
                // If the style source is theme, apply it
                formOutput.ClientSideCode.AddCommentStatement("// Set textbox font");
                // The theme branch emits only a CSS class, and only when that class name is
                // non-empty; with neither branch matching, no font code is emitted.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldClsJS, ControlVariableName, control.Font.CssClass));
            }

            // If the style source is local, apply it
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Local && control.Label.Font != null)
            {
                // The label font follows the same Default/Local rules as the control font, but is
                // read from the label's own style, source and font.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label font");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, ControlVariableName, control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(),
                                            control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()));
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Theme && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                // If the style source is theme, apply it
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label font");
                // This applies the label's theme CSS class; the null check on Label is repeated
                // because the label font rules are independent of ShowLabel.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName, control.Label.Font.CssClass));
            }


            // Deploy live events JavaScript code
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Append the control collection
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
    }
}
