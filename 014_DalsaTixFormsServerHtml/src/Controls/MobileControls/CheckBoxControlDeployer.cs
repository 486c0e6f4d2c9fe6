/*
 * Generates the JavaScript that builds a mobile check box on the client, as a subclass of the
 * general check-box deployer. DeployClientSideCode first loads the creation template and fills in
 * its placeholders. It then appends statements for the checked value, text alignment, box text,
 * field label, size, mandatory state, error text and fonts, and finally event code and the append
 * to the containing item. Most format strings (SetDataJS, SetFieldLabelJS and others) come from
 * the base class, while the three fields here cover the statements specific to this control. The
 * constructor clears DeployHeightAndWidth, so sizes in this class are written by the explicit
 * SetHeightAndWidth calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    /// Provides methods for deploying a <see cref="CheckBoxControl"/>.
    /// </summary>
    public class CheckBoxControlDeployer : DalsaTix.FormsServer.Html.Controls.CheckBoxControlDeployer
    {
        #region Fields

        private readonly string CheckBoxJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCheckBox('@Name@'); " + Environment.NewLine;
        /// <summary>
        /// Format string where {0} is the trimmed control variable name and {1} is the lowercased
        /// name of the TextAlignment enum member.
        /// </summary>
        private readonly string setTextAlignJS = "{0}.setTextAlign('{1}'); " + Environment.NewLine;
        /// <summary>
        /// {1} is inserted without quotes because the caller passes a JavaScript expression (a
        /// Forms.Common.Lang.GetLocaleString call) rather than a literal string.
        /// </summary>
        private readonly string setLabelTextJS = "{0}.setBoxLabelText({1}); " + Environment.NewLine;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">The orientation (<see cref="CellOrientation"/>) of the table cell 
        /// that contains the <see cref="CheckBoxControl"/>.</param>
        /// <param name="formControl">The control to deploy.</param>
        /// <param name="events">The form actions that are associated with the control.</param>
        /// <param name="form">The form containing the controls.</param>
        /// <param name="theme">The form theme.</param>
        /// <param name="formTargetDevice">The target device of the calling page/form.</param>
        public CheckBoxControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, DalsaTix.Core.Model.Forms.Form form, DalsaTix.Core.Model.Forms.Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Cleared once at construction, before any deploy method runs; height and width are
            // instead written by SetHeightAndWidth inside DeployClientSideCode, with sizes that
            // depend on label placement.
            this.DeployHeightAndWidth = false;
        }

        #endregion
        #region Methods

        #region Virtual Methods

        /// <summary>
        /// Deploys the margin client-side code for the <see cref="CheckBoxControl">FormControl</see>.
        /// </summary>
        /// <param name="formOutput">A <see cref="FormControlDeployerOutput"/> object containing deployment output for the form.</param>
        /// <param name="control">A <see cref="FormControl"/> object representing the control whose margin code is being generated.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are checked before anything is written, so a null argument leaves
            // formOutput unchanged.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The four margin values fill {1} to {4} in the order top, right, bottom, left, each
            // formatted with the invariant culture so the output does not depend on the server
            // locale.
            ArgumentValidator.ValidateForNotNull("control", control);

            //// Add margin client-side code statements.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, this.ControlVariableName.Trim(), control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.ThreeLevels);
        }

        /// <summary>
        /// Deploys the client-side code for the <see cref="CheckBoxControl">FormControl</see>.
        /// </summary>
        /// <param name="formOutput">A <see cref="FormControlDeployerOutput"/> object containing deployment output for the form.</param>
        /// <param name="control">A <see cref="CheckBoxControl"/> object representing the control whose client-side code is being generated.</param>
        /// <param name="formTargetDevice">The target device of the calling page/form.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployClientSideCode(FormControlDeployerOutput formOutput, CheckBoxControl control, FormTargetDevice formTargetDevice)
        {
            // Validation runs before the template is loaded, so a null control does not leave a
            // half-filled template in the output.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            //// Add control generation statement.
            formOutput.ClientSideCode.LoadFromTemplate(CheckBoxJS);
            // The two tokens are distinct, so the order of these replacements does not matter, but
            // both must follow LoadFromTemplate, which supplies the text they act on.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            //// Add client-side code statements.

            //// Set check box value.
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set CheckBox value", IndentLevel.ThreeLevels);
            // IsChecked gives "True" or "False", and lowercasing turns it into the JavaScript
            // literal true or false; the CA1308 suppression on this method covers this
            // lowercasing. It goes through AddInitializeStatement, unlike the other statements
            // here, which use AddCodeStatement.
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS, this.ControlVariableName.Trim(), control.IsChecked.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()), IndentLevel.ThreeLevels);
            // The alignment is cast to int and rebuilt as a TextAlignment so that ToString yields
            // a member name; an int with no matching member would give its digits instead.
            var textAlign = (TextAlignment)Enum.ToObject(typeof(TextAlignment), (int)control.TextAlignment);

            //// set Textalign.
            formOutput.ClientSideCode.AddCommentStatement("// Set Label text alignment", IndentLevel.ThreeLevels);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setTextAlignJS, this.ControlVariableName.Trim(), textAlign.ToString().ToLowerInvariant()), IndentLevel.ThreeLevels);

            //// Set Label text.
            if (!string.IsNullOrEmpty(control.Text))
            {
                // The box text itself is not written into the script; the string mapping for
                // control.Id with key "text" yields a key that GetLocaleString resolves on the
                // client at runtime.
                formOutput.ClientSideCode.AddCommentStatement("// Set Label text", IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setLabelTextJS, this.ControlVariableName.Trim(), string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "text"))), IndentLevel.ThreeLevels);
            }

            //// Set Label and control for display.
            if (control.Label != null && control.ShowLabel)
            {
                // The field label is looked up by control.Label.Id, so the label text and the box
                // text come from separate string mappings.
                var resString = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Label.Id, "text"));
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label", IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, this.ControlVariableName.Trim(), resString), IndentLevel.ThreeLevels);

                //// Set label align.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label Align", IndentLevel.ThreeLevels);
                // With a left-positioned label the label sits beside the box, so widths add: label
                // width 100 and control width 150 give 250 with the control height. Any other
                // position is treated as top, so heights add instead.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, this.ControlVariableName.Trim(), "left"), IndentLevel.ThreeLevels);
                    this.SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, this.ControlVariableName.Trim(), "top"), IndentLevel.ThreeLevels);
                    // The label height passes through GeneralConstants.SetLabelHeight before being
                    // added to the control height, and the same call is used at the label-height
                    // statement below, so both places use one value.
                    this.SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }

                //// Set label height.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label height", IndentLevel.ThreeLevels);
                // This reuses the SetLabelHeight value that was added to the overall height above,
                // so the label height and the overall size agree.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, this.ControlVariableName.Trim(), GeneralConstants.SetLabelHeight(control.Label.Height)), IndentLevel.ThreeLevels);

                //// Set label width.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label width", IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, this.ControlVariableName.Trim(), control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.ThreeLevels);
            }
            else
            {
                //// Set height and width.
                this.SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                //// Set label width only as it does not have a label
                formOutput.ClientSideCode.AddCommentStatement("// Set Checkbox label width", IndentLevel.ThreeLevels);
                // This branch also runs when a Label exists but ShowLabel is false; the label
                // width is forced to 0 and the size is just the control's own height and width.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, this.ControlVariableName, 0), IndentLevel.ThreeLevels);
            }

            //// Set control mandatory.
            if (control.State == "Mandatory")
            {
                // The state is compared with "Mandatory" by exact, case-sensitive equality; any
                // other state emits nothing here.
                formOutput.ClientSideCode.AddCommentStatement("// Set control mandatory", IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMandatoryJS, this.ControlVariableName.Trim()), IndentLevel.ThreeLevels);
            }

            //// Set control error text.
            if (!string.IsNullOrEmpty(control.ErrorMessage))
            {
                // The error text uses the same control.Id as the box text but the mapping key
                // "errormessage", so the two resolve to separate locale strings.
                var errorMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "errormessage"));
                formOutput.ClientSideCode.AddCommentStatement("// Set control error text", IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetErrorTextJS, this.ControlVariableName.Trim(), errorMessage), IndentLevel.ThreeLevels);
            }

            //// Set Font.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Custom && control.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox font", IndentLevel.ThreeLevels);
                // With a Custom style source, a class named after the control variable plus "Css"
                // is built from the font properties. The booleans are lowercased into JavaScript
                // literals, and the control's raw TextAlignment value is lowercased directly here,
                // not the value recast above.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateStyleClassJS, this.ControlVariableName + "Css", control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), control.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetInputClsJS, this.ControlVariableName.Trim(), this.ControlVariableName + "Css"), IndentLevel.ThreeLevels);
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.Default && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
            {
                // With a Default style source, the existing CssClass name is used, and only when
                // it is non-empty; if Style is not "Default" or Font is null, neither branch emits
                // a font.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox font", IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateCssClassJS, control.Font.CssClass), IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetInputClsJS, this.ControlVariableName.Trim(), control.Font.CssClass), IndentLevel.ThreeLevels);
            }

            //// Set label Font.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Custom && control.Label.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label font", IndentLevel.ThreeLevels);
                // The label class gets the suffix "LabelCss", so it cannot collide with the "Css"
                // class built for the box itself.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateStyleClassJS, this.ControlVariableName + "LabelCss", control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, this.ControlVariableName.Trim(), this.ControlVariableName + "LabelCss"), IndentLevel.ThreeLevels);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Default && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label font", IndentLevel.ThreeLevels);
                // Unlike the box font branch, the label's CSS class is created with a "span"
                // selector through CreateCssClassWithSelectorsJS before being assigned with
                // SetLabelClsJS.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateCssClassWithSelectorsJS, control.Label.Font.CssClass, "span"), IndentLevel.ThreeLevels);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, this.ControlVariableName.Trim(), control.Label.Font.CssClass), IndentLevel.ThreeLevels);
            }

            //// Add control event statements.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            //// Append control to variable of tabbed control/form item.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
        #endregion
        #endregion
    }
}
