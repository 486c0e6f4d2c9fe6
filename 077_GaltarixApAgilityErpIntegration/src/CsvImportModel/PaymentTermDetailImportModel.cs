/*
 * Maps a twelve-column payment term detail CSV row to properties by column position, with indexes
 * 0 to 11 following the Map call order.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class PaymentTermDetailCsvModel
	{
		public string TermCode { get; set; }
		public string ErpBusinessUnitId { get; set; }
		/// <summary>
		/// SequenceNum is the only non-nullable number and is read from index 2. The other amounts,
		/// days and percents are nullable, so a blank cell becomes null.
		/// </summary>
		public int SequenceNum { get; set; }
		public int? DuePercent { get; set; }
		public decimal? DueAmount { get; set; }
		public int? DueDays { get; set; }
		public int? DueDayOfMonth { get; set; }
		public int? DueMonthsForward { get; set; }
		/// <summary>
		/// Percent fields are int?, so a value with a fraction such as 2.5 does not parse.
		/// DueAmount, at index 4, is decimal? and accepts fractions.
		/// </summary>
		public int? DiscountPercent { get; set; }
		public int? DiscountDays { get; set; }
		public int? DiscountDayOfMonth { get; set; }
		public int? DiscountMonthForward { get; set; }
	}

	public class PaymentTermDetailMap : ClassMap<PaymentTermDetailCsvModel>
	{
		public PaymentTermDetailMap()
		{
			int index = 0;
			Map(m => m.TermCode).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.SequenceNum).Index(index++);
			Map(m => m.DuePercent).Index(index++);
			Map(m => m.DueAmount).Index(index++);
			Map(m => m.DueDays).Index(index++);
			Map(m => m.DueDayOfMonth).Index(index++);
			Map(m => m.DueMonthsForward).Index(index++);
			Map(m => m.DiscountPercent).Index(index++);
			Map(m => m.DiscountDays).Index(index++);
			Map(m => m.DiscountDayOfMonth).Index(index++);
			Map(m => m.DiscountMonthForward).Index(index++);
		}
	}
}
