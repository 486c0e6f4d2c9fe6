/*
 * Tablet menu-item deployer that only forwards the node to the base constructor, so its output is
 * identical to the base FormTouchNavigationMenuItemDeployer.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    /// <summary>
    /// FormTouchTabletNavigationMenuItemDeployer
    /// </summary>
    public class FormTouchTabletNavigationMenuItemDeployer : FormTouchNavigationMenuItemDeployer
    {
        /// <summary>
        /// Grandchild deployers are built by the base constructor and therefore are not tablet
        /// instances.
        /// </summary>
        public FormTouchTabletNavigationMenuItemDeployer(treenode node)
            : base(node)
        {
        }
    }

    /// <summary>
    /// FormTouchTabletNavigationMenuItemDeployerCollection
    /// </summary>
    public class FormTouchTabletNavigationMenuItemDeployerCollection : BaseCollection<FormTouchTabletNavigationMenuItemDeployer>
    {
    }
}
