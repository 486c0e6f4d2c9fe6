/*
 * Defines one invoice row of a CSV import and maps its fourteen columns to properties by position.
 * The map assigns indexes 0 through 13 in the order of its Map calls, so the file's column order
 * must follow that sequence.
 */
using CsvHelper.Configuration;
using System;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class ErpInvoiceCsvModel
	{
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
		public string ErpVendorId { get; set; }
	}

	public class ErpInvoiceMap : ClassMap<ErpInvoiceCsvModel>
	{
		public ErpInvoiceMap()
		{
			// Post-increment hands out the current value before raising it, so ErpInvoiceId gets
			// 0, InvoiceDate 3, InvoiceAmount 5 and ErpVendorId 13. Reordering or inserting a Map
			// call shifts every later column.
			int index = 0;
			Map(m => m.ErpInvoiceId).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.InvoiceNumber).Index(index++);
			Map(m => m.InvoiceDate).Index(index++);
			Map(m => m.InvoiceType).Index(index++);
			Map(m => m.InvoiceAmount).Index(index++);
			Map(m => m.PoNumber).Index(index++);
			Map(m => m.PaymentDate).Index(index++);
			Map(m => m.CancelledDate).Index(index++);
			Map(m => m.InvoiceStatus).Index(index++);
			Map(m => m.VendorName1).Index(index++);
			Map(m => m.VendorSiteId).Index(index++);
			Map(m => m.VendorSiteCode).Index(index++);
			Map(m => m.ErpVendorId).Index(index++);
		}
	}
}
