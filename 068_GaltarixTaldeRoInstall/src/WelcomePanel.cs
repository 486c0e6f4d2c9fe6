/*
 * Welcome page that shows the hotfix wording for edit-server-locations and hotfix runs, and the
 * install wording for every other action.
 */
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// First page of the install and hotfix wizards.
    /// </summary>
    public class WelcomePanel : WizardPagePanel
    {
        public WelcomePanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text(installData.InstallAction == AgilityConstants.InstallAction.EditServerLocations || installData.InstallAction == AgilityConstants.InstallAction.HotFixInstall ? "WELCOME_HOTFIX_TEXT" : "WELCOME_INSTALL_TEXT"))
        {
        }

        /// <summary>
        /// Returning null keeps the page, because this is the first page and there is nothing to go
        /// back to.
        /// </summary>
        public override string OnBack()
        {
            return null;
        }
    }
}
