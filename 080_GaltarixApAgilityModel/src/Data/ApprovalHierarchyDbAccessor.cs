/*
 * Looks up the next approver for a given approver within one business unit by running a single
 * scalar query against the APPROVAL_HIERARCHY table.
 */
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Model.Data
{
    public class ApprovalHierarchyDbAccessor : DatabaseAccessBase
    {
        public ApprovalHierarchyDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public string ReadNextApprover(int unitId, string resourceId)
        {
            const string query = @"SELECT NEXT_APPROVER FROM APPROVAL_HIERARCHY WHERE BUSINESS_UNIT_ID = @BusinessUnit AND APPROVER = @Approver";
            // The scalar value is turned into a string by RecordReaderHelper.GetStringValue, and
            // unitId and resourceId are bound as parameters rather than written into the SQL text.
            return RecordReaderHelper.GetStringValue(CreateExecutor().ExecuteScalar(query, command =>
            {
                command.Parameters.AddWithValue("BusinessUnit", unitId);
                command.Parameters.AddWithValue("Approver", resourceId);
            }));
        }
    }
}
