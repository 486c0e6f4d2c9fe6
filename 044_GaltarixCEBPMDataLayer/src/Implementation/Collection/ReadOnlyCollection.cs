namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Api;

	/// <summary>
	/// Simple Collection wrapper.
	/// </summary>
	internal class ReadOnlyCollection<TW> : Api.IReadOnlyCollection<TW>
	{
		/// <summary>
		/// This initializer is always replaced by the constructor.
		/// </summary>
		private readonly IList<TW> _wrappers = new List<TW>();

		/// <summary>Initializes a new instance of the ReadOnlyCollection class.</summary>
		/// <param name="entities">The list of entities to create collection from.</param>
		public ReadOnlyCollection(IEnumerable<TW> entities)
		{
			// A snapshot copy, so later changes to the source are not seen. A null argument throws
			// ArgumentNullException.
			_wrappers = entities.ToList();
		}

		/// <summary>Gets the number of elements contained in the collection.</summary>
		/// <returns>Number of elements.</returns>
		public int Count => _wrappers.Count;

		/// <summary>
		/// Returns a new instance on every access.
		/// </summary>
		internal static ReadOnlyCollection<TW> Empty => new ReadOnlyCollection<TW>(Enumerable.Empty<TW>());

		/// <summary>Gets the element in collection at specified index.</summary>
		/// <param name="index">The index of the element to get.</param>
		/// <returns>The wrapper with specified index.</returns>
		public TW this[int index] => _wrappers[index];

		/// <summary>Returns an enumerator.</summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<TW> GetEnumerator()
		{
			return _wrappers.GetEnumerator();
		}

		/// <summary>Returns an enumerator.</summary>
		/// <returns>The enumerator.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
