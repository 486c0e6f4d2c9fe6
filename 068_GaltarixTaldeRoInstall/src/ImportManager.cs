using System;
using System.Data.SqlClient;
using DalsaTix.Common.Utilities;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Brings what a multi-tenant install created into the master tenants database.
    /// </summary>
    public class ImportManager
    {
        private readonly ConfigurationEntity installData;

        public ImportManager(ConfigurationEntity installData)
        {
            this.installData = installData;
        }

        /// <summary>
        /// Records the data centre database's server as a tenant database server (by name, once)
        /// with its creator logins; the passwords are left to be entered in Tenant Management,
        /// which stores them encrypted.
        /// </summary>
        public void AddTenantDatabaseServer()
        {
            DatabaseEntity dataCentre = this.installData.DatabaseInformation.DataCentreDatabase;
            DatabaseEntity master = this.installData.DatabaseInformation.MasterTenantDatabase;
            string masterConnectionString = !string.IsNullOrEmpty(this.installData.MasterTenantDatabaseConnectionString)
                ? this.installData.MasterTenantDatabaseConnectionString
                : AgilityCommon.GetConnectionString(master, false);
            if (dataCentre == null || string.IsNullOrEmpty(dataCentre.Server) || string.IsNullOrEmpty(masterConnectionString))
            {
                return;
            }

            string user = dataCentre.Security.WindowsAuthentication ? null : dataCentre.Security.UserName;
            using (SqlConnection connection = new SqlConnection(masterConnectionString))
            using (SqlCommand command = new SqlCommand(
                "IF NOT EXISTS (SELECT 1 FROM TENANT_DB_SERVER WHERE NAME = @name) INSERT INTO TENANT_DB_SERVER(ID, NAME, NO_OF_TENANTS, AZURE_DB_SERVER, DB_CREATOR, LOGIN_CREATOR, DB_SERVER_TYPE) VALUES (@id, @name, 0, @name, @user, @user, @type)",
                connection))
            {
                command.Parameters.AddWithValue("@id", BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                command.Parameters.AddWithValue("@name", dataCentre.Server);
                command.Parameters.AddWithValue("@user", (object)user ?? DBNull.Value);
                command.Parameters.AddWithValue("@type", dataCentre.DatabaseServerType);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
