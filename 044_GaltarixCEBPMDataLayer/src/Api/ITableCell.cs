namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Table field that represents cell of the table.
    /// </summary>
    public interface ITableCell : ICellData, ICellBaseData
    {
        /// <summary>
        /// Gets or sets Tag. Default field value
        /// </summary>
        int Tag { get; set; }

        /// <summary>
        /// Gets or sets StringTag. Default field value
        /// </summary>
        string StringTag { get; set; }

        /// <summary>
        /// Gets or sets DoubleTag. Default field value
        /// </summary>
        double DoubleTag { get; set; }

        /// <summary>
        /// Gets or sets whether the table cell has unsaved modifications or not.
        /// </summary>
        bool Dirty { get; set; }

        /// <summary>
        /// Gets or sets the validity the cell had when the system first changed it; null until then.
        /// </summary>
        bool? OriginalValid { get; set; }
    }
}
