using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
	/// <summary>
	/// Supports read-only indexing and read-only enumeration.
	/// </summary>
	/// <typeparam name="T">Primitive type</typeparam>
	public interface IReadOnlyCollection<out T> : IEnumerable<T>
	{	
		/// <summary>
		/// Gets the number of elements actually contained in the collection.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Entry value</returns>
		T this[int index] { get; }
	}
}
