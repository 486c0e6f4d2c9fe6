using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CurrencyCodes
{
    /// <summary>
    /// Currency codes kept unique by their Code value, compared with ordinal string equality.
    /// </summary>
    [CollectionDataContract]
    public class CurrencyCodeCollection: BaseCollection<CurrencyCode>
    {
        /// <summary>
        /// Add a currency Code to the collection ensuring no duplicates
        /// </summary>
        /// <param name="currencyCode">Currency Code</param>
        public void AddUniqueCurrencyCode(CurrencyCode currencyCode)
        {
            // Null entries are dropped silently rather than rejected.
            if (currencyCode != null)
            {
                // The first entry with a given Code wins; later duplicates are ignored, not
                // merged. Each add scans the whole list.
                if (Find(x => x.Code == currencyCode.Code) == null)
                {
                    Add(currencyCode);
                }
            }
        }

        /// <summary>
        /// Add a collection of currency Codes to the collection ensuring no duplicates
        /// </summary>
        /// <param name="currencyCodes">List of Currency Codes</param>
        public void AddUniqueRange(CurrencyCodeCollection currencyCodes)
        {
            // A null or empty source is a no-op, unlike the checklist collections, which reject
            // null.
            if (currencyCodes != null && currencyCodes.Count > 0)
            {
                foreach (CurrencyCode currency in currencyCodes)
                {
                    AddUniqueCurrencyCode(currency);
                }
            }
        }
    }
}
