/*
 * Finds which KTA process and node handle a manual operation for a business unit. ReadReferences
 * loads every reference for the operation whose scope is global, the unit itself, or the unit's
 * organization. GetActivityReference then picks the most specific one: the unit first, then the
 * organization, then global.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Workflow
{
    /// <summary>
    /// One scope row: both IDs null means a global reference, only BusinessUnitId set means
    /// unit-scoped, and only OrganizationId set means organization-scoped.
    /// </summary>
    public class ManualActivityReference
    {
        public string OperationName { get; set; }
        public string ProcessId { get; set; }
        public string NodeName { get; set; }
        public int? BusinessUnitId { get; set; }
        public int? OrganizationId { get; set; }
    }

    public class ManualActivityReferenceReader : DatabaseAccessBase
    {
        public ManualActivityReferenceReader(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public virtual ManualActivityReference GetActivityReference(int businessUnitId, string operation)
        {
            IEnumerable<ManualActivityReference> references = ReadReferences(businessUnitId, operation);
            // Given rows for unit 5, its organization and global, the unit row wins. Without it
            // the organization row wins, and otherwise the first row, which can only be global.
            // With no rows the result is null.
            ManualActivityReference result = references.FirstOrDefault(r => r.BusinessUnitId == businessUnitId)
                ?? references.FirstOrDefault(r => r.OrganizationId != null);
            if (result == null)
            {
                result = references.FirstOrDefault();
            }
            return result;
        }

        private IEnumerable<ManualActivityReference> ReadReferences(int businessUnitId, string operation)
        {
            var result = new List<ManualActivityReference>();
            // AND binds tighter than OR, so each OR line is one complete scope alternative. For an
            // unknown unit the subquery yields NULL, and no organization row matches.
            const string sqlCommand = @"
                SELECT	OS.ORGANIZATION_ID,
		                OS.BUSINESS_UNIT_ID,
		                MAR.PROCESS_ID,
		                MAR.NODE_NAME
	                FROM ORGANIZATIONAL_SCOPES OS 
		                INNER JOIN MANUAL_ACTIVITY_REFERENCES MAR ON OS.ORG_SCOPE_ID = MAR.ORG_SCOPE_ID
	                WHERE MAR.OPERATION = @Operation AND (
		                OS.BUSINESS_UNIT_ID IS NULL AND OS.ORGANIZATION_ID IS NULL OR
		                OS.BUSINESS_UNIT_ID = @BusinessUnit AND OS.ORGANIZATION_ID IS NULL OR
		                OS.BUSINESS_UNIT_ID IS NULL AND 
			                (SELECT ORGANIZATION_ID FROM BUSINESS_UNITS WHERE BUSINESS_UNIT_ID = @BusinessUnit) = OS.ORGANIZATION_ID);


            ";
            SqlExecutor executor = CreateExecutor();
            executor.ExecuteReader(
                sqlCommand,
                command =>
                {
                    command.Parameters.AddWithValue("BusinessUnit", businessUnitId);
                    command.Parameters.AddWithValue("Operation", operation);
                },
                (IDataRecord reader) =>
                {
                    // Column indexes follow the SELECT order, in which ORGANIZATION_ID comes
                    // before BUSINESS_UNIT_ID.
                    var reference = new ManualActivityReference
                    {
                        OrganizationId = GetInt32Column(reader, 0),
                        BusinessUnitId = GetInt32Column(reader, 1),
                        ProcessId = GetStringColumn(reader, 2),
                        NodeName = GetStringColumn(reader, 3)
                    };
                    result.Add(reference);
                });
            return result;
        }
    }
}
