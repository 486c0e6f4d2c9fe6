namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Api;

	using Caching;

    using Collection;

    using Domain;

	/// <summary>
    /// TableRow. Key=RowId. RowId is directly from database TableRowId as WS used
    /// this value to communicate with RE.
	/// </summary>
	[ObjectType]
    public class TableRow : ITableRow
    {
        /// <summary>
        /// Synchronization scope.
        /// </summary>
        private readonly SynchronizationScope _sync;

        /// <summary>
        /// Row data.
        /// </summary>
        private TableRowEntity _tableRowEntity;

        /// <summary>
        /// Index of the first page, -1 if not calculated.
        /// </summary>
        private int _startPage = -1;

        /// <summary>
        /// Index of the last page, -1 if not calculated.
        /// </summary>
        private int _endPage = -1;

        /// <summary>
        /// Area of this row.
        /// </summary>
        private IList<IPageRectangle> _pageRectangles = new List<IPageRectangle>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRow"/> class.
        /// </summary>
        public TableRow()
        {
            _tableRowEntity = new TableRowEntity();

            // The row counts as read-only only while it belongs to a table whose scope is
            // read-only; a detached row can always be written. OnChanged is passed as the scope's
            // second callback.
            _sync = SynchronizationScope.Create(() => _tableRowEntity.Table != null && _tableRowEntity.Table.Sync.IsReadOnly, OnChanged);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRow"/> class.
        /// </summary>
        /// <param name="tableRowEntity">The TableRowEntity.</param>
        public TableRow(TableRowEntity tableRowEntity)
            : this()
        {
            if (tableRowEntity == null)
            {
                throw new ArgumentNullException("tableRowEntity");
            }

            // The column-name indexer and the read-only check read the current table from the
            // entity.
            _tableRowEntity = tableRowEntity;
        }

        /// <summary>
        /// Gets or sets the value indicating an Id of the TableRow object.
        /// </summary>
        [ObjectTypeMember]
        public int Id
        {
            get { return Sync.Read(() => _tableRowEntity.RowId); }

            // Uses ExclusiveRead rather than Write, so setting the key goes through no change
            // check and never reports a change to the owning field.
            set { Sync.ExclusiveRead(() => _tableRowEntity.RowId = value); }
        }

        /// <summary>
        /// Gets or sets the value indicating if the page number to which this object belongs to.
        /// </summary>
        [ObjectTypeMember]
        public int PageIndex
        {
            get { return Sync.Read(() => _tableRowEntity.PageIndex); }

            set { Sync.Write(() => _tableRowEntity.PageIndex = value, () => _tableRowEntity.PageIndex != value); }
        }

        /// <summary>
        /// Gets the value indicating the X-coordinate of upper-left corner.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Left
        {
            get
            {
                // Boundaries are recomputed from the cells on every read, so each of Left, Top,
                // Width and Height costs a full pass over the cells.
                return Sync.Read(() => CalculateRowBoundaries().Left);
            }
        }

        /// <summary>
        /// Gets the value indicating the Y-coordinate of upper-left corner.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Top
        {
            get
            {
                return Sync.Read(() => CalculateRowBoundaries().Top);
            }
        }

        /// <summary>
        /// Gets the value indicating the width.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Width
        {
            get
            {
                return Sync.Read(() => CalculateRowBoundaries().Width);
            }
        }

        /// <summary>
        /// Gets the value indicating the height.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Height
        {
            get
            {
                return Sync.Read(() => CalculateRowBoundaries().Height);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the row is valid or not.
        /// </summary>
        [ObjectTypeMember]
        public bool Valid
        {
            get
            {
                return Sync.Read(() => _tableRowEntity.Valid);
            }

            set
            {
                Sync.Write(() => _tableRowEntity.Valid = value, () => _tableRowEntity.Valid != value);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the error description if the row is invalid.
        /// </summary>
        [ObjectTypeMember]
        public string ErrorDescription
        {
            get
            {
                return Sync.Read(() => _tableRowEntity.ErrorDescription);
            }

            set
            {
                Sync.Write(() => _tableRowEntity.ErrorDescription = value, () => _tableRowEntity.ErrorDescription != value);
            }
        }

        /// <summary>
        /// Gets a read-only collection of the table cells.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Api.IReadOnlyCollection<ITableCell> Cells
        {
            // Wraps the live cell collection on each call, so later cell additions show through
            // the wrapper; this read does not go through Sync.
            get { return new ReadOnlyCollection<ITableCell>(TableRowEntity.Cells); }
        }

        /// <summary>
        /// Gets raw list of the cells.
        /// </summary>
        [ObjectTypeMember]
        public System.Collections.ObjectModel.Collection<TableCell> CellsList
        {
            // Hands out the mutable backing collection, so callers can add or remove cells without
            // the row recalculating its page areas.
            get { return TableRowEntity.Cells.List; }
        }

        /// <summary>
        /// Gets or sets the value indicating the tag associated with the object.
        /// </summary>
        [ObjectTypeMember]
        public int Tag
        {
            get { return Sync.Read(() => _tableRowEntity.Tag); }

            set { Sync.Write(() => _tableRowEntity.Tag = value, () => _tableRowEntity.Tag != value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty. If at least one cell is dirty - entire row is dirty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool Dirty
        {
            // A row is dirty when any of its cells is; a row with no cells is never dirty.
            get { return Sync.Read(() => CellsList.Any(cell => cell.Dirty)); }
        }

        /// <summary>
        /// Gets the page index of the first page.
        /// </summary>
        public int StartPage
        {
            get
            {
                return Sync.Read(() =>
                {
                    // -1 doubles as "not calculated" and "no page", so a row whose cells have no
                    // page recalculates on every read.
                    if (_startPage == -1)
                    {
                        Recalculate();
                    }

                    return _startPage;
                });
            }
        }

        /// <summary>
        /// Gets the page index of the last page.
        /// </summary>
        public int EndPage
        {
            get
            {
                return Sync.Read(() =>
                {
                    if (_endPage == -1)
                    {
                        Recalculate();
                    }

                    return _endPage;
                });
            }
        }

        /// <summary>
        /// Gets the area of this table row. 
        /// </summary>
        public Api.IReadOnlyCollection<IPageRectangle> PageRectangles
        {
            get
            {
                return Sync.Read(() =>
                {
                    // Recalculates on every read rather than only when the cache is empty, so the
                    // returned areas reflect the current cells even after StartPage and EndPage
                    // have been cached.
                    Recalculate();
                    return new ReadOnlyCollection<IPageRectangle>(_pageRectangles);
                });
            }
        }

        /// <summary>
        /// Gets or sets parent table.
        /// </summary>
        internal Table Table
        {
            get { return Sync.Read(() => _tableRowEntity.Table); }

            // Like Id, assigning the table skips the change check and change notification.
            set { Sync.ExclusiveRead(() => _tableRowEntity.Table = value); }
        }

        /// <summary>
        /// Gets or sets the TableRowEntity object.
        /// </summary>
        internal TableRowEntity TableRowEntity
        {
            get { return Sync.Read(() => _tableRowEntity); }

            set { Sync.ExclusiveRead(() => _tableRowEntity = value); }
        }

        /// <summary>
        /// Gets a SynchronizationScope instance.
        /// </summary>
        internal SynchronizationScope Sync
        {
            get { return _sync; }
        }

        /// <summary>
        /// Gets the cell with the specified index.
        /// </summary>
        /// <param name="index">Index of the cell.</param>
        /// <returns>ITableCell instance.</returns>
        public ITableCell this[int index]
        {
            get
            {
                // Unlike the column-name indexer, this read is not wrapped in Sync.Read.
                return TableRowEntity.Cells[index];
            }
        }

        /// <summary>
        /// Gets the cell with the specified column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>ITableCell instance.</returns>
        public ITableCell this[string columnName]
        {
            get
            {
                // Throws if the row was never bound to a table, because the column index comes
                // from the row's current table.
                return Sync.Read(() => TableRowEntity.Cells[_tableRowEntity.Table.GetColumnIndex(columnName)]);
            }
        }

        /// <summary>
        /// Adds cell to the row.
        /// </summary>
        /// <param name="defaultValue">Default value of the Text field.</param>
        /// <returns>TableCell instance.</returns>
        internal TableCell AddCell(string defaultValue)
        {
            return TableRowEntity.AddCell(defaultValue);
        }

        /// <summary>
        /// Deep clone the TableRow object.
        /// </summary>
        /// <returns>A cloned TableRow object.</returns>
        internal TableRow Clone()
        {
            // Only the entity is deep-cloned; the copy is bound to a table when added to one (see
            // below).
            var clonedTableRow = new TableRow(_tableRowEntity.Clone());

            //// We don't clone table because current row can be not added to the table 
            //// so any modification at field, table or document that contains original row will always see this row.
            //// Instead - clonedTableRow will be bound to the table only when it is added to the table.
            return clonedTableRow;
        }

        /// <summary>
        /// Recalcalculates the StartPage, EndPage and PageRectangles.
        /// </summary>
        /// <param name="pageIndexes">Indexes of the pages for recalculation.</param>
        internal void Recalculate(params int[] pageIndexes)
        {
            if (Table == null)
            {
                return;
            }

            // While the table has calculation stopped, cached start and end pages and areas are
            // left as they are and may be out of date.
            if (Table.IsCalculationStopped)
            {
                return;
            }

            CalculatePageAreas();

            // With no page indexes only this row's areas are refreshed; given indexes, the table
            // is also asked to recalculate those pages.
            if (pageIndexes.Any())
            {
                Table.Recalculate(pageIndexes);
            }
        }

        /// <summary>
        /// Gets page indexes for all pages where cells has ben set.
        /// </summary>
        /// <returns>Distinct collection of page indexes.</returns>
        internal IEnumerable<int> GetPageIndexes()
        {
            // Cells with a negative page index have not been placed on a page and are skipped.
            return Cells.Where(c => c.PageIndex >= 0).Select(c => c.PageIndex).Distinct();
        }

        /// <summary>
        /// Make recalculation only when required.
        /// </summary>
        /// <param name="cell">Corresponding cell.</param>
        internal void RecalculateIfNeeded(TableCell cell)
        {
            // With no cached areas yet, any cell change forces a full recalculation.
            if (!_pageRectangles.Any())
            {
                Recalculate(cell.PageIndex);
                return;
            }

            // Relies on at most one rectangle per page; SingleOrDefault throws if two share a page
            // index.
            var pageArea = _pageRectangles.SingleOrDefault(r => r.PageIndex == cell.PageIndex);

            // Recalculation is needed only when the cell lands on a page the row does not cover
            // yet, or extends beyond the row's current area on that page.
            if (pageArea == null || !PageAreaUtils.IsRectangleFitsArea(cell, pageArea))
            {
                Recalculate(cell.PageIndex);
            }
        }

        /// <summary>
        /// Calculates row bounds by enveloping all cells.
        /// </summary>
        /// <returns>Boundaries of the row on a page.</returns>
        private System.Drawing.Rectangle CalculateRowBoundaries()
        {
            return PageAreaUtils.CalculateBoundaries(CellsList);
        }

        /// <summary>
        /// Calculates page areas for a row.
        /// </summary>
        private void CalculatePageAreas()
        {
            // Every cells can fall into different pages so we need to split cells into groups per pages
            var pagesCells = GetPageCells();
            if (!pagesCells.Any())
            {
                // With no cells the previous rectangles and start/end pages are kept unchanged.
                return;
            }

            _pageRectangles = PageAreaUtils.CalculatePageRectangles(pagesCells);

            // It can happen when all cells contain empty text and PageIndex == -1. In that case there will be no page areas.
            if (!_pageRectangles.Any())
            {
                _startPage = _endPage = -1;
                return;
            }

            var startEndPage = PageAreaUtils.CalculateStartEndPage(_pageRectangles);
            _startPage = startEndPage.Item1;
            _endPage = startEndPage.Item2;
        }

        /// <summary>
        /// Splits cells into groups and orders page collection. 
        /// </summary>
        /// <returns>Ordered by page cells.</returns>
        private IList<IGrouping<int, IRectangle>> GetPageCells()
        {
            // Groups are ordered by page index, so a group of unplaced cells keyed -1 sorts first.
            return CellsList.
                GroupBy(cell => cell.PageIndex, cell => (IRectangle)cell).
                OrderBy(pageCells => pageCells.Key).
                ToList();
        }

        /// <summary>
        /// Reports that object was changed.
        /// </summary>
        private void OnChanged()
        {
            // Changes bubble up to the owning field only when the row sits in a table attached to
            // a field.
            if (Table != null && Table.Field != null)
            {
                Table.Field.OnChanged();
            }
        }
    }
}
