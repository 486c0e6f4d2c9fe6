/*
 * Maps a ten-column purchase order header CSV row to properties by column position, with indexes 0
 * to 9 assigned in the order of the Map calls.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class PoHeaderCsvModel
	{
		public string ErpPoHeaderId { get; set; }
		public string ErpBusinessUnitId { get; set; }
		public string PoNumber { get; set; }
		public string PoType { get; set; }
		public string ErpVendorId { get; set; }
		public string VendorName1 { get; set; }
		public string VendorSiteId { get; set; }
		public string VendorSiteCode { get; set; }
		public string PoStatus { get; set; }
		/// <summary>
		/// Nullable, so an empty last column (index 9) yields null rather than false. Every other
		/// field is text.
		/// </summary>
		public bool? Active { get; set; }
	}

	public class PoHeaderMap : ClassMap<PoHeaderCsvModel>
	{
		public PoHeaderMap()
		{
			int index = 0;
			Map(m => m.ErpPoHeaderId).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.PoNumber).Index(index++);
			Map(m => m.PoType).Index(index++);
			Map(m => m.ErpVendorId).Index(index++);
			Map(m => m.VendorName1).Index(index++);
			Map(m => m.VendorSiteId).Index(index++);
			Map(m => m.VendorSiteCode).Index(index++);
			Map(m => m.PoStatus).Index(index++);
			Map(m => m.Active).Index(index++);
		}
	}
}
