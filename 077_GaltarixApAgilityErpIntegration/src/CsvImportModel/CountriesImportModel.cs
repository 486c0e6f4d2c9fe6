/*
 * Maps a two-column CSV row by position: country text at index 0, then a non-nullable active flag
 * at index 1.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class CountriesCsvModel
	{
		public string Country { get; set; }
		public bool Active { get; set; }
	}

	public class CountriesMap : ClassMap<CountriesCsvModel>
	{
		public CountriesMap()
		{
			int index = 0;

			Map(m => m.Country).Index(index++);
			Map(m => m.Active).Index(index++);

		}
	}
}
