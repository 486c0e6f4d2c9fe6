/*
 * Phone menu-item deployer that only forwards the node to the base constructor, so it deploys
 * exactly like FormTouchNavigationMenuItemDeployer.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    /// <summary>
    /// FormTouchPhoneNavigationMenuItemDeployer
    /// </summary>
    public class FormTouchPhoneNavigationMenuItemDeployer : FormTouchNavigationMenuItemDeployer
    {
        /// <summary>
        /// Its child deployers are created by the base constructor as
        /// FormTouchNavigationMenuItemDeployer instances, not as this subclass.
        /// </summary>
        public FormTouchPhoneNavigationMenuItemDeployer(treenode node)
            : base(node)
        {
        }
    }

    /// <summary>
    /// FormTouchPhoneNavigationMenuItemDeployerCollection
    /// </summary>
    public class FormTouchPhoneNavigationMenuItemDeployerCollection : BaseCollection<FormTouchPhoneNavigationMenuItemDeployer>
    {
    }
}
