/*
 * Reads business unit and organization data: internal ids from external company codes, active
 * flags, privileged groups, role resource ids and client ids. Every method creates a fresh
 * executor from the base class, binds its arguments as SQL parameters and runs one query, either
 * as a scalar or through a reader callback. Reader-based methods write into a captured local, so
 * they return whatever the last callback run assigned, or the initial null if the callback never
 * runs. All methods are virtual and can be overridden in subclasses.
 */
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;
using System.Collections.Generic;

namespace Galtarix.ApAgility.Model.Data
{
    public class BusinessUnitDbAccessor : DatabaseAccessBase
    {
        public BusinessUnitDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        /// <summary>
        /// Maps an ERP_BUSINESS_UNIT_ID to the internal BUSINESS_UNIT_ID. If several rows carry the
        /// code and the callback runs once per row, the last row read is returned.
        /// </summary>
        public virtual int? GetBusinessUnitIdFromCompanyCode(string companyCode)
        {
            int? result = null;

            const string query =
                @"
                SELECT BUSINESS_UNIT_ID
                FROM BUSINESS_UNITS
                WHERE ERP_BUSINESS_UNIT_ID = @CompanyCode
            ";

            CreateExecutor().ExecuteReader(query,
                command =>
                {
                    AddParameter(command, "CompanyCode", companyCode);
                }, reader =>
                {
                    result = GetInt32Column(reader, 0);
                });

            return result;
        }

        /// <summary>
        /// Joins each unit to its organization, so one lookup returns both ids and both ACTIVE
        /// flags. The result stays null when no row is read.
        /// </summary>
        public virtual BusinessUnitIdWithStatus GetBusinessUnitAndOrgIdFromCompanyCode(string companyCode)
        {
            BusinessUnitIdWithStatus result = null;

            const string query =
                @"
                SELECT  BU.BUSINESS_UNIT_ID,
                        BU.ORGANIZATION_ID,
                        BU.ACTIVE,
                        ORG.ACTIVE
                FROM BUSINESS_UNITS BU INNER JOIN ORGANIZATIONS ORG ON BU.ORGANIZATION_ID = ORG.ORGANIZATION_ID
                WHERE ERP_BUSINESS_UNIT_ID = @CompanyCode
            ";

            CreateExecutor().ExecuteReader(query,
                command =>
                {
                    AddParameter(command, "CompanyCode", companyCode);
                }, reader =>
                {
                    // Each .Value needs a non-NULL column. GetInt32Column and GetBoolColumn give
                    // nullables, and .Value on an empty one throws InvalidOperationException.
                    result = new BusinessUnitIdWithStatus
                    {
                        BusinessUnitId = GetInt32Column(reader, 0).Value,
                        OrganizationId = GetInt32Column(reader, 1).Value,
                        BusinessUnitIsActive = GetBoolColumn(reader, 2).Value,
                        OrganizationIsActive = GetBoolColumn(reader, 3).Value
                    };
                });

            return result;
        }

        /// <summary>
        /// Finds the organization whose IPA_CLIENT_ID equals clientId and reports its ACTIVE flag.
        /// The result stays null when no row is read, and the same .Value rule applies to both
        /// columns.
        /// </summary>
        public virtual OrgIdWithStatus GetOrganizationIdForIpaClient(int clientId)
        {
            OrgIdWithStatus result = null;

            const string query =
                @"
                SELECT  ORGANIZATION_ID,
                        ACTIVE
                FROM ORGANIZATIONS 
                WHERE IPA_CLIENT_ID = @ClientId
            ";

            CreateExecutor().ExecuteReader(query,
                command =>
                {
                    AddParameter(command, "ClientId", clientId);
                }, reader =>
                {
                    result = new OrgIdWithStatus
                    {
                        OrganizationId = GetInt32Column(reader, 0).Value,
                        IsActive = GetBoolColumn(reader, 1).Value
                    };
                });

            return result;
        }

        public virtual string GetOrganizationErpId(int orgId)
        {
            const string query =
                @"
                SELECT ERP_ORGANIZATION_ID
                FROM ORGANIZATIONS
                WHERE ORGANIZATION_ID = @OrgId
            ";

            // GetStringValue converts the raw scalar object into the returned string.
            var result = CreateExecutor().ExecuteScalar(query, command => { AddParameter(command, "OrgId", orgId); });
            return GetStringValue(result);
        }

        /// <summary>
        /// Uses the same lookup key as GetBusinessUnitIdFromCompanyCode but returns the owning
        /// ORGANIZATION_ID, with the same null and last-row behaviour.
        /// </summary>
        public virtual int? GetOrganizationIdByErpBusinessUnitId(string erpBusinessUnitId)
        {
            int? result = null;
            const string query =
                @"
                SELECT ORGANIZATION_ID
                FROM BUSINESS_UNITS                
                WHERE ERP_BUSINESS_UNIT_ID = @erpBusinessUnitId
            ";

            CreateExecutor().ExecuteReader(query, command =>
            {
                AddParameter(command, "@erpBusinessUnitId", erpBusinessUnitId);
            }, reader =>
            {
                result = GetInt32Column(reader, 0);
            });

            return result;
        }

