/*
 * Collects the names of the data centre and master tenant databases for a tenant install, and
 * offers a dialog for server settings. The dialog is given the data centre database entry. On OK
 * with apply-to-all ticked, the configuration's database collection is replaced by what
 * SetAllDatabasesSameServerSettings returns for that entry. On Next both names are required, then
 * stored, and the master tenant connection string is built from the updated entry.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The data centre and master tenant databases of a multi-tenant or tenant management
    /// install, and their server.
    /// </summary>
    public class TenantDatabaseConfigPanel : WizardPagePanel
    {
        private readonly TextBox dataCentreTextBox;
        private readonly TextBox masterTenantTextBox;

        public TenantDatabaseConfigPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("TENANT_DATABASE_TEXT"))
        {
            this.dataCentreTextBox = this.AddTextField(0, "Data centre database", installData.DatabaseInformation.DataCentreDatabase.DatabaseName, false);
            this.masterTenantTextBox = this.AddTextField(1, "Master tenant database", installData.DatabaseInformation.MasterTenantDatabase.DatabaseName, false);
            Button serverButton = new Button { Location = new Point(180, 160), Width = 160, Text = "Server..." };
            serverButton.Click += (sender, e) => this.ShowServerDialog();
            this.ContentPanel.Controls.Add(serverButton);
        }

        public override string OnNext()
        {
            // Whitespace-only names count as empty, and neither name is stored when either one is
            // missing.
            if (this.dataCentreTextBox.Text.Trim().Length == 0 || this.masterTenantTextBox.Text.Trim().Length == 0)
            {
                return this.Refuse("DB_NAMES_NULL");
            }

            DatabaseEntityCollection databases = this.InstallData.DatabaseInformation;
            databases.DataCentreDatabase.DatabaseName = this.dataCentreTextBox.Text.Trim();
            databases.MasterTenantDatabase.DatabaseName = this.masterTenantTextBox.Text.Trim();
            // Built after the name is assigned, so on every Next the string follows the latest
            // name and whatever server settings the entry holds.
            this.InstallData.MasterTenantDatabaseConnectionString = AgilityCommon.GetConnectionString(databases.MasterTenantDatabase, false);
            return Constants.MoveToNextPanel;
        }

        private void ShowServerDialog()
        {
            DatabaseEntity dataCentre = this.InstallData.DatabaseInformation.DataCentreDatabase;
            using (DatabaseConfigDialog dialog = new DatabaseConfigDialog(dataCentre, this.InstallData.InstallAction, this.InstallData.IdentityInformation.RunAsSystemAccount))
            {
                dialog.SetInstallData(this.InstallData);
                dialog.PopulateServerListCombo();
                // A cancelled dialog, or OK without apply-to-all, leaves the other databases'
                // settings as they were.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.ApplyAllCheckBox.Checked)
                {
                    // OnNext reads DatabaseInformation afresh, so it works on this replacement
                    // collection rather than the earlier one.
                    this.InstallData.DatabaseInformation = new ConfigurationManager().SetAllDatabasesSameServerSettings(dataCentre, this.InstallData.DatabaseInformation, this.InstallData.InstallAction);
                }
            }
        }
    }
}
