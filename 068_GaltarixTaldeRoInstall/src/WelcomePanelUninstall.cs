using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Confirms the removal of the product (or of its last patch) and goes straight to the
    /// progress page.
    /// </summary>
    public class WelcomePanelUninstall : WizardPagePanel
    {
        public WelcomePanelUninstall(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text(installData.InstallAction == AgilityConstants.InstallAction.PatchUninstall || installData.InstallAction == AgilityConstants.InstallAction.PartialUninstall ? "WELCOME_PATCH_UNINSTALL_TEXT" : "WELCOME_UNINSTALL_TEXT"))
        {
        }

        public override string OnNext()
        {
            return Constants.ProgressPanelID;
        }
    }
}
