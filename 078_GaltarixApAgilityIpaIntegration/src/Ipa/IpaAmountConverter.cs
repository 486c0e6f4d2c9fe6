/*
 * Parses amount text into a double using the current culture, returning null for empty or
 * unparseable text instead of throwing; "1,234.50" gives 1234.5 under en-US.
 */
namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    public class IpaAmountConverter
    {
        public double? ConvertAmount(string textAmount)
        {
            double? amount = null;
            double value;
            if (!string.IsNullOrEmpty(textAmount) && double.TryParse(textAmount, out value))
            {
                amount = value;
            }

            return amount;
        }
    }
}
