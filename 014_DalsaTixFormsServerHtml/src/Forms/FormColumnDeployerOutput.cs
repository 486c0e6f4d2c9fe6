namespace DalsaTix.FormsServer.Html.Forms
{
	using Agility.Common.Validation;
	using DalsaTix.FormsServer.Html.Deployer;

	/// <summary>
	/// Summary description for FormColumnDeployerOutput.
	/// </summary>
	public class FormColumnDeployerOutput : DeployerOutput
	{
		/// <summary>
		/// Adds the form rows.
		/// </summary>
		/// <param name="formRowsOutput">The output generated from the form rows.</param>
		public void AddFormRowsOutput(DeployerOutput formRowsOutput)
		{
			ArgumentValidator.ValidateForNotNull(
				"formRowsOutput", formRowsOutput);

			// The rows' template text takes the place of the @Rows@ marker in this column's
			// template.
			this.ClientSideCode.ReplaceTemplatePlaceholder(
				"@Rows@", formRowsOutput.ClientSideCode.Template);
		}
	}
}
