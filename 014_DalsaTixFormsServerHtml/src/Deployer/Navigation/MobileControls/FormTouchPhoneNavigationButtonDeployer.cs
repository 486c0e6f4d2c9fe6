/*
 * Builds a phone navigation button: the base button constructor runs first, then this one
 * validates the tree node, stores it in TreeNode and fills Nodes with a new menu-item deployer for
 * each child node. Each of those deployers builds its own descendants recursively, so the full
 * subtree is ready when construction finishes. The collection type groups such buttons.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    /// <summary>
    /// FormTouchPhoneNavigationButtonDeployer
    /// </summary>
    public class FormTouchPhoneNavigationButtonDeployer : FormTouchNavigationButtonDeployer
    {
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode",
                Justification = "It is Ok for Now")]
        public FormTouchPhoneNavigationButtonDeployer(treenode treenode)
            : base(treenode)
        {
            // The check runs after base(treenode) has already received the argument.
            ArgumentValidator.ValidateForNotNull("treenode", treenode);
            
            this.TreeNode = treenode;
            // A fresh collection, so Nodes contains only the children added below.
            this.Nodes = new FormTouchNavigationMenuItemDeployerCollection();

            if (treenode.nodes.Count > 0)
            {
                foreach (treenode node in treenode.nodes)
                {
                    // Children use the base menu-item deployer, not
                    // FormTouchPhoneNavigationMenuItemDeployer.
                    FormTouchNavigationMenuItemDeployer NavMenu= new FormTouchNavigationMenuItemDeployer(node);
                    if (NavMenu != null)
                    {
                        this.Nodes.Add(NavMenu);
                    }
                }
            }
        }
    }

    /// <summary>
    /// FormTouchPhoneNavigationButtonDeployerCollection
    /// </summary>
    public class FormTouchPhoneNavigationButtonDeployerCollection : BaseCollection<FormTouchPhoneNavigationButtonDeployer>
    {
    }
}
