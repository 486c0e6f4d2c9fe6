/*
 * Writes the data and results of the ERP import job and reads the setting and lookup it needs.
 * Merge passes a DataTable straight to the executor's merge. InsertErpImportJobStatus records one
 * row with a job's outcome and its per-entity counts. GetImportCsvDataToIpaProperty reads a single
 * flag from GENERAL_PROPERTIES, and GetBusinessUnitsByErpConnectionId builds a map from ERP
 * business unit ids to internal business unit ids. Every method creates its own executor, so no
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Model.Data
{
    public class ErpImportDbAccessor : DatabaseAccessBase
    {
        public ErpImportDbAccessor(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }

        /// <summary>
        /// Adds no logic of its own. The table name, the temp-table statement and the merge key
        /// columns go to the executor unchanged, and its int result is returned as is.
        /// </summary>
        public virtual int Merge(DataTable importedDataTable, string tableName, string createTempTableStatement, string[] mergeColumns)
        {
            return CreateExecutor().Merge(importedDataTable, tableName, createTempTableStatement, mergeColumns);
        }
        public virtual void InsertErpImportJobStatus(string jobId, bool successStatus, string errors, int erpInvoicesImported, int paymentTermsImported,
                                                     int paymentTermDetailsImported, int poHeadersImported, int poLinesImported, int vendorsImported,
                                                     int glSegmentsImported, int ipaVendorsImported)
        {
            // Taken from the local clock of the process running the job, not from the database
            // server.
            var importDateTime = DateTime.Now;

            const string sql = @"
                INSERT INTO ERP_IMPORT_JOB_STATUS( 
                    APA_JOB_ID,
	                IMPORT_DATETIME,
	                JOB_SUCCESS_STATUS,
	                IMPORT_ERRORS_MESSAGE,
	                ERP_INVOICES_IMPORTED,
	                PAYMENT_TERMS_IMPORTED,
	                PAYMENT_TERM_DETAILS_IMPORTED,
	                PO_HEADERS_IMPORTED,
	                PO_LINES_IMPORTED,
	                VENDORS_IMPORTED,
	                GL_SEGMENTS_IMPORTED,
                    IPA_VENDORS_IMPORTED
                )
                VALUES
                (
	                @jobId,
	                @importDateTime,
                    @successStatus,
                    @errors,
	                @erpInvoicesImported,
	                @paymentTermsImported,
	                @paymentTermDetailsImported,
	                @poHeadersImported,
	                @poLinesImported,
	                @vendorsImported,
	                @glSegmentsImported,
                    @ipaVendorsImported
                )
            ";
            // Adds one parameter for each VALUES placeholder. Each name has to match its
            // placeholder for the insert to bind.
            CreateExecutor().ExecuteNonQuery(sql, command =>
            {
                command.Parameters.Add(new SqlParameter("jobId", jobId));
                command.Parameters.Add(new SqlParameter("importDateTime", importDateTime));
                command.Parameters.Add(new SqlParameter("successStatus", successStatus));
                // A null errors string becomes DBNull, so IMPORT_ERRORS_MESSAGE is stored as SQL
                // NULL. A parameter whose value is plain null is treated by ADO.NET as not
                // supplied.
                command.Parameters.Add(new SqlParameter("errors", (object)errors ?? DBNull.Value));
                command.Parameters.Add(new SqlParameter("erpInvoicesImported", erpInvoicesImported));
                command.Parameters.Add(new SqlParameter("paymentTermsImported", paymentTermsImported));
                command.Parameters.Add(new SqlParameter("paymentTermDetailsImported", paymentTermDetailsImported));
                command.Parameters.Add(new SqlParameter("poHeadersImported", poHeadersImported));
                command.Parameters.Add(new SqlParameter("poLinesImported", poLinesImported));
                command.Parameters.Add(new SqlParameter("vendorsImported", vendorsImported));
                command.Parameters.Add(new SqlParameter("glSegmentsImported", glSegmentsImported));
                command.Parameters.Add(new SqlParameter("ipaVendorsImported", ipaVendorsImported));
            });
        }
        /// <summary>
        /// Reads the IMPORT_CSV_DATA_TO_IPA flag. The property name is bound as a parameter instead
        /// of being written into the SQL text.
        /// </summary>
        public virtual bool GetImportCsvDataToIpaProperty()
        {
            const string sql = @"
                SELECT TOP 1
                    PROPERTY_BIT_VALUE 
                FROM
                    GENERAL_PROPERTIES
                WHERE 
                    PROPERTY_NAME = @importDataToIpa";

            // The 'as' conversion gives null both when no GENERAL_PROPERTIES row has this name and when
            // PROPERTY_BIT_VALUE is NULL. The line below turns either case into false. TOP 1 keeps
            // a single value even if the name is duplicated.
            var result = CreateExecutor().ExecuteScalar(sql,
                command => command.Parameters.AddWithValue("importDataToIpa", "IMPORT_CSV_DATA_TO_IPA")) as bool?;

            return result ?? false;
        }
        /// <summary>
        /// Maps each ERP business unit id string to its internal BUSINESS_UNIT_ID, for business
        /// units whose organization is joined to the given ERP connection id.
        /// </summary>
        public virtual IDictionary<string, int> GetBusinessUnitsByErpConnectionId(int erpConnectionId)
        {
            const string sql = @"
                SELECT 
                    bu.ERP_BUSINESS_UNIT_ID,
                    bu.BUSINESS_UNIT_ID                    
                FROM BUSINESS_UNITS bu
                JOIN ORGANIZATIONS o ON
                    o.ERP_CONNECTION_ID = @erpConnectionId
                WHERE o.ORGANIZATION_ID = bu.ORGANIZATION_ID";

            var executor = CreateExecutor();
            // Uses the default string comparer, which is ordinal and case-sensitive, so "BU1" and
            // "bu1" would be separate keys.
            var businessUnits = new Dictionary<string, int>();

            executor.ExecuteReader(sql,
                command => command.Parameters.AddWithValue("erpConnectionId", erpConnectionId),
                reader =>
                {
                    var erpBusinessUnitId = GetStringColumn(reader, 0);
                    var businessUnitId = GetInt32Column(reader, 1);

                    // Rows with a null or empty ERP id, or with a null internal id, are skipped.
                    if (!String.IsNullOrEmpty(erpBusinessUnitId) && businessUnitId != null)
                    {
                        // Dictionary.Add throws ArgumentException if a second row carries an ERP
                        // id already in the map, which ends the read.
                        businessUnits.Add(erpBusinessUnitId, businessUnitId.Value);
                    }
                });

            // Empty when no rows come back or none of them pass the filter above.
            return businessUnits;
        }
    }
}
