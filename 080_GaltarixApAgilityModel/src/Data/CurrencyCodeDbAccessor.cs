/*
 * Checks whether a currency code is present in CURRENCY_CODES by selecting matching CODE values
 * through a reader callback.
 */
using Galtarix.ApAgility.DatabaseLib;

namespace Galtarix.ApAgility.Model.Data
{
    public class CurrencyCodeDbAccessor : DatabaseAccessBase
    {
        public CurrencyCodeDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public virtual bool CheckCurrencyCodeExists(string currencyCode)
        {
            const string query = @"
                SELECT CODE
                FROM CURRENCY_CODES
                WHERE CODE = @currencyCode
            ";

            var executor = CreateExecutor();
            string result = null;
            executor.ExecuteReader(query, command =>
            {
                command.Parameters.AddWithValue("currencyCode", currencyCode);
            }, reader =>
            {
                result = RecordReaderHelper.GetStringColumn(reader, 0);
            });

            // The code counts as existing only if the callback stored a non-null CODE. With no
            // matching row, result keeps its initial null and false is returned.
            return result != null;
        }
    }
}
