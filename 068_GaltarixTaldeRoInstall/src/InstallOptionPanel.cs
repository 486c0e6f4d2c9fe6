/*
 * Presents a wizard page that chooses between a one-time install and a user-preference install,
 * and for one-time installs asks whether to skip license activation. The host wizard reaches the
 * page through IDialogComponent: GetPanel supplies the content panel, and OnNext, OnBack and
 * OnCancel return a panel key that tells the host where to go. The radio-button and checkbox
 * handlers write the choice straight into the ConfigurationEntity given to the constructor. OnNext
 * also re-reads the radio buttons before picking the next page, so both paths keep InstallOption
 * in step with the controls.
 */
namespace Galtarix.TaldeRo.Install
{
    using System;
    using System.Windows.Forms;
    using Galtarix.TaldeRo.Install.Common;

    public class InstallOptionPanel : Form, IDialogComponent
    {
        /// <summary>
        /// Configuration object received from the constructor; this page reads InstallAction and
        /// writes InstallOption and SkipLicenseActivation into it.
        /// </summary>
        private ConfigurationEntity installData;

        private Label lblBannerText;
        private GroupBox installTypeGroupBox;
        private Label lblTypeDesc;
        private System.ComponentModel.IContainer components;
        private Panel contentPanel;
        private RadioButton oneTimeRadioButton;
        private RadioButton userPreferenceRadioButton;
        private Label infoLabel;
        private CheckBox skipLicenseCheckbox;

        public InstallOptionPanel (ConfigurationEntity installData)
        {
            this.InitializeComponent();
            this.InstallData = installData;
        }

        public ConfigurationEntity InstallData
        {
            get { return this.installData; }
            set { this.installData = value; }
        }

        public Panel GetPanel()
        {
            return this.ContentPanel;
        }

        public string OnNext()
        {
            return this.GetNextPanel();
        }

        /// <summary>
        /// Copies the checked radio button into InstallOption before routing; if neither button is
        /// checked, the earlier value is kept and ChooseNextPanel decides from that.
        /// </summary>
        public string GetNextPanel()
        {
            if (this.oneTimeRadioButton.Checked == true)
            {
                this.InstallData.InstallOption = AgilityConstants.InstallOption.OneTime;
            }
            else if (this.userPreferenceRadioButton.Checked == true)
            {
                this.InstallData.InstallOption = AgilityConstants.InstallOption.UserPreference;
            }
            return ChooseNextPanel();
        }

        public string OnBack()
        {
            return Constants.MoveBackAPanel;
        }

        public string OnCancel()
        {
            return null;
        }

        /// <summary>
        /// Runs on every change of the panel's Enabled state, so the panel must already be hosted
        /// in a parent that holds controls keyed by Constants.NextButton and Constants.BackButton.
        /// Only for a new install is Back hidden and the radio buttons restored from InstallOption.
        /// </summary>
        private void ContentPanel_EnabledChanged(object sender, EventArgs e)
        {
            this.ContentPanel.Parent.Controls[Constants.NextButton].Focus();
            if(this.installData.InstallAction == AgilityConstants.InstallAction.New)
            {
                this.ContentPanel.Parent.Controls[Constants.BackButton].Visible = false;
                if(this.InstallData.InstallOption == AgilityConstants.InstallOption.OneTime)
                {
                    this.oneTimeRadioButton.Checked = true;
                }
                else
                {
                    // Checking this button raises oneTimeRadioButton_CheckedChanged only if
                    // one-time was checked before, so the checkbox is hidden explicitly here for
                    // the case where no event fires.
                    this.userPreferenceRadioButton.Checked = true;
                    this.skipLicenseCheckbox.Visible = false;
                }
            }
        }

        /// <summary>
        /// User preference routes to InstallTypePanel, and one-time without skipping routes to
        /// LicenseServerInfoPanel. One-time with skipping shows a warning: OK routes to
        /// IdentityConfigPanel, while Cancel falls through to return null.
        /// </summary>
        private string ChooseNextPanel()
        {
            if (this.InstallData.InstallOption == AgilityConstants.InstallOption.OneTime)
            {
                if (this.installData.SkipLicenseActivation)
                {
                    // As this is a one time install, no tms licensing server info will be present in db.
                    // Uninstall/repair is not feasible anymore as it will require a server connection that currently does not exist.
                    // User should be warned appropriately.
                    if (MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "SKIP_LICENSE_WARNING"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), 
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        return Constants.IdentityConfigPanel;
                    }
                    else
                    {
                        this.skipLicenseCheckbox.Visible = this.skipLicenseCheckbox.Checked = this.installData.SkipLicenseActivation = true;
                    }
                }
                else
                {
                    return Constants.LicenseServerInfoPanel;
                }
            }
            else
            {
                return Constants.InstallTypePanel;
            }
            return null;
        }

