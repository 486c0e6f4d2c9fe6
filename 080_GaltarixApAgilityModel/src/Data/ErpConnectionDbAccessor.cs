/*
 * Reads ERP connection records from ERP_CONNECTIONS and maps each row into an ErpConnection
 * object. Both queries select the same eight columns in the same order, and each row callback
 * reads them by position 0 through 7, so a column added to or moved in one SELECT has to be
 * matched in its mapping block. Each call gets a fresh executor from the base class, and the
 * results are gathered by closures that the executor calls once per row.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    public class ErpConnectionDbAccessor : DatabaseAccessBase
    {
        public ErpConnectionDbAccessor(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }

        /// <summary>
        /// Returns every ERP connection with no filter. An empty table yields an empty list, not
        /// null.
        /// </summary>
        public virtual IEnumerable<ErpConnection> GetAllErpConnections()
        {
            const string sql = @"
                SELECT ERP_CONNECTION_ID,
                CONNECTION_NAME,                
                INPUT_PATH,
                OUTPUT_PATH,
                DESCRIPTION,
                APPLY_XSLT,
                XSLT_TEXT,
                LAST_CHANGED_TS
                FROM ERP_CONNECTIONS";

            var erpConnections = new List<ErpConnection>();
            // The command callback is empty because this query has no parameters. The reader
            // callback runs once for each returned row and appends to the list captured above.
            CreateExecutor().ExecuteReader(sql,
               command =>
               {
               },
               reader =>
               {
                   // The indexes follow the SELECT list, from 0 for ERP_CONNECTION_ID up to 7 for
                   // LAST_CHANGED_TS.
                   erpConnections.Add(new ErpConnection
                   {
                       ErpConnectionId = RecordReaderHelper.GetInt32Column(reader, 0),
                       ConnectionName = RecordReaderHelper.GetStringColumn(reader, 1),
                       InputPath = RecordReaderHelper.GetStringColumn(reader, 2),
                       OutputPath = RecordReaderHelper.GetStringColumn(reader, 3),
                       Description = RecordReaderHelper.GetStringColumn(reader, 4),
                       ApplyXslt = RecordReaderHelper.GetBitColumn(reader, 5),
                       XsltText = RecordReaderHelper.GetStringColumn(reader, 6),
                       LastChangedTs = RecordReaderHelper.GetDateColumn(reader, 7)
                   });
               });

            return erpConnections;
        }

        /// <summary>
        /// Finds the connection linked to an organization by joining through
        /// ORGANIZATIONS.ERP_CONNECTION_ID.
        /// </summary>
        public virtual ErpConnection GetErpConnectionByOrganizationId(int organizationId)
        {
            const string sql = @"
                SELECT 
                    ec.ERP_CONNECTION_ID,
                    ec.CONNECTION_NAME,                
                    ec.INPUT_PATH,
                    ec.OUTPUT_PATH,
                    ec.DESCRIPTION,
                    ec.APPLY_XSLT,
                    ec.XSLT_TEXT,
                    ec.LAST_CHANGED_TS
                FROM ERP_CONNECTIONS ec
                JOIN ORGANIZATIONS o
                ON o.ERP_CONNECTION_ID = ec.ERP_CONNECTION_ID
                WHERE ORGANIZATION_ID = @organizationId";
            
            var executor = CreateExecutor();
            // Stays null when no organization with this id is joined to a connection, and the
            // caller then receives null.
            ErpConnection erpConnection = null;
            executor.ExecuteReader(sql,
                command => command.Parameters.AddWithValue("@organizationId", organizationId),
                reader =>
                {
                    // Assigned rather than added to a list, so if several rows came back, the last
                    // one read is the one returned.
                    erpConnection = new ErpConnection
                    {
                        ErpConnectionId = RecordReaderHelper.GetInt32Column(reader, 0),
                        ConnectionName = RecordReaderHelper.GetStringColumn(reader, 1),
                        InputPath = RecordReaderHelper.GetStringColumn(reader, 2),
                        OutputPath = RecordReaderHelper.GetStringColumn(reader, 3),
                        Description = RecordReaderHelper.GetStringColumn(reader, 4),
                        ApplyXslt = RecordReaderHelper.GetBitColumn(reader, 5),
                        XsltText = RecordReaderHelper.GetStringColumn(reader, 6),
                        LastChangedTs = RecordReaderHelper.GetDateColumn(reader, 7)
                    };
                });

            return erpConnection;
        }
    }
}
