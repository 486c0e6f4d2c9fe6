/*
 * Detaches a tenant from its self-service license records in the master tenant database. The rows
 * themselves stay in place; only their tenant link is cleared.
 */
using System;
using System.Data;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Tenants;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class TenantConfigurationCommonRepository : BaseRepository, ITenantConfigurationRepository
    {
        public void DeleteTenantSelfServiceLicense(TenantIdentity tenantIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);

                // Rows are updated rather than deleted: setting TENANT_CODE to NULL frees each
                // matching license row for reuse and keeps the row. If no row carries the code,
                // the update simply affects nothing and no error is raised.
                string query = "UPDATE SELF_SERVICE_LICENSE SET TENANT_CODE = NULL WHERE TENANT_CODE = @TenantCode";

                DatabaseAccessor masterDatabaseAccessor = new DatabaseAccessor(MasterTenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand databaseCommand = masterDatabaseAccessor.GetSqlStringCommand(query);

                masterDatabaseAccessor.AddInParameter(databaseCommand, "@TenantCode", DbType.String, tenantIdentity.Code);

                masterDatabaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                // Only database failures are wrapped here; a validation failure from the null
                // check passes out unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorTrapRaised, ex);
            }
        }
    }
}
