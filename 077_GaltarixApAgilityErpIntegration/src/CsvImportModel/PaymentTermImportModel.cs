/*
 * Maps a four-column payment term CSV row, all text, to properties by position: ErpTermId at 0,
 * ErpBusinessUnitId 1, TermName 2, TermDescription 3.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class PaymentTermCsvModel
	{
		public string ErpTermId { get; set; }
		public string ErpBusinessUnitId { get; set; }
		public string TermName { get; set; }
		public string TermDescription { get; set; }
	}

	public class PaymentTermMap : ClassMap<PaymentTermCsvModel>
	{
		public PaymentTermMap()
		{
			int index = 0;
			Map(m => m.ErpTermId).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.TermName).Index(index++);
			Map(m => m.TermDescription).Index(index++);
		}
	}
}
