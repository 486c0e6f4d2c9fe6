/*
 * Holds four validation switches, all on by default. Default is one shared static instance, so
 * changing its properties affects every caller that reads it.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class InvoiceValidationOptions
    {
        public static InvoiceValidationOptions Default = new InvoiceValidationOptions();

        public bool ValidateVendor { get; set; } = true;
        public bool ValidateDate { get; set; } = true;
        public bool ValidateNumber { get; set; } = true;
        public bool ValidateAmount { get; set; } = true;
    }
}
