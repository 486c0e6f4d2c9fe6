/*
 * Holds one column of a table field. Its definition data is set once by the internal constructor.
 * The counters Tag, Sum and DoubleSum go through the owning table's Sync lock when the column is
 * attached to a table. Page data is derived. Recalculate rebuilds the per-page rectangles and the
 * start and end pages from the cell at this column's position in each table row. It does nothing
 * while the column has no table or the table has calculation stopped. Clone gives a detached copy
 * with its own rectangle list.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
    using System.Collections.Generic;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Caching;

    /// <summary>
    /// A column of a table field: its definition from the field type and the page areas its cells
    /// cover.
    /// </summary>
    [ObjectType]
    public class TableColumn : ITableColumn
    {
        [ObjectTypeMember]
        private string _gcid;

        [ObjectTypeMember]
        private string _name;

        [ObjectTypeMember]
        private int _tag;

        [ObjectTypeMember]
        private int _sum;

        [ObjectTypeMember]
        private int _doubleSum;

        [ObjectTypeMember]
        private string _defaultValue;

        [ObjectTypeMember]
        private FieldType _columnType;

        [ObjectTypeMember]
        private bool _alwaysValid;

        /// <summary>
        /// A start and end page of -1 mean the column covers no page; Recalculate sets both back to
        /// -1 when no rectangles remain.
        /// </summary>
        [ObjectTypeMember]
        private int _startPage = -1;

        [ObjectTypeMember]
        private int _endPage = -1;

        [ObjectTypeMember]
        private List<PageRectangle> _pageRectangles = new List<PageRectangle>();

        /// <summary>
        /// Used for serialization purposes.
        /// </summary>
        public TableColumn()
        {
        }

        internal TableColumn(string gcid, string name, FieldType columnType, string defaultValue, bool alwaysValid)
        {
            _gcid = gcid;
            _name = name;
            _columnType = columnType;
            _defaultValue = defaultValue;
            _alwaysValid = alwaysValid;
        }

        public string Gcid
        {
            get { return _gcid; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int Tag
        {
            get { return Read(() => _tag); }
            set { Write(() => _tag = value); }
        }

        public int Sum
        {
            get { return Read(() => _sum); }
            set { Write(() => _sum = value); }
        }

        public int DoubleSum
        {
            get { return Read(() => _doubleSum); }
            set { Write(() => _doubleSum = value); }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
        }

        public FieldType ColumnType
        {
            get { return _columnType; }
        }

        public bool AlwaysValid
        {
            get { return _alwaysValid; }
        }

        public int StartPage
        {
            get { return _startPage; }
        }

        public int EndPage
        {
            get { return _endPage; }
        }

        public Api.IReadOnlyCollection<IPageRectangle> PageRectangles
        {
            get { return new Collection.ReadOnlyCollection<IPageRectangle>(_pageRectangles.Cast<IPageRectangle>()); }
        }

        /// <summary>
        /// Gets the position of the column in its table.
        /// </summary>
        internal int TableColumnIndex
        {
            // The index is -1 while the column belongs to no table.
            get { return Table != null ? Table.ColumnsList.IndexOf(this) : -1; }
        }

        /// <summary>
        /// Gets or sets the table the column belongs to.
        /// </summary>
        internal Table Table { get; set; }

        internal TableColumn Clone()
        {
            // MemberwiseClone copies every field, so the rectangle list is replaced with per-item
            // clones and Table is cleared. Otherwise the copy would share the list with this
            // column and still point to the old table.
            var clone = (TableColumn)MemberwiseClone();
            clone._pageRectangles = _pageRectangles.Select(r => r.Clone()).ToList();
            clone.Table = null;
            return clone;
        }

        internal bool Equals(TableColumn column)
        {
            // Compares definition and counters but not the page rectangles or the start and end
            // pages, so two columns covering different pages can still be equal.
            return column != null && _gcid == column._gcid && _name == column._name && _tag == column._tag
                   && _sum == column._sum && _doubleSum == column._doubleSum && _columnType == column._columnType
                   && _defaultValue == column._defaultValue && _alwaysValid == column._alwaysValid;
        }

        /// <summary>
        /// Recalculates the page areas and the start and end pages from the cells of the column.
        /// </summary>
        /// <param name="pageIndexes">Pages to recalculate; all pages when empty.</param>
        internal void Recalculate(params int[] pageIndexes)
        {
            if (Table == null || Table.IsCalculationStopped)
            {
                return;
            }

            // Only rows with more than index cells take part. Only cells on a page (PageIndex >=
            // 0) count, and that page must be requested, or any page counts when none are
            // requested. Example: with pageIndexes {2}, only cells on page 2 are kept.
            int index = TableColumnIndex;
            var cells = Table.RowsList
                .Where(row => row.CellsList.Count > index)
                .Select(row => row.CellsList[index])
                .Where(cell => cell.PageIndex >= 0 && (!pageIndexes.Any() || pageIndexes.Contains(cell.PageIndex)));

            // Cells are grouped and ordered by page, and ToList runs the query once, before the
            // rectangle list is changed.
            var groups = cells.GroupBy(cell => cell.PageIndex, cell => (IRectangle)cell).OrderBy(g => g.Key).ToList();

            // Pages asked for, or all pages, are replaced by what the cells cover now.
            _pageRectangles.RemoveAll(r => !pageIndexes.Any() || pageIndexes.Contains(r.PageIndex));
            // New rectangles are appended and then the whole list is sorted by page, so rectangles
            // kept for untouched pages end up in page order too.
            _pageRectangles.AddRange(PageAreaUtils.CalculatePageRectangles(groups).Cast<PageRectangle>());
            _pageRectangles.Sort((r1, r2) => r1.PageIndex.CompareTo(r2.PageIndex));

            if (_pageRectangles.Any())
            {
                var startEndPage = PageAreaUtils.CalculateStartEndPage(_pageRectangles);
                _startPage = startEndPage.Item1;
                _endPage = startEndPage.Item2;
            }
            else
            {
                _startPage = _endPage = -1;
            }
        }

        private T Read<T>(System.Func<T> read)
        {
            // Without a table there is no shared lock, so the accessor runs directly; once the
            // column is attached, reads and writes go through Table.Sync.
            return Table != null ? Table.Sync.Read(read) : read();
        }

        private void Write(System.Action write)
        {
            if (Table != null)
            {
                Table.Sync.Write(write);
            }
            else
            {
                write();
            }
        }
    }
}
