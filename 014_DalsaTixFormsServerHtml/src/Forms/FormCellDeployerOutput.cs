namespace DalsaTix.FormsServer.Html.Forms
{
	using Agility.Common.Validation;
	using DalsaTix.FormsServer.Html.Deployer;

	/// <summary>
	/// Summary description for FormCellDeployerOutput.
	/// </summary>
	public class FormCellDeployerOutput : DeployerOutput
	{
		/// <summary>
		/// Adds the Form Items.
		/// </summary>
		/// <param name="formControlsOutput">The output generated from the form controls.</param>
		public void AddFormItemsOutput(DeployerOutput formControlsOutput)
		{
			ArgumentValidator.ValidateForNotNull(
				"formControlsOutput", formControlsOutput);

			// Unlike rows and cells, this fills a code placeholder with the controls' item text
			// rather than their template.
			this.ClientSideCode.ReplaceCodePlaceholder(
				"@Items@", formControlsOutput.ClientSideCode.Item);
		}
	}
}
