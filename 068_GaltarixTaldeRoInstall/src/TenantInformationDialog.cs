/*
 * Collects the tenant code, the login creator's name and password, and the tenant database user's
 * name and password. The fields are prefilled from the configuration's tenant settings, or left
 * blank when there are none. On Next only the tenant code and database user are required; all five
 * values are stored, with names trimmed and passwords kept exactly as typed.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The tenant of the install: its code, the SQL login that creates tenant databases and the
    /// database user the tenant runs under.
    /// </summary>
    public class TenantInformationDialog : WizardPagePanel
    {
        private readonly TextBox tenantCodeTextBox;
        private readonly TextBox loginCreatorTextBox;
        private readonly TextBox loginCreatorPasswordTextBox;
        private readonly TextBox databaseUserTextBox;
        private readonly TextBox databasePasswordTextBox;

        public TenantInformationDialog(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("TENANT_INFORMATION_TEXT"))
        {
            // A new TenantSettings here only supplies blank defaults; nothing is attached to the
            // configuration until OnNext.
            TenantSettings tenant = installData.DatabaseInformation.TenantSettings ?? new TenantSettings();
            this.tenantCodeTextBox = this.AddTextField(0, "Tenant code", tenant.TenantCode, false);
            this.loginCreatorTextBox = this.AddTextField(1, "Login creator", tenant.TenantLoginCreator, false);
            this.loginCreatorPasswordTextBox = this.AddTextField(2, "Password", tenant.TenantLoginCreatorPassword, true);
            this.databaseUserTextBox = this.AddTextField(3, "Database user", tenant.TenantDBUser, false);
            this.databasePasswordTextBox = this.AddTextField(4, "Password", tenant.TenantDBPassword, true);
        }

        public override string OnNext()
        {
            // The login creator and its password may be left empty. Whitespace-only text in the
            // two checked fields counts as empty.
            if (this.tenantCodeTextBox.Text.Trim().Length == 0 || this.databaseUserTextBox.Text.Trim().Length == 0)
            {
                return this.Refuse("TENANT_INFORMATION_EMPTY");
            }

            TenantSettings tenant = this.InstallData.DatabaseInformation.TenantSettings ?? new TenantSettings();
            tenant.TenantCode = this.tenantCodeTextBox.Text.Trim();
            tenant.TenantLoginCreator = this.loginCreatorTextBox.Text.Trim();
            tenant.TenantLoginCreatorPassword = this.loginCreatorPasswordTextBox.Text;
            tenant.TenantDBUser = this.databaseUserTextBox.Text.Trim();
            tenant.TenantDBPassword = this.databasePasswordTextBox.Text;
            // This assignment is what keeps a newly created settings object when TenantSettings
            // was null; without it, the values typed would be lost.
            this.InstallData.DatabaseInformation.TenantSettings = tenant;
            return Constants.MoveToNextPanel;
        }
    }
}
