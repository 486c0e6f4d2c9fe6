/*
 * Picks the dialog controller that drives the wizard for a chosen install action and returns a new
 * instance of it. Several actions share one controller type through stacked case labels, so
 * install, removal, hotfix and upgrade each reuse one wizard. An action without a case yields
 * null, and the caller has to handle that. The controllers shown here build their panels only when
 * Initialise is called on them.
 */
using Galtarix.TaldeRo.Install.Common;
using System.Windows.Forms;
using static Galtarix.TaldeRo.Install.Common.AgilityConstants;

namespace Galtarix.TaldeRo.Install
{   
    public class DialogControllerFactory
    {
        /// <summary>
        /// Create and return the correct dialog control mechanism for the selected function.
        /// </summary>
        /// <param name="installAction">The user selected install action.</param>
        /// <returns>Object of the correct dialog control mechanism.</returns>
        public static DialogController CreateController(InstallAction installAction)
        {
            // Stays null for any InstallAction not listed below, because the switch has no default
            // branch.
            DialogController controller = null;

            switch (installAction)
            {
                // Single-tenant and multi-tenant install map to the same controller; a new action
                // that belongs to an existing group needs only an extra case label.
                case InstallAction.InstallTA:
                case InstallAction.MultiTenantInstallTA:
                    controller = new DialogControllerInstall();
                    break;
                case InstallAction.RemoveTA:
                case InstallAction.MultiTenantRemoveTA:
                    controller = new DialogControllerUninstall();
                    break;
                // All four hotfix and patch actions share the hotfix controller, which builds a
                // three-panel wizard.
                case InstallAction.InstallHotfix:
                case InstallAction.InstallComponentHotfix:
                case InstallAction.InstallZipHotfix:
                case InstallAction.InstallPatch:
                    controller = new DialogControllerHotfix();
                    break;
                case InstallAction.UpgradeTA:
                case InstallAction.UpgradeOneVM2106Patch4:
                case InstallAction.UpgradePatch:
                    controller = new DialogControllerUpgrade();
                    break;
                // MultiTenancyTAInstall is a different value from MultiTenantInstallTA above and
                // gets its own controller.
                case InstallAction.MultiTenancyTAInstall:
                    controller = new DialogControllerMultiTenancy();
                    break;
                case InstallAction.TenantManagementServiceInstall:
                    controller = new DialogControllerTenantManagement();
                    break;
                case InstallAction.MultiTenantManagementUninstall:
                    controller = new DialogControllerMultiTenantUninstall();
                    break;
                case InstallAction.TenantManagementServiceUninstall:
                    controller = new DialogControllerTenantMgmtUninstall();
                    break;
                case InstallAction.MultiTenancyTAUpgrade:
                    controller = new DialogControllerMultiTenancyUpgrade();
                    break;
                case InstallAction.RemoveHotfix:
                    controller = new DialogControllerHotfixUninstall();
                    break;
            }
            // Each call returns a new controller, so no panel state carries over between calls.
            return controller;
        }
    }

}
