/*
 * Turns a numeric navigation type into the deployer that renders the given menu. Callers choose a
 * layout by number alone and receive the common NavigationDeployer type.
 */
using DalsaTix.Core.Model.Navigation;
using DalsaTix.FormsServer.Html.Navigation;
using DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation
{
    public static class NavigationDeployerFactory
    {
        public static NavigationDeployer CreateNavigationDeployer(NavigationMenu menu, short navigationType)
        {
            NavigationDeployer deployer = null;

            switch (navigationType)
            {
                // Each value from 0 to 3 selects one specific subclass, and each gets the same
                // menu.
                case 0:
                    deployer = new FormHNavigationDeployer(menu);
                    break;
                case 1:
                    deployer = new FormVNavigationDeployer(menu);
                    break;
                case 2:
                    deployer = new FormTouchTabletVNavigationDeployer(menu);
                    break;
                case 3:
                    deployer = new FormTouchPhoneVNavigationDeployer(menu);
                    break;
                // Any other value, including negatives, falls back to the base NavigationDeployer,
                // so the result is never null.
                default:
                    deployer = new NavigationDeployer(menu);
                    break;
            } //end of switch

            return deployer;
        } //end of CreateNavigationDeployer
    } //end of NavigationDeployerFactory
} //end of namespace
