namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
	using DalsaTix.Core.Model;

	/// <summary>
	/// Summary description for FormColumnDeployerCollection.
	/// </summary>
	public class FormColumnDeployerCollection : BaseCollection<FormColumnDeployer>
	{
	}
}
