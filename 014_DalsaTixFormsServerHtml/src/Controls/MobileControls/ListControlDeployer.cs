/*
 * Builds the client-side JavaScript for a touch list control and merges it into the output of the
 * base form control deployer. Deploy turns off the base height and width flag and runs the base
 * deployment. It then fills the list template with the control's name, variable name, id and
 * JSON-serialized store, and adds sizing, the item template, striping, row height, named row
 * styles, client events and swipe buttons. Server-side events come last. Each swipe button is
 * deployed as a touch button through the factory, and its output is merged into the list's output
 * before the list registers it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Web.Script.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
	public class ListControlDeployer : FormControlDeployer
	{
		private const string ListControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createList('@Name@', @Store@, '@Id@'); ";
		/// <summary>
		/// Unlike the const formats below, these three row-style formats end in a newline of their
		/// own.
		/// </summary>
		private readonly string SetDefaultRowClsJS = "{0}.setDefaultRowCls('{1}'); " + System.Environment.NewLine;
		private readonly string SetAlternateRowClsJS = "{0}.setAlternateRowCls('{1}'); " + System.Environment.NewLine;
		private readonly string SetSelectedRowClsJS = "{0}.setSelectedRowCls('{1}'); " + System.Environment.NewLine;
		private const string SetTemplate = "{0}.setItemTemplate({1});";
		private const string SetStriped = "{0}.setStriped({1});";
		private const string SetItemHeight = "{0}.setItemHeight({1});";
		private const string StorePlaceholder = "@Store@";

		public ListControlDeployer(
			short cellOrientation,
			FormControl formControl,
			FormActionCollection events,
			Core.Model.Forms.Form form,
			Theme theme,
			FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
		}

		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The as-cast yields null when the control is not a TouchListControl, and the methods
			// below use the result directly.
			var control = FormControl as TouchListControl;
            // Set before base.Deploy runs so the flag is in place during the base deployment; the
            // list writes its own size in SetWidthAndHeight.
            DeployHeightAndWidth = false;
			FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);

			// Client code is generated before server-side events, both into the same output object
			// returned by the base deployment.
			DeployClientSideCode(formOutput, control, formTargetDevice, isDefaultSite);
			DeployServerSideEvents(formOutput, control);

			return formOutput;
		}

		/// <summary>
		/// Deploy the client-side JavaScript code for the list.
		/// </summary>
		/// <param name="formOutput">
		/// The object containing the output of the deployment of the form.
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "getNavigationView", Justification = "The name is correct")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "setItemTemplate", Justification = "The name is correct.")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "createList", Justification = "The name is correct.")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "controlManager", Justification = "The name is correct.")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.LoadFromTemplate(System.String)", Justification = "Correct in this case.")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "navigationView", Justification = "The name is correct")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "Correct in this case.")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ControlVarName", Justification = "needed")]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, TouchListControl control, FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("formTargetDevice", formTargetDevice);

			// The template must be loaded first, because every ReplaceTemplatePlaceholder call
			// below works on the loaded template.
			formOutput.ClientSideCode.LoadFromTemplate(ListControlJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
			// The id gets an underscore prefix, so an Id of 7 becomes '_7' in the generated call.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);

			SetWidthAndHeight(formOutput, control.Width, control.Height, control);

			// Despite its name this instance only serializes; the store becomes a JSON literal
			// that replaces @Store@ directly in the JavaScript.
			var deserializer = new JavaScriptSerializer();
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(StorePlaceholder, deserializer.Serialize(control.Store));

			// The factory picks an item template deployer for this control and form; its code is
			// appended before setItemTemplate so the template exists before the list refers to it
			// by name.
			TouchListItemTemplateDeployer touchListItemTemplateDeployer = TouchListItemTemplateFactory.CreateTouchListItemTemplateDeployer(control, this.Form);
			DeployerOutput output = touchListItemTemplateDeployer.Deploy();
			formOutput.ClientSideCode.AppendToCode(output.ClientSideCode.Code);
			formOutput.ClientSideCode.AddCodeStatement(
				string.Format(CultureInfo.InvariantCulture, SetTemplate, ControlVariableName, touchListItemTemplateDeployer.GetItemTemplateName()), IndentLevel.Three);

			// bool.ToString gives "True" or "False", so it is lower-cased to the JavaScript
			// literals true or false.
			formOutput.ClientSideCode.AddCodeStatement(
				string.Format(CultureInfo.InvariantCulture, SetStriped, ControlVariableName, control.StripeRows.ToString().ToLowerInvariant()), IndentLevel.Three);

			formOutput.ClientSideCode.AddCodeStatement(
				string.Format(CultureInfo.InvariantCulture, SetItemHeight, ControlVariableName, control.RowHeight), IndentLevel.Three);

			// A row class is emitted only when the style is named; null styles and styles from
			// other sources produce no call.
			if (control.RowStyle != null && control.RowStyle.StyleSource == StyleSource.Name)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set list default row style", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(
					string.Format(CultureInfo.InvariantCulture, SetDefaultRowClsJS, ControlVariableName, control.RowStyle.CssClass), IndentLevel.Three);
			}

			// The alternate row class only matters for striped lists, so it is skipped whenever
			// StripeRows is false, even if a named style is set.
			if (control.StripeRows && (control.AlternateRowStyle != null) && control.AlternateRowStyle.StyleSource == StyleSource.Name)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set list alternate row style", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(
					string.Format(CultureInfo.InvariantCulture, SetAlternateRowClsJS, ControlVariableName, control.AlternateRowStyle.CssClass), IndentLevel.Three);
			}

			if (control.SelectedRowStyle != null && control.SelectedRowStyle.StyleSource == StyleSource.Name)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set list selected row style", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(
					string.Format(CultureInfo.InvariantCulture, SetSelectedRowClsJS, ControlVariableName, control.SelectedRowStyle.CssClass), IndentLevel.Three);
			}

			DeployClientSideEventCode(control, formOutput, formTargetDevice);

			// Swipe buttons are deployed after the list's own statements, so the list variable
			// already exists when addSwipeButton is emitted.
			DeploySwipeButtons(formOutput, control, isDefaultSite);

			// The list variable is appended as the final step, after all of its statements have
			// been added.
			formOutput.ClientSideCode.AppendToItem(ControlVariableName);
		}

		/// <summary>
		/// Width goes through the base SetWidth with the percentage flag; height is either tied to
		/// the window height or written as a fixed value.
		/// </summary>
		private void SetWidthAndHeight(FormControlDeployerOutput formOutput, double width, double height, TouchListControl control)
		{
			SetWidth(formOutput, width, control.PercentageWidth);

			if (control.FillHeight)
			{
				// With FillHeight, a handler resets the height to window.innerHeight on each
				// orientation change, and the height is also set once immediately.
				formOutput.ClientSideCode.AddCodeStatement("Ext.Viewport.on('orientationchange', function() {", IndentLevel.Three);
				formOutput.ClientSideCode.AddCodeStatement(
					string.Format(CultureInfo.InvariantCulture, "{0}.setHeight(window.innerHeight);", ControlVariableName), IndentLevel.Four);
				formOutput.ClientSideCode.AddCodeStatement("});", IndentLevel.Three);
				formOutput.ClientSideCode.AddNewLine();
				formOutput.ClientSideCode.AddCodeStatement(
					string.Format(CultureInfo.InvariantCulture, "{0}.setHeight(window.innerHeight);", ControlVariableName), IndentLevel.Three);
				formOutput.ClientSideCode.AddNewLine();
				// Returning here keeps the fixed height statement below from overriding the fill
				// behaviour.
				return;
			}

			// Invariant formatting keeps the decimal point, so 250.5 is written as 250.5 and not
			// 250,5 under cultures that use a comma.
			formOutput.ClientSideCode.AddCodeStatement(
				string.Format(CultureInfo.InvariantCulture, "{0}.setHeight({1}); ", ControlVariableName, height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
		}

		private void DeploySwipeButtons(FormControlDeployerOutput formOutput, TouchListControl control, bool isDefaultSite)
		{
			if (control.SwipeButtons.Count > 0)
			{
				foreach (TouchButtonControl swipeButton in control.SwipeButtons)
				{
					// The button is renamed in place on the model before it is deployed, so its
					// generated code uses the prefixed name; each call to Deploy adds the prefix
					// again.
					SetSwipeButtonName(swipeButton, control.Name);

					// Each button is deployed as a TouchButton with cell orientation 0, sharing
					// the list's events, form, theme and target device.
					FormControlDeployer buttonDeployer = FormTouchControlDeployerFactory.CreateFormControlDeployer(
						0, FormControlType.TouchButton, swipeButton, ControlEvents, Form, Theme, TargetDeviceForm);
					FormControlDeployerOutput buttonOutput = buttonDeployer.Deploy(TargetDeviceForm, isDefaultSite);

					// The template, code, initialization, server-side code and main client code of
					// the button are all merged into the list's output.
					formOutput.ClientSideCode.AppendToTemplate(buttonOutput.ClientSideCode.Template);
					formOutput.ClientSideCode.AppendToCode(buttonOutput.ClientSideCode.Code);
					formOutput.ClientSideCode.AppendToInitialize(buttonOutput.ClientSideCode.Initialization);
					formOutput.ServerSideCode.Code.Append(buttonOutput.ServerSideCode.Code);
					formOutput.ClientSideMainCode.AppendToCode(buttonOutput.ClientSideMainCode.Code);

					// The variable name is rebuilt from the already prefixed name and the id, so
					// list "Orders", button "Delete" and Id 12 give Orders_Delete_12.
					string buttonVariableName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", swipeButton.Name, swipeButton.Id);
					string addSwipeButton = string.Format(CultureInfo.InvariantCulture, "{0}.addSwipeButton({1});", ControlVariableName, buttonVariableName);
					formOutput.ClientSideCode.AddCodeStatement(addSwipeButton, IndentLevel.Three);
				}
			}
		}

		private void SetSwipeButtonName(ButtonControl swipeButton, string touchListName)
		{
			// For example, list "Orders" and button "Delete" give "Orders_Delete".
			swipeButton.Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", touchListName, swipeButton.Name);
		}
	}
}
