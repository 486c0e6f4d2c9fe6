/*
 * Builds a tabbed settings editor for a multi-tenant or tenant management install. On load it
 * assembles an InstallConfiguration and creates a ConfigurationRepository over it and the shared
 * ConfigurationUtilitySettings. It then tries each settings group that installedKTAType allows. A
 * group whose read raises no IOException gets a PropertyGrid tab bound to its settings object, and
 * its write action is queued. Save runs the queued writes in tab order and then offers to restart
 * services.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agility.Configuration.DataModel;
using Agility.Configuration.HelperClass;
using Agility.Configuration.OnPremiseMultiTenancy;

namespace Agility.Configuration
{
    /// <summary>
    /// Configuration form of a multi-tenant install (with or without the tenant management site)
    /// and of a tenant management site. Each settings group whose configuration file is present
    /// gets a tab; Save writes the groups back to their files.
    /// </summary>
    public class frmOnPremiseMultitenancyConfiguration : Form
    {
        /// <summary>
        /// Set once by the constructor; Load uses it to decide which settings groups are attempted.
        /// </summary>
        private readonly InstalledKTAType installedKTAType;
        /// <summary>
        /// Holds one write action for each tab actually added, in the order the tabs were added.
        /// </summary>
        private readonly List<Action> writers = new List<Action>();
        /// <summary>
        /// Created in the constructor and handed to the repository at load; its group properties
        /// are the objects the grids edit.
        /// </summary>
        private ConfigurationUtilitySettings configurationUtilitySettings;
        private ConfigurationRepository configurationRepository;
        private InstallConfiguration installationConfiguration;
        private TabControl tabSettings;
        private Button btnSave;
        private Button btnCancel;

        public frmOnPremiseMultitenancyConfiguration(InstalledKTAType installedKTAType)
        {
            this.installedKTAType = installedKTAType;
            InitializeComponent();
            configurationUtilitySettings = new ConfigurationUtilitySettings();
        }

        private void frmOnPremiseMultitenancyConfiguration_Load(object sender, EventArgs e)
        {
            try
            {
                installationConfiguration = InstallLocationHelper.GetInstallationLocations();
                installationConfiguration.InstallationType = InstallTypeHelper.GetApplicationInstallType();
                installationConfiguration.CurrentVersion = InstallLocationHelper.GetInstalledVersion();
                installationConfiguration.InstalledKTAType = installedKTAType;
                // Created only after every install field above is set, because the repository
                // receives this object.
                configurationRepository = new ConfigurationRepository(configurationUtilitySettings, installationConfiguration);

                // The tenant management site alone has only its own settings.
                if (installedKTAType != InstalledKTAType.TMS)
                {
                    // The settings argument is evaluated before AddSettingsTab calls read, so each
                    // grid is bound to the object the property holds at this point. This call
                    // order is also the tab order and the write order on Save.
                    AddSettingsTab("Common", configurationRepository.ReadCommonSettings, configurationRepository.WriteCommonSettings, configurationUtilitySettings.CommonSettings);
                    AddSettingsTab("Web", configurationRepository.ReadWebSettings, configurationRepository.WriteWebSettings, configurationUtilitySettings.WebSettings);
                    AddSettingsTab("Application", configurationRepository.ReadAppSettings, configurationRepository.WriteAppSettings, configurationUtilitySettings.AppSettings);
                    AddSettingsTab("Core Worker", configurationRepository.ReadCoreWorkerServiceSettings, configurationRepository.WriteCoreWorkerServiceSettings, configurationUtilitySettings.CoreWorkerSettings);
                    AddSettingsTab("Streaming", configurationRepository.ReadStreamingServiceSettings, configurationRepository.WriteStreamingServiceSettings, configurationUtilitySettings.StreamingServiceSettings);
                    // A transformation server on this machine has its own install location.
                    if (!string.IsNullOrEmpty(installationConfiguration.InstallLocationTS))
                    {
                        AddSettingsTab("Transformation Server", configurationRepository.ReadTransformationServerSettings, configurationRepository.WriteTransformationServerSettings, configurationUtilitySettings.TSSettings);
                    }
                }

                // Example: TMS tries only Tenant Management. OPMTWithoutTMS tries the five product
                // groups, plus Transformation Server when its location is set, but not this one.
                // Any other type tries all of them.
                if (installedKTAType != InstalledKTAType.OPMTWithoutTMS)
                {
                    AddSettingsTab("Tenant Management", configurationRepository.ReadTMSSettings, configurationRepository.WriteTMSSettings, configurationUtilitySettings.TMSSettings);
                }
            }
            catch (Exception ex)
            {
                // Reached by any load exception except an IOException from a read, which
                // AddSettingsTab absorbs; tabs added before the failure remain.
                ExceptionLogger.WriteToLogFile(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_LOAD_LOG_MESSAGE"), ex);
                if (DialogResult.OK == MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_LOAD"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error))
                    Application.Exit();
            }
        }

        /// <summary>
        /// Reads one settings group; a group whose file is missing is a role that is not installed
        /// here and gets no tab.
        /// </summary>
        private void AddSettingsTab(string title, Action read, Action write, object settings)
        {
            try
            {
                read();
            }
            catch (System.IO.IOException)
            {
                // Only IOException is treated as a missing group; other exceptions propagate to
                // the Load handler's catch.
                return;
            }

            var tabPage = new TabPage(title) { Name = title };
            tabPage.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings, ToolbarVisible = false });
            tabSettings.TabPages.Add(tabPage);
            // A write is queued only after its read succeeded, so Save never writes a group that
            // was not loaded.
            writers.Add(write);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An exception from one write stops the remaining ones; files already written stay
                // written and no restart is offered.
                foreach (Action write in writers)
                {
                    write();
                }

                if (DialogResult.Yes == MessageBox.Show(CommonConfiguration.GetSuccessMessageBasedOnInstallType(installationConfiguration), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    CommonConfiguration.RestartServices();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteToLogFile(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_SAVE_LOG_MESSAGE"), ex);
                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "CONFIG_TOOL_FAILED_TO_SAVE"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"));
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without running the queued writes, so edits in the grids are not saved.
            Close();
        }

        /// <summary>
        /// Creates the controls in code; tabSettings starts empty and its pages come only from
        /// Load.
        /// </summary>
        private void InitializeComponent()
        {
            tabSettings = new TabControl { Name = "tabSettings", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(660, 420) };
            btnSave = new Button { Name = "btnSave", Text = "Save", Location = new System.Drawing.Point(516, 442) };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new System.Drawing.Point(597, 442) };
            btnSave.Click += new EventHandler(btnSave_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            Controls.AddRange(new Control[] { tabSettings, btnSave, btnCancel });
            ClientSize = new System.Drawing.Size(684, 477);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Galtarix TaldeRo Configuration Editor";
            Load += new EventHandler(frmOnPremiseMultitenancyConfiguration_Load);
        }
    }
}
