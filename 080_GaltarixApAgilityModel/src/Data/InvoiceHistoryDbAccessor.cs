/*
 * Records one activity entry for an invoice by inserting a single row into INVOICE_HISTORY through
 * the executor that DatabaseAccessBase creates. Every argument is bound as a command parameter, so
 * none of the text values becomes part of the SQL.
 */
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    public class InvoiceHistoryDbAccessor : DatabaseAccessBase
    {
        public InvoiceHistoryDbAccessor(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public void WriteHistoryRecord(int invoiceId, string activityName, string actionTaken, string user, string comment, string status)
        {
            // USER is bracketed because it is a reserved word in T-SQL. The VALUES list must keep
            // the same order as the column list above it.
            string historySqlQuery = $@"
                INSERT INTO INVOICE_HISTORY(INVOICE_ID, ACTIVITY_NAME, ACTION_TAKEN, [USER], COMMENTS, STATUS)
                VALUES (@InvoiceId, @ActivityName, @ActionTaken, @User, @Comment, @Status)
            ";

            CreateExecutor().ExecuteNonQuery(historySqlQuery, command =>
                {
                    command.Parameters.AddWithValue("InvoiceId", invoiceId);
                    command.Parameters.AddWithValue("ActivityName", activityName);
                    command.Parameters.AddWithValue("ActionTaken", actionTaken);
                    command.Parameters.AddWithValue("User", user);
                    command.Parameters.AddWithValue("Comment", comment);
                    command.Parameters.AddWithValue("Status", status);
                });
        }
    }
}
