/*
 * Builds a tablet navigation button, following the same steps as the phone button. Each direct
 * child becomes a FormTouchTabletNavigationMenuItemDeployer. Deeper levels are built by the base
 * menu-item constructor and so use the base type.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.FormsServer.Html.Navigation;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    /// <summary>
    /// FormTouchTabletNavigationButtonDeployer
    /// </summary>
    public class FormTouchTabletNavigationButtonDeployer : FormTouchNavigationButtonDeployer
    {

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode",
                Justification = "It is Ok for Now")]
        public FormTouchTabletNavigationButtonDeployer(treenode treenode)
            : base(treenode)
        {
            // The check runs after base(treenode) has already received the argument.
            ArgumentValidator.ValidateForNotNull("treenode", treenode);
            
            this.TreeNode = treenode;
            // A fresh collection, so Nodes contains only the tablet menu items added below.
            this.Nodes = new FormTouchNavigationMenuItemDeployerCollection();

            if (treenode.nodes.Count > 0)
            {
                foreach (treenode node in treenode.nodes)
                {
                    // Only this first level uses the tablet subclass. Its own children are base
                    // menu-item deployers.
                    var navMenu = new FormTouchTabletNavigationMenuItemDeployer(node);
                    if (navMenu != null)
                    {
                        this.Nodes.Add(navMenu);
                    }
                }
            }
        }
    }

    /// <summary>
    /// FormTouchTabletNavigationButtonDeployerCollection
    /// </summary>
    public class FormTouchTabletNavigationButtonDeployerCollection : BaseCollection<FormTouchTabletNavigationButtonDeployer>
    {
    }
}
