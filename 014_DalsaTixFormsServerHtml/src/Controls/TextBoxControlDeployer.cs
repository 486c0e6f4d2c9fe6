/*
 * Generates the client-side JavaScript for a text box form control and appends it to the deployer
 * output. Deploy runs the base deployment, then DeployClientSideCode, then the server-side events,
 * all on one shared FormControlDeployerOutput. DeployClientSideCode first calls
 * DeployClientSideControl, which loads one creation template chosen by FieldType (text box or text
 * area, calendar, numeric box or color) and adds the statements for that type. It then fills the
 * @Name@, @Id@ and @ControlVarName@ placeholders and adds text, label, sizing, state, error, hint,
 * font and event statements. A template must be loaded before its placeholders are replaced, which
 * is why @Mask@ and @CurrencySymbol@ are filled inside DeployClientSideControl itself, and
 * GetCurrencySymbol asks the server service for the symbol that numeric fields show.
 */
using System;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Text box control deployer class.
    /// </summary>
    public class TextBoxControlDeployer : FormControlDeployer
    {
        // text box javascript
        private readonly string TextBoxJS = "\t\t\t var @ControlVarName@ = this.controlManager.createTextBox('@Name@', '@Id@', @Mask@); " + Environment.NewLine;
        // text area javascript
        private readonly string TextAreaJS = "\t\t\t var @ControlVarName@ = this.controlManager.createTextArea('@Name@', '@Id@', @Mask@); " + Environment.NewLine;
        // calendar javascript
        private readonly string CalendarJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCalendarControl('@Name@', '@Id@'); " + Environment.NewLine;
        // numeric text box javascript
        private readonly string NumericTextBoxJS = "\t\t\t var @ControlVarName@ = this.controlManager.createNumericTextBox('@Name@', @CurrencySymbol@, '@Id@'); " + Environment.NewLine;
        // color js 
        private readonly string ColorJS = "\t\t\t var @ControlVarName@ = this.controlManager.createColor('@Name@', '@Id@'); " + Environment.NewLine;
        // Flag to allow decimals in this field
        private readonly string setAllowDecimalJS = "{0}.setAllowDecimal({1}); " + Environment.NewLine;
        // Flag to allow decimals in this field
        private readonly string setAllowDecimal2JS = "{0}.setAllowDecimal2({1},{2}); " + Environment.NewLine;
        // Set the input type of this field to number
        private readonly string setInputTypeNumberJS = "{0}.setInputTypeNumber(); " + Environment.NewLine;
        //Determines whether the form is for Password
        private readonly string setPasswordJS = "{0}.setPassword(); " + Environment.NewLine;
        //Determines whether the form is for email
        private readonly string setEmailJS = "{0}.setEmail(); " + Environment.NewLine;
        /// <summary>
        /// Emitted only for the Url field type, and it takes just the control variable name.
        /// </summary>
        private readonly string setUrlJS = "{0}.setUrl(); " + Environment.NewLine;
        // Set min value for this field, the date is rendered depending of the current user settings
        private readonly string setMinDateJS = "{0}.setMinDate('{1}'); " + Environment.NewLine;
        // Set max value for this field
        private readonly string setMaxValueJS = "{0}.setMaxValue({1}); " + Environment.NewLine;
        // Set min value for this field
        private readonly string setMinValueJS = "{0}.setMinValue({1}); " + Environment.NewLine;
        // Set max value for this field, the date is rendered depending of the current user settings
        private readonly string setMaxDateJS = "{0}.setMaxDate('{1}'); " + Environment.NewLine;
        // Set the HTML to be returned in rendering if the value is empty
        private readonly string setValueWhenEmptyJS = "{0}.setValueWhenEmpty({1}); " + Environment.NewLine;
        /// <summary>
        /// Emits a literal JavaScript null instead of a lookup expression. It is used when
        /// ValueWhenEmpty is null or the string "null", and in the DateTime branch also when it is
        /// empty.
        /// </summary>
        private readonly string setValueWhenEmptyNullJS = "{0}.setValueWhenEmpty(null); " + Environment.NewLine;
        // Set the maximum length of characters
        private readonly string SetMaxLengthJS = "{0}.setMaxLength({1}); " + Environment.NewLine;
        // Set the minimum length of characters
        private readonly string SetMinLengthJS = "{0}.setMinLength({1}); " + Environment.NewLine;
        //Set the font of element
        private readonly string SetTextStyleJS = "{0}.setStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;
        // sets the custom valid
        private readonly string CustomVTypesJS = " // custom Vtype for vtype:'{0}' " + Environment.NewLine +
                                                 "\t\t\t Ext.apply(Ext.form.field.VTypes, {{ " + Environment.NewLine +
                                                 "\t\t\t\t {0}:  function(v) {{ " + Environment.NewLine +
                                                 "\t\t\t\t\t var regex = new RegExp('{1}'); if (regex.test(v)) {{ return true; }} return false; " + Environment.NewLine +
                                                 "\t\t\t\t }}, " + Environment.NewLine +
                                                 "\t\t\t\t {0}Text: {2}, " + Environment.NewLine +
                                                 "\t\t\t }}); " + Environment.NewLine;

        // sets the custom valid for BooleanVtype
        private readonly string BooleanVTypesJS = " // custom Vtype for vtype:'{0}' " + Environment.NewLine +
                                                  "\t\t\t Ext.apply(Ext.form.field.VTypes, {{ " + Environment.NewLine +
                                                  "\t\t\t\t {0}:  function(v) {{ " + Environment.NewLine +
                                                  "\t\t\t\t\t var regex = new RegExp('{1}','i'); if (regex.test(v)) {{ return true; }} return false; " + Environment.NewLine +
                                                  "\t\t\t\t }}, " + Environment.NewLine +
                                                  "\t\t\t\t {0}Text: {2}, " + Environment.NewLine +
                                                  "\t\t\t }}); " + Environment.NewLine;
        // Set the format of the component
        private readonly string SetFormatJS = "{0}.setFormat('{0}'); " + Environment.NewLine;

        // Set the format of the date
        private readonly string SetDateFormatJS = "{0}.dateFormat('{1}'); " + Environment.NewLine;

        // Update the invalid text of the calendar picker
        private readonly string UpdateInvalidTextJS = "{0}.updateInvalidText('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the TextBoxControlDeployer class.
        /// </summary>
        /// <param name="cellOrientation">Orientation to deploy text box.</param>
        /// <param name="formControl">Form control to deploy.</param>
        /// <param name="events">events received.</param>
        /// <param name="form"> current form</param>
        /// <param name="theme">Theme to apply.</param>
        /// <param name="formTargetDevice">Target device.</param>
        public TextBoxControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme,  FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Sizing for this control is emitted by DeployClientSideCode through
            // SetHeightAndWidth, where the label's width or height is added to the control's own.
            // The flag is set here so it holds before any Deploy call.
            this.DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Deploys text box control.
        /// </summary>
        /// <param name="formTargetDevice">Device to deploy form control.</param>
        /// <param name="isDefaultSite">true if the default site, false otherwise.</param>
        /// <returns>Deployed form control.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Get the text box control
            TextBoxControl textBoxControl = this.FormControl as TextBoxControl;

            // Deploy the base first
            FormControlDeployerOutput formControlOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // Deploy client side code
            this.DeployClientSideCode(formControlOutput, textBoxControl, formTargetDevice);

            // Deploy server side events
            this.DeployServerSideEvents(formControlOutput, textBoxControl);

            // The same output object is filled by the base deploy, the client-side code and the
            // server events, and it is returned once all three steps have run.
            return formControlOutput;
        }

        /// <summary>
        /// Deploy the Visible and Hidden state for the given form control with the Hidden Flag based on the Readonly flag
        /// </summary>
        /// <param name="formOutput">the outputted form</param>
        /// <param name="control">the formcontrol to process</param>        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput, FormControl control)
        {
            //deploy the correct state
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Overrides deploy margin client side code, since it's set in the deploy code.
        /// </summary>
        /// <param name="formOutput">the outputted form</param>
        /// <param name="control">the formcontrol to process.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Deploy base margin client side code
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deployes the client side code for the text box control.
        /// </summary>		
        /// <param name="formOutput">Outputted deployed form.</param>
        /// <param name="formControl">Form control.</param>
        /// <param name="formTargetDevice">Target device.</param>	
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, FormControl formControl, FormTargetDevice formTargetDevice)
        {
            // validation
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The cast below gives null for a control that is not a TextBoxControl, and later
            // members are read from it directly, so callers must pass a TextBoxControl.
            ArgumentValidator.ValidateForNotNull("form control", formControl);

            // Get textbox control
            TextBoxControl control = formControl as TextBoxControl;

            // reads the control deployer and set all the common settings in the client side control code
            this.DeployClientSideControl(formOutput, control);

            // Replace the name of the control
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", (control).Name);

            // Replace the id field
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + (control).Id);

            // Replace the var control variable
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // Before setting the content of the TextBox set the value to return when empty
            if (control.FieldType == FieldTypesTextBox.TextBox)
            {
                // For plain TextBox fields only null or the literal text "null" count as no value.
                // Unlike the DateTime branch in DeployClientSideControl, an empty string takes the
                // else branch and gets a localized lookup.
                if (control.ValueWhenEmpty == null || control.ValueWhenEmpty == "null")
                {
                    // Added before the text content is set, so the client control knows what to
                    // return for an empty value.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyNullJS, this.ControlVariableName), IndentLevel.Three);
                }
                else
                {
                    // The value is not embedded in the script. The script holds a runtime lookup
                    // by the key that GetStringMapping builds from the control Id and "nullvalue",
                    // so each locale can supply its own text.
                    string nullValueText = string.Format(
                        CultureInfo.InvariantCulture,
                        "Forms.Common.Lang.GetLocaleString('{0}')",
                        GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control).Id, "nullvalue"));
                    // The lookup expression is passed unquoted, so it runs as JavaScript and is
                    // not read as a string literal.
                    formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.setValueWhenEmptyJS,
                        this.ControlVariableName,
                        nullValueText),
                    IndentLevel.Three);
                }
            }

            // Before setting the content of the TextBox set the properties
            
            // Get the text of the TextBox into an string
            string textValue = string.Format(
                CultureInfo.InvariantCulture,
                "Forms.Common.Lang.GetLocaleString('{0}')",
                GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control).Id, "text"));

            // Set text content
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set TextBox text", IndentLevel.Three);
            // The text goes through the initialization section rather than the plain code
            // statements. SetDataJS is inherited, and the text itself is again resolved at runtime
            // from the "text" mapping key.
            formOutput.ClientSideCode.AddInitializeStatement(
                string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, textValue), IndentLevel.Three);
            
            // Check if there is a label in the textbox
            if (control.Label != null && control.ShowLabel)
            {
                // Get the text of the label into an string
                string textLabel = string.Format(
                    CultureInfo.InvariantCulture,
                    "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control.Label).Id, "text"));

                // Set the content of the label of the textbox
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label", IndentLevel.Three);
                // Uses the label's own Id for the mapping key, so the label text is localized
                // apart from the text box text.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName, textLabel),
                    IndentLevel.Three);
                // The same lookup expression is handed to the inherited label text deployment, so
                // both places show the same localized string.
                this.DeployLabelTextProperty(formOutput, textLabel);

                // Set the align of the label of the textbox
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label Align", IndentLevel.Three);

                // Any LabelPosition other than Left is treated as top. This choice decides whether
                // the label adds to the total width or to the total height.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    // Set the position of the label left
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelAlignJS, this.ControlVariableName, "left"),
                        IndentLevel.Three);

                    // A left label sits beside the field, so its width is added to the overall
                    // width while the height stays the control's. For example, label width 100 and
                    // control width 200 give a total width of 300.
                    this.SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
                    // Set the position of the label top
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelAlignJS, this.ControlVariableName, "top"),
                        IndentLevel.Three);

                    // if layout equal to tablet then display the label and the textbox as the same line
                    if (this.Form.FormLayout == FormLayout.Tablet)
                    {
                        // Only a top-aligned label on a Tablet layout gets the display-mode
                        // statement, which places label and box on one line.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDisplayModeJS, this.ControlVariableName), IndentLevel.Three);
                    }

                    // A top label sits above the field, so the label height, passed through
                    // GeneralConstants.SetLabelHeight, is added to the control height while the
                    // width stays the control's.
                    this.SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }

                // Set the label height
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label height", IndentLevel.Three);
                // The label height uses the same SetLabelHeight conversion as the total height
                // above, so the two values agree.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetLabelHeightJS,
                        this.ControlVariableName,
                        GeneralConstants.SetLabelHeight(control.Label.Height)),
                    IndentLevel.Three);

                // Set the label width
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
                // Invariant culture keeps the number free of locale group separators in the
                // script.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetLabelWidthJS,
                        this.ControlVariableName,
                        control.Label.Width.ToString(CultureInfo.InvariantCulture)),
                    IndentLevel.Three);
            }
            else
            {
                // Even if there is no label, it is neccesary the set the size of the text box
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);

                // Without a visible label, either because there is none or because ShowLabel is
                // false, the box is sized from its own height and width only.
                this.SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                // Set the label width
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
                // A label width of 0 is sent explicitly so that no space is kept for a label.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetLabelWidthJS,
                        this.ControlVariableName,
                        0),
                    IndentLevel.Three);
            }

            // deploy the state
            this.DeployState(formOutput, control);

            // deploy the readonly flag
            this.DeployReadOnly(formOutput, control.ReadOnly);

            // The check uses the model's ErrorMessage, but the emitted script holds only a lookup
            // of the "errormessage" key, not the message text.
            if (!string.IsNullOrEmpty(control.ErrorMessage))
            {
                // Get the label of the control
                string errorMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control).Id, "errormessage"));

                // Set the error message
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox error text", IndentLevel.Three);
                // Emitted after the state and read-only flag have been deployed, so it is the last
                // of the validation-related settings before styling.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetErrorTextJS, this.ControlVariableName, errorMessage), IndentLevel.Three);
            }

            // Set Hint Text
            if (!string.IsNullOrEmpty(control.HintText))
            {
                // Same runtime localization pattern as the text and error message, keyed by
                // "hinttext".
                string hintText = string.Format(
                    CultureInfo.InvariantCulture,
                    "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control).Id, "hinttext"));
                
                // Set the custom text
                formOutput.ClientSideCode.AddCommentStatement("// Set Hint Text", IndentLevel.Three);
                // Skipped when HintText is null or empty, so the client keeps its default.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetHintTextJS, this.ControlVariableName, hintText), IndentLevel.Three);
            }

            // Apply the style from the control 
            if ((control.Style == "Default" &&
                control.StyleSource == StyleSource.Custom && control.Font != null))
            {
                // A font is applied only when Style is exactly "Default", the source is Custom and
                // a Font exists. Any other Style name emits no font statement at all.
                formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
                // Boolean.ToString gives "True" or "False", and lowercasing turns it into the
                // JavaScript literals true and false. TextAlignment is sent as its lowercased enum
                // name, and the font color goes through GeneralConstants.ConvertColor.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetTextStyleJS,
                        this.ControlVariableName,
                        control.Font.Name,
                        control.Font.Size,
                        GeneralConstants.ConvertColor(control.Font.Color),
                        control.Font.Bold.ToString().ToLowerInvariant(),
                        control.Font.Italic.ToString().ToLowerInvariant(),
                        control.Font.Underline.ToString().ToLowerInvariant(),
                        control.Font.Strikeout.ToString().ToLowerInvariant(),
                        control.Font.Overline.ToString().ToLowerInvariant(),
                        control.TextAlignment.ToString().ToLowerInvariant()),
                       IndentLevel.Three);
            }
            else if ((control.Style == "Default" &&
                     control.StyleSource == StyleSource.Server && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass)))
            {
                // With a Server style source the font is applied as a CSS class name instead of
                // explicit properties, and only when that class name is not empty.
                formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
                // Only the CSS class name is passed, and no font properties are sent in this case.
                formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetFieldClsJS,
                        this.ControlVariableName,
                        control.Font.CssClass),
                        IndentLevel.Three);
            }

            // Apply the style to the label control
            if ((control.Label != null && control.Label.Style == "Default" &&
                control.Label.StyleSource == StyleSource.Custom && control.Label.Font != null))
            {
                // Mirrors the text box font rules for the label, with a null check on the Label
                // itself. It runs even when ShowLabel is false.
                formOutput.ClientSideCode.AddCommentStatement("// Set textbox label font", IndentLevel.Three);
                // Uses SetLabelStyleJS with the label's font and alignment, converted the same way
                // as the text box font above.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetLabelStyleJS,
                        this.ControlVariableName,
                        control.Label.Font.Name,
                        control.Label.Font.Size,
                        GeneralConstants.ConvertColor(control.Label.Font.Color),
                        control.Label.Font.Bold.ToString().ToLowerInvariant(),
                        control.Label.Font.Italic.ToString().ToLowerInvariant(),
                        control.Label.Font.Underline.ToString().ToLowerInvariant(),
                        control.Label.Font.Strikeout.ToString().ToLowerInvariant(),
                        control.Label.Font.Overline.ToString().ToLowerInvariant(),
                        control.Label.TextAlignment.ToString().ToLowerInvariant()),
                        IndentLevel.Three);
            }
            else if ((control.Label != null && control.Label.Style == "Default" &&
                     control.Label.StyleSource == StyleSource.Server && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass)))
            {
                // Server-sourced label styling is applied through a CSS class name, and only when
                // that name is not empty.
                formOutput.ClientSideCode.AddCommentStatement("// Set textbox label font", IndentLevel.Three);
                // Uses SetLabelClsJS with only the label's CSS class name.
                formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetLabelClsJS,
                        this.ControlVariableName,
                        control.Label.Font.CssClass),
                        IndentLevel.Three);
            }

            // Deploy client side handler code
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Runs last, after every statement for this control has been added, so the finished
            // control variable is appended as an item.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Reads the control deployer and set all the common settings in the client side control code.
        /// </summary>
        /// <param name="formOutput">Outputted deployed form.</param>
        /// <param name="control">Form control.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need a lower case string")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is valid")]
        private void DeployClientSideControl(FormControlDeployerOutput formOutput, TextBoxControl control)
        {
            // validation
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // Holds a JavaScript expression for the validation message, either a quoted literal or
            // a lookup call. It is used only by the text-like branch.
            string msgNum;
            // Holds the JavaScript value for the @Mask@ placeholder, either null or a quoted
            // string.
            string mask;

            // Check the type of textbox
            if (control.FieldType == FieldTypesTextBox.TextBox ||    // TextBox
                control.FieldType == FieldTypesTextBox.Boolean ||    // Boolean
                control.FieldType == FieldTypesTextBox.Password ||  // Password
                control.FieldType == FieldTypesTextBox.Email || // Email
                control.FieldType == FieldTypesTextBox.Url) // URL
            {
                // Create the control
                if (control.Multiline && control.FieldType != FieldTypesTextBox.Password)
                {
                    // Text Area
                    formOutput.ClientSideCode.LoadFromTemplate(this.TextAreaJS);
                }
                else
                {
                    // Text Box
                    formOutput.ClientSideCode.LoadFromTemplate(this.TextBoxJS);
                }

                // An empty Text adds only a comment line and no code statement.
                if (string.IsNullOrEmpty(control.Text))
                {
                    // Add the comment to the TextBox
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox empty value", IndentLevel.Three);
                }

                // Every one of the five text-like types gets a max length.
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max length", IndentLevel.Three);
                // Invariant culture keeps the number free of locale formatting.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    this.SetMaxLengthJS,
                    this.ControlVariableName,
                    control.MaxLength.ToString(CultureInfo.InvariantCulture)),
                    IndentLevel.Three);

                // Min length is emitted for the plain TextBox type and for any multiline
                // non-password field. So a multiline Boolean, Email or Url field gets it too,
                // while a single-line one does not.
                if (control.FieldType == FieldTypesTextBox.TextBox || (control.Multiline && control.FieldType != FieldTypesTextBox.Password))
                {
                    // The same MinLength property is used whichever of the two conditions above
                    // matched.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox min length", IndentLevel.Three);
                    // Invariant culture keeps the number free of locale formatting.
                    formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(
                            CultureInfo.InvariantCulture,
                            this.SetMinLengthJS,
                            this.ControlVariableName,
                            control.MinLength.ToString(CultureInfo.InvariantCulture)),
                            IndentLevel.Three);
                }

                // Default error message for all is "The value you entered is incorrect"
                msgNum = "'" + Strings.GetString(StringName.FieldEntryIncorrect) + "'";
                // Both forms are valid JavaScript expressions: the default is a quoted literal and
                // the custom one is a lookup call. Either can be dropped unquoted into the {2}
                // slot of the VType templates.
                if (!string.IsNullOrEmpty(control.ErrorMessage))
                {
                    // Get from ID if there is a error message for the textbox
                    msgNum = string.Format(
                    CultureInfo.InvariantCulture,
                    "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control).Id, "errormessage"));
                }

                // Check the type of format or validation
                if (control.FieldType == FieldTypesTextBox.Boolean)
                {
                    // control.Format is read without a null check, so it must be set for Boolean
                    // and TextBox fields. A custom expression uses the case-sensitive
                    // CustomVTypesJS. Doubling backslashes keeps them intact inside the
                    // single-quoted JavaScript string, so \d+ is written as \\d+ and read back by
                    // JavaScript as \d+.
                    if (!string.IsNullOrEmpty(control.Format.Expression))
                    {
                        // Set custom expresion
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(CultureInfo.InvariantCulture, this.CustomVTypesJS, this.ControlVariableName, control.Format.Expression.Trim().Replace("\\", "\\\\"), msgNum), IndentLevel.Three);
                    }
                    else
                    {
                        // Set the custon validation for boolean
                        formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.BooleanVTypesJS,
                            this.ControlVariableName,
                            "^(Yes|No|yes|no|0|-1|True|False|true|false)$",
                            msgNum),
                        IndentLevel.Three);
                    }

                    // Set the format
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox format", IndentLevel.Three);
                    // The template only refers to {0}, so the control variable name fills both the
                    // receiver and the quoted argument. That matches the VType name registered
                    // above, which is also the variable name.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFormatJS, this.ControlVariableName), IndentLevel.Three);
                }
                else if (control.FieldType == FieldTypesTextBox.Password)
                {
                    // Password fields get no VType or format statement, only the password flag.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox password", IndentLevel.Three);
                    // Takes only the control variable name.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setPasswordJS, this.ControlVariableName), IndentLevel.Three);
                }
                else if (control.FieldType == FieldTypesTextBox.Email)
                {
                    // Email fields get no VType or mask-specific validation here, only the email
                    // flag.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox Email", IndentLevel.Two);
                    // Takes only the control variable name.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setEmailJS, this.ControlVariableName), IndentLevel.Three);
                }
                else if (control.FieldType == FieldTypesTextBox.Url)
                {
                    // Url fields are handled like Email, with a single flag statement.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox URL", IndentLevel.Two);
                    // Takes only the control variable name.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setUrlJS, this.ControlVariableName), IndentLevel.Three);
                }
                else
                {
                    // A plain TextBox gets a VType and a format only when a Format expression is
                    // present. With no expression it has no pattern validation.
                    if (!string.IsNullOrEmpty(control.Format.Expression))
                    {
                        // Set custom expresion
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(CultureInfo.InvariantCulture, this.CustomVTypesJS, this.ControlVariableName, control.Format.Expression.Trim().Replace("\\", "\\\\"), msgNum), IndentLevel.Three);

                        // Set the format
                        formOutput.ClientSideCode.AddCommentStatement("// Set TextBox format", IndentLevel.Three);
                        // As with Boolean, the variable name serves as both the receiver and the
                        // format name.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFormatJS, this.ControlVariableName), IndentLevel.Three);
                    }
                }

                // With no mask the placeholder becomes a bare null. Otherwise the mask is
                // single-quoted with its backslashes doubled, so a mask of 99\-99 is written as
                // '99\\-99'.
                mask = string.IsNullOrEmpty(control.Mask) ? "null" : string.Format(CultureInfo.InvariantCulture, "'{0}'", control.Mask.Replace("\\", "\\\\"));
                // This must come after LoadFromTemplate above, since the placeholder only exists
                // in the TextBox and TextArea templates.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Mask@", mask);
                // Returning here keeps the DateTime, numeric and color branches from loading a
                // second template.
                return;
            }
            
            // Used only in the DateTime branch for the value-when-empty lookup.
            string defaultValue;
            // DateTime
            if (control.FieldType == FieldTypesTextBox.DateTime)
            {
                // We are dealing with datetime fields
                formOutput.ClientSideCode.LoadFromTemplate(this.CalendarJS);

                // The format is chosen by exact identity name. "US DateTime" maps to the client
                // date format m/d/Y and the invalid-text pattern MM/dd/yyyy, and names not matched
                // here get neither statement.
                if (control.Format.Identity.Name == "US DateTime")
                {
                    // Add the format for this field
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox format", IndentLevel.Three);
                    // The first pattern is the client date format and the second, in the next
                    // statement, is the text shown when a date is invalid.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetDateFormatJS, this.ControlVariableName, "m/d/Y"), IndentLevel.Three);

                    // Add the custom Text error message
                    formOutput.ClientSideCode.AddCommentStatement("// Update TextBox InvalidText", IndentLevel.Three);
                    // Uses the MM/dd/yyyy pattern for the invalid-text message.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.UpdateInvalidTextJS, this.ControlVariableName, "MM/dd/yyyy"), IndentLevel.Three);
                }
                else if (control.Format.Identity.Name == "UK DateTime" || control.Format.Identity.Name == "UK Date")
                {
                    // Add the format for this field
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox format", IndentLevel.Three);
                    // Both UK names share the day-first format d/m/Y.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetDateFormatJS, this.ControlVariableName, "d/m/Y"), IndentLevel.Three);

                    // Add the custom Text error message
                    formOutput.ClientSideCode.AddCommentStatement("// Update TextBox InvalidText", IndentLevel.Three);
                    // Uses the dd/MM/yyyy pattern for the invalid-text message.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.UpdateInvalidTextJS, this.ControlVariableName, "dd/MM/yyyy"), IndentLevel.Three);
                }

                // Add the min and max values for this field
                DateTime minValue;
                // Filled by TryParse below and used only when parsing succeeds.
                DateTime maxValue;
                // DateTime.TryParse uses the current culture, and a null or unparsable MinValue
                // skips the min date without error.
                if (DateTime.TryParse(control.MinValue, out minValue))
                {
                    // A value equal to DateTime.MinValue is treated as no limit.
                    // Convert.ToDateTime on a DateTime returns it unchanged.
                    if (Convert.ToDateTime(minValue, CultureInfo.InvariantCulture) > DateTime.MinValue)
                    {
                        // The date is formatted with the "F" full date and time pattern of the
                        // current culture.
                        formOutput.ClientSideCode.AddCommentStatement("// Set TextBox min date", IndentLevel.Three);
                        // The formatted date is placed inside single quotes by setMinDateJS.
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(
                            CultureInfo.InvariantCulture,
                            this.setMinDateJS,
                            this.ControlVariableName,
                            Convert.ToDateTime(minValue, CultureInfo.InvariantCulture).ToString("F", CultureInfo.CurrentCulture)),
                            IndentLevel.Three);
                    }
                }

                // Parsed the same way as the min date, and a value that cannot be parsed emits
                // nothing.
                if (DateTime.TryParse(control.MaxValue, out maxValue))
                {
                    // DateTime.MinValue again means no limit.
                    if (Convert.ToDateTime(maxValue, CultureInfo.InvariantCulture) > DateTime.MinValue)
                    {
                        // Formatted with the same current-culture "F" pattern as the min date.
                        formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max date", IndentLevel.Three);
                        // The formatted date is placed inside single quotes by setMaxDateJS.
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(
                            CultureInfo.InvariantCulture,
                            this.setMaxDateJS,
                            this.ControlVariableName,
                            Convert.ToDateTime(maxValue, CultureInfo.InvariantCulture).ToString("F", CultureInfo.CurrentCulture)),
                            IndentLevel.Three);
                    }
                }

                // Determine the default raw value depending on the value when empty
                if (string.IsNullOrEmpty(control.ValueWhenEmpty) || control.ValueWhenEmpty == "null")
                {
                    // Unlike the plain TextBox rule, an empty string here also maps to null.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyNullJS, this.ControlVariableName), IndentLevel.Three);
                }
                else
                {
                    // Looks up the "nullvalue" key at runtime, the same way as for plain text
                    // boxes.
                    defaultValue = string.Format(
                        CultureInfo.InvariantCulture,
                        "Forms.Common.Lang.GetLocaleString('{0}')",
                        GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, (control).Id, "nullvalue"));
                    // The lookup expression is passed unquoted, so it runs as JavaScript.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setValueWhenEmptyJS, this.ControlVariableName, defaultValue), IndentLevel.Three);
                }

                // Calendar fields have no @Mask@ or @CurrencySymbol@ to fill, so nothing else is
                // needed.
                return;
            }

            // Number (Integer), Currency, Percentage and Decimal
            if (control.FieldType == FieldTypesTextBox.Number || control.FieldType == FieldTypesTextBox.Integer || control.FieldType == FieldTypesTextBox.Currency || control.FieldType == FieldTypesTextBox.Percentage || control.FieldType == FieldTypesTextBox.Decimal)
            {
                // We are dealing with numeric fields
                formOutput.ClientSideCode.LoadFromTemplate(this.NumericTextBoxJS);

                // Every numeric type, including Currency and Percentage, gets the number input
                // type.
                formOutput.ClientSideCode.AddCommentStatement("// set inputtype to number", IndentLevel.Three);
                // Takes only the control variable name.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                    CultureInfo.InvariantCulture, this.setInputTypeNumberJS, this.ControlVariableName), IndentLevel.Three);

                // Add the min and max values for this field
                if (!string.IsNullOrEmpty(control.MinValue))
                {
                    // MinValue must parse as a decimal under invariant culture, for example
                    // "10.5", or Convert.ToDecimal throws. It is written back in invariant form so
                    // the script always gets a dot as the decimal separator.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox min value", IndentLevel.Three);
                    // The converted value is written unquoted, so the script receives a number.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setMinValueJS,
                            this.ControlVariableName,
                            Convert.ToDecimal(control.MinValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)),
                        IndentLevel.Three);
                }

                // Same parsing rule as the min value, and an empty MaxValue emits nothing.
                if (!string.IsNullOrEmpty(control.MaxValue))
                {
                    // The value is converted and written in invariant form, the same way as the
                    // min value.
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max value", IndentLevel.Three);
                    // The converted value is written unquoted, so the script receives a number.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setMaxValueJS,
                            this.ControlVariableName,
                            Convert.ToDecimal(control.MaxValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)),
                        IndentLevel.Three);
                }

                // Number and Integer never allow decimals, whatever AllowDecimals says, so false
                // is hard-coded.
                if (control.FieldType == FieldTypesTextBox.Number || control.FieldType == FieldTypesTextBox.Integer)
                {
                    // Like the text content, this goes into the initialization section rather than
                    // the plain code statements.
                    formOutput.ClientSideCode.AddInitializationCommentStatement("// Set TextBox allow decimal", IndentLevel.Three);
                    // The literal false is passed as the flag.
                    formOutput.ClientSideCode.AddInitializeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.setAllowDecimalJS, this.ControlVariableName, "false"), IndentLevel.Three);
                }

                // Currency, Percentage and Decimal pass both the AllowDecimals flag and
                // DecimalPrecision. For example, true with precision 2 emits
                // setAllowDecimal2(true,2).
                if (control.FieldType == FieldTypesTextBox.Currency || control.FieldType == FieldTypesTextBox.Percentage || control.FieldType == FieldTypesTextBox.Decimal)
                {
                    // Also added to the initialization section.
                    formOutput.ClientSideCode.AddInitializationCommentStatement("// Set TextBox allow decimal", IndentLevel.Three);
                    // AllowDecimals is lowercased into a JavaScript boolean literal.
                    formOutput.ClientSideCode.AddInitializeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.setAllowDecimal2JS,
                        this.ControlVariableName,
                        control.AllowDecimals.ToString().ToLowerInvariant(),
                        control.DecimalPrecision),
                        IndentLevel.Three);
                }

                // Add the max length
                formOutput.ClientSideCode.AddCommentStatement("// Set TextBox max length", IndentLevel.Three);
                // Numeric fields get a max length as well, emitted after the decimal settings.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetMaxLengthJS,
                        this.ControlVariableName,
                        control.MaxLength.ToString(CultureInfo.InvariantCulture)),
                    IndentLevel.Three);

                // Deploy the currency symbol if any.
                string currencySymbol = this.GetCurrencySymbol(control.CurrencyCode);
                // A missing symbol becomes a bare null in the script call, and a found symbol is
                // single-quoted.
                string currencyValue = string.IsNullOrEmpty(currencySymbol) ? "null" : string.Format(CultureInfo.InvariantCulture, "'{0}'", currencySymbol);
                // Filled after the numeric template is loaded, since only that template has this
                // placeholder.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CurrencySymbol@", currencyValue);
                // Returning here keeps the numeric output from also matching the color branch.
                return;
            }

            // Color
            if (control.FieldType == FieldTypesTextBox.Color)
            {
                // A color field gets only its creation call, because its template has no mask or
                // currency placeholders. A FieldType matched by none of these branches loads no
                // template at all.
                formOutput.ClientSideCode.LoadFromTemplate(this.ColorJS);
            }
        }

        /// <summary>
        /// Gets the currency symbol associated with the given code.
        /// </summary>
        /// <param name="code">The currency code to get.</param>
        /// <returns>The currency symbol.</returns>
        private string GetCurrencySymbol(string code)
        {
            // A null or empty code returns null without contacting the server.
            if (!string.IsNullOrEmpty(code))
            {
                // A failing service call is handled below, where one error is treated as no
                // symbol.
                try
                {
                    // The using block disposes the channel factory whether the lookup returns or
                    // throws.
                    using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IServerService> serverFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        // A new channel is created from the factory for this single lookup.
                        Core.Model.Interfaces.Services.IServerService serverSvc = serverFactory.CreateChannel();

                        // The lookup runs under the global system session rather than a user
                        // session.
                        Core.Model.CurrencyCodes.CurrencyCode currencyCode = serverSvc.GetCurrencyCode(GlobalSettings.SystemSessionId, code);

                        // A missing currency or one with an empty symbol falls through to null,
                        // just like an unknown code.
                        if (currencyCode != null && !string.IsNullOrEmpty(currencyCode.Symbol))
                        {
                            // The symbol is returned as stored, and the caller quotes it for the
                            // script.
                            return currencyCode.Symbol;
                        }
                    }
                }
                catch (Exception error)
                {
                    // Only an error whose message equals the invalid-session string is swallowed,
                    // and the method then returns null. All other errors are rethrown.
                    if (error.Message != ErrorStrings.GetErrorString(ErrorCode.InvalidSession))
                    {
                        // A bare throw keeps the original stack trace.
                        throw;
                    }
                }
            }

            // Null tells the caller to emit JavaScript null for the currency symbol.
            return null;
        }        
    }
}
