/*
 * Generates the browser-side JavaScript for a text field capture control, on top of the shared
 * capture deployment done by the base class. Deploy runs the base deployment, then
 * DeployClientSideCode, then the server-side events, all into one FormControlDeployerOutput.
 * DeployClientSideControl starts from the script built by CreateField, which holds the field
 * definition, the config object, the createCaptureTextField call, the width and any mini viewer.
 * It then appends statements for the field name, label, read-only flag, state, fonts, auto
 * complete and height. The string fields are JavaScript format templates filled with the control's
 * variable name and invariant-culture values, and ShowMiniViewer switches label handling, widths
 * and the item name that is registered.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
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

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
	/// <summary>
	/// Contains methods and properties to deploy TextFieldCaptureControl
	/// for the form proxy and enforcement services
	/// </summary>
	public class TextFieldCaptureControlDeployer : CaptureControlDeployer
	{
		/// <summary>
		/// TextField config JavaScript
		/// </summary>
		private readonly string TextFieldConfigJS = "var {0}Config = {{}};";

		/// <summary>
		/// TextField config max length JavaScript
		/// </summary>
		private readonly string TextFieldConfigMaxLengthJS = "{0}Config.maxLength = {1};";

		/// <summary>
		/// TextField config multi line JavaScript
		/// </summary>
		private readonly string TextFieldConfigMultiLineJS = "{0}Config.multiLine = {1};";

		/// <summary>
		/// TextField PreserveLineBreaks JavaScript
		/// </summary>
		private readonly string TextFieldConfigPreserveLineBreaksJS = "{0}Config.preserveLineBreaks = {1};";

		/// <summary>
        /// TextField config enfore max length JavaScript
		/// </summary>
		private readonly string TextFieldConfigEnforceMaxLengthJS = "{0}Config.enforceMaxLength = {1};" + Environment.NewLine;

		/// <summary>
		/// TextField config width JavaScript
		/// </summary>
		private readonly string TextFieldConfigWidthJS = "{0}Config.width = {1};";

		/// <summary>
		/// Flex property JavaScript
		/// </summary>
		private readonly string FlexPropertyJS = "{0}Config.flex = 1;";

		/// <summary>
		/// Text box JavaScript
		/// </summary>
		private readonly string TextBoxJS = "var {0} = this.controlManager.createCaptureTextField({0}fieldDef, {0}Config);" + Environment.NewLine;

		/// <summary>
		/// Field name JavaScript
		/// </summary>
		private readonly string FieldNameJS = "{0}.setFieldName('{1}'); " + Environment.NewLine;

		/// <summary>
		/// Set text style JavaScript
		/// </summary>
		private readonly string SetTextStyleJS = "{0}.setStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;

		/// <summary>
		/// Auto complete JavaScript
		/// </summary>
		private readonly string AutoCompleteJS = "{0}.setAutoComplete({1}); " + Environment.NewLine;

		/// <summary>
		/// Ignor Case JavaScript
		/// </summary>
		private readonly string IgnoreCaseJS = "{0}.setIgnoreCase({1}); " + Environment.NewLine;
        
		/// <summary>
		/// Set Capturefield style JavaScript
		/// </summary>
		private readonly string SetCaptureFieldStyleJS = "{0}.setFieldStyle('height: {1}px;');";


        /// <summary>
        /// Initializes a new instance of the <see cref="TextFieldCaptureControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation"> CellOrientation</param>
        /// <param name="formControl">FormControl</param>
        /// <param name="events">Collection of form actions</param>
        /// <param name="form">Form</param>
        /// <param name="theme">Theme</param>
        /// <param name="formTargetDevice"> FormTargetDevice </param>
        public TextFieldCaptureControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            :base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
			// Set at construction, so the flag already holds false by the time Deploy runs the
			// base deployment.
			this.DeployControlId = false;            
		}

		/// <summary>
		/// Deploys the form control.
		/// </summary>
        /// <param name="formTargetDevice">FormTargetDevice</param>
        /// <param name="isDefaultSite"> Is default site true/false </param>
		/// <returns>FormControlDeployerOutput</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// A control of any other type gives null here. The first point that rejects it is the
			// null check at the start of CreateField, which DeployClientSideControl calls before
			// it reads any member of the control.
			var control = this.FormControl as TextFieldCaptureControl;
            // The base output comes first, and the text field statements and server-side events
            // are added to that same output in this order.
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);
            this.DeployClientSideCode(formOutput, control, formTargetDevice);
			this.DeployServerSideEvents(formOutput, control);
			return formOutput;
		}

		/// <summary>
		/// Deploys the visible state with hidden flag.
		/// </summary>
		/// <param name="formOutput">Deployer output of the form</param>
		/// <param name="control">The control instance which is to be deployed</param>
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
		protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
		{
			// Routes the visible-state deployment through the variant that handles both the
			// visible and the hidden state.
			this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
		}
        
		/// <summary>
		/// Deploys the client side code.
		/// </summary>
		/// <param name="formOutput">Form output</param>
		/// <param name="control">The control to deploy</param>
        /// <param name="formTargetDevice">FormTargetDevice</param>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MiniViewerContainer", Justification = "Test Purpose")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToItem(System.String)", Justification = "Test Purpose")]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, TextFieldCaptureControl control, FormTargetDevice formTargetDevice)
		{
			// Only the output is checked here; the control is checked later, in CreateField.
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Control statements are generated before the event code, so the event script comes
            // after the field variable it uses.
            this.DeployClientSideControl(formOutput, control);
		    this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
			// The item registered is the name the generated script exposes: the field variable
			// itself, or with a mini viewer the container id built from the trimmed variable name.
			// For example, a variable 'txtAmount' becomes 'txtAmountMiniViewerContainer'.
			if (!control.ShowMiniViewer)
			{
				formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
			}
			else
			{
                string controlId = string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer", this.ControlVariableName.Trim()); 
				formOutput.ClientSideCode.AppendToItem(controlId);
			}
		}

		/// <summary>
		/// Deploys the client side control.
		/// </summary>
		/// <param name="formOutput">Form output</param>
		/// <param name="control">The control to deploy</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want lower case!")]
		private void DeployClientSideControl(FormControlDeployerOutput formOutput, TextFieldCaptureControl control)
		{
			// CreateField's script becomes the template that every later statement is appended to.
			// Placeholders such as @Name@ in it are only filled at the end of this method, and
			// only when a mini viewer is shown.
			formOutput.ClientSideCode.LoadFromTemplate(this.CreateField(control).ClientSideCode.Code);

			// setFieldName is emitted only for a non-empty name. The field definition always gets
			// a fieldName from CreateField.
			if (!string.IsNullOrEmpty(control.FieldName))
			{
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.FieldNameJS, this.ControlVariableName, control.FieldName), IndentLevel.Three);
			}
            
			// Height is set from the label position and label before any label statements, so it
			// does not depend on ShowLabel.
			this.SetControlHeight(formOutput, control, control.LabelPosition, control.Label);

			// Both a label object and ShowLabel are required. A label that exists but is hidden
			// takes the else branch and gets width 0 and empty text.
			if (control.Label != null && control.ShowLabel)
			{
				string labelTextValue = string.Empty;
                // The label is emitted as a runtime call to Forms.Common.Lang.GetLocaleString,
                // keyed by the label's "text" string mapping. The browser therefore resolves
                // localized text, while CreateField embeds the raw label text as displayName.
                labelTextValue = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
                // Without a mini viewer, the label text, the label text property, the width and
                // the height are all set on the field itself. Width and height are written in
                // invariant culture.
                if (!control.ShowMiniViewer)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label text", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName, labelTextValue), IndentLevel.Two);
                    this.DeployLabelTextProperty(formOutput, labelTextValue);

                    formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, this.ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelHeightJS, this.ControlVariableName, control.Label.Height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }
                else
                {
                    // With a mini viewer, the label is a separate component looked up by the id
                    // variable name plus 'Label'. These lines are initialize statements rather
                    // than code statements.
                    formOutput.ClientSideCode.AddInitializeStatement("var " + this.ControlVariableName + "label = Ext.getCmp('" + ControlVariableName + "Label');", IndentLevel.Three);
                    // The guard leaves the text unset, without a script error, when no component
                    // with that id exists.
                    formOutput.ClientSideCode.AddInitializeStatement("if(" + this.ControlVariableName + "label)" + this.ControlVariableName + "label.setText(" + labelTextValue + ")", IndentLevel.Three);
                }
			}
			else
			{
				// For a missing or hidden label, the label is collapsed to width 0. Its text is
				// the JavaScript literal '' rather than a localized lookup.
				formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, this.ControlVariableName.Trim(), 0), IndentLevel.Three);
				formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldLabelJS, this.ControlVariableName.Trim(), "'" + string.Empty + "'"), IndentLevel.Three);
				// The label text property also receives the quoted empty literal, so it matches
				// the field label set just above.
				this.DeployLabelTextProperty(formOutput, "'" + string.Empty + "'");
			}
            
			// Read-only and state are applied after the label statements and before any styling.
			this.DeployReadOnlyForField(formOutput, control.ReadOnly);
			this.DeployState(formOutput, control);
            
			// Fonts are styled only when Style is "Default". StyleSource Default emits an inline
			// setStyle with name, size, converted color, five booleans and alignment. Custom emits
			// a CSS class, but only when one is named. Any other combination emits nothing.
			if (control.Style == "Default" && control.StyleSource == StyleSource.Default && control.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
				// ToLowerInvariant turns the .NET "True"/"False" into the JavaScript literals
				// true/false. Alignment is lowercased too.
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetTextStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), control.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
			}
			else if (control.Style == "Default" && control.StyleSource == StyleSource.Custom && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Three);
			}

			// The label font follows the same Default/Custom rules as the field font, but it needs
			// its own null check on Label, because this block also runs for a hidden label.
			if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Default && control.Label.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set textbox label font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelStyleJS, this.ControlVariableName, control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
			}
			else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Custom && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set textbox label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelClassExtraJS, this.ControlVariableName, control.Label.Font.CssClass), IndentLevel.Three);
			}
            
            // Auto complete and ignore case are always set on the created field. CreateField puts
            // ignoreCase into the field definition only when auto complete is on.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.AutoCompleteJS, this.ControlVariableName, control.AutoComplete.ToString().ToLowerInvariant()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.IgnoreCaseJS, this.ControlVariableName, control.IgnoreCase.ToString().ToLowerInvariant()), IndentLevel.Three);
		    // The height goes into an inline CSS rule in pixels. For example, a Height of 24 gives
		    // setFieldStyle('height: 24px;').
		    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetCaptureFieldStyleJS, this.ControlVariableName, control.Height), IndentLevel.Three);

            // The placeholders are replaced only when a mini viewer is shown. The name is trimmed
            // and the width is written in invariant culture.
            if (control.ShowMiniViewer)
            {
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@",control.Name.Trim());
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@ControlVarName@", this.ControlVariableName);
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", control.Width.ToString(CultureInfo.InvariantCulture));
				// Mini viewer client code is created only after the placeholders have been filled.
				CreateClientSideCodeForMiniViewer(formOutput, control);
            }
		}
        
		/// <summary>
		/// Creates the field.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns>Deployer output instance.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is requied")]
		private DeployerOutput CreateField(TextFieldCaptureControl control)
		{
			ArgumentValidator.ValidateForNotNull("control", control);

			// Text field properties are added to the field definition that the base class starts.
			DeployerOutput formOutput = base.CreateField(control);

			// A null FieldName is written as an empty name, while the setFieldName call in
			// DeployClientSideControl is skipped for an empty name.
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.fieldName = '{1}';", this.ControlVariableName.Trim(), (control.FieldName ?? string.Empty).Trim()), IndentLevel.Three);
			// displayName and labelAlign are written only for a shown label. The text is escaped
			// for JavaScript, and the position is lowercased, e.g. Top becomes 'top'.
			if (control.Label != null && control.ShowLabel)
			{
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.displayName = '{1}';", this.ControlVariableName.Trim(), JavaScriptCodeGenerator.EscapeJSSpecialCharacters(control.Label.Text)), IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.labelAlign = '{1}';", this.ControlVariableName.Trim(), control.LabelPosition.ToString().ToLowerInvariant()), IndentLevel.Three);
			}
            
			// Read-only goes into the field definition only on Exceptions forms. On other forms it
			// is applied only through DeployReadOnlyForField.
			if (((this.Form as CaptureForm).FormType == FormType.Exceptions))
			{
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.readonly = {1};", this.ControlVariableName.Trim(), control.ReadOnly.ToString().ToLowerInvariant()), IndentLevel.Three);
			}

			// The definition style is always 0, whatever the control's Style property says.
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.style = 0;", this.ControlVariableName.Trim()), IndentLevel.Three);
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.autoComplete = {1};", this.ControlVariableName.Trim(), control.AutoComplete.ToString().ToLowerInvariant()), IndentLevel.Three);
			// ignoreCase is written only when auto complete is on. For example, AutoComplete false
			// gives autoComplete = false and no ignoreCase line.
			if (control.AutoComplete)
			{
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.ignoreCase = {1};", this.ControlVariableName.Trim(), control.IgnoreCase.ToString().ToLowerInvariant()), IndentLevel.Three);
			}
            
			formOutput.ClientSideCode.AddNewLine();
			// The definition is reassigned from SetFieldVerification using the form's
			// CaptureReferenceType. It runs after every fieldDef property is set and before the
			// definition is used to create the field.
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef = SetFieldVerification(thisForm.CaptureReferenceType, {0}fieldDef);", this.ControlVariableName.Trim()), IndentLevel.Three);
			formOutput.ClientSideCode.AddNewLine();

			// The inherited-field update is placed after verification and before the config object
			// is declared.
			this.CallUpdateInheritedField(formOutput);
			// This declares the config object. Every Config statement below must follow it, and
			// all of them must come before the createCaptureTextField call.
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextFieldConfigJS, this.ControlVariableName.Trim()), IndentLevel.Three);
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextFieldConfigMultiLineJS, this.ControlVariableName.Trim(), control.Multiline.ToString().ToLowerInvariant()), IndentLevel.Three);
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextFieldConfigPreserveLineBreaksJS, this.ControlVariableName.Trim(), control.PreserveLineBreaks.ToString().ToLowerInvariant()), IndentLevel.Three);
			// A MaxLength of 0 emits no length limit at all. For example, 50 gives maxLength = 50
			// and enforceMaxLength = true.
			if (control.MaxLength != 0)
			{
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextFieldConfigMaxLengthJS, this.ControlVariableName.Trim(), control.MaxLength.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextFieldConfigEnforceMaxLengthJS, this.ControlVariableName.Trim(), "true"), IndentLevel.Three);
			}

			// In a vertical layout the width is part of the config, so it takes effect when the
			// field is created. The horizontal layout sets it afterwards, through the created
			// field.
			if (this.Form.FormLayout == FormLayout.Vertical)
			{
                // The mini viewer flag is passed as false here, whatever its real value, when the
                // vertical width is generated.
                string width = this.GenerateControlWidth(control, control.ShowLabel, control.Label, control.LabelPosition, false);
                if (control.ShowMiniViewer)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.FlexPropertyJS, this.ControlVariableName), IndentLevel.Three);
                    // With a mini viewer, the field flexes to fill its container. The generated
                    // width is replaced by the quoted JavaScript string '100%'.
                    width = "'100%'";
                }
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextFieldConfigWidthJS, this.ControlVariableName.Trim(), width), IndentLevel.Three);
			}

			// The field is created from the definition and config variables declared above, so it
			// must follow every fieldDef and Config statement.
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.TextBoxJS, this.ControlVariableName), IndentLevel.Three);
			// In a horizontal layout the width is set on the created field, with the real mini
			// viewer flag passed to the width generation.
			if (this.Form.FormLayout == FormLayout.Horizontal)
            {
                if (control.ShowMiniViewer)
                {
                    // In horizontal layout with a mini viewer 5 is taken off the control's
                    // Width only while the field width is generated from it; a width of 200
                    // becomes 195 for that step and is then restored on the model.
                    var originalWidth = control.Width;
                    control.Width = control.Width - 5;
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetWidthJS, this.ControlVariableName, this.GenerateControlWidth(control, control.ShowLabel, control.Label, control.LabelPosition, control.ShowMiniViewer)), IndentLevel.Three);
                    control.Width = originalWidth;
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetWidthJS, this.ControlVariableName, this.GenerateControlWidth(control, control.ShowLabel, control.Label, control.LabelPosition, control.ShowMiniViewer)), IndentLevel.Three);
                }
            }

			// The mini viewer script, sized by MiniViewerWidth, is appended after the field
			// creation and width statements.
			if (control.ShowMiniViewer)
			{
				DeployerOutput deployerMiniViewerOut = this.CreateMiniViewerControl(control, control.MiniViewerWidth);
				formOutput.ClientSideCode.AppendToCode(deployerMiniViewerOut.ClientSideCode.Code);
			}

			// This output becomes the template loaded at the start of DeployClientSideControl.
			return formOutput;											
		}
	}
}