        /// <summary>
        /// Mirrors the checkbox into SkipLicenseActivation; assigning Checked the value it already
        /// has raises no further CheckedChanged, so the handler does not re-enter itself.
        /// </summary>
        private void skipLicenseCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.skipLicenseCheckbox.Checked)
            {
                this.skipLicenseCheckbox.Checked = this.installData.SkipLicenseActivation = true;
            }
            else
            {
                this.skipLicenseCheckbox.Checked = this.installData.SkipLicenseActivation = false;
            }
        }

        /// <summary>
        /// Only this radio button is wired. Because both buttons share the group box, it also fires
        /// when user preference becomes checked, which is why the else branch sets UserPreference
        /// and hides the checkbox.
        /// </summary>
        private void oneTimeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.oneTimeRadioButton.Checked == true)
            {
                this.skipLicenseCheckbox.Visible = true;
                this.InstallData.InstallOption = AgilityConstants.InstallOption.OneTime;
            }
            else
            {
                this.skipLicenseCheckbox.Visible = false;
                this.InstallData.InstallOption = AgilityConstants.InstallOption.UserPreference;
            }
        }

        public Panel ContentPanel
        {
            get
            {
                return this.contentPanel;
            }
            set
            {
                this.contentPanel = value;
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallOptionPanel));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.lblBannerText = new System.Windows.Forms.Label();
            this.installTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.skipLicenseCheckbox = new System.Windows.Forms.CheckBox();
            this.infoLabel = new System.Windows.Forms.Label();
            this.oneTimeRadioButton = new System.Windows.Forms.RadioButton();
            this.userPreferenceRadioButton = new System.Windows.Forms.RadioButton();
            this.lblTypeDesc = new System.Windows.Forms.Label();
            this.contentPanel.SuspendLayout();
            this.installTypeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.BackColor = System.Drawing.Color.Transparent;
            this.contentPanel.Controls.Add(this.lblBannerText);
            this.contentPanel.Controls.Add(this.installTypeGroupBox);
            this.contentPanel.Controls.Add(this.lblTypeDesc);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.EnabledChanged += new System.EventHandler(this.ContentPanel_EnabledChanged);
            // 
            // lblBannerText
            // 
            resources.ApplyResources(this.lblBannerText, "lblBannerText");
            this.lblBannerText.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblBannerText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblBannerText.ForeColor = System.Drawing.Color.FromArgb(74, 84, 85);
            this.lblBannerText.Name = "lblBannerText";
            // 
            // installTypeGroupBox
            // 
            resources.ApplyResources(this.installTypeGroupBox, "installTypeGroupBox");
            this.installTypeGroupBox.Controls.Add(this.skipLicenseCheckbox);
            this.installTypeGroupBox.Controls.Add(this.infoLabel);
            this.installTypeGroupBox.Controls.Add(this.oneTimeRadioButton);
            this.installTypeGroupBox.Controls.Add(this.userPreferenceRadioButton);
            this.installTypeGroupBox.Name = "installTypeGroupBox";
            this.installTypeGroupBox.TabStop = false;
            // 
            // skipLicenseCheckbox
            // 
            resources.ApplyResources(this.skipLicenseCheckbox, "skipLicenseCheckbox");
            this.skipLicenseCheckbox.Name = "skipLicenseCheckbox";
            this.skipLicenseCheckbox.UseVisualStyleBackColor = true;
            this.skipLicenseCheckbox.CheckedChanged += new System.EventHandler(this.skipLicenseCheckbox_CheckedChanged);
            // 
            // infoLabel
            // 
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.Name = "infoLabel";
            // 
            // oneTimeRadioButton
            // 
            resources.ApplyResources(this.oneTimeRadioButton, "oneTimeRadioButton");
            this.oneTimeRadioButton.Name = "oneTimeRadioButton";
            this.oneTimeRadioButton.UseVisualStyleBackColor = true;
            this.oneTimeRadioButton.CheckedChanged += new System.EventHandler(this.oneTimeRadioButton_CheckedChanged);
            // 
            // userPreferenceRadioButton
            // 
            resources.ApplyResources(this.userPreferenceRadioButton, "userPreferenceRadioButton");
            this.userPreferenceRadioButton.Checked = true;
            this.userPreferenceRadioButton.Name = "userPreferenceRadioButton";
            this.userPreferenceRadioButton.TabStop = true;
            this.userPreferenceRadioButton.UseVisualStyleBackColor = true;
            // 
            // lblTypeDesc
            // 
            resources.ApplyResources(this.lblTypeDesc, "lblTypeDesc");
            this.lblTypeDesc.Name = "lblTypeDesc";
            // 
            // InstallOptionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Name = "InstallOptionPanel";
            this.contentPanel.ResumeLayout(false);
            this.installTypeGroupBox.ResumeLayout(false);
            this.installTypeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
