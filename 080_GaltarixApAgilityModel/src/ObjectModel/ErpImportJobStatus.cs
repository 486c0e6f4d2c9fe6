/*
 * Property bag for the outcome of one ERP import job: its ids, a timestamp, a success flag, an
 * error message, and nullable counts of imported records per kind. Because the counts are
 * nullable, a null count stays distinct from a count of zero.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class ErpImportJobStatus
    {
        public int? JobStatusId { get; set; }
        public string ApaJobId { get; set; }
        public DateTime? ImportTimestamp { get; set; }
        public bool JobSuccessStatus { get; set; }
        public string ImportErrorsMessage { get; set; }
        public int? ErpInvoicesImported { get; set; }
        public int? PaymentTermsImported { get; set; }
        public int? PaymentTermDetailsImported { get; set; }
        public int? PoHeadersImported { get; set; }
        public int? PoLinesImported { get; set; }
        public int? VendorsImported { get; set; }
    }
}
