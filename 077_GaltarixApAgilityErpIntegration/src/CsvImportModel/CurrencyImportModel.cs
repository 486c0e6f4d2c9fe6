/*
 * Binds a three-column currency CSV row to code, active flag and description by position, so
 * column order rather than header names decides each value.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class CurrencyCodesCsvModel
	{
		public string Code { get; set; }
		public bool Active { get; set; }
		public string Description { get; set; }
	}

	public class CurrencyCodesMap : ClassMap<CurrencyCodesCsvModel>
	{
		public CurrencyCodesMap()
		{
			int index = 0;

			Map(m => m.Code).Index(index++);
			Map(m => m.Active).Index(index++);
			Map(m => m.Description).Index(index++);

		}
	}
}
