using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	///     A collection of runtime fieldwithattributes.
	/// </summary>
	[CollectionDataContract]
	public class RuntimeFieldDataCollection : BaseCollection<RuntimeFieldData>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldDataCollection" /> class.
		/// </summary>
		public RuntimeFieldDataCollection() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldDataCollection" /> class.
		/// </summary>
		/// <param name="fields">The fields.</param>
		public RuntimeFieldDataCollection(IList<Field> fields)
		{
			// A null list gives an empty collection instead of an error. A null element inside the
			// list is rejected by the RuntimeFieldData constructor. Order is kept, and each Field
			// becomes a new RuntimeFieldData.
			if (fields != null)
			{
				foreach (var field in fields)
				{
					Add(new RuntimeFieldData(field));
				}
			}
		}
	}
}
