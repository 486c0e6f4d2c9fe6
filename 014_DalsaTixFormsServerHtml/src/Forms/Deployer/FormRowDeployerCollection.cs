namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
	using DalsaTix.Core.Model;

	/// <summary>
	/// Summary description for FormRowDeployerCollection.
	/// </summary>
	public class FormRowDeployerCollection : BaseCollection<FormRowDeployer>
	{
	}
}
