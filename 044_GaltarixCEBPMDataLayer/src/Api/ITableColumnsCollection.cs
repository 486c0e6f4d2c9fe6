using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Unmodifiable collection of columns of a table.
    /// </summary>
    public interface ITableColumnsCollection : IEnumerable<ITableColumn>
    {
        /// <summary>
        /// Gets number of columns in a table.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Gets TableColumn at specific index.
        /// </summary>
        /// <param name="index">The position of the ITableColumn in a collection.</param>
        /// <returns>ITableColumn</returns>
        ITableColumn this[int index] { get; }
    }
}
