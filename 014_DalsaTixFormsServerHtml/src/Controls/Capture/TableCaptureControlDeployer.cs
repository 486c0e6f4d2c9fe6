/*
 * Builds the client-side JavaScript and server-side event output for a table capture control on an
 * HTML form. Deploy first takes the inherited output, then adds client code and finally server
 * events. CreateField assembles a script that fills a `<var>fieldDef` object with table settings
 * and one column definition per column, then ends with the statement that creates the table field
 * from that object. DeployClientSideControl loads that script as the template, adds an optional
 * field-name call, and then event code and the control variable name are appended in that order.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    public class TableCaptureControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// Format arguments: {0} is the control variable name, which also prefixes the `fieldDef`
        /// object it passes, so every `fieldDef` statement must come before this one; {1} is the
        /// generated width and {2} the lower-case auto-height flag.
        /// </summary>
        private readonly string TableJS = "var {0} = this.controlManager.createTableCaptureField({0}fieldDef, this.handleComboBoxExpanded, this, {1},{2});" + Environment.NewLine;

        /// <summary>
        /// Called on the variable that TableJS declares, so it only works after the creation
        /// statement has been loaded into the output.
        /// </summary>
        private readonly string FieldNameJS = "{0}.setFieldName('{1}'); " + Environment.NewLine;

        public TableCaptureControlDeployer(short cellOrientation, FormControl formControl,
            FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Clears the inherited flag in the constructor, so it is already set before any Deploy
            // call.
            DeployControlId = false;
        }

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The `as` cast gives null when FormControl is not a table control; that null first
            // reaches CreateField, whose not-null check runs before any member of the control is
            // read.
            TableCaptureControl control = FormControl as TableCaptureControl;

            // Generated client-side code
            FormControlDeployerOutput formDeployerOutput = base.Deploy(formTargetDevice, isDefaultSite);
            // Client code is added to the output the base class has already produced, so the base
            // Deploy must run first.
            DeployClientSideCode(formDeployerOutput, control, formTargetDevice);

            // Generated Server-side Code (Events)
            DeployServerSideEvents(formDeployerOutput, control);                        

            return formDeployerOutput;
        }

        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput, FormControl control)
        {          
            // Table controls send the hidden-flag case to the combined visible-and-hidden variant
            // instead of the inherited behaviour.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, TableCaptureControl control,
            FormTargetDevice formTargetDevice)
        {
            // Checks the output before anything is written into it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Layout + properties
            DeployClientSideControl(formOutput, control);

            // Events
            DeployClientSideEventCode(control, formOutput, formTargetDevice);
                                    
            // Runs last, after the control script and its event code have been emitted.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }               

        private void DeployClientSideControl(FormControlDeployerOutput formOutput, TableCaptureControl control)
        {
            // The template is the whole script from CreateField: the field definition, the column
            // definitions and the final creation statement.
            formOutput.ClientSideCode.LoadFromTemplate(CreateField(control).ClientSideCode.Code);

            // Inject Field Name
            if (!string.IsNullOrEmpty(control.FieldName))
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FieldNameJS, ControlVariableName, control.FieldName), IndentLevel.Three);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case required!")]
        private new DeployerOutput CreateField(TableCaptureControl control)
        {
            ArgumentValidator.ValidateForNotNull("control", control);

            DeployerOutput formOutput = base.CreateField(control);

            // FieldName is trimmed before it is embedded but not escaped; a null FieldName is
            // written as an empty string.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.fieldName = '{1}';", ControlVariableName, (control.FieldName ?? string.Empty).Trim()), IndentLevel.Three);

            // Read-only is the inverse of Enabled. Booleans go through ToString and lower-casing
            // to become JavaScript literals, e.g. Enabled false gives `readonly = true;`.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.readonly = {1};", ControlVariableName, (!control.Enabled).ToString().ToLowerInvariant()), IndentLevel.Two);
            // The style value is the same for every table control.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.style = 3;", ControlVariableName), IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.displayName = '{1}';", ControlVariableName, JavaScriptCodeGenerator.EscapeJSSpecialCharacters(control.DisplayName)), IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.toolbarVisible = {1};", ControlVariableName, control.ShowToolBar.ToString().ToLowerInvariant()), IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.autofit = {1};", ControlVariableName, control.AutoFitColumns.ToString().ToLowerInvariant()), IndentLevel.Two);
            // With no columns, the `columnDefs` array is never created, and the script moves
            // straight to the auto-height check.
            if (control.Columns.Count > 0)
            {
                // The counter starts at 1 and names each column's variables, e.g. `columnDef1`,
                // `columnData1` and `valueArray1`, so names stay distinct while all columns share
                // one script scope.
                int columnCount = 1;
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.columnDefs = new Array();", ControlVariableName), IndentLevel.Two);
                foreach (TableCaptureControlColumn column in control.Columns)
                {
                    formOutput.ClientSideCode.AddNewLine();
                    // Doubled braces are escapes in string.Format, so this emits `var columnDef1 =
                    // {};`.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var columnDef{0} = {{}};", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.header = '{1}';", columnCount.ToString(CultureInfo.InvariantCulture), JavaScriptCodeGenerator.EscapeJSSpecialCharacters(column.Header)), IndentLevel.Two);
                    // The column id is written inside single quotes and escaped, like the header.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.id = '{1}';", columnCount.ToString(CultureInfo.InvariantCulture), JavaScriptCodeGenerator.EscapeJSSpecialCharacters(column.Title)), IndentLevel.Two);
                    // The field name is looked up at run time by the client-side GetCaptureField,
                    // using the control id, the form's CaptureReferenceType and the column's
                    // identity id.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.fieldName = GetCaptureField('{1}', thisForm.CaptureReferenceType, '{2}').Name;", columnCount.ToString(CultureInfo.InvariantCulture), control.Id, column.Identity.Id), IndentLevel.Two);
                    // The invariant culture keeps the number free of culture-specific separators,
                    // so the script always gets the same digits.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.width = {1};", columnCount.ToString(CultureInfo.InvariantCulture), column.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                    // colStyle and fieldType map the same column style in two different ways, e.g.
                    // Checkbox gives colStyle 1 but fieldType 6.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.colStyle = {1};", columnCount.ToString(CultureInfo.InvariantCulture), MapColumnStyle(column.Style)), IndentLevel.Two);
                    // Editable is true only when Behaviour is Editable; readonly on the next line
                    // comes from the separate ReadOnly property, so both can be set independently.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.editable = {1};", columnCount.ToString(CultureInfo.InvariantCulture), (column.Behaviour == Behaviour.Editable).ToString().ToLowerInvariant()), IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.readonly = {1};", columnCount.ToString(CultureInfo.InvariantCulture), column.ReadOnly.ToString().ToLowerInvariant()), IndentLevel.Two);
                    // Hidden is the inverse of Visible.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.hidden = {1};", columnCount.ToString(CultureInfo.InvariantCulture), (!column.Visible).ToString().ToLowerInvariant()), IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.multiLine = {1};", columnCount.ToString(CultureInfo.InvariantCulture), column.Multiline.ToString().ToLowerInvariant()), IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.preserveLineBreaks = {1};", columnCount.ToString(CultureInfo.InvariantCulture), column.PreserveLineBreaks.ToString().ToLowerInvariant()), IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.fieldType = {1};", columnCount.ToString(CultureInfo.InvariantCulture), GetFieldType(column.Style)), IndentLevel.Two);
                    // Only SeparateText display writes the display flag and the two widths; in any
                    // other display mode they are left undefined on the column.
                    if (column.Display == Display.SeparateText)
                    {
                        string textColWidth = column.TextColumnWidth.ToString(CultureInfo.InvariantCulture);
                        string valueColWidth = column.ValueColumnWidth.ToString(CultureInfo.InvariantCulture);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.display = true;", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.textColWidth = {1};", columnCount.ToString(CultureInfo.InvariantCulture), textColWidth), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.valueColWidth = {1};", columnCount.ToString(CultureInfo.InvariantCulture), valueColWidth), IndentLevel.Two);
                    }
                    // Choice data is emitted only when the column has items, so columns without
                    // items get no `columnData` object.
                    if (column.Items.Count > 0)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var columnData{0} = {{}};", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnData{0}.headerColumns = ['Text','Value'];", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnData{0}.displayField = 'Text';", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnData{0}.valueField = 'Value';", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var valueArray{0} = new Array();", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        // Each item becomes a [text, value] pair, in the order given by
                        // `headerColumns`, which matches `displayField` and `valueField`.
                        foreach (ChoiceDataSourceEntity item in column.Items)
                        {
                            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "valueArray{0}.push([ '{1}', '{2}' ]);", columnCount.ToString(CultureInfo.InvariantCulture), JavaScriptCodeGenerator.EscapeJSSpecialCharacters(item.DisplayMember), JavaScriptCodeGenerator.EscapeJSSpecialCharacters(item.ValueMember)), IndentLevel.Two);
                        }
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnData{0}.valueArray = valueArray{0};", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "columnDef{0}.columnData = columnData{0};", columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                    }
                    // The column is pushed only after all of its properties are set, so
                    // `columnDefs` keeps the order of control.Columns.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.columnDefs.push(columnDef{1});", ControlVariableName, columnCount.ToString(CultureInfo.InvariantCulture)), IndentLevel.Two);
                    columnCount++;
                }
            }
            // Auto height is read only from a DocumentForm; any other form type passes false.
            bool enableTableAutoHeight = false;
            if (Form is DocumentForm)
            {
                enableTableAutoHeight = (Form as DocumentForm).EnableTableAutoHeight;
            }
            // Emitted last because it consumes the fully built `fieldDef`. The width comes from
            // GenerateControlWidth with fixed arguments, and the flag is lower-cased into a
            // JavaScript boolean.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, TableJS, ControlVariableName, GenerateControlWidth(control,false, null, LabelPosition.Left, false),enableTableAutoHeight.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Two);
            return formOutput;
        }

        /// <summary>
        /// Turns a column style into the client field type, using the values noted below; any style
        /// not listed returns 0.
        /// </summary>
        private short GetFieldType(TableCaptureControlColumnStyle style)
        {
            switch (style)
            {
                case TableCaptureControlColumnStyle.Button:
                    return 2; // 2 corresponds to AdvancedTableControlType.ControlType.Button
                case TableCaptureControlColumnStyle.Textbox:
                    return 3; // 3 corresponds to AdvancedTableControlType.ControlType.Edit
                case TableCaptureControlColumnStyle.Dropdown:
                    return 5; // 5 corresponds to AdvancedTableControlType.ControlType.Dropdown
                case TableCaptureControlColumnStyle.Checkbox:
                    return 6; // 6 Corresonds to AdvancedTableControlType.ControlType.Checkbox
                case TableCaptureControlColumnStyle.Label:
                    return 1; // 1 corresponds to AdvancedTableControlType.ControlType.Static
            }
            return 0;
        }

        /// <summary>
        /// Groups Label, Checkbox and Dropdown under 1, maps Button to 2 and Textbox to 3, and
        /// returns 0 for any other style.
        /// </summary>
        private short MapColumnStyle(TableCaptureControlColumnStyle colStyle)
        {
            switch (colStyle)
            {
                case TableCaptureControlColumnStyle.Label:
                case TableCaptureControlColumnStyle.Checkbox:
                case TableCaptureControlColumnStyle.Dropdown:
                    return 1;
                case TableCaptureControlColumnStyle.Button:
                    return 2;
                case TableCaptureControlColumnStyle.Textbox:
                    return 3;
            }
            return 0;
        }
    }
}
