/*
 * Builds the browser-side JavaScript for a canvas form control on top of the shared output of the
 * base deployer. Deploy lets the base class create the output first, then adds the canvas client
 * code, then the server-side events. The client code starts from a creation template, fills its
 * placeholders, and adds statements for visibility, an optional font style, the background, the
 * border and event hooks. Finally it appends the control variable name to the item.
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
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Controls
{
	public class CanvasControlDeployer : FormControlDeployer
	{
		public CanvasControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
		}

		private readonly string CanvasControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCanvasControl('@Name@', '@Id@'); " + Environment.NewLine;
		/// <summary>
		/// Takes ten arguments: the variable, font name, size and colour, five font flags and the
		/// alignment. The flags are left unquoted so they arrive as JavaScript booleans.
		/// </summary>
		private readonly string SetTextStyleJS = @"{0}.setStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;
		private readonly string SetBackgroundColorJS = "{0}.setBackgroundColour('{1}');";
		private readonly string SetBorderJS = "{0}.setBorder({1});";
		private readonly string SetBorderColorJS = "{0}.setBorderColour('{1}');";

		/// <summary>
		/// The base output must be built first, because both deploy steps below write into it.
		/// </summary>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			CanvasControl control = FormControl as CanvasControl;
			FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);

			this.DeployClientSideCode(formOutput, control, formTargetDevice);
			this.DeployServerSideEvents(formOutput, control);

			return formOutput;
		}

		/// <summary>
		/// Adds no canvas-specific margin handling and defers entirely to the base implementation.
		/// </summary>
		protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
		{
			base.DeployMarginClientSideCode(formOutput, control);
		}

		/// <summary>
		/// Lowercasing is needed because .NET writes booleans as "True" and "False", while
		/// JavaScript needs true and false.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, CanvasControl control, FormTargetDevice formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template must be loaded before its placeholders can be replaced.
			formOutput.ClientSideCode.LoadFromTemplate(this.CanvasControlJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			// The id gets an underscore prefix, so an id of 7 becomes "_7".
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

			this.DeployVisibleProperty(formOutput, control.Visible, true);

			// only set through the properties if developer did not choose custom styling in their devices
			if (control.Style == "Default" && control.StyleSource == StyleSource.WidgetSpecific && control.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set canvas font", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(
					string.Format(
						CultureInfo.InvariantCulture, this.SetTextStyleJS, this.ControlVariableName,
						control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color),
						control.Font.Bold.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), control.Font.Italic.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), control.Font.Underline.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(),
						control.Font.Strikeout.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), control.Font.Overline.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), control.TextAlignment.ToString(CultureInfo.InvariantCulture).ToLowerInvariant())
					, IndentLevel.Three);
			}

			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetBackgroundColorJS, this.ControlVariableName, GeneralConstants.ConvertColor(control.BackgroundColor)), IndentLevel.Three);
			// The border width is always emitted, including 0.
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetBorderJS, this.ControlVariableName, control.Border.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);

			// For a border of 0, only setBorder(0) is written and any border colour is ignored.
			if (control.Border > 0 && control.BorderColor != null)
			{
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetBorderColorJS, this.ControlVariableName, GeneralConstants.ConvertColor(control.BorderColor)), IndentLevel.Three);
			}
			this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
			// Runs last, after every statement for this control has been added.
			formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
		}
	}
}
