using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The services the application server install puts on this machine.
    /// </summary>
    public class ApplicationServerInstallOptionsPanel : ComponentsPanel
    {
        public ApplicationServerInstallOptionsPanel(ConfigurationEntity installData)
            : base(installData, "APPSERVER_OPTIONS_TEXT")
        {
        }
    }
}
