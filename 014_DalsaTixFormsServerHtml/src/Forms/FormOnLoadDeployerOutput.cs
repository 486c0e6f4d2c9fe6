/*
 * A DeployerOutput subclass with no members of its own, returned by FormOnLoadDeployer.Deploy.
 */
namespace DalsaTix.FormsServer.Html.Forms
{
    public class FormOnLoadDeployerOutput : FormsServer.Html.Deployer.DeployerOutput
    {
       #region Constructors
        public FormOnLoadDeployerOutput() : base()
        {
            
        }

        #endregion
    }
}
