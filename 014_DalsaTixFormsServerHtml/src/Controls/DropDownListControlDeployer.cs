/*
 * Builds the client-side JavaScript for a drop-down list form control. Deploy runs the base
 * deployer, then loads a script template that declares a field list, a data array and a
 * createDropDownList call, and fills its @...@ tokens from either the control's plain Items or its
 * StaticData entries. Default-selection handling decides whether a prompt row is added to the data
 * and which value is set at initialization. Label text, sizing, state, hint, font styling, fixed
 * combo-box settings and event code are then appended to the same output. Order matters: the main
 * template's placeholders are filled before a second default-value template is appended, which
 * reuses the @Data@, @Name@ and @ControlVarName@ tokens.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace DalsaTix.FormsServer.Html.Controls
{
	/// <summary>
	/// DropDownListControlDeployer class
	/// </summary>
	public class DropDownListControlDeployer : FormControlDeployer{

		#region Fields
		/// <summary>
		/// Each of these four is formatted with ControlVariableName; the first three are always
		/// emitted, and SetSelectOnFocus only when the control's SelectOnFocus flag is set.
		/// </summary>
		private const string SetTypeAhead = "{0}.setTypeAhead(false);";
		private const string SetForceSelection = "{0}.setForceSelection(true);";
		private const string SetEditable = "{0}.setEditable(true);";
		private const string SetSelectOnFocus = "{0}.setSelectOnFocus(true);";
		private readonly string DropDownListJS = @"		var @ControlVarName@fields = [ @Fields@ ]; " + Environment.NewLine +
			@"		var @ControlVarName@data = [ @Data@ " + Environment.NewLine + "\t\t\t\t\t]; " + Environment.NewLine +
														 @"		var @ControlVarName@ = this.controlManager.createDropDownList('@Name@', @ControlVarName@data, @ControlVarName@fields, '@ControlId@', '@Value@'); " + Environment.NewLine;
		/// <summary>
		/// {0} is the control variable and {1} the value. The value sits inside single quotes, so
		/// it is used as a JavaScript string literal.
		/// </summary>
		private readonly string SetValueJS = @"{0}.setControlData('{1}'); " + Environment.NewLine;
		private readonly string DropDownListDefaultValueJS = @"			 @ControlVarName@.setDefaultValue(@Data@); " + Environment.NewLine;
		#endregion
		#region Constructors
		/// <summary>
		/// DropDownListControlDeployer
		/// </summary>
		/// <param name="cellOrientation">cell orientation</param>
		/// <param name="formControl">dropdown list object</param>
		/// <param name="events">form events </param>
		/// <param name="form">Form</param>
		/// <param name="theme">theme</param>
		/// <param name="formTargetDevice">The form target device.</param>
		public DropDownListControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice) : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
			// Set to false because this class emits sizing itself through SetHeightAndWidth in
			// DeployControlAlignmentClientSideCode, where the label's width or height is added to
			// the control's size.
			DeployHeightAndWidth = false;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Deploy
		/// </summary>
		/// <param name="formTargetDevice">The form target device.</param>
		/// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
		/// <returns>HTML and JS Strings</returns>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The as-cast gives null for any other control type. The order is base output first,
			// then the client script, then the server events, all written into the same output
			// object.
			DropDownListControl control = FormControl as DropDownListControl;
			FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
			DeployClientSideCode(output, control, formTargetDevice);
			DeployServerSideEvents(output, control);
			return output;
		}

		
		/// <summary>
		/// Deploys the visible state with hidden flag.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]

		protected override void DeployVisibleStateWithHiddenFlag(Deployer.DeployerOutput formOutput, FormControl control)
		{
			// Uses the base helper that handles both the visible and the hidden state, instead of
			// the default visible-state handling.
			DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
		}

		/// <summary>
		/// Deploys the margin client side code.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
		{
			base.DeployMarginClientSideCode(formOutput, control);
		}

		/// <summary>
		/// Deploys the drop down list's style client side code.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected virtual void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, DropDownListControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

			// Only the "Default" style is handled. With FormDesigner as the style source, a full
			// field style is written: font name, size, converted colour and the five flags
			// lower-cased to "true"/"false" for JavaScript, with alignment fixed to left. With
			// SitePlanner, only a CSS class is applied, and only when one is set. Any other
			// combination emits nothing.
			if (control.Style == "Default" && control.StyleSource == StyleSource.FormDesigner && control.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetFieldStyleJS, ControlVariableName, control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), TextAlignment.Left), IndentLevel.Three);
			}
			else if (control.Style == "Default" && control.StyleSource == StyleSource.SitePlanner && control.Font != null && !String.IsNullOrEmpty(control.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetFieldClsJS, ControlVariableName, control.Font.CssClass), IndentLevel.Three);
			}

			// Same rules for the label, except that the label's own TextAlignment is passed,
			// lower-cased, rather than a fixed left alignment.
			if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.FormDesigner && control.Label.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, ControlVariableName, control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
			}
			else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.SitePlanner && control.Label.Font != null && !String.IsNullOrEmpty(control.Label.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName, control.Label.Font.CssClass), IndentLevel.Three);
			}
		}

		/// <summary>
		/// Deploys the drop down list's control alignment client side code.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected virtual void DeployControlAlignmentClientSideCode(FormControlDeployerOutput formOutput, DropDownListControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

			if (control.Label != null && control.ShowLabel)
			{
				// The label text is not inlined. It is looked up at runtime through
				// Forms.Common.Lang.GetLocaleString with the string-mapping key for the label id
				// and "text".
				string controlLabelText = String.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, this.ControlVariableName, controlLabelText), IndentLevel.Three);
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label Align", IndentLevel.Three);

				// A left label sits beside the field, so the width becomes label width plus
				// control width, for example 100 + 150 = 250, while the height stays the same. A
				// top label stacks above the field, so the height grows by the adjusted label
				// height from SetLabelHeight and the width stays the control width.
				if (control.LabelPosition == LabelPosition.Left)
				{
					formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, this.ControlVariableName, "left"), IndentLevel.Three);
					this.SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
				}
				else
				{
					formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, this.ControlVariableName, "top"), IndentLevel.Three);
					this.SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
				}
				formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label height", IndentLevel.Three);
				// The label height written here goes through the same SetLabelHeight adjustment
				// used for the top-label total, so the two values stay consistent.
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, this.ControlVariableName, GeneralConstants.SetLabelHeight(control.Label.Height)), IndentLevel.Three);
				formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, this.ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);


			}
			else
			{
				// Without a shown label, the control keeps its own size and a label width of 0 is
				// emitted, so no label space is reserved.
				this.SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
				formOutput.ClientSideCode.AddCommentStatement("// Set DropDown label width", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, this.ControlVariableName, 0), IndentLevel.Three);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Deploys the client side data.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		private void DeployClientSideData(FormControlDeployerOutput formOutput, DropDownListControl control)
		{
			// The field list is always Text and Value, matching the two keys written in every data
			// row below.
			StringBuilder listFields = new StringBuilder();
			listFields.Append("'Text',");
			listFields.Append("'Value'");

			StringBuilder listData = new StringBuilder();
			// Becomes true only when the default selection's Value equals the Value of some
			// StaticData item; plain Items are not checked.
			bool defaupDataItemFound = false;
			if (control.StaticData != null && control.DefaultSelection != null)
			{
				foreach (StaticDataItem dataItem in control.StaticData)
				{
					if (dataItem.Value == control.DefaultSelection.Value)
					{
						defaupDataItemFound = true;
						break;
					}
				}
			}

			// When nothing matches and there is no usable display text but static data exists, a
			// new default selection with display text " " is created on the control model. Because
			// " " is not empty, the next block then normally adds a prompt row with an empty
			// value.
			if (!defaupDataItemFound)
			{
				if (control.DefaultSelection == null || string.IsNullOrEmpty(control.DefaultSelection.DisplayText))
				{
					if (control.StaticData.Count > 0)
					{
						control.DefaultSelection = new StaticDataItem();
						control.DefaultSelection.DisplayText = " ";
					}
				}

			}

			if (control.DefaultSelection != null && !string.IsNullOrEmpty(control.DefaultSelection.DisplayText))
			{

				// A prompt row is placed first in the data only when the default display text
				// equals neither a plain Items entry nor a StaticData display text, so the same
				// text is not listed twice. Its text is localized under the control id with
				// "defaultselectiontext", and its value is empty.
				object v = control.Items.FirstOrDefault(item => Object.Equals(control.DefaultSelection.DisplayText, item));
				StaticDataItem st = control.StaticData.FirstOrDefault(item => string.Equals(control.DefaultSelection.DisplayText, item.DisplayText));


				if (v == null && st == null)
				{
					string displayText = string.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "defaultselectiontext"));
					listData.AppendLine();
					listData.Append("\t\t\t\t {");
					listData.Append("'Text': ");
					listData.Append(displayText + ", ");
					listData.Append("'Value': ");
					listData.Append("''");
					listData.Append("},");
				}

			}

			// Plain Items take precedence over StaticData. For an item, text and value are the
			// same FormatText-ed string; for static data, the text is localized per item id under
			// "staticdatadisplaytext" and the value is the raw Value.
			if (control.Items.Count > 0)
			{
				foreach (String dataItem in control.Items)
				{
					listData.AppendLine();
					listData.Append("\t\t\t\t {");
					listData.Append("'Text': ");
					listData.Append("'" + GeneralConstants.FormatText(dataItem) + "', ");
					listData.Append("'Value': ");
					listData.Append("'" + GeneralConstants.FormatText(dataItem) + "' ");
					listData.Append("},");
				}
			}
			else if (control.StaticData.Count > 0)
			{
				foreach (StaticDataItem dataItem in control.StaticData)
				{

					string displayText = string.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, dataItem.Id, "staticdatadisplaytext"));
					listData.AppendLine();
					listData.Append("\t\t\t\t {");
					listData.Append("'Text': ");
					listData.Append(displayText + ", ");

					listData.Append("'Value': ");
					listData.Append("'" + dataItem.Value + "' ");
					listData.Append("},");
				}

			}
			//remove last "," 
			if (listData.Length > 0)
			{
				// Each row ends with ",", so the final character is dropped. With only the prompt
				// row and no items, that row's comma is removed too. An empty list stays empty.
				listData.Remove(listData.Length - 1, 1);
			}
			// These replacements fill the main template loaded in DeployClientSideCode; @Value@ is
			// filled separately by the cascade below.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlId@", "_" + control.Id);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Fields@", listFields.ToString());
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Data@", listData.ToString());
            // Only non-touch forms that have at least one data row get the cache-reload reset,
            // since resetting to an empty list is pointless.
            if (Form != null && !Form.TouchEnabled && listData.Length > 0)//when listdata is empty there is no need to call resetData
            {
				ResetDropdownData(formOutput);
			}
			//----- Setting Value ----------------------------
			if (control.DefaultSelection != null && !string.IsNullOrEmpty(control.DefaultSelection.Value) && defaupDataItemFound)
			{
				formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Default Selection", IndentLevel.Three);
				formOutput.ClientSideCode.AddInitializeStatement(String.Format(CultureInfo.InvariantCulture, SetValueJS, this.ControlVariableName, control.DefaultSelection.Value), IndentLevel.Three);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", control.DefaultSelection.Value);
			}
			else if (control.DefaultSelection != null && !string.IsNullOrEmpty(control.DefaultSelection.DisplayText))//when dropdown has default selection 
			{
				formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Default Selection", IndentLevel.Three);
				formOutput.ClientSideCode.AddInitializeStatement(String.Format(CultureInfo.InvariantCulture, SetValueJS, this.ControlVariableName, defaupDataItemFound ? control.DefaultSelection.Value : string.Empty), IndentLevel.Three);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", string.Empty);
			}
			else if (control.Items.Count > 0)
			{
				formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Default Selection", IndentLevel.Three);
				formOutput.ClientSideCode.AddInitializeStatement(String.Format(CultureInfo.InvariantCulture, SetValueJS, this.ControlVariableName, GeneralConstants.FormatText((string)control.Items[0])), IndentLevel.Three);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", GeneralConstants.FormatText((string)control.Items[0]));
			}
			else if (control.StaticData.Count > 0)
			{
				formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Default Selection", IndentLevel.Three);
				formOutput.ClientSideCode.AddInitializeStatement(String.Format(CultureInfo.InvariantCulture, SetValueJS, this.ControlVariableName, string.Empty), IndentLevel.Three);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", string.Empty);
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", string.Empty);
			}
			// The second pass re-checks the match because DefaultSelection may have been replaced
			// above by the blank-text item, whose Value is unset.
			if (control.DefaultSelection != null)
			{
				if (!(string.IsNullOrEmpty(control.DefaultSelection.DisplayText)) || !(string.IsNullOrEmpty(control.DefaultSelection.Value)))
				{
					defaupDataItemFound = false;//Reseting the value for DefaultSelection 
					if (control.StaticData != null)
					{
						foreach (StaticDataItem dataItem in control.StaticData)
						{
							if (dataItem.Value == control.DefaultSelection.Value)
							{
								defaupDataItemFound = true;
								break;
							}
						}
					}
					// This template is appended after the main placeholders were filled, so the
					// replacements below affect only the tokens it brings in.
					formOutput.ClientSideCode.AppendToTemplate(DropDownListDefaultValueJS);
					string displayText = string.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "defaultselectiontext"));
					StringBuilder defaultData = new StringBuilder();
					defaultData.Append("{");
					defaultData.Append("\"Text\": ");
					defaultData.Append(displayText + ", ");
					defaultData.Append("\"Value\": ");
					// The default Value is passed only when it matched a static data item;
					// otherwise the client default carries an empty value with the localized
					// prompt text.
					defaultData.Append("\"" + (defaupDataItemFound ? control.DefaultSelection.Value : string.Empty) + "\"");
					defaultData.Append("}");
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Data@", defaultData.ToString());

				}
			}
		}
		/// <summary>
		/// Emits a guarded block that uses a loadedFromCache variable from the generated
		/// initialization scope. It rebuilds the list from the fieldsand data variables, which are
		/// named by the ControlVariableName prefix.
		/// </summary>
		private void ResetDropdownData(FormControlDeployerOutput formOutput)
		{
            formOutput.ClientSideCode.AddInitializeStatement("if (loadedFromCache) {", IndentLevel.Three);
            formOutput.ClientSideCode.AddInitializeStatement(String.Format(CultureInfo.InvariantCulture, "{0}.resetData({0}fields, {0}data);", ControlVariableName),IndentLevel.Four);
            formOutput.ClientSideCode.AddInitializeStatement("}", IndentLevel.Three);

		}
		/// <summary>
		/// Deploys the client side code.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, DropDownListControl control, FormTargetDevice formTargetDevice)
		{
			// Only formOutput is validated here; control is dereferenced directly by the calls
			// below.
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template must be loaded first, because DeployClientSideData replaces its
			// placeholders and appends the default-value template to it.
			formOutput.ClientSideCode.LoadFromTemplate(DropDownListJS);
			DeployClientSideData(formOutput, control);
			// Alignment runs after the data so that sizing and label statements follow the
			// control's creation in the script.
			DeployControlAlignmentClientSideCode(formOutput, control);
			DeployState(formOutput, control);
			DeployReadOnly(formOutput, control.ReadOnly);

			if ((control.Label != null && control.ShowLabel))
			{
				// The label text is set again through DeployLabelTextProperty, using the same
				// localized lookup as in DeployControlAlignmentClientSideCode.
				string controlLabelText = String.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
				DeployLabelTextProperty(formOutput, controlLabelText);
			}

			if (!string.IsNullOrEmpty(control.ErrorMessage))
			{
				// The error text is localized at runtime under the control id with "errormessage";
				// nothing is written when ErrorMessage is empty.
				string errorMessage = String.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "errormessage"));
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown error text", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetErrorTextJS, this.ControlVariableName, errorMessage), IndentLevel.Three);
			}

			// A hint is emitted when hint text is set, or on touch forms when the default
			// selection has display text but no value. In that case the prompt text is shown as
			// the hint.
			if (!string.IsNullOrEmpty(control.HintText) || (Form.TouchEnabled && control.DefaultSelection != null && !string.IsNullOrEmpty(control.DefaultSelection.DisplayText) && string.IsNullOrEmpty(control.DefaultSelection.Value)))
			{
				string hint = string.Empty;
				// On touch forms a default selection text without a value takes the place of the
				// hint text, even when hint text is set.
				if (Form.TouchEnabled && control.DefaultSelection != null && !string.IsNullOrEmpty(control.DefaultSelection.DisplayText) && string.IsNullOrEmpty(control.DefaultSelection.Value))
				{
					hint = string.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "defaultselectiontext"));

					formOutput.ClientSideCode.AddCommentStatement("// Set dropdown prompt as hint text", IndentLevel.Three);
				}
				else
				{
					hint = string.Format(CultureInfo.InvariantCulture, @"Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "hinttext"));

					formOutput.ClientSideCode.AddCommentStatement("// Set dropdown hint text", IndentLevel.Three);
				}

				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetHintTextJS, this.ControlVariableName, hint), IndentLevel.Three);
			}

			DeployStyleClientSideCode(formOutput, control);

			// Type-ahead is turned off, selection is forced to list entries and the combo is made
			// editable, all unconditionally and after the style code.
			formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetTypeAhead, ControlVariableName), IndentLevel.Three);
			formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetForceSelection, ControlVariableName), IndentLevel.Three);
			formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetEditable, ControlVariableName), IndentLevel.Three);

			if (control.SelectOnFocus)
			{
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetSelectOnFocus, ControlVariableName), IndentLevel.Three);
			}

			if (control.Display == Display.Columns)
			{
				// Both column widths are written with the invariant culture so decimal separators
				// stay valid in JavaScript.
				string textColumnWidth = control.TextColumnWidth.ToString(CultureInfo.InvariantCulture);
				string valueColumnWidth = control.ValueColumnWidth.ToString(CultureInfo.InvariantCulture);

				// Column display replaces the item template with one built from the text width,
				// value width and control width, and swaps the query method for the control
				// manager's override.
				string dropDownDisplayJs = String.Format(CultureInfo.InvariantCulture, "{0}.tpl = GetDropdownDisplayTemplate({1}, {2}, {3});", ControlVariableName, textColumnWidth, valueColumnWidth, control.Width);
				string customQueryJs = String.Format(CultureInfo.InvariantCulture, "{0}.doQuery = thisForm.controlManager.overrideComboBoxDoQuery;", ControlVariableName);

				formOutput.ClientSideCode.AddCodeStatement(dropDownDisplayJs, IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(customQueryJs, IndentLevel.Three);
			}

			// Event wiring comes last among the statements, and AppendToItem runs after everything
			// else so the finished script is attached under the control variable.
			DeployClientSideEventCode(control, formOutput, formTargetDevice);
			formOutput.ClientSideCode.AppendToItem(ControlVariableName);
		}

		#endregion
	}
}