        /// <summary>
        /// Resolves an internal business unit id to its organization id, following the same null
        /// and last-row rules as the other reader lookups.
        /// </summary>
        public virtual int? GetOrganizationIdByBusinessUnitId(int businessUnitId)
        {
            int? result = null;
            const string query =
                @"
                SELECT ORGANIZATION_ID
                FROM BUSINESS_UNITS                
                WHERE BUSINESS_UNIT_ID = @businessUnitId
            ";

            CreateExecutor().ExecuteReader(query, command =>
            {
                AddParameter(command, "@businessUnitId", businessUnitId);
            }, reader =>
            {
                result = GetInt32Column(reader, 0);
            });

            return result;
        }

        /// <summary>
        /// Collects the RESOURCE_ID values of groups that hold a named privilege in a business
        /// unit. DISTINCT removes duplicates in SQL, and an empty list, never null, is returned
        /// when nothing matches.
        /// </summary>
        public virtual IEnumerable<string> GetGroupsWithPrivilege(int businessUnitId, string privilege)
        {
            var result = new List<string>();

            const string query =
                @"
                SELECT DISTINCT RESOURCE_ID 
                FROM BUSINESS_UNIT_GROUPS_WITH_PRIVILEGES
                WHERE BUSINESS_UNIT_ID = @Id AND PRIVILEGE_NAME = @PrivilegeName
            ";

            CreateExecutor().ExecuteReader(query, command =>
            {
                AddParameter(command, "Id", businessUnitId);
                AddParameter(command, "PrivilegeName", privilege);
            }, reader =>
            {
                var valClient = GetStringColumn(reader, 0);
                // A null from GetStringColumn is skipped, so the list only ever contains non-null
                // ids.
                if(valClient != null)
                {
                    result.Add(valClient);
                }
            });

            return result;
        }

        /// <summary>
        /// Joins BU_ROLES to ROLES on ROLE_ID, so the caller passes a role name and gets the
        /// RESOURCE_ID bound to it in that business unit.
        /// </summary>
        public virtual string GetRoleId(int businessUnitId, string role)
        {
            const string query =
                @"
                SELECT RESOURCE_ID 
                FROM BU_ROLES BR INNER JOIN ROLES R ON BR.ROLE_ID = R.ROLE_ID
                WHERE BR.BUSINESS_UNIT_ID = @Id AND R.ROLE_NAME = @Role
            ";

            var result = CreateExecutor().ExecuteScalar(query, command =>
            {
                AddParameter(command, "Id", businessUnitId);
                AddParameter(command, "Role", role);
            }
                );

            return GetStringValue(result);
        }

        /// <summary>
        /// Finds the IPA_CLIENT_ID of the organization that owns the unit with the given ERP id.
        /// The unit filter sits in the inner join's ON clause, which filters the same way a WHERE
        /// clause would.
        /// </summary>
        public virtual int? GetIpaClientIdByErpBusinessUnitId(string erpBusinessUnitId)
        {
            const string query =
                @"
                SELECT
                    o.IPA_CLIENT_ID
                FROM
                    ORGANIZATIONS o
                JOIN
                    BUSINESS_UNITS bu
                ON 
                    bu.ERP_BUSINESS_UNIT_ID = @erpBusinessUnitId and o.ORGANIZATION_ID = bu.ORGANIZATION_ID
                ";

            // A NULL from the database comes back as DBNull, which is returned as null.
            var result = CreateExecutor().ExecuteScalar(query, command =>
            {
                command.Parameters.AddWithValue("@erpBusinessUnitId", erpBusinessUnitId);
            });
            // A null scalar also casts to null. Any other value must be a boxed int, or the
            // unboxing cast throws InvalidCastException.
            return result is System.DBNull ? null : (int?)result;
        }

        public virtual bool CheckBusinessUnitIsActive(int businessUnitId)
        {
            // TOP 1 limits the query to at most one row.
            const string query = @"
                SELECT TOP 1 ACTIVE 
                FROM BUSINESS_UNITS 
                WHERE BUSINESS_UNIT_ID = @businessUnitId";

            var result = CreateExecutor().ExecuteScalar(query, command =>
            {
                AddParameter(command, "businessUnitId", businessUnitId);
            });

            var finalResult = GetBoolValue(result);
            // Whenever GetBoolValue gives null the method returns false; otherwise it returns the
            // stored flag.
            return finalResult == null ? false : finalResult.GetValueOrDefault();
        }
    }
}
