/*
 * Starts the configuration editor. It sets up WinForms rendering and the error log, asks
 * InstallTypeHelper which installation type is present, and runs the matching configuration form
 * until that form closes. For OPMTWithoutTMS it checks again for the tenant management site and
 * passes OPMTWithTMS to the form if the site is found.
 */
using System;
using System.Windows.Forms;
using Agility.Configuration.HelperClass;

namespace Agility.Configuration
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
       [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, because WinForms throws
            // InvalidOperationException if it is called after.
            Application.SetCompatibleTextRenderingDefault(false);

            ExceptionLogger.SetupLoggerConfigFile("GaltarixTaldeRoConfigurationEditorToolErrorLog.txt");
            
            InstalledKTAType installedKTAType = InstallTypeHelper.GetPresentKTAInstalledType();

            // Any value without a case here opens no form, and Main simply returns.
            switch (installedKTAType)
            {
                case InstalledKTAType.OnPremise:
                    Application.Run(new frmOnPremiseConfiguration());
                    break;
                case InstalledKTAType.TMS:
                    Application.Run(new frmOnPremiseMultitenancyConfiguration(InstalledKTAType.TMS));
                    break;
                case InstalledKTAType.OPMTWithoutTMS:
                    if (InstallTypeHelper.IsTenantManagementSiteInstalled())
                    {
                        Application.Run(new frmOnPremiseMultitenancyConfiguration(InstalledKTAType.OPMTWithTMS));
                    }
                    else
                    {
                        Application.Run(new frmOnPremiseMultitenancyConfiguration(InstalledKTAType.OPMTWithoutTMS));
                    }
                    break;
                case InstalledKTAType.IntegrationServer:
                    Application.Run(new frmIntegrationServerConfiguration());
                    break;
                case InstalledKTAType.TransformationServer:
                    Application.Run(new frmTransformationServerConfiguration());
                    break;
                // With nothing installed, only a message box is shown and the program then ends.
                case InstalledKTAType.None:
                    MessageBox.Show(Constants.KTANotInstalled, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK);
                    break;

            }
        }
    }
}
