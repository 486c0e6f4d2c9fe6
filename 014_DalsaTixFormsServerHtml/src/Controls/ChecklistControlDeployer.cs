using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.FormsServer.Html.Deployer;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Controls
{
	/// <summary>
	/// Deployer for Checklist control.
	/// </summary>
	public class ChecklistControlDeployer : FormControlDeployer
	{
		private readonly string ChecklistJS = "\t\t\t var @ControlVarName@ = this.controlManager.createChecklistControl('@Name@', '@Id@'); " + Environment.NewLine;
		/// <summary>
		/// Format string where {0} is the control variable and {1} is the JavaScript literal true
		/// or false.
		/// </summary>
		private readonly string MandatoryJS = "{0}.setIsMandatory({1})" + Environment.NewLine;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChecklistControlDeployer"/> class.
		/// </summary>
		/// <param name="cellOrientation">The cell orientation.</param>
		/// <param name="formControl">The form control.</param>
		/// <param name="form">The form definition.</param>
		/// <param name="theme">The theme.</param>
		/// <param name="formTargetDevice">The target device.</param>
		public ChecklistControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, form, theme, formTargetDevice)
		{ }

		/// <summary>
		/// Deploys the FormControl to HTML and CSS.
		/// </summary>
		/// <param name="formTargetDevice">The target Device.</param>
		/// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
		/// <returns>The output of the Deployer.</returns>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The control comes from an "as" cast, so a FormControl of another type gives null,
			// and DeployClientSideCode then throws when it reads control.Name.
			ChecklistControl control = this.FormControl as ChecklistControl;
			// The base output is built first because the client-side statements below are appended
			// to its ClientSideCode.
			FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);
			this.DeployClientSideCode(formOutput, control);

			return formOutput;
		}

		/// <summary>
		/// Deploys the visible state.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The control.</param>
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
		protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
		{
			// Visibility goes through the shared visible-and-hidden path.
			this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
		}

		/// <summary>
		/// Deploys the client side code.
		/// </summary>
		/// <param name="formOutput">The form output.</param>
		/// <param name="control">The edit control.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, ChecklistControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template must be loaded before any placeholder is replaced, or the replace calls
			// have nothing to act on.
			formOutput.ClientSideCode.LoadFromTemplate(this.ChecklistJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			// The client id is the control Id with a leading underscore, so an Id of 12 becomes
			// '_12'.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

			#region set Checklist value

			formOutput.ClientSideCode.AddCommentStatement("// Set Checklist value", IndentLevel.Four);
			// A null or empty checklist value emits no data call, so the client keeps its own
			// default.
			if (!string.IsNullOrEmpty(control.ChecklistValue))
			{
				// The value is escaped and wrapped in single quotes as a JavaScript string literal.
				formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, "'" + Constants.GeneralConstants.FormatText(control.ChecklistValue) + "'"), IndentLevel.Four);

			}
			#endregion

			#region To set Mandatory value of control
			// The match is exact and case-sensitive. Any State other than "Mandatory" or
			// "Optional", including null, emits no setIsMandatory call.
			if (control.State == "Mandatory")
			{
				formOutput.ClientSideCode.AddInitializationCommentStatement("// Set control hidden", IndentLevel.Four);
				formOutput.ClientSideCode.AddInitializeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.MandatoryJS, this.ControlVariableName, "true"), IndentLevel.Four);
			}
			else if (control.State == "Optional")
			{
				formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Control to Optional", IndentLevel.Four);
				formOutput.ClientSideCode.AddInitializeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.MandatoryJS, this.ControlVariableName, "false"), IndentLevel.Four);
				
			}

			#endregion

			// Attaches the generated script to this control's variable name.
			formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
		}

	}
}
