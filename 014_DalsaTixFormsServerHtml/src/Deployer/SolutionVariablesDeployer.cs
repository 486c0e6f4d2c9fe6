/*
 * Declares an empty class with only a parameterless constructor and no behavior.
 */
namespace DalsaTix.FormsServer.Html.Deployer
{
    public class SolutionVariablesDeployer
    {
        public SolutionVariablesDeployer()
        {
        }
    }
}
