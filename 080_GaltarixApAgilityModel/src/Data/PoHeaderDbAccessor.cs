/*
 * Finds PO header ids, either one at a time by PO number or by ERP PO header id, or as a map from
 * ERP PO header id to PO header id for every header whose business unit belongs to an organization
 * on a given ERP connection.
 */
using System;
using System.Collections.Generic;
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Model.Data
{
    public class PoHeaderDbAccessor : DatabaseAccessBase
    {
        public PoHeaderDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public virtual int? GetPoHeaderIdByPoNumber(string poNumber)
        {
            // A null or empty PO number raises ArgumentNullException before any query runs.
            if (string.IsNullOrEmpty(poNumber))
            {
                throw new ArgumentNullException(nameof(poNumber));
            }

            const string sqlQuery = @"
                SELECT TOP 1 PO_HEADER_ID 
                FROM PO_HEADER 
                WHERE PO_NUMBER = @poNumber";

            // TOP 1 has no ORDER BY, so the query does not fix which id is returned when numbers
            // repeat. A null scalar becomes a null int?, and DBNull would make the cast throw.
            int? poHeaderId = (int?)CreateExecutor().ExecuteScalar(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@poNumber", poNumber);
            });

            return poHeaderId;
        }

        /// <summary>
        /// Uses the same lookup and cast rules, keyed on ERP_PO_HEADER_ID passed as a string.
        /// </summary>
        public virtual int? GetPoHeaderIdByErpPoHeaderId(string erpPoHeaderId)
        {
            if (string.IsNullOrEmpty(erpPoHeaderId))
            {
                throw new ArgumentNullException(nameof(erpPoHeaderId));
            }

            const string sqlQuery = @"
                SELECT TOP 1 PO_HEADER_ID 
                FROM PO_HEADER 
                WHERE ERP_PO_HEADER_ID = @erpPoHeaderId";

            int? poHeaderId = (int?)CreateExecutor().ExecuteScalar(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@erpPoHeaderId", erpPoHeaderId);
            });

            return poHeaderId;
        }

        /// <summary>
        /// The key is the ERP PO header id alone. If two headers in the connection share that id,
        /// for example in different business units, Dictionary.Add throws an ArgumentException.
        /// </summary>
        public virtual IDictionary<string, int> GetPoHeadersByErpConnectionId(int erpConnectionId)
        {
            const string sqlQuery = @"
                SELECT 
                    ph.ERP_PO_HEADER_ID,
                    ph.PO_HEADER_ID,
                    ph.BUSINESS_UNIT_ID
                FROM PO_HEADER ph
                JOIN BUSINESS_UNITS bu ON
                ph.BUSINESS_UNIT_ID = bu.BUSINESS_UNIT_ID
                JOIN ORGANIZATIONS o ON
                    o.ERP_CONNECTION_ID = @erpConnectionId
                WHERE o.ORGANIZATION_ID = bu.ORGANIZATION_ID";

            SqlExecutor executor = CreateExecutor();
            IDictionary<string, int> poHeaders = new Dictionary<string, int>();

            executor.ExecuteReader(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("erpConnectionId", erpConnectionId);
            }, reader =>
            {
                string erpPoHeaderId = GetStringColumn(reader, 0);
                int? poHeaderId = GetInt32Column(reader, 1);
                // Rows with an empty ERP id or a NULL PO_HEADER_ID are left out of the map.
                if (!string.IsNullOrEmpty(erpPoHeaderId) && poHeaderId.HasValue)
                {
                    poHeaders.Add(erpPoHeaderId, poHeaderId.Value);
                }
            });

            return poHeaders;
        }
    }
}
