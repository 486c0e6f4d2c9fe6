/*
 * Data holder for a currency code, its description and a nullable active flag.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class CurrencyCodes
    {
        public string Code { get; set; }
        public bool? Active { get; set; }
        public string Description { get; set; }
    }
}
