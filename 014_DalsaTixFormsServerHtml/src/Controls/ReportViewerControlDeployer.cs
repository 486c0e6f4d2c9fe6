/*
 * Produces the client-side script that creates a report viewer component for one form control.
 * Deploy first calls the base deployment and then hands its output to DeployClientSideCode. That
 * method loads a script template and replaces each @...@ placeholder with a value taken from the
 * ReportViewerControl. Some values are literal quoted strings. Others become runtime expressions
 * that read a data-bound field through the form's data helper. When dynamic filters exist, it also
 * emits a separate setSelectionCriteria statement. Finally it adds the control variable to the
 * items collection.
 */
namespace DalsaTix.FormsServer.Html.Controls
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Text;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.CodeGenerators;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Model.Forms.Controls;

	/// <summary>
	/// Encapsulates the serverside deployment of an ReportViewerControl.
	/// </summary>
	public class ReportViewerControlDeployer : FormControlDeployer
	{
		#region Fields

		private readonly string ReportViewerJS =
@"			 var @ControlVarName@ = Ext.create('Forms.Controls.Custom.ReportViewer.ReportViewer', { 
				 sessionId: @SessionId@, 
				 refreshInterval: @RefreshInterval@, 
				 hidden: @Hidden@, 
				 reportId: @ReportId@, 
				 reportVersion: 0.0, 
				 bgColor: @BackColor@, 
				 fgColor: @ForeColor@, 
				 headerFgColor: @HeaderForeColor@, 
				 headerBgColor: @HeaderBackColor@, 
				 alternateColor: @AlternateRowColor@, 
				 reportName: @ReportName@, 
				 reportType: @ReportType@, 
				 showSelectionCriteria: @ShowSelectionCriteria@, 
				 showToolbar: @ShowToolbar@, 
				 isFromForm: true, 
				 viewTarget: @ViewTarget@, 
				 selectedPageInStandAlone: '' 
			 });";

		/// <summary>
		/// Each of these strings must match its token in the template exactly. If one is renamed
		/// without updating the other, that token is left unreplaced in the generated script.
		/// </summary>
		private readonly string SessionIdTemplate = "@SessionId@";
		private readonly string RefreshIntervalTemplate = "@RefreshInterval@";
		private readonly string HiddenTemplate = "@Hidden@";
		private readonly string ReportIdTemplate = "@ReportId@";
		private readonly string ReportNameTemplate = "@ReportName@";
		private readonly string BackColorTemplate = "@BackColor@";
		private readonly string ForeColorTemplate = "@ForeColor@";
		private readonly string HeaderBackColorTemplate = "@HeaderBackColor@";
		private readonly string HeaderForeColorTemplate = "@HeaderForeColor@";
		private readonly string AlternateRowColorTemplate = "@AlternateRowColor@";
		private readonly string ShowSelectionCriteriaTemplate = "@ShowSelectionCriteria@";
		private readonly string ShowToolbarTemplate = "@ShowToolbar@";
		private readonly string ViewTargetTemplate = "@ViewTarget@";
		private readonly string ReportTypeTemplate = "@ReportType@";
		/// <summary>
		/// Format string where {0} is the control variable name and {1} is the filter array built
		/// from the dynamic filters.
		/// </summary>
		private readonly string setSelectionCriteria = "{0}.setSelectionCriteria({1});";

		/// <summary>
		/// Produces a JavaScript expression that reads a bound field at runtime instead of
		/// embedding a fixed value. For example, a field Foo with type name Text becomes
		/// this.dataHelper.retrieveData('Foo', Forms.Constants.TYPE.Text).
		/// </summary>
		private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportViewerControlDeployer"/> class.
		/// </summary>
		/// <param name="cellOrientation">The orientation of the cell displaying the control.</param>
		/// <param name="formControl">The <see cref="ReportViewerControl"/> that this deployer is encapsulating.</param>
		/// <param name="form">The form which the control exists within.</param>
		/// <param name="theme">The theme of the form which the control exists within.</param>
		/// <param name="formTargetDevice">The form target device.</param>
		public ReportViewerControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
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
			// FormControl is expected to be a ReportViewerControl. With any other type the as-cast
			// gives null, and the first member access in DeployClientSideCode throws.
			ReportViewerControl control = FormControl as ReportViewerControl;

			// The base deployment runs first, and the client code for this control is then written
			// into the output object it returns.
			FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);

			DeployClientSideCode(output, control);
			return output;
		}

		/// <summary>
		/// Deploys the client side code to produce a cell on a form.
		/// </summary>
		/// <param name="formOutput">An instance of a FormControlDeployerOutput object which contains client and server side code to deploy an HTML cell.</param>
		/// <param name="control">The <see cref="ReportViewerControl"/> to deploy to client side code for.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This is fine here")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, ReportViewerControl control)
		{
			// Only formOutput is validated. The control argument is dereferenced without a null
			// check.
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template has to be loaded before any placeholder replacement, since every later
			// replacement works on the loaded text.
			formOutput.ClientSideCode.LoadFromTemplate(this.ReportViewerJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
			string databindField;
			// A session id bound to a named field becomes a runtime data lookup. A missing binding
			// or an empty name becomes the empty JavaScript string ''.
			if (control.SessionId != null && !string.IsNullOrEmpty(control.SessionId.Name))
			{
				// The type name returned here is placed after Forms.Constants.TYPE. in the lookup
				// expression.
				databindField = DalsaTix.FormsServer.Html.Constants.GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, false);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.SessionIdTemplate, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, databindField));
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.SessionIdTemplate, "'" + string.Empty + "'");
			}

			// The invariant culture keeps the number free of culture-specific formatting, so it
			// stays a valid JavaScript numeric literal.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.RefreshIntervalTemplate, control.RefreshInterval.ToString(CultureInfo.InvariantCulture));
			// Hidden is the inverse of Visible and is lowercased into a JavaScript boolean, so
			// Visible = true produces hidden: false.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HiddenTemplate, (!control.Visible).ToString().ToLowerInvariant());

			string reportdatafield;
			// When ViewTarget is false, the report id is read at runtime from the field named by
			// ReportId. When it is true, the id is built from the control's target definitions.
			if (!control.ViewTarget)
			{
				reportdatafield = DalsaTix.FormsServer.Html.Constants.GeneralConstants.DetermineControlType(control.ReportId, this.Form, false);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ReportIdTemplate, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.ReportId, reportdatafield));
			}
			else
			{
				// built the targetids field
				StringBuilder targetIds = new StringBuilder();
				// Each target id is followed by a pipe character, so targets 3 and 7 produce
				// "3|7|" before the trailing pipe is trimmed.
				foreach (var targetdef in control.Targets)
				{
					targetIds.Append(targetdef.Id);
					targetIds.Append("|");
				}
				// The Length check skips trimming when there are no targets, which gives ''.
				// Otherwise the last pipe is dropped, so "3|7|" becomes '3|7'.
				string targetIdList = targetIds.Length > 0 ? targetIds.ToString(0, targetIds.Length - 1) : string.Empty;
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ReportIdTemplate, "'" + targetIdList + "'");

			}
			// The report name follows the same pattern as the session id. A named field becomes a
			// runtime lookup, and an empty value becomes the empty string ''.
			if (!string.IsNullOrEmpty(control.ReportName))
			{
				string databindfieldtype = DalsaTix.FormsServer.Html.Constants.GeneralConstants.DetermineControlType(control.ReportName, this.Form, false);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ReportNameTemplate, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.ReportName, databindfieldtype));
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ReportNameTemplate, "'" + string.Empty + "'");
			}

			// Each colour is inserted as a quoted string literal, and an empty or null colour
			// becomes ''. The four checks that follow apply the same rule to the other colours.
			if (!string.IsNullOrEmpty(control.BackColor))
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.BackColorTemplate, "'" + control.BackColor + "'");
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.BackColorTemplate, "'" + string.Empty + "'");
			}

			if (!string.IsNullOrEmpty(control.ForeColor))
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ForeColorTemplate, "'" + control.ForeColor + "'");
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ForeColorTemplate, "'" + string.Empty + "'");
			}

			if (!string.IsNullOrEmpty(control.HeaderBackColor))
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HeaderBackColorTemplate, "'" + control.HeaderBackColor + "'");
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HeaderBackColorTemplate, "'" + string.Empty + "'");
			}

			if (!string.IsNullOrEmpty(control.HeaderForeColor))
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HeaderForeColorTemplate, "'" + control.HeaderForeColor + "'");
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HeaderForeColorTemplate, "'" + string.Empty + "'");
			}

			if (!string.IsNullOrEmpty(control.AlternateRowColor))
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.AlternateRowColorTemplate, "'" + control.AlternateRowColor + "'");
			}
			else
			{
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.AlternateRowColorTemplate, "'" + string.Empty + "'");
			}

			// The selection-criteria statement is emitted only when at least one dynamic filter
			// exists. This also guarantees that the array builder always ends with a comma for the
			// trim below to remove.
			if (control.DynamicFilters != null && control.DynamicFilters.Count != 0)
			{
				StringBuilder str = new StringBuilder();
				str.Append("[");
				foreach (var filterfield in control.DynamicFilters)
				{
					// Each filter becomes an object literal such as
					// {Operator:'=',LogicalOperator:'AND',Value:'x'}, followed by a comma.
					str.Append("{");
					str.Append("Operator:");
					str.Append("'" + filterfield.Operator + "',");
					str.Append("LogicalOperator:");
					str.Append("'" + filterfield.LogicalOperator + "',");
					str.Append("Value:");
					if (!string.IsNullOrEmpty(filterfield.Value))
					{
						// Enum.Parse throws if Source is not the name of a ParameterSource member.
						// It is reached only when the filter has a non-empty Value.
						ParameterSource source = (ParameterSource)Enum.Parse(typeof(ParameterSource), filterfield.Source);
						// A constant source embeds the value as a quoted literal. Any other source
						// treats the value as a field name and reads it at runtime through the
						// data helper.
						if (source == ParameterSource.Constant)
						{
							str.Append("'" + filterfield.Value + "'");
						}
						else
						{
							string databindfieldtype = DalsaTix.FormsServer.Html.Constants.GeneralConstants.DetermineControlType(filterfield.Value, this.Form, false);
							str.Append(string.Format(CultureInfo.InvariantCulture, GetControlValue, filterfield.Value, databindfieldtype));
						}
					}
					else
					{
						// An empty filter value is emitted as the empty string ''.
						str.Append("''");
					}

					str.Append("},");
				}

				// Removes the comma after the last filter object, so two filters give
				// [{...},{...}].
				str.Remove(str.Length - 1, 1);
				str.Append("]");
				// Create the selection criteria JSON array
				formOutput.ClientSideCode.AddCommentStatement("// set selection Criteria ", IndentLevel.Three);
				// The criteria are added as a separate code statement that calls
				// setSelectionCriteria on the control variable, rather than being written into the
				// template.
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSelectionCriteria, this.ControlVariableName, str.ToString()), IndentLevel.Three);
			}

			// The enum is cast to int and formatted as a bare number, so a display type with
			// underlying value 2 produces reportType: 2.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ReportTypeTemplate, ((int)control.TargetDisplayType).ToString("d"));

			// The boolean values here and in the next two replacements are lowercased so that they
			// become the JavaScript literals true or false.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ShowSelectionCriteriaTemplate, control.ShowSelectionCriteria.ToString().ToLowerInvariant());

			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ShowToolbarTemplate, control.ShowToolBar.ToString().ToLowerInvariant());

			formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.ViewTargetTemplate, control.ViewTarget.ToString().ToLowerInvariant());

			// Add the cellvarname to the items collection
			formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
		}
		#endregion
	}
}
