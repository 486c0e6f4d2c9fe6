namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
	using DalsaTix.Core.Model;

	/// <summary>
	/// Summary description for FormCellDeployerCollection.
	/// </summary>
	public class FormCellDeployerCollection : BaseCollection<FormCellDeployer>
	{
	}
}
