using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Collection of RuntimeTableColumn entities
	/// </summary>
	[CollectionDataContract]
	public class RuntimeTableColumnCollection : BaseCollection<RuntimeTableColumn>
	{
		/// <summary>
		/// Vanilla constructor
		/// </summary>
		public RuntimeTableColumnCollection() { }

		/// <summary>
		/// Thin Client conversion constructor
		/// </summary>
		/// <param name="thinClientCols">Thin Client cols to convert</param>
		public RuntimeTableColumnCollection(IEnumerable<TableColumn> thinClientCols)
		{
			// Unlike the rectangle conversion, a null source is not checked here and the Select
			// call throws.
			AddRange(thinClientCols.Select(thinClientCol => new RuntimeTableColumn(thinClientCol)));
		}
	}
}
