namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Table field is a special type of Field, that consists rows and columns.
    /// </summary>
    public interface ITable : IMultipageData
    {
        /// <summary>
        /// Gets Columns
        /// </summary>
        ITableColumnsCollection Columns { get; }
        /// <summary>
        /// Gets Rows
        /// </summary>
        ITableRowsCollection Rows { get; }

        /// <summary>
        /// Gets or sets Valid. Default field value
        /// </summary>
        bool Valid { get; set; }

        /// <summary>
        /// Gets or sets ErrorDescription. Default field value
        /// </summary>
        string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets Tag. Default field value
        /// </summary>
        int Tag { get; set; }

        /// <summary>
        /// Gets or sets whether the table has unsaved modifications or not.
        /// </summary>
        bool Dirty { get; set; }


        /// <summary>
        /// Adds a new row at end of this table
        /// </summary>
        /// <returns></returns>
        /// <summary>
        /// Stops recalculating the page areas of the table while many cells change.
        /// </summary>
        void StopRecalculation();

        /// <summary>
        /// Recalculates the page areas of the table and keeps them up to date again.
        /// </summary>
        void StartRecalculation();

        ITableRow AddNewRow();

        /// <summary>
        /// Inserts a new row at specified position in this table
        /// </summary>
        /// <param name="insertIndex"></param>
        /// <returns></returns>
        ITableRow AddNewRow(int insertIndex);
    }
}
