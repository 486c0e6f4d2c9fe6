/*
 * Builds the button list for a tablet touch navigation menu by flattening the menu's navigation
 * tree to one level. Each child of each root node becomes one tablet button, while root nodes get
 * no button of their own.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    public class FormTouchTabletVNavigationDeployer : FormTouchNavigationDeployer
    {
        public FormTouchTabletVNavigationDeployer(NavigationMenu menu)
            : base(menu)
        {
            ArgumentValidator.ValidateForNotNull("menu", menu);

            // Buttons starts as a new empty collection, so a menu with no roots, or only childless
            // roots, ends with no buttons.
            this.Buttons = new FormTouchNavigationButtonDeployerCollection();

            if (menu.NavigationData.treenode.Count > 0)
            {
                FormTouchTabletNavigationButtonDeployer button;

                foreach (var root in menu.NavigationData.treenode)
                {
                    if (root.nodes.Count > 0)
                    {
                        // Only the direct children of each root are visited here; deeper nodes are
                        // not added as separate buttons.
                        foreach (var node in root.nodes)
                        {
                            button = new FormTouchTabletNavigationButtonDeployer(node);
                            if (button != null)
                            {
                                this.Buttons.Add(button);
                            }
                        }
                    }
                }
            }
        }
    } //end of FormTouchTabletVNavigationDeployer
} //end of namespace
