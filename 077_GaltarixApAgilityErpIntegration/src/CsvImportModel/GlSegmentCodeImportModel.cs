/*
 * Maps a five-column general-ledger segment CSV row to properties by position, with indexes 0 to 4
 * assigned in Map call order.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class GlSegmentCsvModel
	{
		public string ErpSegmentId { get; set; }
		public string ErpBusinessUnitId { get; set; }
		/// <summary>
		/// Non-nullable int, so the third column (index 2) must hold a whole number in every row.
		/// </summary>
		public int Number { get; set; }
		public string Value { get; set; }
		public string Description { get; set; }
	}

	public class GlSegmentCodeMap : ClassMap<GlSegmentCsvModel>
	{
		public GlSegmentCodeMap()
		{
			int index = 0;
			Map(m => m.ErpSegmentId).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.Number).Index(index++);
			Map(m => m.Value).Index(index++);
			Map(m => m.Description).Index(index++);
		}
	}
}
