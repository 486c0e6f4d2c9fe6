namespace DalsaTix.FormsServer.Html.Forms
{
	using System;
	using System.Globalization;

	using Agility.Common.Validation;
	using DalsaTix.FormsServer.Html.Deployer;

	/// <summary>
	/// Summary description for FormRowDeployerOutput.
	/// </summary>
	public class FormRowDeployerOutput : DeployerOutput
	{
		/// <summary>
		/// Adds the form cells.
		/// </summary>
		/// <param name="formCellsOutput">The output generated from the form Cells.</param>
		public void AddFormCellsOutput(DeployerOutput formCellsOutput)
		{
			ArgumentValidator.ValidateForNotNull(
				"formCellsOutput", formCellsOutput);

			// The cells' template text takes the place of the @Cells@ marker in this row's
			// template.
			this.ClientSideCode.ReplaceTemplatePlaceholder(
				"@Cells@", formCellsOutput.ClientSideCode.Template);
		}

		/// <summary>
		/// Generates the output of percentage width of a column.
		/// </summary>
		public void AddPercentageWidth(double percentageWidth)
		{
			// A width of zero or less still clears @Width@, so that no unresolved marker is left
			// in the output.
			if(percentageWidth > 0)
			{
				// Invariant culture keeps the decimal point fixed, so 33.5 gives "width: '33.5%',"
				// whatever the server culture is.
				string percentageWidthOutput = string.Format(
					CultureInfo.InvariantCulture,
					"\t\t\t\t\t\t\t\t\t  width: '{0}%'," + Environment.NewLine,
					percentageWidth.ToString(CultureInfo.InvariantCulture));

				this.ClientSideCode.ReplaceTemplatePlaceholder(
					"@Width@", percentageWidthOutput);
			}
			else
			{
				this.ClientSideCode.ReplaceTemplatePlaceholder(
					"@Width@", string.Empty);
			}
		}
	}
}
