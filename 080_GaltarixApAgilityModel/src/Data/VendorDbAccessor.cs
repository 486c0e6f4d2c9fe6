/*
 * Reads vendor master data from VENDOR_MASTER_DATA. One method loads a full vendor record by
 * business unit and ERP vendor ID, and two others read a single column each (term ID, active flag)
 * by VENDOR_ID. Every method builds parameterized SQL, runs it through an executor from
 * CreateExecutor, and converts the raw values with the base helpers GetInt32Column,
 * GetStringColumn, GetInt32Value and GetBoolValue.
 */
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    public class VendorDbAccessor : DatabaseAccessBase
    {
        public VendorDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        /// <summary>
        /// ipaVendorId is compared against ERP_VENDOR_ID; null is returned when no row matches both
        /// it and the business unit.
        /// </summary>
        public virtual InvoiceVendorData MatchIpaVendorId(string ipaVendorId, int businessUnitId)
        {
            InvoiceVendorData result = null;
            var sp = @"
                SELECT  VENDOR_ID,
                        VENDOR_NAME,
                        VENDOR_STREET1,
                        VENDOR_STREET2,
                        VENDOR_CITY,
                        VENDOR_STATE,
                        VENDOR_ZIP,
                        VENDOR_COUNTRY,
                        VENDOR_VAT_CODE,
                        VENDOR_VAT_REGNO,
                        VENDOR_SITE_ID
                FROM VENDOR_MASTER_DATA
                WHERE BUSINESS_UNIT_ID = @BUID AND ERP_VENDOR_ID = @IpaVendorID
            ";
            var ex = CreateExecutor();
            ex.ExecuteReader(
                sp,
                command =>
                {
                    // Parameter names are passed without the @ prefix that the SQL text uses.
                    AddParameter(command, "BUID", businessUnitId);
                    AddParameter(command, "IpaVendorID", ipaVendorId);
                },
                reader =>
                {
                    // Built inside the row callback, so if several rows match, the object from the
                    // last row read is returned. Columns are mapped by position, so reordering the
                    // SELECT list breaks this mapping. VENDOR_ID goes through .Value, while the
                    // string fields may stay null.
                    result = new InvoiceVendorData()
                    {
                        Id = GetInt32Column(reader, 0).Value,
                        Name = GetStringColumn(reader, 1),
                        Address1 = GetStringColumn(reader, 2),
                        Address2 = GetStringColumn(reader, 3),
                        City = GetStringColumn(reader, 4),
                        State = GetStringColumn(reader, 5),
                        Zip = GetStringColumn(reader, 6),
                        Country = GetStringColumn(reader, 7),
                        Vat = GetStringColumn(reader, 8),
                        VatRegNo = GetStringColumn(reader, 9),
                        SiteId = GetStringColumn(reader, 10)
                    };
                }
                );
            return result;
        }
        
        /// <summary>
        /// Gets PaymentTermId for specified vendor.
        /// </summary>
        /// <param name="vendorId">Vendor ID.</param>
        /// <returns>Vendor PaymentTermId if it exists, otherwise null.</returns>
        public virtual int? GetPaymentTermIdByVendorId(int vendorId)
        {
            // TOP 1 has no ORDER BY, so if a VENDOR_ID appears on several rows, it is not defined
            // which row's TERM_ID comes back.
            string selectPaymentTermId = @"
                SELECT TOP 1 TERM_ID 
                FROM VENDOR_MASTER_DATA 
                WHERE VENDOR_ID = @vendorId";

            SqlExecutor executor = CreateExecutor();
            object paymentTermId = executor.ExecuteScalar(selectPaymentTermId, (command) =>
            {
                AddParameter(command, "vendorId", vendorId);
            });

            return GetInt32Value(paymentTermId);
        }

        /// <summary>
        /// Checks if vendor is active.
        /// </summary>
        /// <param name="vendorId">Vendor ID.</param>
        /// <returns>true if vendor is active, otherwise false.</returns>
        public virtual bool CheckVendorIsActive(int vendorId)
        {
            // Reads the ACTIVE column despite the variable names, with the same TOP 1 rule as the
            // term lookup above.
            string selectPaymentTermId = @"
                SELECT TOP 1 ACTIVE 
                FROM VENDOR_MASTER_DATA 
                WHERE VENDOR_ID = @vendorId";

            SqlExecutor executor = CreateExecutor();
            object paymentTermStatus = executor.ExecuteScalar(selectPaymentTermId, (command) =>
            {
                AddParameter(command, "vendorId", vendorId);
            });

            // A null from GetBoolValue counts as inactive.
            return GetBoolValue(paymentTermStatus) ?? false;
        }
    }
}
