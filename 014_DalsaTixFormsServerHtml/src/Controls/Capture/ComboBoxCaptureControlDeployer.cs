/*
 * Generates the browser script for a combo box capture control on a form. Deploy takes the base
 * deployer output and adds the client-side code, then the server-side events. The client code
 * starts from the field definition built by CreateField, loaded as a template. Statements for data
 * rows, label, read-only state, styles, mini viewer and dual display are then added, and mini
 * viewer placeholders are filled in after loading. The last step names the script variable that
 * stands for the control, which is either the combo box itself or its mini viewer container.
 */
#define CODE_ANALYSIS

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    #region Using Directives
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.Integration.Common;
    #endregion

    /// <summary>
    /// Represents a Control Deployer which writes out the HTML/JS for a combo box capture control
    /// in a given Form.
    /// </summary>
    public class ComboBoxCaptureControlDeployer : CaptureControlDeployer
    {
        #region Constants

        /// <summary>
        /// Combo box creation script
        /// </summary>
        private readonly string ComboBoxJS = @"var {0} = this.controlManager.createComboBoxCaptureControl({0}fieldDef, this.handleComboBoxExpanded, {0}Config);";

        /// <summary>
        /// Set Capture Field Style script
        /// </summary>
        private readonly string SetCaptureFieldStyleJS = @"{0}.setFieldStyle('height: {1}px;');";

        /// <summary>
        /// Input Width Place Holder
        /// </summary>
        private readonly string InputWidthPlaceHolder = "@InputWidth@";

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCaptureControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="events">The events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">An instance of <see cref="FormTargetDevice"/>.</param>
        public ComboBoxCaptureControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Set in the constructor, so the value is already in place when Deploy calls
            // base.Deploy.
            this.DeployControlId = false;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Deploys the specified Form and returns the HTML/JavaScript needed to properly
        /// display the given Form inside of a web browser.
        /// </summary>
        /// <param name="formTargetDevice">Target environment in which form needs to open</param>
        /// <returns>
        /// The deployer output for the specified Form.
        /// </returns>
        /// <param name="isDefaultSite">Is Default Site</param>
        /// <exception cref="ArgumentNullException">Form cannot be null.</exception>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // If FormControl is not a ComboBoxCaptureControl, the cast yields null, and that null
            // reaches CreateField's not-null validation through DeployClientSideCode.
            var control = this.FormControl as ComboBoxCaptureControl;
            // The base output is produced first, so everything added below extends it rather than
            // replacing it.
            var output = base.Deploy(formTargetDevice, isDefaultSite);

            // Client-side code is added before the server-side event wiring, and both write into
            // the same output object.
            this.DeployClientSideCode(output, control, formTargetDevice);
            this.DeployServerSideEvents(output, control);
            return output;
        }

        #endregion  Public Methods

        #region Protected Methods

        /// <summary>
        /// Deploys the control with hidden flag.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Hidden-flag deployment is routed to the inherited method that handles both the
            // visible and the hidden state.
            this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Deploys JavaScript items for this form control.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        /// <param name="formTargetDevice">Target environment in which Form needs to show</param>
        /// <exception cref="ArgumentNullException">Form cannot be null.</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToItem(System.String)", Justification = "Test Purpose")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MiniViewerContainer", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, ComboBoxCaptureControl control, FormTargetDevice formTargetDevice)
        {
            // Only formOutput is checked here; the control is checked later in CreateField.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            this.DeployClientSideControl(formOutput, control);
            // Event script is added after the control body so that it follows the control's
            // creation code.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
            // Selects the variable recorded as the output item. For ControlVariableName "cbo1"
            // this is "cbo1" without a mini viewer and "cbo1MiniViewerContainer" with one.
            if (!control.ShowMiniViewer)
            {
                formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
            }
            else
            {
                var sControlVariableName = string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer", this.ControlVariableName);
                formOutput.ClientSideCode.AppendToItem(sControlVariableName);
            }
        }

        /// <summary>
        /// Deploys the client side control.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required in this case")]
        private void DeployClientSideControl(FormControlDeployerOutput formOutput, ComboBoxCaptureControl control)
        {
            // The field definition, config and creation script from CreateField become the base of
            // the code, and every later statement is added after them.
            formOutput.ClientSideCode.LoadFromTemplate(this.CreateField(control).ClientSideCode.Code);
            // Row data goes in as initialize statements rather than code statements, keeping it
            // separate from the styling statements below.
            this.SetComboBoxData(control, formOutput);

            this.SetControlHeight(formOutput, control, control.LabelPosition, control.Label);

            // Label script is emitted only when a label object exists and ShowLabel is set;
            // otherwise the else branch blanks the label.
            if (control.Label != null && control.ShowLabel)
            {
                var labelText = string.Empty;
                // labelText is a script expression, not a literal: the label text is resolved at
                // run time by looking up its string mapping key. That is why it is passed to the
                // setters below without quotes.
                labelText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Label.Id, "text"));

                ////Label Script 
                if (!control.ShowMiniViewer)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label text", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, this.ControlVariableName, labelText), IndentLevel.Two);

                    // Sets the LabelText
                    this.DeployLabelTextProperty(formOutput, labelText);

                    formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label width", IndentLevel.Three);
                    // Width and height use the invariant culture so that numbers never pick up
                    // locale separators in the script.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, this.ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);

                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, this.ControlVariableName, control.Label.Height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }
                else
                {
                    // In mini viewer mode the label is found by component id, the variable name
                    // plus "Label"; for "cbo1" this reads Ext.getCmp('cbo1Label') into cbo1label.
                    formOutput.ClientSideCode.AddInitializeStatement(
                       "var " + this.ControlVariableName + "label = Ext.getCmp('" + this.ControlVariableName + "Label');",
                       IndentLevel.Three);
                    // The text is set only if the lookup found a component, so a missing label
                    // component does not stop the script.
                    formOutput.ClientSideCode.AddInitializeStatement(
                        "if(" + this.ControlVariableName + "label)" +
                        this.ControlVariableName + "label.setText(" + labelText + ")",
                        IndentLevel.Three);
                }
            }
            else
            {
                // With no label to show, the script still sets label width 0 and an empty label.
                // The empty text is wrapped in quotes because the format inserts it as a raw
                // script expression, like the locale call above.
                formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label width", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, this.ControlVariableName.Trim(), 0), IndentLevel.Three);
                formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, this.ControlVariableName.Trim(), "'" + string.Empty + "'"), IndentLevel.Three);
                this.DeployLabelTextProperty(formOutput, "'" + string.Empty + "'");
            }

            // Read-only and state statements follow the label statements whichever label branch
            // ran.
            this.DeployReadOnlyForField(formOutput, control.ReadOnly);
            this.DeployState(formOutput, control);

            ////Label Styles
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Component && control.Label.Font != null)
            {
                // Component-styled labels get explicit font settings. The booleans and alignment
                // are lowercased so "True" becomes the script literal "true". A Default label with
                // no font, or with another source, gets no font statement.
                formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, this.ControlVariableName, control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.MasterStyle && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                // Master-style labels add a CSS class instead of inline font values, but only when
                // the class name is non-empty.
                formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClassExtraJS, this.ControlVariableName, control.Label.Font.CssClass), IndentLevel.Three);
            }

            // Sets the input's height inline; for "cbo1" with Height 30 this emits
            // cbo1.setFieldStyle('height: 30px;');
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetCaptureFieldStyleJS, this.ControlVariableName, control.Height), IndentLevel.Three);

            if (control.ShowMiniViewer)
            {
                // These placeholders come from the mini viewer code that CreateField appended, so
                // the replacement must run after the template has been loaded.
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@", control.Name.Trim());
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@ControlVarName@", this.ControlVariableName);
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", control.Width.ToString(CultureInfo.InvariantCulture));
                // The inner input is 17 pixels narrower than the control; a Width of 200 fills
                // @InputWidth@ with 183.
                formOutput.ClientSideCode.ReplaceCodePlaceholder(InputWidthPlaceHolder, (control.Width - 17).ToString(CultureInfo.InvariantCulture));
                this.CreateClientSideCodeForMiniViewer(formOutput, control);
            }

            // Dual display shows text and value columns. It installs a custom item template and
            // replaces the combo's query function with the control manager's override.
            if (control.Display == Display.Dual)
            {
                var textColumnWidthStr = control.TextColumnWidth.ToString(CultureInfo.InvariantCulture);
                var valueColumnWidthStr = control.ValueColumnWidth.ToString(CultureInfo.InvariantCulture);
                // For "cbo1" with column widths 100 and 80 and Width 200 this emits cbo1.tpl =
                // GetDropdownDisplayTemplate(100, 80, 200);
                var codeTemplate = string.Format(CultureInfo.InvariantCulture, "{0}.tpl = GetDropdownDisplayTemplate({1}, {2}, {3});", this.ControlVariableName, textColumnWidthStr, valueColumnWidthStr, control.Width);
                var overrideDoQueryFun = string.Format(CultureInfo.InvariantCulture, "{0}.doQuery = thisForm.controlManager.overrideComboBoxDoQuery;", this.ControlVariableName);
                formOutput.ClientSideCode.AddCodeStatement(codeTemplate, IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(overrideDoQueryFun, IndentLevel.Three);
            }
        }

        /// <summary>
        /// Creates the field.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>deployer output of capture control</returns>
        /// <exception cref="ArgumentNullException">control cannot be null</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Needs to be lower case.")]
        private DeployerOutput CreateField(ComboBoxCaptureControl control)
        {
            // Validated before base.CreateField reads the control.
            ArgumentValidator.ValidateForNotNull("control", control);

            // Builds on the base field definition, and each statement below adds one property to
            // the same fieldDef script object.
            var output = base.CreateField(control);
            // The field name is trimmed so that surrounding spaces do not end up inside the quoted
            // script string.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.fieldName = '{1}';", this.ControlVariableName, control.FieldName.Trim()), IndentLevel.Three);

            if (control.Label != null && control.ShowLabel)
            {
                // Label text is escaped because it is placed inside a single-quoted script
                // literal. The label position enum name is lowercased to form the alignment value.
                output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.displayName = '{1}';", this.ControlVariableName, JavaScriptCodeGenerator.EscapeJSSpecialCharacters(control.Label.Text)), IndentLevel.Two);
                output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.labelAlign = '{1}';", this.ControlVariableName, control.LabelPosition.ToString().ToLowerInvariant()), IndentLevel.Two);
            }

            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.readonly = {1};", this.ControlVariableName, control.ReadOnly.ToString().ToLowerInvariant()), IndentLevel.Two);
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.style = 2;", this.ControlVariableName), IndentLevel.Two);
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.height = {1};", this.ControlVariableName, control.Height), IndentLevel.Two);
            // The field is editable only for the ReadWrite behaviour; any other behaviour emits
            // false.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.editable = {1};", this.ControlVariableName, (control.Behaviour == Behaviour.ReadWrite).ToString().ToLowerInvariant()), IndentLevel.Two);
            // Field and label styles repeat the control height in pixels with a fixed 16pt font
            // size.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.fieldStyle = \"height: {1}px; font-size: 16pt\";", this.ControlVariableName, control.Height), IndentLevel.Two);
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.labelStyle = \"height: {1}px; font-size: 16pt; overflow: hidden\";", this.ControlVariableName, control.Height), IndentLevel.Two);
            // Doubled braces are string.Format escapes, so "cbo1" produces var cbo1Config = {};
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0}Config = {{}};", this.ControlVariableName), IndentLevel.Two);
            // The width is computed by the base from the label visibility, label and position, and
            // mini viewer setting.
            var controlWidth = this.GenerateControlWidth(control, control.ShowLabel, control.Label, control.LabelPosition, control.ShowMiniViewer);
            // In a fluid layout a mini viewer control takes the full width: the width becomes the
            // quoted script string '100%' and flex is set to 1.
            if (control.ShowMiniViewer && this.Form.FormLayout == FormLayout.Fluid)
            {
                controlWidth = "'100%'";
                output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}Config.flex = 1;", this.ControlVariableName), IndentLevel.Two);
            }

            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}Config.width = {1};", this.ControlVariableName, controlWidth), IndentLevel.Two);
            // Emitted after the field definition and config are complete and before the creation
            // call that consumes them.
            this.CallUpdateInheritedField(output);
            // Creates the combo box from cbo1fieldDef and cbo1Config, passing the form's
            // handleComboBoxExpanded as the expand handler.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.ComboBoxJS, this.ControlVariableName), IndentLevel.Two);

            if (control.ShowMiniViewer)
            {
                // The mini viewer script is appended after the creation call. Its @Name@, @Width@
                // and similar placeholders are filled later in DeployClientSideControl.
                var miniViewerOutput = this.CreateMiniViewerControl(control, control.MiniViewerWidth);
                output.ClientSideCode.AppendToCode(miniViewerOutput.ClientSideCode.Code);
            }

            return output;
        }

        /// <summary>
        /// Sets the combo box data.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="formOutput">The form output.</param>
        private void SetComboBoxData(ComboBoxCaptureControl control, FormControlDeployerOutput formOutput)
        {
            // Collects the script rows; AddItem leaves a trailing comma after each row.
            StringBuilder data = new StringBuilder();
            // A default selection with display text always becomes the first row; a null value
            // becomes an empty string.
            if (control.DefaultSelection != null && !string.IsNullOrEmpty(control.DefaultSelection.DisplayText))
            {
                this.AddItem(data, control.DefaultSelection.DisplayText.Replace("'", @"\'"), (control.DefaultSelection.Value ?? string.Empty).Replace("'", @"\'"));
            }

            // Items take precedence over StaticData, and an Items entry serves as both its text
            // and its value.
            if (control.Items.Count > 0)
            {
                foreach (string item in control.Items)
                {
                    // Entries whose text equals the default selection's text are skipped, so the
                    // default row is not listed twice.
                    if (control.DefaultSelection == null || string.IsNullOrEmpty(control.DefaultSelection.DisplayText) || control.DefaultSelection.DisplayText != item)
                    {
                        this.AddItem(data, item.Replace("'", @"\'"), item.Replace("'", @"\'"));
                    }
                }

                // Drops the last row's trailing comma. A row always exists here: every skipped
                // item matches the default text, which means the default row was added.
                data.Remove(data.Length - 1, 1);
            }
            else if (control.StaticData.Count > 0)
            {
                foreach (var item in control.StaticData)
                {
                    if (control.DefaultSelection == null || string.IsNullOrEmpty(control.DefaultSelection.DisplayText) || control.DefaultSelection.DisplayText != item.DisplayText)
                    {
                        // Single quotes are escaped because AddItem wraps both text and value in
                        // single-quoted script literals, as in the Items branch and the default
                        // selection.
                        this.AddItem(data, item.DisplayText.Replace("'", @"\'"), item.Value.Replace("'", @"\'"));
                    }
                }

                // Same trailing-comma removal for static data, by the same reasoning.
                data.Remove(data.Length - 1, 1);
            }

            // Without Items or StaticData no data script is emitted at all, even if a default
            // selection produced a row.
            if (control.Items.Count > 0 || control.StaticData.Count > 0)
            {
                StringBuilder fields = new StringBuilder();
                // The columns are named 'Text' and 'Value', matching the two values in each row.
                fields.Append(string.Format(CultureInfo.InvariantCulture, "'{0}',", "Text"));
                fields.Append(string.Format(CultureInfo.InvariantCulture, "'{0}'", "Value"));
                formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "var {0}fields = [ {1} ];", this.ControlVariableName, fields.ToString()), IndentLevel.Three);
                formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "var {0}data = [ {1} ];", this.ControlVariableName, data.ToString()), IndentLevel.Three);
                // Binds the columns and rows to the combo box; for "cbo1" this emits
                // cbo1.setColumnData(cbo1fields, cbo1data);
                formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setColumnData({0}fields, {0}data);", this.ControlVariableName), IndentLevel.Three);
            }      
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        private void AddItem(StringBuilder data, object key, object value)
        {
            // Each row goes on its own indented line. Key "A" with value "1" appends a newline and
            // then ['A', '1' ],. Callers escape single quotes before calling because the key and
            // value are inserted as they are.
            data.AppendLine();
            data.Append("\t\t\t\t [");
            data.Append("'" + key + "', ");
            data.Append("'" + value + "' ");
            data.Append("],");
        }

        #endregion private methods
    }
}
