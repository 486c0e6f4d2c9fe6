/*
 * Shows the installer's closing summary page and, when the user presses Next/Finish, may launch
 * the Transformation Server setup with a command line built from the install configuration. The
 * host takes the page's content from GetPanel and calls OnNext, OnBack or OnCancel for navigation.
 * Each time the content panel's enabled state changes, the handler re-labels the host's buttons,
 * picks the banner and summary text and, when enabled, fills the log box from the shared install
 * log. The log is written to the event log only once per instance, guarded by a flag.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
	/// <summary>
	/// FinishPanel : Form shown at the end of the install with the installation summary
	/// </summary>
	public class FinishPanel : Form, IDialogComponent
	{
		#region Member Variables

		/// <summary>
		/// Shared install log, read when the summary is filled; its messages decide the error
		/// banner and the event-log contents.
		/// </summary>
		private LoggingEntity installLog;
		/// <summary>
		/// Install configuration that selects the banner and summary text and every argument of the
		/// Transformation Server command line.
		/// </summary>
		private ConfigurationEntity installData;
		/// <summary>
		/// Set after the first event-log write so that re-enabling the panel does not write the
		/// same errors and warnings again.
		/// </summary>
		private bool logWritten;

		#endregion

		#region Constructor

		/// <summary>
		/// Simple constructor to be used by the UIManager
		/// </summary>
		/// <param name="installLog">The installation logs where all messages, warnings and errors are stored</param>
		/// <param name="installData">Custom installation configuration</param>
		public FinishPanel(LoggingEntity installLog, ConfigurationEntity installData)
		{
			InstallLog = installLog;
			InstallData = installData;

			// Builds the controls and wires the EnabledChanged handler; the handler reads
			// installData only when the event fires, so assigning it before this call is enough.
			InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the install logs where all logs are stored during installation
		/// </summary>
		public LoggingEntity InstallLog
		{
			get { return installLog; }
			set { installLog = value; }
		}

		public ConfigurationEntity InstallData
		{
			get { return installData; }
			set { installData = value; }
		}

		#endregion

		#region IDialogComponent Members

		/// <summary>
		/// Get the panel component for this step
		/// </summary>
		public Panel GetPanel()
		{
			return ContentPanel;
		}

		/// <summary>
		/// Perform any action required when the next button is clicked
		/// </summary>
		/// <returns>The next control step to jump to</returns>
		public string OnNext()
		{
			// Unattended installs finish at once, without stopping services or running the
			// Transformation Server setup.
			if (installData.InstallOption == AgilityConstants.InstallOption.Unattended)
			{
				return Constants.Finish;
			}
			// When services are not to be started, the license service process is stopped before
			// any further setup runs.
			if (!installData.StartServices)
			{
				ServiceManager serviceManager = new ServiceManager(installData);
				serviceManager.StopService(Constants.LicenseServiceProcessName);
			}
			//Call CP installer.
			if (installData.InstallType != AgilityConstants.InstallType.Repair &&
				installData.InstallType != AgilityConstants.InstallType.PostGaUpdateUninstall &&
				(installData.ServicesInstallOptions.TransformationService) ||
				installData.InstallType == AgilityConstants.InstallType.KtaStandAlone)
			{
				// Marks the run as a repair for AddServices or Repair actions or an RTTS clean
				// install; this flag is passed with every connection string to
				// ReplaceEscapeCharactersFromPassword.
				bool cpIsRepair = (installData.InstallAction == AgilityConstants.InstallAction.AddServices || installData.InstallAction == AgilityConstants.InstallAction.Repair || InstallCommon.IsRTTSCleanInstall(installData)) ? true : false;
                // Standalone installs run the setup synchronously on WCF port 9001; the command
                // line then carries "TRUE" (bool text upper-cased) and "9001". Other types carry
                // "FALSE" and whatever port is already configured.
                if (installData.InstallType == AgilityConstants.InstallType.KtaStandAlone)
                {
                    installData.TransformationServerInfo.InstallSynchronous = true;
                    installData.TransformationServerInfo.WcfPort = 9001;
                }
                else
                {
                    installData.TransformationServerInfo.InstallSynchronous = false;
                }
                // The setup files are looked up in a TransformationServer folder beside the
                // installer's startup folder.
                string cpFilePath = Application.StartupPath + "\\..\\TransformationServer\\";
				string cpInstallLocation = InstallData.InstallDirectory + AgilityConstants.TransformationServer;

                string cpInstallCmd = Constants.GaltarixCPUServerInstallArguments + "\"" + cpInstallLocation + "\"" + Constants.GaltarixCPUServerLicenseScreenArguments +
                                    Constants.GaltarixCPUServerInstallSyncronousArguments + installData.TransformationServerInfo.InstallSynchronous.ToString().ToUpperInvariant() +
                                    Constants.GaltarixCPUServerWCFPortArguments + installData.TransformationServerInfo.WcfPort.ToString();

				if (installData.StartServices)
				{
					cpInstallCmd += Constants.GaltarixCPUServerStartServiceArguments;
				}

				if (installData.IsMultiTenancy)
				{
					// Production mode always uses the name "Production"; any other mode uses the
					// additional deployment name entered earlier.
					string deploymentName = (installData.MultiTenancyInstallMode == AgilityConstants.MultiTenancyInstallMode.Production) ? "Production" : installData.AdditionalDeploymentName;
					// Non-standalone multi-tenant installs pass only the tenants connection
					// string. Standalone installs also pass the main, audit, reporting staging and
					// archive connection strings and the multitenant deployment flag.
					if (installData.InstallType != AgilityConstants.InstallType.KtaStandAlone)
                    {
						cpInstallCmd += Constants.MultitenantInstallationCheckBox + " " + Constants.GaltarixCPUServerMultitenantInstall + " " +
							            Constants.GaltarixCPUServerDCSystemSessionid;

                        cpInstallCmd += Constants.GaltarixCPUServerTenantsConnstringArguments + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.DataCentreDatabase, cpIsRepair) + "\" TS_DEPLOYMENT_TYPE=\"" + InstallCommon.SetDeploymentType(installData) + "\" TS_DEPLOYMENT_NAME=\"" + deploymentName + "\"";
                    }
						
					else
                    {
						cpInstallCmd += Constants.GaltarixCPUServerMainConnstringArguments + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.Main, cpIsRepair) + "\"" +
							            " TS_AUDIT_DB_CONNECTION_STRING=" + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.Audit, cpIsRepair) + "\"" +
							            " TS_REPORTING_STAGING_DB_CONNECTION_STRING=" + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.ReportingStaging, cpIsRepair) + "\"" +
							            " TS_ARCHIVE_DB_CONNECTION_STRING=" + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.FinishedJobs, cpIsRepair) + "\"" +
							            Constants.RttsMultitenantDeployment +
							            Constants.GaltarixCPUServerTenantsConnstringArguments + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.DataCentreDatabase, cpIsRepair) + "\" TS_DEPLOYMENT_TYPE=\"" + InstallCommon.SetDeploymentType(installData) + "\" TS_DEPLOYMENT_NAME=\"" + deploymentName + "\"";
						if (installData.RttsUseHostedAzureBlobStorage)
						{
							cpInstallCmd += Constants.IsAzureLicensing;
						}
					}
					// The Windows-authentication flag is added only on the multi-tenant path;
					// single-tenant command lines never include it.
					if (installData.IsDatabaseWindowsAuthentication == true)
					{
						cpInstallCmd += Constants.TSIsDatabaseWindowsAuthentication;
					}
				}
				else
				{
					// Single-tenant installs pass the four database connection strings, each
					// wrapped in double quotes.
					cpInstallCmd += Constants.GaltarixCPUServerMainConnstringArguments + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.Main, cpIsRepair) + "\"" +
						            " TS_AUDIT_DB_CONNECTION_STRING=" + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.Audit, cpIsRepair) + "\"" +
						            " TS_REPORTING_STAGING_DB_CONNECTION_STRING=" + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.ReportingStaging, cpIsRepair) + "\"" +
						            " TS_ARCHIVE_DB_CONNECTION_STRING=" + "\"" + DBInstaller.ReplaceEscapeCharactersFromPassword(installData.DatabaseInformation.FinishedJobs, cpIsRepair) + "\"";
				}
				// Both the setup executable and its folder are fixed, so the installer's folder
				// layout must keep TransformationServer next to the startup folder.
				InstallCommon.RunProcess("TransformationServerSetup.exe", cpInstallCmd, cpFilePath, false);
			}
			// Every path that does not return earlier reaches Finish, whether or not the setup was
			// launched.
			return Constants.Finish;
		}

		/// <summary>
		/// Perform any action needed when the back button is clicked
		/// </summary>
		/// <returns>The previous control step to jump to</returns>
		public string OnBack()
		{
			// Returns no step, so the host has nothing to go back to from the last page.
			return null;
		}

		/// <summary>
		/// Perform any action needed upon cancelling this step
		/// </summary>
		/// <returns>The previous control step to jump to</returns>
		public string OnCancel()
		{
			return null;
		}

		#endregion

		#region Events

		/// <summary>
		/// Runs on both enable and disable: the buttons and labels are reset every time, while the
		/// summary is filled only when the panel is enabled.
		/// </summary>
		private void ContentPanel_EnabledChanged(object sender, EventArgs e)
		{
			// Relies on the parent form having controls named NextButton, BackButton, btnBack and
			// CancelButton; Next becomes the only visible button and shows the localized FINISH
			// text with an access key.
			ContentPanel.Parent.Controls["NextButton"].Text = "&" + ResourceHelper.GetText(Constants.ResourceFileName, "FINISH");
			ContentPanel.Parent.Controls["NextButton"].Visible = true;
			ContentPanel.Parent.Controls["BackButton"].Visible = false;
			ContentPanel.Parent.Controls["btnBack"].Visible = false;
			ContentPanel.Parent.Controls["CancelButton"].Visible = false;

			// The first matching flag wins, checked in this order: integration server,
			// multi-tenancy, tenant management, then the standard install.
			if (installData.IsIntegrationServer)
			{
				lblBannerText.Text = ResourceHelper.GetText(Constants.ResourceFileName, "INTEGRATION_INSTALL_COMPLETE_BANNER");
				lblSummary.Text = lblSummary.Text.Replace("Galtarix TaldeRo", "Galtarix TaldeRo Integration Server");
			}
			else if (installData.IsMultiTenancy)
			{
				lblBannerText.Text = ResourceHelper.GetText(Constants.ResourceFileName, "MULTI_TENANCY_INSTALL_COMPLETE_BANNER");

				if (installData.InstallAction == AgilityConstants.InstallAction.MultiTenancyDatabaseUpgrade)
				{
					lblSummary.Text = ResourceHelper.GetText(Constants.ResourceFileName, "DATABASE_UPGRADE_SUCESS");
				}
			}
			else if (installData.IsTenantManagementInstall)
			{
				lblBannerText.Text = ResourceHelper.GetText(Constants.ResourceFileName, "TENANT_MANAGMENT_INSTALL_COMPLETE_BANNER");
				lblSummary.Text = lblSummary.Text.Replace("TaldeRo", "TaldeRo Tenant Management");
			}
			else
			{
				lblBannerText.Text = ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_INSTALL_COMPLETE_BANNER");
				if (installData.InstallAction == AgilityConstants.InstallAction.DatabaseUpgrade)
				{
					lblSummary.Text = ResourceHelper.GetText(Constants.ResourceFileName, "DATABASE_UPGRADE_SUCESS");
				}

				// A DatabaseUpgrade action first replaces the summary text with the success
				// message and then has the rule-upgrade text appended to it.
				if (installData.InstallAction == AgilityConstants.InstallAction.Install_10_2_AddHotfix || installData.InstallAction == AgilityConstants.InstallAction.DatabaseUpgrade)
				{
					lblSummary.Text += ResourceHelper.GetText(Constants.ResourceFileName, "RULE_UPGRADE_ERROR");
				}
			}

			if (ContentPanel.Enabled)
			{
				DisplaySummaryDetails();
			}
			ContentPanel.Parent.Controls["NextButton"].Focus();
		}

		/// <summary>
		/// Display installation summary information
		/// </summary>
		private void DisplaySummaryDetails()
		{
			string errorMessages = string.Empty;
			string warningMessages = string.Empty;
			StringBuilder sbLog = new StringBuilder();
			bool hasErrors = false;
			
			// Entries that are not strings are skipped. Each string entry is shown in the summary
			// box, whatever its type.
			foreach (object log in InstallLog.Messages)
			{
				string logString = log as string;

				if (logString != null)
				{
					// Matching ignores case and uses the localized ERROR and WARNING words. A line
					// containing both counts only as an error, e.g. "Error: warning threshold"
					// goes to errorMessages.
					if (logString.ToUpperInvariant().Contains(ResourceHelper.GetText(Constants.ResourceFileName, "ERROR").ToUpperInvariant()))
					{
						hasErrors = true;
						errorMessages += logString + "\r\n";
					}
					else if (logString.ToUpperInvariant().Contains(ResourceHelper.GetText(Constants.ResourceFileName, "WARNING").ToUpperInvariant()))
					{
						warningMessages += logString + "\r\n";
					}

					sbLog.AppendLine(logString);
				}
			}

			summaryTextBox.Text = sbLog.ToString();

			// Any error replaces the banner chosen by the caller with the install-error text.
			if (hasErrors)
			{
				lblBannerText.Text = ResourceHelper.GetText(Constants.ResourceFileName, "INSTALL_ERROR_TEXT");
			}

			if (!logWritten)
			{
				logWritten = true;
				InstallCommon.AddEventLog(errorMessages, warningMessages, installData, "GaltarixTaldeRoInstallErrorLog.txt");
			}            
        }

        private void CaptureMigrationPrecheckUrlClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens whatever string is stored as the link's data through the shell.
            Process.Start(e.Link.LinkData as string);
        }

        #endregion

        #region InitializeComponent Stuff

        /// <summary>
        /// Created in InitializeComponent and returned by GetPanel; the host hosts this panel
        /// rather than the form itself.
        /// </summary>
        public Panel ContentPanel{get;set;}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishPanel));
			this.ContentPanel = new System.Windows.Forms.Panel();
			this.lblBannerText = new System.Windows.Forms.Label();
			this.summaryTextBox = new System.Windows.Forms.TextBox();
			this.lblSummary = new System.Windows.Forms.Label();
			this.ContentPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// contentPanel
			//
			this.ContentPanel.BackColor = System.Drawing.Color.Transparent;
			this.ContentPanel.Controls.Add(this.lblBannerText);
			this.ContentPanel.Controls.Add(this.summaryTextBox);
			this.ContentPanel.Controls.Add(this.lblSummary);
			resources.ApplyResources(this.ContentPanel, "contentPanel");
			this.ContentPanel.Name = "contentPanel";
			this.ContentPanel.EnabledChanged += new System.EventHandler(this.ContentPanel_EnabledChanged);
			//
			// lblBannerText
			//
			this.lblBannerText.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblBannerText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			resources.ApplyResources(this.lblBannerText, "lblBannerText");
			this.lblBannerText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(84)))), ((int)(((byte)(85)))));
			this.lblBannerText.Name = "lblBannerText";
			//
			// summaryTextBox
			//
			this.summaryTextBox.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.summaryTextBox, "summaryTextBox");
			this.summaryTextBox.Name = "summaryTextBox";
			this.summaryTextBox.ReadOnly = true;
			//
			// lblSummary
			//
			resources.ApplyResources(this.lblSummary, "lblSummary");
			this.lblSummary.Name = "lblSummary";

			//
			// FinishPanel
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ContentPanel);
			this.Name = "FinishPanel";
			this.ContentPanel.ResumeLayout(false);
			this.ContentPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox summaryTextBox;
		private System.Windows.Forms.Label lblSummary;
		private System.Windows.Forms.Label lblBannerText;

		#endregion
	}
}
