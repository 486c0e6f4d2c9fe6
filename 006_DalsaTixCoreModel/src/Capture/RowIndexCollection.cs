using System.Collections.Generic;
using Agility.Common;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="RowIndex"/>.
	/// </summary>
	[CollectionDataContract]
	public class RowIndexCollection : BaseCollection<RowIndex>
	{
		/// <summary>
		/// Converts collection of row indices to list of index.
		/// </summary>
		/// <returns>The list of index.</returns>
		public List<int> ConvertToList()
		{
			// The result keeps the collection's order, and an empty collection gives an empty
			// list. Duplicate indices are kept as they are.
			var list = new List<int>();
			foreach (RowIndex rowIndex in this)
			{
				list.Add(rowIndex.Index);
			}

			return list;
		}
	}
}
