namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;

    /// <summary>
    /// Keeps the page indexes of fields and table cells in step when pages of a document are
    /// inserted, deleted or moved.
    /// </summary>
    internal static class FieldPageExtensions
    {
        /// <summary>
        /// Detaches a field from the page it was found on (the page was deleted).
        /// </summary>
        public static void RemovePageAssociation(this IField field)
        {
            field.PageIndex = -1;
            field.Left = 0;
            field.Top = 0;
            field.Width = 0;
            field.Height = 0;
        }

        /// <summary>
        /// Shifts the cells found on or after the inserted pages.
        /// </summary>
        public static void UpdatePageIndexesForTableOnInsert(this IField field, int index, int pagesCount)
        {
            UpdateCells(field, page => page >= index ? page + pagesCount : page);
        }

        /// <summary>
        /// Detaches the cells found on the deleted page and shifts the ones after it.
        /// </summary>
        public static void UpdatePageIndexesForTableOnDelete(this IField field, int index)
        {
            UpdateCells(field, page => page == index ? -1 : page > index ? page - 1 : page);
        }

        /// <summary>
        /// Maps the pages of the cells from their old to their new index.
        /// </summary>
        public static void UpdatePageIndexesForTableOnMove(this IField field, IDictionary<int, int> indexes)
        {
            int newIndex;
            UpdateCells(field, page => indexes.TryGetValue(page, out newIndex) ? newIndex : page);
        }

        private static void UpdateCells(IField field, Func<int, int> map)
        {
            var table = field.Table as Table;
            if (table == null)
            {
                return;
            }

            table.IsCalculationStopped = true;
            try
            {
                foreach (var cell in table.RowsList.SelectMany(row => row.CellsList).Where(cell => cell.PageIndex >= 0))
                {
                    cell.PageIndex = map(cell.PageIndex);
                }
            }
            finally
            {
                table.IsCalculationStopped = false;
            }

            table.Recalculate();
        }
    }
}
