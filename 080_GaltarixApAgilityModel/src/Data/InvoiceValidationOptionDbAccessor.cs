/*
 * Loads the four duplicate-check switches from GENERAL_PROPERTIES into a new
 * InvoiceValidationOptions object. GetInvoiceValidationOptions builds an IN list from the name
 * constants and reads each row's name and bit value. It passes each pair to SetProperty, which
 * maps the name onto the matching flag. If a property has no row, its flag keeps whatever value
 * InvoiceValidationOptions starts with. A NULL bit value is stored as false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    public class InvoiceValidationOptionDbAccessor : DatabaseAccessBase
    {
        public InvoiceValidationOptionDbAccessor(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// These property names are written into the SQL text as quoted literals, not as
        /// parameters. They must stay identical to the case labels in SetProperty, or a row will be
        /// read and then ignored.
        /// </summary>
        private static string CHECK_DUPLICATES_VENDOR = "CHECK_DUPLICATES_VENDOR";
        private static string CHECK_DUPLICATES_INVOICE_DATE = "CHECK_DUPLICATES_INVOICE_DATE";
        private static string CHECK_DUPLICATES_INVOICE_NUMBER = "CHECK_DUPLICATES_INVOICE_NUMBER";
        private static string CHECK_DUPLICATES_INVOICE_AMOUNT = "CHECK_DUPLICATES_INVOICE_AMOUNT";


        /// <summary>
        /// Column names for GENERAL_PROPERTIES. The property below pairs them with CLR types.
        /// </summary>
        private static string PROPERTY_ID = "PROPERTY_ID";
        private static string PROPERTY_NAME = "PROPERTY_NAME";
        private static string PROPERTY_BIT_VALUE = "PROPERTY_BIT_VALUE";
        private static string PROPERTY_STRING_VALUE = "PROPERTY_STRING_VALUE";
        private static string PROPERTY_INT_VALUE = "PROPERTY_INT_VALUE";
        private static string PROPERTY_NUM_VALUE = "PROPERTY_NUM_VALUE";

        /// <summary>
        /// A new array of new DataColumn objects is built on every read. A DataColumn can belong to
        /// only one DataTable, so each caller needs its own set. The types are PROPERTY_ID int,
        /// PROPERTY_NAME string, PROPERTY_BIT_VALUE bool, PROPERTY_STRING_VALUE string,
        /// PROPERTY_INT_VALUE int and PROPERTY_NUM_VALUE double.
        /// </summary>
        private static DataColumn[] CreateGeneralPropertiesDataColumns
        {
            get
            {
                return new DataColumn[] { new DataColumn(PROPERTY_ID, typeof(int)), new DataColumn(PROPERTY_NAME, typeof(string)),
            new DataColumn(PROPERTY_BIT_VALUE,typeof(bool)),new DataColumn(PROPERTY_STRING_VALUE,typeof(string)),
            new DataColumn(PROPERTY_INT_VALUE,typeof(int)),new DataColumn(PROPERTY_NUM_VALUE,typeof(double))};
            }
        }

        public InvoiceValidationOptions GetInvoiceValidationOptions()
        {
            string sqlQuery = "SELECT PROPERTY_NAME, PROPERTY_BIT_VALUE FROM [GENERAL_PROPERTIES]" +
                $" WHERE PROPERTY_NAME IN ('{CHECK_DUPLICATES_VENDOR}','{CHECK_DUPLICATES_INVOICE_DATE}', " +
                $" '{CHECK_DUPLICATES_INVOICE_NUMBER}','{CHECK_DUPLICATES_INVOICE_AMOUNT}')";

            var executor = CreateExecutor();
            InvoiceValidationOptions validationoption = new InvoiceValidationOptions();
            // The command setup is empty because the query has no parameters. The row callback
            // reads by position, so index 0 is PROPERTY_NAME and index 1 is PROPERTY_BIT_VALUE, in
            // SELECT order.
            executor.ExecuteReader(sqlQuery, command => { }, reader =>
            {
                string propertyName = GetStringColumn(reader, 0);
                bool? propertyValue = GetBoolColumn(reader, 1);
                // A NULL bit value becomes false, so a property row that exists but has no value
                // turns that check off.
                SetProperty(validationoption, propertyName, propertyValue == null ? false : propertyValue.Value);
            });
            return validationoption;
        }

        #region Private Methods

        private void SetProperty(
                                  InvoiceValidationOptions options,
                                  string propertyName,
                                  bool propertyValue)
        {
            // Upper-casing with the invariant culture lets a name stored as
            // check_duplicates_vendor still match. A null name or an unknown name matches no case
            // and leaves the options unchanged.
            switch (propertyName?.ToUpperInvariant())
            {
                case ("CHECK_DUPLICATES_VENDOR"):
                    options.ValidateVendor = propertyValue;
                    break;
                case ("CHECK_DUPLICATES_INVOICE_DATE"):
                    options.ValidateDate = propertyValue;
                    break;
                case ("CHECK_DUPLICATES_INVOICE_NUMBER"):
                    options.ValidateNumber = propertyValue;
                    break;
                case ("CHECK_DUPLICATES_INVOICE_AMOUNT"):
                    options.ValidateAmount = propertyValue;
                    break;
            }
        }

        #endregion
    }
}
