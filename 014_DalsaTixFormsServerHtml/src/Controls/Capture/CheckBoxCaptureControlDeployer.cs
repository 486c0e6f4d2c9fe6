/*
 * Turns a check box capture control from the form model into generated client-side JavaScript and
 * server-side event output. Deploy runs the base deployment first, then adds client-side code,
 * then server-side events, all into the same output object. The client-side path starts with
 * CreateField, which writes the field definition, the config object and the statement that creates
 * the check box. DeployClientSideControl loads that code as a template and adds label, size,
 * read-only, state and font statements. When the mini viewer is shown, mini viewer code is
 * appended and a container variable, not the control variable, is appended as the item.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.Scripting;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    public class CheckBoxCaptureControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// The format fills {0} with the control variable name, so "chk1" gives "var chk1 =
        /// this.controlManager.createCaptureCheckBoxField(chk1fieldDef, chk1Config);"; chk1fieldDef
        /// and chk1Config must already be declared in the emitted code, which CreateField ensures
        /// by writing them first.
        /// </summary>
        private readonly string CheckBoxJS = "var {0} = this.controlManager.createCaptureCheckBoxField({0}fieldDef, {0}Config);" + Environment.NewLine;

        /// <summary>
        /// {1} is placed inside single quotes as it stands, with no trimming or escaping at this
        /// point.
        /// </summary>
        private readonly string FieldNameJS = "{0}.setFieldName('{1}'); " + Environment.NewLine;

        public CheckBoxCaptureControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Set in the constructor so the inherited DeployControlId flag is already false before
            // Deploy runs.
            DeployControlId = false;
        }

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The "as" cast yields null for any other control type; such a null is first checked
            // by the validation at the top of CreateField.
            CheckBoxCaptureControl control = FormControl as CheckBoxCaptureControl;
            // The base output is created first because every later step writes into it.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);

            // Client-side code goes in before the server-side events, and both use the same
            // output.
            DeployClientSideCode(output, control, formTargetDevice);
            DeployServerSideEvents(output, control);

            return output;
        }

        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Routes the inherited hidden-flag hook to the variant that handles both the visible
            // and the hidden state.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MiniViewerContainer", Justification = "Test Purpose")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToItem(System.String)", Justification = "Test Purpose")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, CheckBoxCaptureControl control, FormTargetDevice formTargetDevice)
        {
            // Only formOutput is validated here; the control is validated later, inside
            // CreateField.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The control's statements are written before its event code, and the item is appended
            // only after both.
            this.DeployClientSideControl(formOutput, control);
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Without the mini viewer the control variable itself is appended; with it, the
            // container name is appended instead, so "chk1" becomes "chk1MiniViewerContainer".
            if (!control.ShowMiniViewer)
            {
                formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
            }
            else
            {
                string miniViewerControlName = string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer", new object[] { this.ControlVariableName });
                formOutput.ClientSideCode.AppendToItem(miniViewerControlName);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want lower case!")]
        private void DeployClientSideControl(FormControlDeployerOutput formOutput, CheckBoxCaptureControl control)
        {
            // The code from CreateField is loaded first, so the field definition and the creation
            // statement come before the setFieldName call and every other statement added below.
            formOutput.ClientSideCode.LoadFromTemplate(CreateField(control).ClientSideCode.Code);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FieldNameJS, this.ControlVariableName, control.FieldName), IndentLevel.Field);

            // Height is set whether or not a label is shown.
            this.SetControlHeight(formOutput, control, control.LabelPosition, control.Label);
            if (control.Label != null && control.ShowLabel)
            {
                string labelText = string.Empty;
                // labelText is a JavaScript expression that looks up the locale string for the
                // label's "text" mapping, not a quoted literal, so the label statements below
                // insert it without quotes.
                labelText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", Constants.GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Label.Id, "text"));

                // Without the mini viewer the label text, width and height are set through the
                // inherited format strings; the mini viewer branch sets only the text.
                if (!control.ShowMiniViewer)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set Checkbox label text", IndentLevel.Field);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName, labelText), IndentLevel.ButtonStatement);

                    this.DeployLabelTextProperty(formOutput, labelText);

                    formOutput.ClientSideCode.AddCommentStatement("// Set CheckBox label width", IndentLevel.Field);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, this.ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Field);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelHeightJS, this.ControlVariableName, control.Label.Height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Field);
                }
                else
                {
                    // In the mini viewer case the label is found at initialize time through
                    // Ext.getCmp with the id variable name plus "Label", and the guard on the next
                    // statement skips setText when no such component exists.
                    formOutput.ClientSideCode.AddInitializeStatement("var " + ControlVariableName + "label = Ext.getCmp('" + ControlVariableName + "Label');", IndentLevel.Field);
                    formOutput.ClientSideCode.AddInitializeStatement("if(" + ControlVariableName + "label)" + ControlVariableName + "label.setText(" + labelText + ")", IndentLevel.Field);
                }
            }
            else
            {
                // When there is no label or it is hidden, the label width is set to "0" and the
                // label text to the JavaScript empty string literal ''; the variable name is
                // trimmed here but not in the other branch.
                formOutput.ClientSideCode.AddCommentStatement("// Set CheckBox label width", IndentLevel.Field);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, this.ControlVariableName.Trim(), "0"), IndentLevel.Field);

                formOutput.ClientSideCode.AddCommentStatement("// Set CheckBox label", IndentLevel.Field);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName.Trim(), "'" + string.Empty + "'"), IndentLevel.Field);

                this.DeployLabelTextProperty(formOutput, "'" + string.Empty + "'");
            }

            // Read-only and state statements are added after all label handling, for every
            // control.
            this.DeployReadOnlyForField(formOutput, control.ReadOnly);
            this.DeployState(formOutput, control);

            // Inline fonts apply only when Style is exactly "Default"; the booleans are lowercased
            // so True becomes the JavaScript literal true, and the text alignment enum name is
            // lowercased the same way.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Inline && control.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox font", IndentLevel.Field);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetFieldStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), control.TextAlignment.ToString().ToLowerInvariant()),
                       IndentLevel.Field);
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.Theme && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
            {
                // With theme styling a CSS class is applied instead of inline font values, and
                // only when CssClass is not null or empty.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox font", IndentLevel.Field);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Field);
            }

            // The label font follows the same rules as the control font but uses the label's own
            // Style, StyleSource and Font, and it also needs a non-null label.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Inline && control.Label.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label font", IndentLevel.Field);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetLabelStyleJS, this.ControlVariableName, control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()),
                       IndentLevel.Field);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Theme && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                // The theme case for the label uses SetLabelClassExtraJS rather than SetClassJS.
                formOutput.ClientSideCode.AddCommentStatement("// Set checkbox label font", IndentLevel.Field);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelClassExtraJS, this.ControlVariableName, control.Label.Font.CssClass), IndentLevel.Field);
            }
            
            // Mini viewer client code is added last, after all field and label statements.
            if (control.ShowMiniViewer)
            {
                this.CreateClientSideCodeForMiniViewer(formOutput, control);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is requied")]
        private DeployerOutput CreateField(CheckBoxCaptureControl control)
        {
            // This is the first check that the control is not null.
            ArgumentValidator.ValidateForNotNull("control", control);
            // The base field definition is created first, and the check box properties below are
            // added to it.
            DeployerOutput output = base.CreateField(control);
            // The field name is trimmed here, while FieldNameJS receives it untrimmed.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.fieldName = '{1}';", this.ControlVariableName, control.FieldName.Trim()), IndentLevel.Field);

            if (control.Label != null && control.ShowLabel)
            {
                // The label text sits inside single quotes, so it is escaped for JavaScript; the
                // label position is lowercased to give the align value.
                output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.displayName = '{1}';", this.ControlVariableName, JavaScriptCodeGenerator.EscapeJSSpecialCharacters(control.Label.Text)), IndentLevel.Field);
                output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.labelAlign = '{1}';", this.ControlVariableName, control.LabelPosition.ToString().ToLowerInvariant()), IndentLevel.Field);
            }

            // The readonly value is lowercased to a JavaScript boolean, for example False gives
            // "false".
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.readonly = {1};", this.ControlVariableName, control.ReadOnly.ToString().ToLowerInvariant()), IndentLevel.Field);
            // The fieldDef style value is fixed at 1 for every check box.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.style = 1;", this.ControlVariableName), IndentLevel.Field);

            // Runs after all fieldDef properties are set and before the config object is declared.
            this.CallUpdateInheritedField(output);

            // Set up controlConfig
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0}Config = {{}};", this.ControlVariableName), IndentLevel.ButtonStatement);

            // The width comes back as a JavaScript expression and is inserted unquoted below.
            var width = this.GenerateControlWidth(control, control.ShowLabel, control.Label, control.LabelPosition, control.ShowMiniViewer);
            // With a mini viewer in a fluid layout the computed width is replaced by the quoted
            // string '100%' and the config gets flex = 1.
            if (control.ShowMiniViewer && Form.FormLayout == FormLayout.Fluid)
            {
                width = "'100%'";
                output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}Config.flex = 1;", this.ControlVariableName), IndentLevel.ButtonStatement);
            }

            // The config width is written before the creation statement that passes the config to
            // createCaptureCheckBoxField.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}Config.width = {1};", this.ControlVariableName, width), IndentLevel.ButtonStatement);

            // Add CheckBox Definition
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.CheckBoxJS, this.ControlVariableName), IndentLevel.Field);

            // The mini viewer control is sized by MiniViewerWidth, and its code is appended after
            // the check box creation statement.
            if (control.ShowMiniViewer)
            {
                DeployerOutput miniViewerOutput = this.CreateMiniViewerControl(control, control.MiniViewerWidth);

                output.ClientSideCode.AppendToCode(miniViewerOutput.ClientSideCode.Code);
            }
            // The returned output holds only client-side code; DeployClientSideControl loads it as
            // a template.
            return output;
        }
    }
}
