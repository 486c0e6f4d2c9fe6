/*
 * Emits the client-side JavaScript that creates and configures a mobile text-style input on a
 * generated form. DeployClientSideCode first has DeployClientSideControl load one creation
 * template, chosen by the control's FieldType, and add that type's setter calls. It then fills the
 * @Name@ and @ControlVarName@ placeholders and appends label, sizing, mandatory, error, hint, font
 * and event statements before appending the variable to the item. The template must be loaded
 * before any placeholder is replaced, and the @Mask@ and @CurrencySymbol@ placeholders are filled
 * inside DeployClientSideControl by the branches whose templates contain them. For currency,
 * decimal and integer fields the symbol is fetched from a server service through a channel
 * factory, and sizing goes through the SetHeightAndWidth override.
 */
namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.CurrencyCodes;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.MobileControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;

    /// <summary>
    /// Represents a Text Box Deployer Class
    /// </summary>
    public class TextBoxControlDeployer : FormsServer.Html.Controls.TextBoxControlDeployer
    {
        /// <summary>
        /// TextBox javascript
        /// </summary>
        private readonly string TextBoxJS = "\t\t\t var @ControlVarName@ = this.controlManager.createTextBox('@Name@', @Mask@); " + Environment.NewLine;

        /// <summary>
        /// TextArea javascript
        /// </summary>
        private readonly string TextAreaJS = "\t\t\t var @ControlVarName@ = this.controlManager.createTextArea('@Name@', @Mask@); " + Environment.NewLine;

        /// <summary>
        /// Calendar javascript
        /// </summary>
        private readonly string CalendarJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCalendarControl('@Name@'); " + Environment.NewLine;

        /// <summary>
        /// Numeric TextBox javascript
        /// </summary>
        private readonly string NumericTextBoxJS = "\t\t\t var @ControlVarName@ = this.controlManager.createNumericTextBox('@Name@', @CurrencySymbol@); " + Environment.NewLine;

        /// <summary>
        /// Color picker javascript
        /// </summary>
        private readonly string ColorJS = "\t\t\t var @ControlVarName@ = this.controlManager.createColor('@Name@'); " + Environment.NewLine;

        /// <summary>
        /// Set Allow Decimal field javascript
        /// </summary>
        private readonly string setAllowDecimalJS = "{0}.setAllowDecimal({1}); " + Environment.NewLine;

        /// <summary>
        /// Set Allow Decimal 2 fields javascript
        /// </summary>
        private readonly string setAllowDecimal2JS = "{0}.setAllowDecimal2({1},{2}); " + Environment.NewLine;

        /// <summary>
        /// Set the inputtype number javascript
        /// </summary>
        private readonly string setInputTypeNumberJS = "{0}.setInputTypeNumber(); " + Environment.NewLine;

        /// <summary>
        /// Set Min Date field javascript
        /// </summary>
        private readonly string setMinDateJS = "{0}.setMinDate(Forms.Common.Common.ConvertStringToDateObject('{1}',true)); " + Environment.NewLine;

        /// <summary>
        /// Set Max Value javascript
        /// </summary>
        private readonly string setMaxValueJS = "{0}.setMaxValue({1}); " + Environment.NewLine;

        /// <summary>
        /// Set Min Value javascript
        /// </summary>
        private readonly string setMinValueJS = "{0}.setMinValue({1}); " + Environment.NewLine;

        /// <summary>
        /// Set Max Date field javascript
        /// </summary>
        private readonly string setMaxDateJS = "{0}.setMaxDate(Forms.Common.Common.ConvertStringToDateObject('{1}',true)); " + Environment.NewLine;

        /// <summary>
        /// Set Value When Empty field javascript
        /// </summary>
        private readonly string setValueWhenEmptyJS = "{0}.setValueWhenEmpty({1}); " + Environment.NewLine;

        /// <summary>
        /// Set Value When Empty field javascript
        /// </summary>
        private readonly string setValueWhenEmptyNullJS = "{0}.setValueWhenEmpty(null); " + Environment.NewLine;

        /// <summary>
        /// Set Date Format field javascript
        /// </summary>
        private readonly string SetDateFormatJS = "{0}.setDateFormat('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Set Max Length field javascript
        /// </summary>
        private readonly string SetMaxLengthJS = "{0}.setMaxLength({1}); " + Environment.NewLine;

        /// <summary>
        /// Set Regex field javascript
        /// </summary>
        private readonly string SetRegexJs = "{0}.setRegex(new RegExp('{1}'))";

        /// <summary>
        /// Email javascript
        /// </summary>
        private readonly string EmailJS = "\t\t\t var @ControlVarName@ = this.controlManager.createEmailControl('@Name@'); " + Environment.NewLine;

        /// <summary>
        /// Password javascript
        /// </summary>
        private readonly string PasswordJS = "\t\t\t var @ControlVarName@ = this.controlManager.createPasswordControl('@Name@'); " + Environment.NewLine;

        /// <summary>
        /// Url javascript
        /// </summary>
        private readonly string UrlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createUrlControl('@Name@'); " + Environment.NewLine;

        /// <summary>
        /// Set the control height javascript
        /// </summary>
        private readonly string SetControlHeightWidthJS = "{0}.setControlHeight({1}); " + Environment.NewLine + "\t\t\t{0}.setWidth({2}); " + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the TextBoxControlDeployer class.
        /// </summary>
        /// <param name="cellOrientation">Cell Orientation value from the owning TableCellBuilderDeployer</param>
        /// <param name="formControl">Form Control instance</param>
        /// <param name="events">Action Collection instance that contains the actions of this control</param>
        /// <param name="form">The form</param>
        /// <param name="theme">The theme</param>
        /// <param name="formTargetDevice">Target device value</param>
        public TextBoxControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Switched off for this deployer; the text box writes its own size from
            // DeployClientSideCode through SetHeightAndWidth, where label dimensions are added to
            // the control's.
            this.DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Deploys html output for the form.
        /// </summary>
        /// <param name="formTargetDevice">target device</param>
        /// <param name="isDefaultSite">Specifies whether its a default site</param>
        /// <returns>FormControlDeployerOutput instance</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Invoke base class method
            var output = base.Deploy(formTargetDevice, isDefaultSite);
            // The base result is returned as is; nothing extra is added to it at this level.
            return output;
        }

        /// <summary>
        /// Deploys the margin client side code to the specified form output.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are dereferenced below, through ClientSideCode and Margin, so a null
            // value is rejected before any output is written.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // The trimmed variable name is argument {0} and the four margins are arguments {1} to
            // {4} in top, right, bottom, left order, printed with invariant culture so fractional
            // values keep a dot; e.g. margins 5, 10, 5, 10 are passed in that order after the
            // name.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    SetMobileMarginJS,
                    this.ControlVariableName.Trim(),
                    control.Margin.Top.ToString(CultureInfo.InvariantCulture),
                    control.Margin.Right.ToString(CultureInfo.InvariantCulture),
                    control.Margin.Bottom.ToString(CultureInfo.InvariantCulture),
                    control.Margin.Left.ToString(CultureInfo.InvariantCulture)),
                 IndentLevel.Three);
        }

        /// <summary>
        /// Sets the Height and Width
        /// </summary>
        /// <param name="formOutput">Instance of formcontroldeployeroutput</param>
        /// <param name="height">Height of the control</param>
        /// <param name="width">Width of the Control</param>
        /// <param name="percentageWidth">Percentage width of the control</param>
        protected override void SetHeightAndWidth(DeployerOutput formOutput, double height, double width, double percentageWidth)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The flex path is taken only when the layout is Flex and the percentage width is
            // positive; a zero percentage falls through to fixed pixel sizing even in a flex
            // layout.
            if (this.Form.FormLayout == FormLayout.Flex && percentageWidth > 0)
            {
                // Height is still written as a fixed number; only the width goes to
                // SetControlWidth, which receives both the percentage and the pixel width.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setControlHeight({1}); ", this.ControlVariableName, height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                this.SetControlWidth(formOutput, percentageWidth, width);
                // Returning here keeps the fixed height-and-width statement below from also being
                // emitted.
                return;
            }

            // Set Height and width
            formOutput.ClientSideCode.AddCommentStatement("// Set Control height and width", IndentLevel.Three);
            // SetControlHeightWidthJS uses {0} twice, so one format call emits both
            // setControlHeight and setWidth on two lines; e.g. height 40 and width 300 give
            // setControlHeight(40) and setWidth(300).
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetControlHeightWidthJS, this.ControlVariableName, height.ToString(CultureInfo.InvariantCulture), width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
        }

        /// <summary>
        /// Html deployment of this control.
        /// </summary>
        /// <param name="formOutput">FormControlDeployerOutput instance</param>
        /// <param name="formControl">FormControl instance</param>
        /// <param name="formTargetDevice">target device</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployClientSideCode(FormControlDeployerOutput formOutput, FormControl formControl, FormTargetDevice formTargetDevice)
        {
            // formControl is expected to be a TouchTextBoxControl, because its text-box members
            // are read throughout this method.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            var control = formControl as TouchTextBoxControl;
            // This call must come first, because it loads the creation template that the
            // placeholder replacements below act on and adds the setter statements for the field
            // type.
            this.DeployClientSideControl(formOutput, control);

            // Name
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // Both tokens match the @...@ markers in the creation templates; e.g.
            // createTextBox('@Name@', ...) becomes createTextBox('txtCity', ...) once the name is
            // substituted.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // This is assigned only in the Anything branch; the DateTime case writes its own empty
            // value inside DeployClientSideControl.
            string valueWhenEmptyValue;

            // Text
            if (control.FieldType == FieldTypesTextBox.Anything)
            {
                // The literal string "null" counts as missing, so both cases produce
                // setValueWhenEmpty(null). An empty string is not caught here and goes to the
                // localized branch.
                if (control.ValueWhenEmpty == null || control.ValueWhenEmpty == "null")
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyNullJS, this.ControlVariableName.Trim()), IndentLevel.Three);
                }
                else
                {
                    // The empty value is not embedded directly; the mapping key for this control's
                    // "nullvalue" entry is wrapped in a GetLocaleString call, so the client
                    // resolves it in its current language.
                    valueWhenEmptyValue = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "nullvalue"));
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyJS, this.ControlVariableName.Trim(), valueWhenEmptyValue), IndentLevel.Three);
                }
            }

            // The text follows the same pattern, using the "text" mapping of the control's Id.
            var text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "text"));
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set TextBox text", IndentLevel.Three);
            // Unlike most setters in this method, this goes through AddInitializeStatement, the
            // same call that is used for the allow-decimal settings.
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName.Trim(), text), IndentLevel.Three);

            // This is computed before the branch because both the shown-label path and the
            // hidden-label path emit it; with no Label it becomes the JavaScript literal null.
            var label = control.Label == null ? "null" : string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Label.Id, "text"));

            // Label
            if (control.Label != null && control.ShowLabel)
            {
                // Set Height
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label height", IndentLevel.Three);
                // The label height is passed through GeneralConstants.SetLabelHeight, which gives
                // the same adjusted value that is added to the control height for top labels
                // below.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelHeightJS, this.ControlVariableName.Trim(), GeneralConstants.SetLabelHeight(control.Label.Height)), IndentLevel.Three);

                // Set Width
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
                // The label width is written as is, without the adjustment that is applied to the
                // height.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, this.ControlVariableName.Trim(), control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);

                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label", IndentLevel.Three);
                // The label here is never the literal null, because Label was checked to be
                // non-null on entry to this branch.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName.Trim(), label), IndentLevel.Three);

                // Set Label Align
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label Align", IndentLevel.Three);
                // The label position decides how the label is folded into the overall size: a left
                // label adds its width to the control width, and a top label adds its adjusted
                // height to the control height.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelAlignJS, this.ControlVariableName.Trim(), "left"), IndentLevel.Three);
                    // e.g. a label width of 100 and a control width of 200 give an overall width
                    // of 300 at the control's own height.
                    this.SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
                    // Position is Top
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelAlignJS, this.ControlVariableName.Trim(), "top"), IndentLevel.Three);
                    // e.g. an adjusted label height of 20 and a control height of 40 give an
                    // overall height of 60, while the width stays the control width.
                    this.SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }
            }
            else
            {
                // Without a visible label the control's own height and width are used, and the
                // label width is then forced to 0.
                this.SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                // Set Height and width
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, this.ControlVariableName.Trim(), 0), IndentLevel.Three);
                // This fires when ShowLabel is false, whether or not a Label exists: the label
                // text, or null, is set and then hidden. When ShowLabel is true but Label is null,
                // nothing more is emitted.
                if (!control.ShowLabel)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName.Trim(), label), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCommentStatement("// Hide Label ", IndentLevel.Three);
                    // The hide call comes after the label is set, so the text is present on the
                    // control but not shown.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.HideFieldLabelJS, this.ControlVariableName.Trim()), IndentLevel.Three);
                }
            }

            // State
            if (control.State == "Mandatory")
            {
                // Only the exact string "Mandatory" marks the field as required; any other state
                // value emits nothing.
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox mandatory", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetMandatoryJS, this.ControlVariableName.Trim()), IndentLevel.Three);
            }

            // Error Message
            if (!string.IsNullOrEmpty(control.ErrorMessage))
            {
                // The raw ErrorMessage is used only as a presence check; the emitted value is the
                // localized "errormessage" mapping for the control.
                var errormessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "errormessage"));
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox error text", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetErrorTextJS, this.ControlVariableName.Trim(), errormessage), IndentLevel.Three);
            }

            // Hint Text
            if (!string.IsNullOrEmpty(control.HintText))
            {
                // Hint text works the same way, through the "hinttext" mapping.
                var hintText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "hinttext"));
                formOutput.ClientSideCode.AddCommentStatement("// Set Hint Text", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetHintTextJS, this.ControlVariableName.Trim(), hintText), IndentLevel.Three);
            }

            // Style
            if (control.Style == "Default" && control.StyleSource == StyleSource.Custom)
            {
                // This branch is reached only when Style is "Default" with a Custom source;
                // without a Font nothing is emitted.
                if (control.Font != null)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
                    // Booleans and the alignment are lowercased to read as JavaScript values. The
                    // generated class is named after the variable plus "Css", and ".x-input-el" is
                    // passed as its selector argument.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.CreateStyleClassWithSelectorsJS,
                            this.ControlVariableName + "Css",
                            control.Font.Name,
                            control.Font.Size,
                            GeneralConstants.ConvertColor(control.Font.Color),
                            control.Font.Bold.ToString().ToLowerInvariant(),
                            control.Font.Italic.ToString().ToLowerInvariant(),
                            control.Font.Underline.ToString().ToLowerInvariant(),
                            control.Font.Strikeout.ToString().ToLowerInvariant(),
                            control.Font.Overline.ToString().ToLowerInvariant(),
                            control.TextAlignment.ToString().ToLowerInvariant(),
                            ".x-input-el"),
                         IndentLevel.Three);
                    // The class created just above is attached to the control under the same name.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetInputClsJS, this.ControlVariableName.Trim(), this.ControlVariableName + "Css"), IndentLevel.Three);
                }
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.StyleGuide)
            {
                // Style-guide styling uses the font's existing CSS class name instead of building
                // a class; if no CssClass is set, nothing is emitted.
                if (control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
                    // The existing class name and the ".x-input-el" selector are registered first,
                    // and then the same name is assigned through SetInputClsJS.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.CreateCssClassWithSelectorsJS, control.Font.CssClass, ".x-input-el"), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetInputClsJS, this.ControlVariableName.Trim(), control.Font.CssClass), IndentLevel.Three);
                }
            }

            // Label styling repeats the same two cases using the label's own Style, StyleSource
            // and Font. It does not check ShowLabel, so a hidden label can still receive a class.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Custom)
            {
                if (control.Label.Font != null)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set textbox label font", IndentLevel.Three);
                    // Unlike the input font, CreateStyleClassJS takes no selector, and the class
                    // is named after the variable plus "LabelCss".
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.CreateStyleClassJS,
                            this.ControlVariableName + "LabelCss",
                            control.Label.Font.Name,
                            control.Label.Font.Size,
                            GeneralConstants.ConvertColor(control.Label.Font.Color),
                            control.Label.Font.Bold.ToString().ToLowerInvariant(),
                            control.Label.Font.Italic.ToString().ToLowerInvariant(),
                            control.Label.Font.Underline.ToString().ToLowerInvariant(),
                            control.Label.Font.Strikeout.ToString().ToLowerInvariant(),
                            control.Label.Font.Overline.ToString().ToLowerInvariant(),
                            control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelClsJS, this.ControlVariableName.Trim(), this.ControlVariableName + "LabelCss"), IndentLevel.Three);
                }
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.StyleGuide)
            {
                if (control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
                {
                     formOutput.ClientSideCode.AddCommentStatement("// Set textbox label font", IndentLevel.Three);
                    // The style-guide label class is registered with "span" as its second
                    // argument.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.CreateCssClassJS, control.Label.Font.CssClass, "span"), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelClsJS, this.ControlVariableName.Trim(), control.Label.Font.CssClass), IndentLevel.Three);
                }
            }

            // Events
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
            // Event code is emitted after every setter, and appending the variable name to the
            // item is the final call for this control.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Builds the client side code for client side.
        /// </summary>
        /// <param name="formOutput">The formOutput instance</param>
        /// <param name="control">The textbox instance</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need a lower case string")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is valid")]
        private void DeployClientSideControl(FormControlDeployerOutput formOutput, TouchTextBoxControl control)
        {
          ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Five field types share the text-box path. DateTime, the three numeric types and
            // Color each have their own branch, and any other FieldType loads no template here.
            if (control.FieldType == FieldTypesTextBox.Anything
                || control.FieldType == FieldTypesTextBox.Number
                || control.FieldType == FieldTypesTextBox.Password
                || control.FieldType == FieldTypesTextBox.Email
                || control.FieldType == FieldTypesTextBox.Url)
            {
                // Multiline switches to a text area only for Anything and Number, because
                // Password, Email and Url are excluded; e.g. a multiline Email field still gets
                // createEmailControl.
                if (control.Multiline && control.FieldType != FieldTypesTextBox.Password && control.FieldType != FieldTypesTextBox.Email && control.FieldType != FieldTypesTextBox.Url)
                {
                    // The text area template also contains @Mask@, so the mask replacement at the
                    // end of this branch still applies.
                    formOutput.ClientSideCode.LoadFromTemplate(this.TextAreaJS);
                }
                else if (control.FieldType == FieldTypesTextBox.Email)
                {
                    formOutput.ClientSideCode.LoadFromTemplate(this.EmailJS);
                }
                else if (control.FieldType == FieldTypesTextBox.Password)
                {
                    formOutput.ClientSideCode.LoadFromTemplate(this.PasswordJS);
                }
                else if (control.FieldType == FieldTypesTextBox.Url)
                {
                    formOutput.ClientSideCode.LoadFromTemplate(this.UrlJS);
                }
                else
                {
                    // This is reached for single-line Anything and Number fields.
                    formOutput.ClientSideCode.LoadFromTemplate(this.TextBoxJS);
                }

                // When Text is empty, only a comment line is emitted; no setter statement follows
                // it.
                if (string.IsNullOrEmpty(control.Text))
                {
                    // Text Empty Value
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox empty value", IndentLevel.Three);
                }

                // When MaxLength is 0, no setMaxLength call is emitted for these types, whereas
                // the numeric branch always emits one.
                if (control.MaxLength != 0)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max length", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetMaxLengthJS, this.ControlVariableName.Trim(), control.MaxLength.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }

                // The default error text is the built-in invalid-input string, quoted as a
                // JavaScript literal; a configured ErrorMessage replaces it with the localized
                // mapping.
                string errormessage = "'" + Strings.GetString(StringName.InvalidInputForThisField) + "'";
                if (!string.IsNullOrEmpty(control.ErrorMessage))
                {
                    errormessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "errormessage"));
                }

                // Number fields always get a regex: the configured expression if there is one,
                // otherwise a fixed pattern of yes/no and true/false words plus 0 and -1.
                if (control.FieldType == FieldTypesTextBox.Number)
                {
                    if (!string.IsNullOrEmpty(control.Format.Expression))
                    {
                        // For Number fields the expression is trimmed and its backslashes are
                        // doubled, as in the Anything branch below.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetRegexJs, this.ControlVariableName.Trim(), control.Format.Expression.Trim().Replace("\\", "\\\\"), errormessage), IndentLevel.Three);
                    }
                    else
                    {
                        // The verbatim pattern contains no backslashes, so it is embedded without
                        // the doubling that is applied to configured expressions.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetRegexJs, this.ControlVariableName.Trim(), @"^(Yes|No|yes|no|0|-1|True|False|true|false)$", errormessage), IndentLevel.Three);
                    }
                }
                else if (!string.IsNullOrEmpty(control.Format.Expression) && control.FieldType == FieldTypesTextBox.Anything)
                {
                    // Anything fields get a regex only when an expression is set; Password, Email
                    // and Url never get one here. Backslashes are doubled because the pattern sits
                    // inside a quoted JavaScript string passed to new RegExp, so \d+ is written as
                    // \\d+ and the browser sees \d+.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetRegexJs, this.ControlVariableName.Trim(), control.Format.Expression.Trim().Replace("\\", "\\\\"), errormessage), IndentLevel.Three);
                }

                // An empty mask becomes JavaScript null; otherwise the mask is quoted with its
                // backslashes doubled, e.g. 99\-99 becomes '99\\-99'.
                var maskText = string.IsNullOrEmpty(control.Mask) ? "null" : string.Format(CultureInfo.InvariantCulture, "'{0}'", control.Mask.Replace("\\", "\\\\"));
                // Only this branch fills @Mask@; the TextBoxJS and TextAreaJS templates contain
                // it, and the Email, Password and Url templates do not.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Mask@", maskText);
            }
            else if (control.FieldType == FieldTypesTextBox.DateTime)
            {// Calendar
                // The calendar template takes only the name, so no @Mask@ or @CurrencySymbol@
                // needs to be filled.
                formOutput.ClientSideCode.LoadFromTemplate(this.CalendarJS);

                // Format
                if (control.Format.Identity.Name == "US DateTime")
                {
                    // The date format is chosen by the format's identity name: "US DateTime" gives
                    // the month-first m/d/Y, and any name not listed here emits no setDateFormat
                    // call.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox format", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDateFormatJS, this.ControlVariableName.Trim(), "m/d/Y"), IndentLevel.Three);
                }
                else if (control.Format.Identity.Name == "UK DateTime" || control.Format.Identity.Name == "UK Date")
                {
                    // Both UK names map to the day-first d/m/Y.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox format", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDateFormatJS, this.ControlVariableName.Trim(), "d/m/Y"), IndentLevel.Three);
                }

                // Convert.ToDateTime returns DateTime.MinValue for a null string, so an unset
                // MinValue emits nothing; an empty or unparsable string throws FormatException
                // instead.
                if (Convert.ToDateTime(control.MinValue, CultureInfo.InvariantCulture) > DateTime.MinValue)
                {
                    // Min Date
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox min date", IndentLevel.Three);
                    // The value is parsed with invariant culture, rewritten by
                    // ConvertDateTimeToIsoDateString, and handed to the client's
                    // ConvertStringToDateObject inside the emitted statement.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setMinDateJS, this.ControlVariableName.Trim(), control.MinValue == null ? string.Empty : GeneralConstants.ConvertDateTimeToIsoDateString(Convert.ToDateTime(control.MinValue, CultureInfo.InvariantCulture))), IndentLevel.Three);
                }

                // The maximum date follows the same rule as the minimum.
                if (Convert.ToDateTime(control.MaxValue, CultureInfo.InvariantCulture) > DateTime.MinValue)
                {
                    // Max Date
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max date", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setMaxDateJS, this.ControlVariableName.Trim(), control.MaxValue == null ? string.Empty : GeneralConstants.ConvertDateTimeToIsoDateString(Convert.ToDateTime(control.MaxValue, CultureInfo.InvariantCulture))), IndentLevel.Three);
                }

                // Unlike the Anything branch, an empty string also counts as missing here, as does
                // the literal "null", and both yield setValueWhenEmpty(null).
                if (!string.IsNullOrEmpty(control.ValueWhenEmpty) && control.ValueWhenEmpty != "null")
                {
                    var valueWhenEmptyValue = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "nullvalue"));

                    // Value When Empty
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyJS, this.ControlVariableName.Trim(), valueWhenEmptyValue), IndentLevel.Three);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyNullJS, this.ControlVariableName.Trim()), IndentLevel.Three);
                }
            }
            else if (control.FieldType == FieldTypesTextBox.Currency || control.FieldType == FieldTypesTextBox.Decimal || control.FieldType == FieldTypesTextBox.Integer)
            {
                // The numeric template carries @CurrencySymbol@, which is filled at the end of
                // this branch.
                formOutput.ClientSideCode.LoadFromTemplate(this.NumericTextBoxJS);

                // other options
                if (string.IsNullOrEmpty(control.CurrencyCode))
                {
                  formOutput.ClientSideCode.AddCommentStatement("// set inputtype to number", IndentLevel.Three);
                  // The number input type is set only when no currency code is given.
                  formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setInputTypeNumberJS, this.ControlVariableName.Trim()), IndentLevel.Three);
                }

                // Min Value
                if (!string.IsNullOrEmpty(control.MinValue))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox min value", IndentLevel.Three);
                    // The minimum is parsed as a decimal with invariant culture and printed again,
                    // so "10.50" is emitted as 10.50; an unparsable value throws FormatException.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setMinValueJS, this.ControlVariableName.Trim(), Convert.ToDecimal(control.MinValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }

                // Max Value
                if (!string.IsNullOrEmpty(control.MaxValue))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max value", IndentLevel.Three);
                    // The maximum gets the same parsing and printing.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setMaxValueJS, this.ControlVariableName.Trim(), Convert.ToDecimal(control.MaxValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }

                if (control.FieldType == FieldTypesTextBox.Integer)
                {
                    formOutput.ClientSideCode.AddInitializationCommentStatement("// Set TextBox allow decimal", IndentLevel.Three);
                    // Integer fields turn decimals off outright with setAllowDecimal(false).
                    formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowDecimalJS, this.ControlVariableName.Trim(), "false"), IndentLevel.Three);
                }

                if (control.FieldType == FieldTypesTextBox.Currency || control.FieldType == FieldTypesTextBox.Decimal)
                {
                    // Allow decimals
                    formOutput.ClientSideCode.AddInitializationCommentStatement("// Set TextBox allow decimal", IndentLevel.Three);
                  // Currency and Decimal fields use setAllowDecimal2 with the lowercased
                  // AllowDecimals flag and DecimalPrecision; e.g. true and 2 give
                  // setAllowDecimal2(true,2).
                  formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowDecimal2JS, this.ControlVariableName.Trim(), control.AllowDecimals.ToString().ToLowerInvariant(), control.DecimalPrecision), IndentLevel.Three);
                }

                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max length", IndentLevel.Three);
                // Unlike the text branch, the max length is emitted here even when it is 0.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetMaxLengthJS, this.ControlVariableName.Trim(), control.MaxLength.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                var currencySymbol = this.GetCurrencySymbol(control.CurrencyCode);
                // A null or empty symbol becomes JavaScript null; otherwise it is quoted, e.g.
                // '$'.
                var currencySymbolText = string.IsNullOrEmpty(currencySymbol) ? "null" : string.Format(CultureInfo.InvariantCulture, "'{0}'", currencySymbol);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CurrencySymbol@", currencySymbolText);
            }
            else if (control.FieldType == FieldTypesTextBox.Color)
            {
                // Color fields load only the creation template; this method emits no further
                // setters for them.
                formOutput.ClientSideCode.LoadFromTemplate(this.ColorJS);
            }
        }

        /// <summary>
        /// Gets the currency symbol.
        /// </summary>
        /// <param name="code">Currency code</param>
        /// <returns>Currency symbol</returns>
        private string GetCurrencySymbol(string code)
        {
            // A null or empty code skips the service call and returns null.
            if (!string.IsNullOrEmpty(code))
            {
                try
                {
                    // The using block disposes the channel factory once the lookup finishes or
                    // throws.
                    using (CoreServiceChannelFactory<IServerService> cf = Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        IServerService service = cf.CreateChannel();

                        // The lookup is made with the global system session id.
                        CurrencyCode currencyCode = service.GetCurrencyCode(Core.Model.GlobalSettings.SystemSessionId, code);

                        // Only a non-empty symbol is returned; a missing currency or an empty
                        // symbol falls through to null.
                        if (currencyCode != null && currencyCode.Symbol != null && currencyCode.Symbol != string.Empty)
                        {
                            return currencyCode.Symbol;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the model-service type-conversion error is swallowed, matched by its
                    // message text; every other exception is rethrown, and the bare throw keeps
                    // its original stack trace.
                    if (ex.Message != DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ModelServiceTypeConversion))
                    {
                        throw;
                    }

                    // Service does not exist on older app server versions for the new model
                    // Exception ignored for backward compatibility
                }
            }

            // This is reached for an empty code, a missing or empty symbol, or the swallowed
            // conversion error.
            return null;
        }
    }
}
