/*
 * Property bag for one invoice imported from an ERP. It holds nullable internal InvoiceId and
 * BusinessUnitId values alongside the ERP's own string ids, plus number, type, dates, amount,
 * status and vendor details. Every value-type property is nullable, so absent data stays distinct
 * from default values.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class ErpInvoice
    {
        public int? InvoiceId { get; set; }
        public int? BusinessUnitId { get; set; }
        public string ErpInvoiceId { get; set; }
        public string ErpBusinessUnitId { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceType { get; set; }
        public decimal? InvoiceAmount { get; set; }
        public string PoNumber { get; set; }
        public DateTime? PaymentDate { get; set; }
        public DateTime? CancelledDate { get; set; }
        public string InvoiceStatus { get; set; }
        public string VendorName1 { get; set; }
        public string VendorSiteId { get; set; }
        public string VendorSiteCode { get; set; }
    }
}
