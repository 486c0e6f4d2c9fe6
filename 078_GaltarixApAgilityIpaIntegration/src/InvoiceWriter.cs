/*
 * Saves an imported invoice through stored procedures. One call creates the header and returns its
 * new id, then one call per line inserts the line with that id and a running line number.
 * Parameters come from field definitions that map header or line field names to database column
 * names. Header and lines run in one TransactionScope, so a failure in any step leaves nothing
 * committed.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Transactions;
    using Galtarix.ApAgility.DatabaseLib;
    using Galtarix.ApAgility.IpaIntegration.Ipa;

    public class InvoiceWriter : DatabaseAccessBase
    {
        public InvoiceWriter(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public int CreateInvoice(IpaInvoice invoice, IEnumerable<FieldMap.FieldDefinition> headerFields, IEnumerable<FieldMap.FieldDefinition> lineFields)
        {
            int invoiceid = 0;
            // Required joins an ambient transaction if one exists; if either import throws,
            // Complete is skipped and the scope rolls back when disposed.
            using (var scope = new TransactionScope(TransactionScopeOption.Required))
            {
                using (var sqlScope = new SqlConnectionScope(this.ConnectionProvider))
                {
                    invoiceid = this.ImportInvoiceHeader(invoice, headerFields);
                    this.ImportInvoiceLines(invoiceid, invoice.Lines, lineFields);

                    scope.Complete();
                }
            }

            return invoiceid;

        }

        private int ImportInvoiceHeader(IpaInvoice invoice, IEnumerable<FieldMap.FieldDefinition> fieldsDefinitions)
        {
            var executor = this.CreateExecutor();

            var result = 0;
            executor.ExecuteReader(
                "CreateInvoiceHeader",
                command =>
                    {
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        this.BindParameters(command, invoice.Header, fieldsDefinitions);
                    },
                reader =>
                    {
                        // The first column of the header procedure's result is taken as the new
                        // invoice id; a null value makes .Value throw.
                        result = this.GetInt32Column(reader, 0).Value;
                    });

            return result;
        }

        private void ImportInvoiceLines(int invoiceId, IEnumerable<FieldContainer> lines, IEnumerable<FieldMap.FieldDefinition> fieldDefinitions)
        {
            var executer = this.CreateExecutor();
            var lineNumber = 0;
            foreach (var line in lines)
            {
                executer.ExecuteReader(
                    "CreateInvoiceLine",
                    command =>
                        {
                            command.CommandType = System.Data.CommandType.StoredProcedure;
                            this.AddParameter(command, "INVOICE_ID", invoiceId);
                            // The pre-increment numbers lines from 1, in the order of
                            // invoice.Lines.
                            this.AddParameter(command, "LINE_NUMBER", ++lineNumber);
                            this.BindParameters(command, line, fieldDefinitions);
                        },
                    reader =>
                        {
                        });
            }
        }

        private void BindParameters(SqlCommand command, FieldContainer fields, IEnumerable<FieldMap.FieldDefinition> fieldDefinitions)
        {
            foreach (var fieldDefinition in fieldDefinitions)
            {
                // Null definitions and those without a Column are skipped; each remaining column
                // name becomes the parameter name, and a missing field passes null as its value.
                if (!string.IsNullOrEmpty(fieldDefinition?.Column))
                {
                    var column = fieldDefinition.Column;
                    var value = fields.GetField<object>(fieldDefinition.Name);
                    this.AddParameter(command, column, value);
                }
            }
        }
    }
}
