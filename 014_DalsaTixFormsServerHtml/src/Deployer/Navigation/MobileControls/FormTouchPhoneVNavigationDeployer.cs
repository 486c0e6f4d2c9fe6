/*
 * Builds the phone vertical navigation from the menu's data. The buttons come from the second
 * level of the tree: every child of each root treenode becomes a phone button deployer, which then
 * builds its own menu items. The root treenodes themselves produce no button.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    /// <summary>
    /// FormTouchPhoneVNavigationDeployer
    /// </summary>
    public class FormTouchPhoneVNavigationDeployer : FormTouchNavigationDeployer
    {
        public FormTouchPhoneVNavigationDeployer(NavigationMenu menu)
            : base(menu)
        {
            // The check runs after base(menu) has already received the argument.
            ArgumentValidator.ValidateForNotNull("menu", menu);
            
            this.Menu = menu;
            // A fresh collection, so Buttons holds only the buttons added below.
            this.Buttons = new FormTouchNavigationButtonDeployerCollection();

            if (menu.NavigationData.treenode.Count > 0)
            {
                foreach (treenode treenode in menu.NavigationData.treenode)
                {
                    // Roots without children contribute nothing. NavigationData and each nodes
                    // collection must be non-null.
                    if (treenode.nodes.Count > 0)
                    {
                        foreach (treenode node in treenode.nodes)
                        {
                            var NavButton = new FormTouchPhoneNavigationButtonDeployer(node);
                            if (NavButton != null)
                            {
                                this.Buttons.Add(NavButton);
                            }
                        }
                    }
                }
            }
        }
    }
}
