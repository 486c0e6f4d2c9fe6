namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	using Api;
	using Data;

	/// <summary>
	/// Table columns list wrapper.
	/// </summary>
	internal class TableColumnsCollection : ITableColumnsCollection
	{
		/// <summary>Gets the number of columns. </summary>
		/// <returns>The number of columns.</returns>
		public int Count => _wrappers.Count;

		/// <summary>Returns internal collection.</summary>
		/// <value>Columns.</value>
		internal Collection<TableColumn> ColumnsList => _wrappers;

		/// <summary>Gets the a column at specified index.</summary>
		/// <param name="index">Index of <see cref="ITableColumnsCollection"/> to get.</param>
		/// <returns>The a column at specified index.</returns>
		public ITableColumn this[int index] => _wrappers[index];

		/// <summary>
		/// Filled only through ColumnsList. The public interface offers read access only, and a new
		/// collection starts empty.
		/// </summary>
		private readonly Collection<TableColumn> _wrappers = new Collection<TableColumn>();

		/// <summary>Returns an enumerator.</summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<ITableColumn> GetEnumerator()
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
