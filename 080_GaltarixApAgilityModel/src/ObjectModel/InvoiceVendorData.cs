/*
 * Carries vendor identity and address fields for an invoice as a plain data object.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class InvoiceVendorData
    {
        /// <summary>
        /// Id is a non-nullable int, so an unassigned vendor reads as 0.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string Zip { get; set; }

        public string Vat { get; set; }

        public string VatRegNo { get; set; }

        public string SiteId { get; set; }
    }
}
