using System;
using System.Data.SqlClient;

namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// Data fixes of the upgrade from a legacy multi-tenant install (one fixed "dev" deployment
    /// beside live).
    /// </summary>
    public static class DBUtility
    {
        /// <summary>
        /// The legacy tenants' "dev" deployment would become an additional environment in each
        /// tenant's data; the legacy data layout is not known to this installer, so it refuses.
        /// </summary>
        public static void UpdateTenantAdditionalEnvironments(string connectionString, bool isDataCentre)
        {
            throw new NotSupportedException("Upgrading a legacy multi-tenant install (fixed dev deployment) is not supported by this installer.");
        }

        /// <summary>
        /// Links the tenants of the master tenants database that name no data centre to its
        /// (legacy: only) data centre.
        /// </summary>
        public static void UpdateDataCenterInMasterTenants(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand("UPDATE TENANT SET DATA_CENTER_ID = (SELECT TOP 1 ID FROM DATA_CENTER) WHERE DATA_CENTER_ID IS NULL", connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
