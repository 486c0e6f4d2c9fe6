/*
 * Looks up payment terms in three ways: a term id from a term code, the ordered detail rows of a
 * term id, and a map from code and business unit to term id covering every term under one ERP
 * connection. Each method creates its own executor and binds its inputs as command parameters.
 */
using System;
using System.Collections.Generic;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    public class PaymentTermDbAccessor : DatabaseAccessBase
    {
        public PaymentTermDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public virtual int? GetPaymentTermIdByTermCode(string termCode)
        {
            // A null or empty code raises ArgumentNullException before any query runs.
            if (string.IsNullOrEmpty(termCode))
            {
                throw new ArgumentNullException(nameof(termCode));
            }

            // TOP 1 has no ORDER BY. When several terms share the code, the query does not
            // determine which TERM_ID is returned.
            const string sqlQuery = @"
                SELECT TOP 1 TERM_ID 
                FROM PAYMENT_TERM 
                WHERE TERM_CODE=@termCode";

            // Casting a null scalar to int? gives null, so the caller receives null. A DBNull
            // result would make the cast throw.
            int? termId = (int?)CreateExecutor().ExecuteScalar(sqlQuery, command =>
                {
                    command.Parameters.AddWithValue("@termCode", termCode);
                });

            return termId;
        }

        /// <summary>
        /// Rows are returned in ascending SEQUENCE_NUM order, so the first element has the lowest
        /// sequence number. An unknown termId yields an empty list.
        /// </summary>
        public virtual IList<PaymentTermDetail> GetPaymentTermDetailsByTermId(int termId)
        {
            const string sqlQuery = @"
                SELECT 
                    TERM_DETAIL_ID, 
                    TERM_ID, 
                    SEQUENCE_NUM, 
                    DUE_PERCENT, 
                    DUE_AMOUNT,
                    DUE_DAYS,
                    DUE_DAY_OF_MONTH,
                    DUE_MONTHS_FORWARD,
                    DISCOUNT_PERCENT_1,
                    DISCOUNT_DAYS_1,
                    DISCOUNT_DAY_OF_MONTH_1,
                    DISCOUNT_MONTH_FORWARD_1 
                FROM PAYMENT_TERM_DETAIL 
                WHERE TERM_ID = @termId
                ORDER BY SEQUENCE_NUM ASC";

            SqlExecutor executor = CreateExecutor();
            var paymentTermDetails = new List<PaymentTermDetail>();

            executor.ExecuteReader(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("@termId", termId);
            }, reader =>
            {
                // The first three columns are read with reader.GetInt32, so they must not be NULL.
                // The rest go through RecordReaderHelper. DUE_AMOUNT is the only one read as a
                // double; the percent, day and month columns are read as integers.
                paymentTermDetails.Add(
                    new PaymentTermDetail
                    {
                        TermDetailId = reader.GetInt32(0),
                        TermId = reader.GetInt32(1),
                        SequenceNum = reader.GetInt32(2),
                        DuePercent = RecordReaderHelper.GetInt32Column(reader, 3),
                        DueAmount = RecordReaderHelper.GetDoubleColumn(reader, 4),
                        DueDays = RecordReaderHelper.GetInt32Column(reader, 5),
                        DueDayOfMonth = RecordReaderHelper.GetInt32Column(reader, 6),
                        DueMonthsForward = RecordReaderHelper.GetInt32Column(reader, 7),
                        DiscountPercent1 = RecordReaderHelper.GetInt32Column(reader, 8),
                        DiscountDays1 = RecordReaderHelper.GetInt32Column(reader, 9),
                        DiscountDayOfMonth1 = RecordReaderHelper.GetInt32Column(reader, 10),
                        DiscountMonthForward1 = RecordReaderHelper.GetInt32Column(reader, 11)
                    });
            });

            return paymentTermDetails;
        }

        /// <summary>
        /// Keys are term code and business unit id, as the same code can stand in two business
        /// units of the connection. If two rows still share both, the first row read is kept.
        /// </summary>
        public virtual IDictionary<Tuple<string, int>, int> GetTermCodesByErpConnectionId(int erpConnectionId)
        {
            // ORGANIZATIONS is joined on the connection id and linked to business units in the
            // WHERE clause. Together these return every term of every business unit in any
            // organization on that connection.
            const string sqlQuery = @"
                SELECT 
                    pt.TERM_CODE,
                    pt.TERM_ID,
                    pt.BUSINESS_UNIT_ID
                FROM PAYMENT_TERM pt
                JOIN BUSINESS_UNITS bu ON
                pt.BUSINESS_UNIT_ID = bu.BUSINESS_UNIT_ID
                JOIN ORGANIZATIONS o ON
                    o.ERP_CONNECTION_ID = @erpConnectionId
                WHERE o.ORGANIZATION_ID = bu.ORGANIZATION_ID";

            SqlExecutor executor = CreateExecutor();
            IDictionary<Tuple<string, int>, int> businessUnits = new Dictionary<Tuple<string, int>, int>();

            executor.ExecuteReader(sqlQuery, command =>
            {
                command.Parameters.AddWithValue("erpConnectionId", erpConnectionId);
            }, reader =>
            {
                string termCode = GetStringColumn(reader, 0);
                int? termId = GetInt32Column(reader, 1);
                // A NULL BUSINESS_UNIT_ID would be keyed as 0. Rows with an empty code or a NULL
                // TERM_ID are skipped, and the ContainsKey check keeps Add from throwing on a
                // repeated key.
                var key = Tuple.Create(termCode, GetInt32Column(reader, 2) ?? 0);
                if (!string.IsNullOrEmpty(termCode) && termId.HasValue && !businessUnits.ContainsKey(key))
                {
                    businessUnits.Add(key, termId.Value);
                }
            });

            return businessUnits;
        }
    }
}
