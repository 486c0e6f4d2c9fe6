/*
 * Presents a wizard page for the master tenants database, with its name in a text box and its
 * server chosen through a separate dialog. When the panel becomes enabled, it fills
 * InstallData.DatabaseInformation.MasterTenantDatabase with defaults once, then shows that
 * entity's server and name. The browse button lets DatabaseConfigDialog work on the same entity
 * and can spread its server settings to all databases. OnNext rejects a blank name and copies the
 * name, scripts location and connection string into InstallData. When databases are to be updated,
 * it then stops if the database does not exist.
 */
namespace Galtarix.TaldeRo.Install
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Transactions;
    using System.Windows.Forms;
    using Galtarix.TaldeRo.Install.Common;

    public class MasterTenantDatabaseConfig : Form, IDialogComponent
    {
        private ConfigurationEntity installData;
        private Panel contentPanel;
        private System.ComponentModel.IContainer components;
        private GroupBox databaseGroupBox;
        private Label masterDBServerNameLabel;
        private Label label14;
        private Label labelMasterDB;
        private Label databaseLabel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Button formsServerBrowseButton;
        private TextBox masterDBNameTextBox;
        private Label serverLabel;
        private Button masterServerBrowseButton;
        private Label lblBannerText;
        private Label lblTmsNotDetected;
        /// <summary>
        /// Set after the first load, so later enables of the panel keep earlier edits instead of
        /// resetting the entity to defaults.
        /// </summary>
        private bool masterTenantDefaultsLoaded;

        public MasterTenantDatabaseConfig(ConfigurationEntity installData)
        {
            this.InitializeComponent();
            this.InstallData = installData;
        }

        public ConfigurationEntity InstallData
        {
            get { return this.installData; }
            set { this.installData = value; }
        }

        /// <summary>
        /// Passes the entity, the current DatabaseInformation and the install action to
        /// ConfigurationManager, then replaces DatabaseInformation with the collection it returns.
        /// </summary>
        public void SetAllDatabasesSameServerSettings(DatabaseEntity database)
        {
            ConfigurationManager configurationManager = new ConfigurationManager();
            this.InstallData.DatabaseInformation = configurationManager.SetAllDatabasesSameServerSettings(database, this.InstallData.DatabaseInformation, installData.InstallAction);
        }

        public Panel GetPanel()
        {
            return this.ContentPanel;
        }

        /// <summary>
        /// Blank names are rejected first. GetData then stores the typed name and connection
        /// string, so the existence check tests what the user entered rather than the default. A
        /// missing database blocks the move only when UpdateDatabases is true; otherwise the page
        /// returns MoveToNextPanel.
        /// </summary>
        public string OnNext()
        {
            if (!CheckForNullDatabaseNames())
            {
                MessageBox.Show(ResourceHelper.GetText(Constants.ResourceFileName, "DB_NAMES_NULL"), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            if (ValidDBNames())
            {
                GetData();

                //if MasterTenants DB does not exist, throw warning
                if (!DBHelper.DatabaseExists(this.installData.DatabaseInformation.MasterTenantDatabase, false) && this.installData.UpdateDatabases)
                {
                    MessageBox.Show(string.Format(System.Globalization.CultureInfo.InvariantCulture, ResourceHelper.GetText(Constants.ResourceFileName, "DB_MASTERTENANT_DOESNOT_EXIST"), this.masterDBNameTextBox.Text), ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
            return Constants.MoveToNextPanel;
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
        /// Builds a master tenants entity with Windows authentication, the default server and name,
        /// and the create, drop, initialize, conversion and post-upgrade scripts. The
        /// DatabaseEntityCollection only holds it during setup, and the defaults are also written
        /// into the name box and server label.
        /// </summary>
        private DatabaseEntity GetMasterTenantsDefaultValues()
        {
            DatabaseEntityCollection dbCollection = new DatabaseEntityCollection(this.installData);

            dbCollection.MasterTenantDatabase = new DatabaseEntity();
            dbCollection.MasterTenantDatabase.Security = new DatabaseSecurityEntity();

            dbCollection.MasterTenantDatabase.Security.WindowsAuthentication = true;
            dbCollection.MasterTenantDatabase.Server = AgilityConstants.DefaultServerName;
            dbCollection.MasterTenantDatabase.SqlScript = new DatabaseScriptEntity();
            dbCollection.MasterTenantDatabase.SqlScript.CreateScript = AgilityConstants.MasterDatabaseCreateScript;
            dbCollection.MasterTenantDatabase.SqlScript.DropScript = AgilityConstants.MasterDatabaseDropScript;
            dbCollection.MasterTenantDatabase.SqlScript.InitializeScript = AgilityConstants.MasterDatabaseInitializeScript;
            dbCollection.MasterTenantDatabase.SqlScript.ConversionScript = AgilityConstants.MasterTenantsConversionScript;
            dbCollection.MasterTenantDatabase.SqlScript.PostUpgradeScript = AgilityConstants.PostMasterTenantsConversionScript;
            // Default Name value to display in configuration dialog
            dbCollection.MasterTenantDatabase.DatabaseName = AgilityConstants.DefaultMasterTenantsDatabaseName;

            this.masterDBNameTextBox.Text = dbCollection.MasterTenantDatabase.DatabaseName;
            this.masterDBServerNameLabel.Text = dbCollection.MasterTenantDatabase.Server.ToString();

            return dbCollection.MasterTenantDatabase;
        }

        /// <summary>
        /// Checks only TextBoxes that are direct children of the group box, which here means
        /// masterDBNameTextBox alone. Whitespace-only text counts as empty, and the first empty box
        /// receives focus.
        /// </summary>
        private bool CheckForNullDatabaseNames()
        {
            foreach (TextBox textBox in this.databaseGroupBox.Controls.Cast<Control>().OfType<TextBox>())
            {
                if (string.IsNullOrWhiteSpace(textBox.Text))
                {
                    textBox.Focus();
                    return false;
                }
            }
            return true;
        }

        private void UpdateServerLabels()
        {
            this.masterDBServerNameLabel.Text = this.GetDabaseServerName(this.InstallData.DatabaseInformation.MasterTenantDatabase);
        }

        // show server-details dialog box
        private void ShowDatabaseConfigDialog(DatabaseEntity databaseEntity)
        {
            // The wait cursor covers dialog construction and server-list loading, and is reset
            // once the modal dialog closes.
            this.ContentPanel.Parent.Cursor = Cursors.WaitCursor;
            DatabaseConfigDialog databaseConfigDialog = new DatabaseConfigDialog(databaseEntity, installData.InstallAction, this.InstallData.IdentityInformation.RunAsSystemAccount);
            databaseConfigDialog.SetInstallData(this.installData);
            databaseConfigDialog.PopulateServerListCombo();
            databaseConfigDialog.ShowDialog();
            this.ContentPanel.Parent.Cursor = Cursors.Default;
            // The result and the apply-all checkbox are read before Dispose, since the dialog and
            // its controls are not used after that.
            DialogResult dialogResult = databaseConfigDialog.DialogResult;
            bool applyAll = databaseConfigDialog.ApplyAllCheckBox.Checked;
            databaseConfigDialog.Dispose();

            // On cancel the labels are left as they were; on OK the server label is re-read from
            // the entity in InstallData, so it shows whatever the dialog left there.
            if (dialogResult == DialogResult.OK)
            {
                // populate text boxes with selected server info
                if (applyAll)
                {
                    this.SetAllDatabasesSameServerSettings(databaseEntity);
                }

                this.UpdateServerLabels();
            }
        }

        private void SetDbNameTextBoxes()
        {
            // populate db name text boxes with default db names
            this.masterDBNameTextBox.Text = this.InstallData.DatabaseInformation.MasterTenantDatabase.DatabaseName;
        }

        /// <summary>
        /// Defaults are written only on the first enable. Each call then refreshes the server label
        /// and name box from InstallData, so any typed name that GetData has not yet stored is
        /// replaced.
        /// </summary>
        private void InitialisePanelLoad()
        {
            if (!this.masterTenantDefaultsLoaded)
            {
                this.InstallData.DatabaseInformation.MasterTenantDatabase = this.GetMasterTenantsDefaultValues();
                this.masterTenantDefaultsLoaded = true;
            }
            this.UpdateServerLabels();
            this.SetDbNameTextBoxes();
        }

        /// <summary>
        /// Runs on both enabling and disabling. Back is shown and Next focused either way, but
        /// loading and showing the master database controls happen only when the panel becomes
        /// enabled.
        /// </summary>
        private void ContentPanel_EnabledChanged(object sender, EventArgs e)
        {
            this.ContentPanel.Parent.Controls[Constants.BackButton].Visible = true;

            if (this.ContentPanel.Enabled == true)
            {
                this.InitialisePanelLoad();

                this.labelMasterDB.Visible = true;
                this.masterDBNameTextBox.Visible = true;
                this.masterServerBrowseButton.Visible = true;
                this.masterDBServerNameLabel.Visible = true;
            }

            this.SetDefault();
        }

        private void MainServerBrowseButton_Click(object sender, EventArgs e)
        {
            this.ShowDatabaseConfigDialog(this.InstallData.DatabaseInformation.MasterTenantDatabase);
            this.SetDefault();
        }

        private bool ValidDBNames()
        {
            return true;
        }

        /// <summary>
        /// Stores the typed name first, because the connection string is built from the updated
        /// entity. ScriptsLocation is plain concatenation of InstallDirectory and
        /// Constants.ScriptsLocation.
        /// </summary>
        private void GetData()
        {
            this.InstallData.DatabaseInformation.MasterTenantDatabase.DatabaseName = this.masterDBNameTextBox.Text;
            this.InstallData.DatabaseInformation.ScriptsLocation = installData.InstallDirectory + Constants.ScriptsLocation;
            this.InstallData.MasterTenantDatabaseConnectionString = AgilityCommon.GetConnectionString(this.InstallData.DatabaseInformation.MasterTenantDatabase, false);
        }

        /// <summary>
        /// For SQL Azure, shows only the part before the first dot, so "srv1.zone" becomes "srv1";
        /// other server types return Server unchanged. An Azure name with no dot makes IndexOf
        /// return -1, Substring throws, and the catch returns the full name.
        /// </summary>
        private string GetDabaseServerName(DatabaseEntity databaseEntity)
        {
            string databaseName = databaseEntity.Server;
            try
            {
                if (databaseEntity.DatabaseServerType == (short)AgilityConstants.DatabaseServerType.SQLAzure)
                {
                    databaseName = databaseName.Substring(0, databaseName.IndexOf('.'));
                    return databaseName;
                }
            }
            catch (Exception)
            {
                return databaseName;
            }

            return databaseEntity.Server;
        }

        /// <summary>
        /// Gives focus to the host's Next button, both after the panel is enabled and after the
        /// server dialog closes.
        /// </summary>
        private void SetDefault()
        {
            this.ContentPanel.Parent.Controls[Constants.NextButton].Focus();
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

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterTenantDatabaseConfig));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.lblTmsNotDetected = new System.Windows.Forms.Label();
            this.lblBannerText = new System.Windows.Forms.Label();
            this.databaseGroupBox = new System.Windows.Forms.GroupBox();
            this.masterDBServerNameLabel = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.labelMasterDB = new System.Windows.Forms.Label();
            this.databaseLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.formsServerBrowseButton = new System.Windows.Forms.Button();
            this.masterDBNameTextBox = new System.Windows.Forms.TextBox();
            this.masterServerBrowseButton = new System.Windows.Forms.Button();
            this.serverLabel = new System.Windows.Forms.Label();
            this.contentPanel.SuspendLayout();
            this.databaseGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.Color.Transparent;
            this.contentPanel.Controls.Add(this.lblTmsNotDetected);
            this.contentPanel.Controls.Add(this.lblBannerText);
            this.contentPanel.Controls.Add(this.databaseGroupBox);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.EnabledChanged += new System.EventHandler(this.ContentPanel_EnabledChanged);
            // 
            // lblTmsNotDetected
            // 
            resources.ApplyResources(this.lblTmsNotDetected, "lblTmsNotDetected");
            this.lblTmsNotDetected.Name = "lblTmsNotDetected";
            // 
            // lblBannerText
            // 
            this.lblBannerText.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblBannerText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.lblBannerText, "lblBannerText");
            this.lblBannerText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(84)))), ((int)(((byte)(85)))));
            this.lblBannerText.Name = "lblBannerText";
            // 
            // databaseGroupBox
            // 
            this.databaseGroupBox.Controls.Add(this.masterDBServerNameLabel);
            this.databaseGroupBox.Controls.Add(this.label14);
            this.databaseGroupBox.Controls.Add(this.labelMasterDB);
            this.databaseGroupBox.Controls.Add(this.databaseLabel);
            this.databaseGroupBox.Controls.Add(this.label1);
            this.databaseGroupBox.Controls.Add(this.label2);
            this.databaseGroupBox.Controls.Add(this.label3);
            this.databaseGroupBox.Controls.Add(this.label4);
            this.databaseGroupBox.Controls.Add(this.label5);
            this.databaseGroupBox.Controls.Add(this.label6);
            this.databaseGroupBox.Controls.Add(this.formsServerBrowseButton);
            this.databaseGroupBox.Controls.Add(this.masterDBNameTextBox);
            this.databaseGroupBox.Controls.Add(this.masterServerBrowseButton);
            this.databaseGroupBox.Controls.Add(this.serverLabel);
            resources.ApplyResources(this.databaseGroupBox, "databaseGroupBox");
            this.databaseGroupBox.Name = "databaseGroupBox";
            this.databaseGroupBox.TabStop = false;
            // 
            // masterDBServerNameLabel
            // 
            resources.ApplyResources(this.masterDBServerNameLabel, "masterDBServerNameLabel");
            this.masterDBServerNameLabel.Name = "masterDBServerNameLabel";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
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
            // masterDBNameTextBox
            // 
            resources.ApplyResources(this.masterDBNameTextBox, "masterDBNameTextBox");
            this.masterDBNameTextBox.Name = "masterDBNameTextBox";
            // 
            // masterServerBrowseButton
            // 
            this.masterServerBrowseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(84)))), ((int)(((byte)(85)))));
            resources.ApplyResources(this.masterServerBrowseButton, "masterServerBrowseButton");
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
            // MasterTenantDatabaseConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Name = "MasterTenantDatabaseConfig";
            this.contentPanel.ResumeLayout(false);
            this.databaseGroupBox.ResumeLayout(false);
            this.databaseGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
