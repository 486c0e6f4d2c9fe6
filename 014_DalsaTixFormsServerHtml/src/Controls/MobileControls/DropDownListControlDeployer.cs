/*
 * Adapts the dropdown list deployer to mobile targets by overriding how margin, font styles, size
 * and label layout are written into the generated JavaScript. The constructor clears the inherited
 * DeployHeightAndWidth flag, and sizing is instead emitted from
 * DeployControlAlignmentClientSideCode, which works out the combined size of label and field and
 * passes it to SetHeightAndWidth. Style classes are either generated from theme font settings or
 * taken from a named CSS class, for the input and the label separately. Numbers are formatted with
 * the invariant culture, so decimals use '.' in the script.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Controls;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
	public class DropDownListControlDeployer : DalsaTix.FormsServer.Html.Controls.DropDownListControlDeployer
	{
		/// <summary>
		/// One format call yields two statements on control variable {0}: height from {1}, then
		/// width from {2} on its own indented line.
		/// </summary>
		private readonly string SetControlHeightWidthJS = "{0}.setControlHeight({1}); " + Environment.NewLine + "			{0}.setWidth({2}); " + Environment.NewLine;

		public DropDownListControlDeployer(short cellOrientation,
			FormControl formControl,
			FormActionCollection events,
			Form form,
			Theme theme,
			FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
			// Clears the inherited flag; this class writes the size itself through
			// SetHeightAndWidth.
			DeployHeightAndWidth = false;
		}

		/// <summary>
		/// Replaces the inherited margin output with one SetMobileMarginJS statement, passing the
		/// sides in top, right, bottom, left order.
		/// </summary>
		protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

			formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetMobileMarginJS,
				ControlVariableName.Trim(),
				control.Margin.Top.ToString(CultureInfo.InvariantCulture),
				control.Margin.Right.ToString(CultureInfo.InvariantCulture),
				control.Margin.Bottom.ToString(CultureInfo.InvariantCulture),
				control.Margin.Left.ToString(CultureInfo.InvariantCulture)
				), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
		}

		/// <summary>
		/// Writes style only for the Default style: Theme builds a class named &lt;variable&gt;Css
		/// from the font, Css reuses Font.CssClass when it is set, and any other combination writes
		/// nothing for the input. The label is checked separately by the same two rules.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected override void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, DropDownListControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);
			if (control.Style == "Default" && control.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.Theme && control.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown font", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				// Booleans are lowercased so the script receives true or false; text alignment is
				// fixed to standard for the input, and the class is created with the .x-input-el
				// selector.
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						CreateStyleClassWithSelectorsJS,
						ControlVariableName + "Css",
						control.Font.Name,
						control.Font.Size,
						GeneralConstants.ConvertColor(control.Font.Color),
						control.Font.Bold.ToString().ToLowerInvariant(),
						control.Font.Italic.ToString().ToLowerInvariant(),
						control.Font.Underline.ToString().ToLowerInvariant(),
						control.Font.Strikeout.ToString().ToLowerInvariant(),
						control.Font.Overline.ToString().ToLowerInvariant(),
						DalsaTix.Core.Model.Enumerations.TextAlignment.Standard.ToString().ToLowerInvariant(),
						".x-input-el"
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				// The class just created is attached through SetInputClsJS under the same
				// <variable>Css name.
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						SetInputClsJS,
						ControlVariableName.Trim(),
						ControlVariableName + "Css"
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
			}
			else if (control.Style == "Default" && control.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.Css && control.Font != null && !String.IsNullOrEmpty(control.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown font", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						CreateCssClassWithSelectorsJS,
						control.Font.CssClass,
						".x-input-el"
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						SetInputClsJS,
						ControlVariableName.Trim(),
						control.Font.CssClass
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
			}

			// Set Label style
			if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.Theme && control.Label.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				// Unlike the input, the label class uses the selector-free template and keeps the
				// label's own TextAlignment.
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						CreateStyleClassJS,
						ControlVariableName + "LabelCss",
						control.Label.Font.Name,
						control.Label.Font.Size,
						GeneralConstants.ConvertColor(control.Label.Font.Color),
						control.Label.Font.Bold.ToString().ToLowerInvariant(),
						control.Label.Font.Italic.ToString().ToLowerInvariant(),
						control.Label.Font.Underline.ToString().ToLowerInvariant(),
						control.Label.Font.Strikeout.ToString().ToLowerInvariant(),
						control.Label.Font.Overline.ToString().ToLowerInvariant(),
						control.Label.TextAlignment.ToString().ToLowerInvariant()),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						SetLabelClsJS,
						ControlVariableName.Trim(),
						ControlVariableName + "LabelCss"
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
			}
			else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.Css && control.Label.Font != null && !String.IsNullOrEmpty(control.Label.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				// A CSS-sourced label class is created with the span selector instead of
				// .x-input-el.
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						CreateCssClassWithSelectorsJS,
						control.Label.Font.CssClass,
						"span"),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						SetLabelClsJS,
						ControlVariableName.Trim(),
						control.Label.Font.CssClass
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
			}
		}

		/// <summary>
		/// In a list-based layout with a positive percentage width, only the height is written
		/// here, and width goes to the inherited SetControlWidth with both the percentage and the
		/// absolute width. Otherwise both absolute values are written, e.g. height 40 and width 300
		/// give setControlHeight(40) and setWidth(300).
		/// </summary>
		protected override void SetHeightAndWidth(DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput, double height, double width, double percentageWidth)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			if (Form.FormLayout == DalsaTix.Core.Model.Enumerations.FormLayout.ListBased && percentageWidth > 0)
			{
				formOutput.ClientSideCode.AddCodeStatement(
						String.Format(CultureInfo.InvariantCulture,
						"{0}.setControlHeight({1}); ",
						ControlVariableName,
						height.ToString(CultureInfo.InvariantCulture)),
						DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				SetControlWidth(formOutput, percentageWidth, width);
			}
			else
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set Control height and width", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						SetControlHeightWidthJS,
						ControlVariableName,
						height.ToString(CultureInfo.InvariantCulture),
						width.ToString(CultureInfo.InvariantCulture)
						),
						DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
			}

		}

		/// <summary>
		/// Writes label text, alignment and width, and in every branch also emits the control's
		/// height and width through SetHeightAndWidth.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected override void DeployControlAlignmentClientSideCode(FormControlDeployerOutput formOutput, DropDownListControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

			// control.Label.Id is read here only when a Label exists; otherwise an empty label text
			// is used. The text is resolved in the browser through the locale lookup
			// rather than embedded.
			string jsLocaleString = control.Label == null ? "''" : String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, StringMappingValueElements.Text));

			// A visible label needs both a Label object and ShowLabel; a null Label with ShowLabel
			// true falls to the else branch, which sizes the control but sets no label text.
			if (control.Label != null && control.ShowLabel)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label height", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName.Trim(), GeneralConstants.SetLabelHeight(control.Label.Height)), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				formOutput.ClientSideCode.AddCommentStatement("// Set TextBox label width", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName.Trim(), control.Label.Width.ToString(CultureInfo.InvariantCulture)), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				// Set Label
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				formOutput.ClientSideCode.AddCodeStatement(
					String.Format(
						CultureInfo.InvariantCulture,
						SetFieldLabelJS,
						ControlVariableName.Trim(),
						jsLocaleString
						),
					DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				// Set Dropdown label Align
				formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label Align", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				if (control.LabelPosition == DalsaTix.Core.Model.Enumerations.LabelPosition.Left)
				{
					formOutput.ClientSideCode.AddCodeStatement(
						String.Format(
							CultureInfo.InvariantCulture,
							SetFieldLabelAlignJS,
							ControlVariableName.Trim(),
							"left"
							),
						DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

					// With the label on the left the widths add, e.g. label 100 and field 200 give
					// 300, while the height stays the field's.
					SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
				}
				else
				{
					formOutput.ClientSideCode.AddCodeStatement(
						String.Format(
							CultureInfo.InvariantCulture,
							SetFieldLabelAlignJS,
							ControlVariableName.Trim(),
							"top"
							),
						DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

					// With the label on top the heights add instead, using the label height as
					// returned by GeneralConstants.SetLabelHeight.
					SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
				}
			}
			else
			{
				SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

				formOutput.ClientSideCode.AddCommentStatement("// Set DropDown label width", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				// The label width is set to 0 whenever no label is shown.
				formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, 0), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

				// When the label is switched off its text is still set, to '' if Label is null,
				// and then hidden.
				if (!control.ShowLabel)
				{
					formOutput.ClientSideCode.AddCommentStatement("// Set DropDown label", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
					formOutput.ClientSideCode.AddCodeStatement(
						String.Format(CultureInfo.InvariantCulture,
						  SetFieldLabelJS,
						  ControlVariableName.Trim(),
						  jsLocaleString),
						  DalsaTix.Common.CodeGenerators.IndentLevel.Indent);

					// Hide Label
					formOutput.ClientSideCode.AddCommentStatement("// Hide Label ", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
					formOutput.ClientSideCode.AddCodeStatement(
						String.Format(CultureInfo.InvariantCulture,
						HideFieldLabelJS,
						ControlVariableName.Trim()),
						DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
				}
			}
		}
	}
}
