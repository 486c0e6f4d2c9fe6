using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
	/// <summary>
	/// Created by implementating direct mapping.
	/// Unmodifiable collection of rows of a table.
	/// </summary>
	public interface ITableRowsCollection : IEnumerable<ITableRow>
	{
		/// <summary>
		/// Gets number of rows in a table.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets TableRow at specific index.
		/// </summary>
		/// <param name="row">The position of the ITableRow in a collection.</param>
		/// <returns>TableRow</returns>
		ITableRow this[int row] { get; }

        /// <summary>
        /// Clears all rows in the table.
        /// </summary>
        void Clear();

        /// <summary>
        /// Removes the first occurrence of a specific ITableRow from the ITableRowsCollection object.
        /// </summary>
        /// <param name="row">The ITableRow object to remove from the ITableRowsCollection 
        /// object. The value can be Nothing for reference types.</param>
        /// <returns>
        /// True if row is successfully removed, Nothing otherwise
        /// </returns>
        bool Remove(ITableRow row);

        /// <summary>
        /// Removes the table row at the specific index.
        /// </summary>
        /// <param name="index">The position of the ITableRow in a collection.</param>
        void RemoveAt(int index);
	}
}
