using System.Globalization;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// First page of the upgrade wizards: the installed version that is upgraded.
    /// </summary>
    public class WelcomePanelUpgrade : WizardPagePanel
    {
        public WelcomePanelUpgrade(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), string.Format(CultureInfo.CurrentCulture, Text("WELCOME_UPGRADE_TEXT"), installData.InstalledProductVersion))
        {
        }

        public override string OnBack()
        {
            return null;
        }
    }
}
