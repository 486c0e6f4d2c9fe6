/*
 * Edits the server and login of one database entity. The constructor loads the entity into the
 * controls, and PopulateServerListCombo can add the SQL Server instances found on the network. OK
 * tests the entered values on a separate entity and copies them to the caller's entity only when
 * the connection opens, so a failure leaves the caller's entity unchanged. On success it also sets
 * the server type and closes with DialogResult.OK; the caller reads ApplyAllCheckBox after the
 * dialog closes.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;
using Microsoft.Data.SqlClient;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The server details of one database: the server, Windows or SQL Server authentication and
    /// the login; OK keeps them in the database entity once the server answers with them.
    /// </summary>
    public class DatabaseConfigDialog : Form
    {
        private readonly DatabaseEntity databaseEntity;
        private readonly AgilityConstants.InstallAction installAction;
        private readonly bool runAsSystemAccount;
        private ConfigurationEntity installData;
        private ComboBox serverComboBox;
        private CheckBox windowsAuthenticationCheckBox;
        private TextBox userNameTextBox;
        private TextBox passwordTextBox;
        private Button okButton;
        private Button cancelButton;

        public DatabaseConfigDialog(DatabaseEntity databaseEntity, AgilityConstants.InstallAction installAction, bool runAsSystemAccount)
        {
            this.databaseEntity = databaseEntity;
            this.installAction = installAction;
            this.runAsSystemAccount = runAsSystemAccount;
            this.InitializeComponent();
            this.serverComboBox.Text = databaseEntity.Server;
            // Windows authentication connects as the service identity, which the local system
            // account cannot give to a remote server.
            this.windowsAuthenticationCheckBox.Enabled = !runAsSystemAccount;
            // Ticked only when the entity asks for Windows authentication and the run is not as
            // the system account, so a disabled box never starts ticked.
            this.windowsAuthenticationCheckBox.Checked = databaseEntity.Security.WindowsAuthentication && !runAsSystemAccount;
            this.userNameTextBox.Text = databaseEntity.Security.UserName;
            this.passwordTextBox.Text = databaseEntity.Security.Password;
            // CheckedChanged fires only when the value changes, so if the box stays unticked no
            // event runs; this call sets the login boxes' enabled state for every starting value.
            this.UpdateLoginFields(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether the settings go to every database of the install.
        /// </summary>
        public CheckBox ApplyAllCheckBox { get; private set; }

        public void SetInstallData(ConfigurationEntity installData)
        {
            this.installData = installData;
        }

        /// <summary>
        /// Lists the SQL Server instances that answer on the network, the current server first.
        /// </summary>
        public void PopulateServerListCombo()
        {
            // The typed server is saved here and put back at the end, so the box still shows it
            // after the list is rebuilt.
            string current = this.serverComboBox.Text;
            this.serverComboBox.Items.Clear();
            if (!string.IsNullOrEmpty(current))
            {
                this.serverComboBox.Items.Add(current);
            }

            // GetDataSources is a synchronous call, so the dialog waits until the network browse
            // ends; only instances that answer are listed.
            foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
            {
                string server = row["ServerName"].ToString();
                // A named instance becomes server\instance. For example, ServerName SQL01 with
                // InstanceName SALES gives SQL01\SALES, while a null or empty InstanceName leaves
                // the bare server name.
                if (row["InstanceName"] != DBNull.Value && !string.IsNullOrEmpty(row["InstanceName"].ToString()))
                {
                    server += "\\" + row["InstanceName"];
                }

                // Skips the current server if the browse finds it again, so it stays listed once,
                // at the top.
                if (!this.serverComboBox.Items.Contains(server))
                {
                    this.serverComboBox.Items.Add(server);
                }
            }

            this.serverComboBox.Text = current;
        }

        private void UpdateLoginFields(object sender, EventArgs e)
        {
            this.userNameTextBox.Enabled = !this.windowsAuthenticationCheckBox.Checked;
            this.passwordTextBox.Enabled = !this.windowsAuthenticationCheckBox.Checked;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            DatabaseEntity candidate = new DatabaseEntity();
            candidate.DatabaseName = this.databaseEntity.DatabaseName;
            // Trimmed, so stray spaces are neither tested nor stored.
            candidate.Server = this.serverComboBox.Text.Trim();
            candidate.Security.WindowsAuthentication = this.windowsAuthenticationCheckBox.Checked;
            // User name and password are taken even with Windows authentication ticked, so the
            // entity keeps whatever the disabled boxes hold.
            candidate.Security.UserName = this.userNameTextBox.Text;
            candidate.Security.Password = this.passwordTextBox.Text;
            try
            {
                // Opening the connection is the test. Only a SqlException is caught: it shows the
                // server's message and keeps the dialog open, while any other exception leaves
                // this handler.
                using (SqlConnection connection = new SqlConnection(AgilityCommon.GetServerTypeConnectionString(candidate)))
                {
                    connection.Open();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.databaseEntity.Server = candidate.Server;
            this.databaseEntity.Security.WindowsAuthentication = candidate.Security.WindowsAuthentication;
            this.databaseEntity.Security.UserName = candidate.Security.UserName;
            this.databaseEntity.Security.Password = candidate.Security.Password;
            // The server type comes from the same connection string that just opened.
            this.databaseEntity.DatabaseServerType = DBInstaller.GetServerType(AgilityCommon.GetServerTypeConnectionString(candidate));
            // ShowDialog returns this value; DatabasePanel acts only on OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The controls are built in code, and their handlers are attached before the constructor
        /// sets any values. Cancel has no handler; it closes through its DialogResult and leaves
        /// the entity as it was.
        /// </summary>
        private void InitializeComponent()
        {
            this.serverComboBox = new ComboBox { Location = new Point(120, 12), Width = 260 };
            this.windowsAuthenticationCheckBox = new CheckBox { Location = new Point(120, 42), Width = 260, Text = "Windows authentication" };
            this.userNameTextBox = new TextBox { Location = new Point(120, 72), Width = 260 };
            this.passwordTextBox = new TextBox { Location = new Point(120, 102), Width = 260, UseSystemPasswordChar = true };
            this.ApplyAllCheckBox = new CheckBox { Location = new Point(120, 132), Width = 260, Text = "Apply to all databases" };
            this.okButton = new Button { Location = new Point(224, 168), Text = "OK" };
            this.cancelButton = new Button { Location = new Point(305, 168), Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.windowsAuthenticationCheckBox.CheckedChanged += this.UpdateLoginFields;
            this.okButton.Click += this.OkButtonClick;
            this.Controls.Add(new Label { Location = new Point(12, 15), Width = 100, Text = "Server" });
            this.Controls.Add(new Label { Location = new Point(12, 75), Width = 100, Text = "User name" });
            this.Controls.Add(new Label { Location = new Point(12, 105), Width = 100, Text = "Password" });
            this.Controls.AddRange(new Control[] { this.serverComboBox, this.windowsAuthenticationCheckBox, this.userNameTextBox, this.passwordTextBox, this.ApplyAllCheckBox, this.okButton, this.cancelButton });
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(395, 205);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = ResourceHelper.GetText(Constants.ResourceFileName, "TALDERO_CAPTION");
        }
    }
}
