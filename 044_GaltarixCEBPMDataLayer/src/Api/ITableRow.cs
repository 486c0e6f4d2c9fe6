using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Row of a table.
    /// </summary>
    public interface ITableRow : IMultipageData
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Gets or sets PageIndex. Default field value
        /// </summary>
        [Obsolete("ITableRow.PageIndex property will be removed soon. Do not use it, use StartPage and EndPage properties instead.")]
        int PageIndex { get; set; }

        /// <summary>
        /// Gets Left. Default field value
        /// </summary>
        int Left { get; }

        /// <summary>
        /// Gets Top. Default field value
        /// </summary>
        int Top { get; }

        /// <summary>
        /// Gets Width. Default field value
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Gets Height. Default field value
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Gets or sets Valid. Default field value
        /// </summary>
        bool Valid { get; set; }

        /// <summary>
        /// Gets or sets ErrorDescription. Default field value
        /// </summary>
        string ErrorDescription { get; set; }

        /// <summary>
        /// Returns collection of cells on a given row.
        /// </summary>
        IReadOnlyCollection<ITableCell> Cells { get; }

        /// <summary>
        /// Gets or sets Tag. Default field value
        /// </summary>
        int Tag { get; set; }

        /// <summary>
        /// Gets Dirty. Default field value
        /// </summary>
        bool Dirty { get; }

        /// <summary>
        /// Accesses a cell by its index in a row.
        /// </summary>
        /// <param name="index">The position of the ITableCell in a collection.</param>
        /// <returns>ITableCell</returns>
        ITableCell this[int index] { get; }

        /// <summary>
        /// Accesses a cell by its column name.
        /// </summary>
        /// <param name="columnName">Column name.</param>
        /// <returns>ITableCell</returns>
        ITableCell this[string columnName] { get; }
    }

}
