namespace DalsaTix.FormsServer.Html.Controls
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.CodeGenerators;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Model.Forms.Controls;

	/// <summary>
	/// Encapsulates the serverside deployment of an LanguageSelectorControl.
	/// </summary>
	public class LanguageSelectorControlDeployer : FormControlDeployer
	{
		#region Fields

		/// <summary>
		/// Client script for the picker. onChange acts only once the combo is rendered and the form
		/// has no LANGUAGESELECTOR variable. It then stores the chosen value in the
		/// SELECTOR_LANGUAGE session variable and reloads the page, so the page is rebuilt in that
		/// language. The @...@ placeholders are filled in DeployClientSideCode.
		/// </summary>
		private readonly string LanguageSelectorJS =
@"			  var @ControlVarName@ = Ext.create('Forms.Controls.Custom.LanguageSelector.LanguageSelector', {width: @Width@,	 name:'@Name@',	 id:'@ControlId@',	 isTAControl:true,	 listeners:{
		 'select': onChange }
});

		 thisForm.controlManager.addControlToCollection(@ControlVarName@);
function onChange( drp, records, eOpts ){
	 if(this.rendered && thisForm.formVariables.getFormVariableByName('LANGUAGESELECTOR') == null){
		 Forms.SessionVariables.setSessionVariable('SELECTOR_LANGUAGE', @ControlVarName@.getValue()); 
		 window.location.reload();
	}
}";

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LanguageSelectorControlDeployer"/> class.
		/// </summary>
		/// <param name="cellOrientation">The orientation of the cell displaying the control.</param>
		/// <param name="formControl">The <see cref="LanguageSelectorControl"/> that this deployer is encapsulating.</param>
		/// <param name="form">The form which the control exists within.</param>
		/// <param name="theme">The theme of the form which the control exists within.</param>
		/// <param name="formTargetDevice">The form target device.</param>
		public LanguageSelectorControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, form, theme, formTargetDevice)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Deploys the form control client and server side.
		/// </summary>
		/// <param name="formTargetDevice">The form target device.</param>
		/// <param name="isDefaultSite">A value indicating whether this should deploy the default home page.</param>
		/// <returns></returns>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The factory builds this deployer for FormControlType.LanguageSelectorControl. The
			// cast relies on that type matching the actual control; any other control type gives
			// null here.
			LanguageSelectorControl control = FormControl as LanguageSelectorControl;

			// The base deploy runs first. Its output then receives this control's script, so
			// anything the base adds comes before the picker code.
			FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);

			DeployClientSideCode(output, control);
			return output;
		}

		/// <summary>
		/// Deploys the client side code to produce a cell on a form.
		/// </summary>
		/// <param name="formOutput">An instance of a FormControlDeployerOutput object which contains client and server side code to deploy an HTML cell.</param>
		/// <param name="control">The <see cref="LanguageSelectorControl"/> to deploy to client side code for.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification="Should be converted to lower case")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, LanguageSelectorControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template has to be loaded before any placeholder is replaced, because each
			// replacement works on the loaded text.
			formOutput.ClientSideCode.LoadFromTemplate(this.LanguageSelectorJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			// The client id gets an underscore prefix. For example, a control id of 42 becomes
			// "_42".
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlId@", "_" + control.Id);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

			// The width is always 100, whatever size the control has on the form.
			string Width = "100";
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", Width);

			// handle if the control is visible.
			this.DeployVisibleProperty(formOutput, control.Visible, true);

			// The tooltip is written as a mapping key resolved by GetLocaleString in the browser.
			// This way it follows the language chosen with this control.
			if (!string.IsNullOrEmpty(control.ToolTip))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set control tooltip", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetToolTipJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", DalsaTix.FormsServer.Html.Constants.GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "tooltip"))), IndentLevel.Three);
			}

			// This is an exact, case-sensitive comparison with the literal "Mandatory".
			if (control.State == "Mandatory")
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set control mandatory", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetMandatoryJS, this.ControlVariableName), IndentLevel.Three);
			}

			// Styling is emitted only for the "Default" style. With StyleSource.Style the font
			// settings are written out, and the booleans are lowercased so they become JavaScript
			// true/false. With CSSClass, a non-empty class name is needed. In every other case no
			// styling statement is added.
			if (control.Style == "Default" && control.StyleSource == StyleSource.Style && control.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size, DalsaTix.FormsServer.Html.Constants.GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(),  control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), TextAlignment.Left), IndentLevel.Three);
			}
			else if (control.Style == "Default" && control.StyleSource == StyleSource.CSSClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set textbox font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Three);
			}

			// Add the cellvarname to the items collection
			formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
		}
		#endregion
	}
}
