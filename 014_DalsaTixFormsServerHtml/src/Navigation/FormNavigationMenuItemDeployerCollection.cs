/*
 * Typed collection of FormNavigationMenuItemDeployer objects, used for each deployer's child
 * nodes.
 */
using DalsaTix.Core.Model;

namespace DalsaTix.FormsServer.Html.Navigation
{
    public class FormNavigationMenuItemDeployerCollection : BaseCollection<FormNavigationMenuItemDeployer>
    {
        #region Constructors

        public FormNavigationMenuItemDeployerCollection()
        {
        }

        #endregion
    }
}
