/*
 * A Windows Forms form that acts as one step of an install wizard. The host takes the form's
 * content panel through GetPanel and supplies Back and Next buttons, which this code looks up by
 * name. When the panel is enabled, two server labels and two database-name text boxes are filled
 * from the shared ConfigurationEntity. Two buttons open a DatabaseConfigDialog for the tenant or
 * the data centre DatabaseEntity; on OK the labels refresh, and if apply-all is checked,
 * ConfigurationManager spreads that entity's server settings across the database information.
 * OnNext writes the typed names back and returns the summary panel's key, and OnBack returns the
 * identity panel's key.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    public class OPMTRttsTenantDatabaseConfigPanel : Form, IDialogComponent
    {
        /// <summary>
        /// Install settings that this step reads and writes; ShowDatabaseConfigDialog also hands
        /// this field directly to the dialog.
        /// </summary>
        private ConfigurationEntity installData;
        private Panel contentPanel;
        private System.ComponentModel.IContainer components;

        private GroupBox databaseGroupBox;
        private Label dataCentreDBServerNameLabel;
        private Label tenantDBServerNameLabel;
        private Label label14;
        private Label labelDatacentreDB;
        private Label labelMasterDB;
        private Label databaseLabel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Button formsServerBrowseButton;
        private TextBox tenantDBNameTextBox;
        private Button dataCentreServerBrowseButton;
        private TextBox datacentreDBNameTextBox;
        private Label serverLabel;
        private Button masterServerBrowseButton;
        private Label lblBannerText;
        public OPMTRttsTenantDatabaseConfigPanel(ConfigurationEntity installData)
        {
            InitializeComponent();
            InstallData = installData;
        }

        public ConfigurationEntity InstallData { get => installData; set => installData = value; }

        /// <summary>
        /// The DatabaseInformation stored afterwards is whatever ConfigurationManager returns, not
        /// the object passed in, so references held before this call may no longer match
        /// InstallData.
        /// </summary>
        public void SetAllDatabasesSameServerSettings(DatabaseEntity database)
        {
            ConfigurationManager manager = new ConfigurationManager();
            InstallData.DatabaseInformation = manager.SetAllDatabasesSameServerSettings(database, InstallData.DatabaseInformation, InstallData.InstallAction);
        }

        public Panel GetPanel()
        {
            return ContentPanel;
        }

        /// <summary>
        /// The text is copied without checking, so a blank box stores an empty or whitespace name;
        /// the returned string is the key of the panel to show next.
        /// </summary>
        public string OnNext()
        {
            InstallData.DatabaseInformation.TenantDatabase.DatabaseName = tenantDBNameTextBox.Text;
            InstallData.DatabaseInformation.DataCentreDatabase.DatabaseName = datacentreDBNameTextBox.Text;

            return Constants.InstallSummaryPanel;
        }

        public string OnBack()
        {
            return Constants.IdentityConfigPanel;
        }

        public string OnCancel()
        {
            return null;
        }

        /// <summary>
        /// Looks only at TextBoxes directly inside the group box, in Controls order, focusing the
        /// first blank or whitespace-only one and returning false; it returns true when all have
        /// text or when there are none.
        /// </summary>
        private bool CheckForNullDatabaseNames()
        {
            foreach (TextBox txtBox in this.databaseGroupBox.Controls.Cast<Control>().OfType<TextBox>())
            {
                if (string.IsNullOrWhiteSpace(txtBox.Text))
                {
                    txtBox.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Labels show the shortened form from GetDabaseServerName, not the stored Server string.
        /// </summary>
        private void UpdateServerLabels()
        {
            tenantDBServerNameLabel.Text = GetDabaseServerName(InstallData.DatabaseInformation.TenantDatabase);
            dataCentreDBServerNameLabel.Text = GetDabaseServerName(InstallData.DatabaseInformation.DataCentreDatabase);
        }

        private void ShowDatabaseConfigDialog(DatabaseEntity databaseEntity)
        {
            // The wait cursor covers building the dialog's server list; it is reset once
            // ShowDialog returns, whatever the result.
            ContentPanel.Parent.Cursor = Cursors.WaitCursor;

            DatabaseConfigDialog dbConfigDialog = new DatabaseConfigDialog(databaseEntity, InstallData.InstallAction, InstallData.IdentityInformation.RunAsSystemAccount);
            dbConfigDialog.SetInstallData(installData);
            dbConfigDialog.PopulateServerListCombo();
            dbConfigDialog.ShowDialog();
            
            ContentPanel.Parent.Cursor = Cursors.Default;

            // Apply-all runs before the label refresh so both labels reflect the copied settings;
            // on Cancel nothing on this panel is refreshed.
            if (dbConfigDialog.DialogResult == DialogResult.OK)
            {
                if (dbConfigDialog.ApplyAllCheckBox.Checked)
                {
                    SetAllDatabasesSameServerSettings(databaseEntity);
                }
                UpdateServerLabels();
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // after its results have been read.
            dbConfigDialog.Dispose();
        }

        private void SetDbNameTextBoxes()
        {
            tenantDBNameTextBox.Text = InstallData.DatabaseInformation.TenantDatabase.DatabaseName;
            datacentreDBNameTextBox.Text = InstallData.DatabaseInformation.DataCentreDatabase.DatabaseName;
        }

        private void InitialisePanelLoad()
        {
            UpdateServerLabels();
            SetDbNameTextBoxes();
        }

        /// <summary>
        /// Initialises the panel when it is enabled.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ContentPanel_EnabledChanged(object sender, EventArgs e)
        {
            // The host must contain controls named by Constants.BackButton and
            // Constants.NextButton, otherwise the string indexer yields null and this throws;
            // visibility is set on both enabling and disabling.
            this.ContentPanel.Parent.Controls[Constants.BackButton].Visible = true;
            // Reloading on each enable overwrites the text boxes from the entities, so names only
            // survive leaving the step if OnNext saved them first.
            if (ContentPanel.Enabled)
            {
                InitialisePanelLoad();
            }

            this.SetDefault();
        }

        /// <summary>
        /// Tenant database configuration dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MainServerBrowseButton_Click(object sender, EventArgs e)
        {
            // Focus returns to the host's Next button after the dialog closes.
            ShowDatabaseConfigDialog(InstallData.DatabaseInformation.TenantDatabase);            
            this.SetDefault();
        }

        /// <summary>
        /// Data centre database configuration dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AuditServerBrowseButton_Click(object sender, EventArgs e)
        {
            ShowDatabaseConfigDialog(InstallData.DatabaseInformation.DataCentreDatabase);            
            this.SetDefault();
        }

        /// <summary>
        /// Return ShortForm of Database Instance for labels.
        /// </summary>
        /// <param name="databaseEntity">Database entity.</param>
        /// <returns>Database server name.</returns>
        private string GetDabaseServerName(DatabaseEntity databaseEntity)
        {
            // Only the non-SSL SQL Server type is shortened to the part before the first dot, e.g.
            // "A.B.C" gives "A"; other types return Server unchanged.
            string serverName = databaseEntity.Server;

            try
            {
                if (databaseEntity.DatabaseServerType == (short)AgilityConstants.DatabaseServerType.SQLServerNonSSL)
                {
                    // With no dot, IndexOf gives -1 and Substring throws; a null Server throws
                    // too, and the catch below then returns the full value.
                    serverName = serverName.Substring(0, serverName.IndexOf('.'));
                    return serverName;
                }
            }
            catch (Exception)
            {
                return serverName;
            }

            return databaseEntity.Server;
        }

        private void SetDefault()
        {
            // Called after loading and after each dialog so Enter or typing lands on the host's
            // Next button.
            this.ContentPanel.Parent.Controls[Constants.NextButton].Focus();
        }

        /// <summary>
        /// Gets or sets the content panel.
        /// </summary>
        /// <value>
        /// The content panel.
        /// </value>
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

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components; it is disposed only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OPMTRttsTenantDatabaseConfigPanel));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.lblBannerText = new System.Windows.Forms.Label();
            this.databaseGroupBox = new System.Windows.Forms.GroupBox();
            this.dataCentreDBServerNameLabel = new System.Windows.Forms.Label();
            this.tenantDBServerNameLabel = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.labelDatacentreDB = new System.Windows.Forms.Label();
            this.labelMasterDB = new System.Windows.Forms.Label();
            this.databaseLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.formsServerBrowseButton = new System.Windows.Forms.Button();
            this.tenantDBNameTextBox = new System.Windows.Forms.TextBox();
            this.dataCentreServerBrowseButton = new System.Windows.Forms.Button();
            this.datacentreDBNameTextBox = new System.Windows.Forms.TextBox();
            this.masterServerBrowseButton = new System.Windows.Forms.Button();
            this.serverLabel = new System.Windows.Forms.Label();
            this.contentPanel.SuspendLayout();
            this.databaseGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.BackColor = System.Drawing.Color.Transparent;
            this.contentPanel.Controls.Add(this.lblBannerText);
            this.contentPanel.Controls.Add(this.databaseGroupBox);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.EnabledChanged += new System.EventHandler(this.ContentPanel_EnabledChanged);
            // 
            // lblBannerText
            // 
            resources.ApplyResources(this.lblBannerText, "lblBannerText");
            this.lblBannerText.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblBannerText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblBannerText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(84)))), ((int)(((byte)(85)))));
            this.lblBannerText.Name = "lblBannerText";
            // 
            // databaseGroupBox
            // 
            resources.ApplyResources(this.databaseGroupBox, "databaseGroupBox");
            this.databaseGroupBox.Controls.Add(this.dataCentreDBServerNameLabel);
            this.databaseGroupBox.Controls.Add(this.tenantDBServerNameLabel);
            this.databaseGroupBox.Controls.Add(this.label14);
            this.databaseGroupBox.Controls.Add(this.labelDatacentreDB);
            this.databaseGroupBox.Controls.Add(this.labelMasterDB);
            this.databaseGroupBox.Controls.Add(this.databaseLabel);
            this.databaseGroupBox.Controls.Add(this.label1);
            this.databaseGroupBox.Controls.Add(this.label2);
            this.databaseGroupBox.Controls.Add(this.label3);
            this.databaseGroupBox.Controls.Add(this.label4);
            this.databaseGroupBox.Controls.Add(this.label5);
            this.databaseGroupBox.Controls.Add(this.label6);
            this.databaseGroupBox.Controls.Add(this.formsServerBrowseButton);
            this.databaseGroupBox.Controls.Add(this.tenantDBNameTextBox);
            this.databaseGroupBox.Controls.Add(this.dataCentreServerBrowseButton);
            this.databaseGroupBox.Controls.Add(this.datacentreDBNameTextBox);
            this.databaseGroupBox.Controls.Add(this.masterServerBrowseButton);
            this.databaseGroupBox.Controls.Add(this.serverLabel);
            this.databaseGroupBox.Name = "databaseGroupBox";
            this.databaseGroupBox.TabStop = false;
            // 
            // dataCentreDBServerNameLabel
            // 
            resources.ApplyResources(this.dataCentreDBServerNameLabel, "dataCentreDBServerNameLabel");
            this.dataCentreDBServerNameLabel.Name = "dataCentreDBServerNameLabel";
            // 
            // tenantDBServerNameLabel
            // 
            resources.ApplyResources(this.tenantDBServerNameLabel, "tenantDBServerNameLabel");
            this.tenantDBServerNameLabel.Name = "tenantDBServerNameLabel";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // labelDatacentreDB
            // 
            resources.ApplyResources(this.labelDatacentreDB, "labelDatacentreDB");
            this.labelDatacentreDB.Name = "labelDatacentreDB";
            // 
            // labelMasterDB
            // 
            resources.ApplyResources(this.labelMasterDB, "labelMasterDB");
            this.labelMasterDB.Name = "labelMasterDB";
            // 
            // databaseLabel
            // 
            resources.ApplyResources(this.databaseLabel, "databaseLabel");
            this.databaseLabel.Name = "databaseLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // formsServerBrowseButton
            // 
            resources.ApplyResources(this.formsServerBrowseButton, "formsServerBrowseButton");
            this.formsServerBrowseButton.Name = "formsServerBrowseButton";
            // 
            // tenantDBNameTextBox
            // 
            resources.ApplyResources(this.tenantDBNameTextBox, "tenantDBNameTextBox");
            this.tenantDBNameTextBox.Name = "tenantDBNameTextBox";
            // 
            // dataCentreServerBrowseButton
            // 
            resources.ApplyResources(this.dataCentreServerBrowseButton, "dataCentreServerBrowseButton");
            this.dataCentreServerBrowseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(84)))), ((int)(((byte)(85)))));
            this.dataCentreServerBrowseButton.ForeColor = System.Drawing.SystemColors.Window;
            this.dataCentreServerBrowseButton.Name = "dataCentreServerBrowseButton";
            this.dataCentreServerBrowseButton.UseVisualStyleBackColor = false;
            this.dataCentreServerBrowseButton.Click += new System.EventHandler(this.AuditServerBrowseButton_Click);
            // 
            // datacentreDBNameTextBox
            // 
            resources.ApplyResources(this.datacentreDBNameTextBox, "datacentreDBNameTextBox");
            this.datacentreDBNameTextBox.Name = "datacentreDBNameTextBox";
            // 
            // masterServerBrowseButton
            // 
            resources.ApplyResources(this.masterServerBrowseButton, "masterServerBrowseButton");
            this.masterServerBrowseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(84)))), ((int)(((byte)(85)))));
            this.masterServerBrowseButton.ForeColor = System.Drawing.SystemColors.Window;
            this.masterServerBrowseButton.Name = "masterServerBrowseButton";
            this.masterServerBrowseButton.UseVisualStyleBackColor = false;
            this.masterServerBrowseButton.Click += new System.EventHandler(this.MainServerBrowseButton_Click);
            // 
            // serverLabel
            // 
            resources.ApplyResources(this.serverLabel, "serverLabel");
            this.serverLabel.Name = "serverLabel";
            // 
            // OPMTRttsTenantDatabaseConfigPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Name = "OPMTRttsTenantDatabaseConfigPanel";
            this.contentPanel.ResumeLayout(false);
            this.databaseGroupBox.ResumeLayout(false);
            this.databaseGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
