/*
 * Declares a deployer output for form events that adds nothing to DeployerOutput.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using DalsaTix.FormsServer.Html.Deployer;

    public class FormEventDeployerOutput : DeployerOutput
    {
        public FormEventDeployerOutput()
        {

        }
    }
}
