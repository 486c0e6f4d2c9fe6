namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

    using Api;

    using Caching;

    using Collection;

    using Common.Diagnostics;

    using Domain;

    using Exceptions;

    using Properties;

    /// <summary>
    /// Stands for table.
    /// </summary>   
    [Serializable]
    [ObjectType]
    public class Table : ITable, IMultipageData, IMultipageObject
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<Table>();

        /// <summary>
        /// microsoft magic first characters of any xml document
        /// </summary>
        private const string XmlMarker = "<?xml";

        [NonSerialized]
        private object _deserializeLock = new object();

        /// <summary>
        /// The page rectangles.
        /// </summary>
        [ObjectTypeMember(Version = 2)]
        private Collection<PageRectangle> _pageRectangles = new Collection<PageRectangle>();
        private readonly SynchronizationScope _sync;

        /// <summary>
        /// Interface to access table columns collection.
        /// </summary>
        private readonly TableColumnsCollection _columns;

        /// <summary>
        /// All names of columns of the table.
        /// </summary>
        private IDictionary<string, int> _columnsNames = new Dictionary<string, int>();
        private Lazy<TableRowsCollection> _rows;

        /// <summary>
        /// Start page.
        /// </summary>
        private int _startPage = -1;

        /// <summary>
        /// End page.
        /// </summary>
        private int _endPage = -1;

        /// <summary>
        /// Sets/gets id of last row of the table.
        /// </summary>
        private int _lastRowId;

        /// <summary>
        /// Parent field.
        /// </summary>
        private FieldEntity _field;

        /// <summary>
        /// Gets/Sets boolean value if the table is valid or not.
        /// </summary>
        private bool _valid;

        /// <summary>
        /// Additional description about validation status.
        /// </summary>
        private string _errorDescription;

        /// <summary>
        /// Tag
        /// </summary>
        private int _tag;

        /// <summary>
        /// Serialized representation of the table, kept until the table is loaded.
        /// </summary>
        private string _serializedTable;

        /// <summary>
        /// True if the table is already deserealized.
        /// </summary>
        [NonSerialized]
        private bool _loaded = true;

        /// <summary>
        /// Indicates whether table is dirty
        /// </summary>
        private bool _dirty;
        private string _rowsOrder;

        public Table()
        {
            // The scope treats the table as read-only when the owning field's owner is read-only,
            // and reports changes through OnProperyChanged.
            _sync = SynchronizationScope.Create(
                    () => _field != null && _field.Owner != null && _field.Owner.IsReadOnly, OnProperyChanged);
            _columns = new TableColumnsCollection();
            // Rows are built lazily so the row collection is not created until it is first asked
            // for.
            _rows = new Lazy<TableRowsCollection>(() => new TableRowsCollection(this));
        }

        public Table(FieldEntity owner)
            : this()
        {
            SetField(owner);
        }

        public Table(string data, FieldEntity owner = null)
            : this(owner)
        {
            // Keeps the stored data unparsed; the first member that calls EnsureLoaded
            // deserializes it.
            _serializedTable = data;
            _loaded = false;
        }

        internal Table(IEnumerable<TableColumn> columns, FieldEntity owner = null)
            : this(owner)
        {
            AddColumns(columns);
        }

        #region Public Properties

        [ObjectTypeMember]
        public Collection<TableColumn> ColumnsList
        {
            get
            {
                EnsureLoaded();
                return _columns.ColumnsList;
            }
        }

        public ITableRowsCollection Rows
        {
            get
            {
                EnsureLoaded();
                return _rows.Value;
            }
        }

        public Collection<TableRow> RowsList
        {
            get
            {
                EnsureLoaded();
                return _rows.Value.RowsList;
            }
        }

        [ObjectTypeMember]
        public int LastRowId
        {
            get { return Sync.Read(
                            () =>
                                {
                                    EnsureLoaded();
                                    return _lastRowId;
                                }); }
            // The second delegate is the change condition: a write that leaves the value the same
            // is not counted as a change.
            set { Sync.Write(
                        () =>
                            {
                                EnsureLoaded();
                                _lastRowId = value;
                            }, 
                        () => _lastRowId != value); }
        }

        public ITableColumnsCollection Columns
        {
            get
            {
                EnsureLoaded();
                return _columns;
            }
        }

        [ObjectTypeMember]
        public int StartPage
        {
            get { return Sync.Read(
                            () =>
                                {
                                    EnsureLoaded();
                                    return _startPage;
                                }); }
            set { Sync.Write(
                            () =>
                                {
                                    EnsureLoaded();
                                    _startPage = value;
                                },
                            () => _startPage != value); }
        }

        [ObjectTypeMember]
        public int EndPage
        {
            get { return Sync.Read(
                             () =>
                                 {
                                     EnsureLoaded();
                                     return _endPage;
                                 }); }
            set { Sync.Write(
                            () =>
                                {
                                    EnsureLoaded();
                                    _endPage = value;
                                },
                            () => _endPage != value); }
        }

        [ObjectTypeMember]
        public bool Valid
        {
            get { return Sync.Read(
                            () =>
                                {
                                    EnsureLoaded();
                                    return _valid;
                                }); }
            set { Sync.Write(
                            () =>
                                {
                                    EnsureLoaded();
                                    _valid = value;
                                },
                            () => _valid != value); }
        }

        [ObjectTypeMember]
        public string ErrorDescription
        {
            get { return Sync.Read(
                            () =>
                                {
                                    EnsureLoaded();
                                    return _errorDescription;
                                }); }
            set { Sync.Write(
                            () =>
                                {
                                    EnsureLoaded();
                                    _errorDescription = value;
                                },
                            () => _errorDescription != value); }
        }

        [ObjectTypeMember]
        public int Tag
        {
            get { return Sync.Read(
                            () =>
                            {
                                EnsureLoaded();
                                return _tag;
                            }); }
            set { Sync.Write(
                            () =>
                            {
                                EnsureLoaded();
                                _tag = value;
                            },
                            () => _tag != value); }
        }

        [ObjectTypeMember]
        public bool Dirty
        {
            get { return _dirty; }
            set
            {
                // The flag is passed up to the field only on a false-to-true change; clearing it
                // here never clears the field's flag.
                if (value && !_dirty && _field != null)
                {
                    _field.Dirty = true;
                }

                _dirty = value;
            }
        }

        public Api.IReadOnlyCollection<IPageRectangle> PageRectangles
        {
            get
            {
                return Sync.Read(() =>
                      {
                          EnsureLoaded();
                          // Returns a read-only wrapper over the live list, so later changes to
                          // the rectangles show through it.
                          return new Collection.ReadOnlyCollection<IPageRectangle>(_pageRectangles);
                      });
            }
        }

        [ObjectTypeMember]
        internal string RowsOrder
        {
            get
            {
                // While the field's rows are sorted, the order is taken from the field each time
                // and overwrites the stored value.
                if (Field != null && Field.RowsSorted)
                {
                    _rowsOrder = Field.SerializeRowsOrder();
                }

                // A null order may mean the table is not loaded yet; loading fills _rowsOrder from
                // the stored data.
                if (_rowsOrder == null)
                {
                    EnsureLoaded();
                }

                return _rowsOrder;
            }
            set { _rowsOrder = value; }
        }

        internal FieldEntity Field
        {
            get { return Sync.Read(() => _field); }
        }

        internal SynchronizationScope Sync
        {
            get { return _sync; }
        }

        internal string SerializedData
        {
            get { return _serializedTable; }
        }

        internal bool IsDeserialized
        {
            get { return _loaded; }
        }
        
        /// <summary>
        /// used to determine whether current table was deserialized from the database
        /// by our custom serializer of our custom serializatoin mechanism. Or whether it was serialized
        /// by microsoft's xml serializer. Table deserialized from the xml representation can
        /// appear only from the Repository CommitTransaction method, which notifies all persistent objects
        /// with which representation they should normalize to actual data object.
        /// </summary>
        internal bool IsOldRepresentation
        {
            get { return SerializedData != null && IsXml(SerializedData); }
        }

        internal bool IsCalculationStopped { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds new row to specified table.
        /// </summary>
        public ITableRow AddNewRow()
        {
            Logger.LogInfo("ITable.AddNewRow()");
            return InsertNewRow();
        }

        /// <summary>
        /// Adds new row to specified table.
        /// </summary>
        public ITableRow AddNewRow(int insertIndex)
        {
            Logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "ITable.AddNewRow({0})", insertIndex));
            return InsertNewRow(insertIndex);
        }

        public void StopRecalculation()
        {
            IsCalculationStopped = true;
        }

        public void StartRecalculation()
        {
            IsCalculationStopped = false;
            Recalculate();
        }

        public void SetPageRectangles(IEnumerable<IPageRectangle> rectangles)
        {
            if (rectangles == null)
            {
                throw new ArgumentNullException("rectangles");
            }

            // No change condition is passed, so every call is handled as a write whatever the new
            // rectangles are.
            Sync.Write(
               () =>
               {
                   _pageRectangles.Clear();
                   // Each element is cast to PageRectangle; any other IPageRectangle
                   // implementation throws an InvalidCastException.
                   foreach (PageRectangle rect in rectangles)
                   {
                       _pageRectangles.Add(rect);
                   }
               }, null);
        }

        #endregion

        #region Internal Methods

        internal void SetField(FieldEntity field)
        {
            _field = field;

            // A row collection that was already created is swapped for a new lazy one, so rows are
            // rebuilt for the new field.
            if (_rows.IsValueCreated)
            {
                _rows = new Lazy<TableRowsCollection>(() => new TableRowsCollection(this));
            }
        }

        /// <summary>
        /// This implementation doesn't compare rectangles edits, empty edits and active edit.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        internal bool Equals(Table table)
        {
            if (table == null)
            {
                return false;
            }

            // A table still holding the older XML form never equals a loaded table.
            if (!IsDeserialized && IsXml(SerializedData) && table.IsDeserialized)
            {
                return false;
            }

            // Rows and page rectangles are not compared; _rowsOrder is compared as stored, without
            // going through the RowsOrder getter.
            var ret = LastRowId == table.LastRowId &&
                      StartPage == table.StartPage &&
                      EndPage == table.EndPage &&
                      Valid == table.Valid &&
                      string.Equals(ErrorDescription, table.ErrorDescription, StringComparison.Ordinal) &&
                      Tag == table.Tag &&
                      Dirty == table.Dirty &&
                      ColumnsList.Count == table.ColumnsList.Count &&
                      _rowsOrder == table._rowsOrder;

            // Columns are compared by position, so equal columns in a different order make the
            // tables unequal.
            for (var i = 0; i < ColumnsList.Count && ret; i++)
            {
                ret &= ColumnsList[i].Equals(table.ColumnsList[i]);
            }

            return ret;
        }

        /// <summary>
        /// Gets index of column by its name.
        /// </summary>
        /// <param name="columnName">Name of column</param>
        /// <returns>Column index</returns>
        internal int GetColumnIndex(string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "columnName");
            }

            EnsureLoaded();

            FillColumnsNames();
            int columnIndex;
            // A name that is not in the map throws instead of returning a sentinel index.
            if (!_columnsNames.TryGetValue(columnName, out columnIndex))
            {
                // for multipage tables, sometimes this might happen
                // system column for instance might not be fully loaded yet.
                throw new RepositoryException(
                    string.Format(CultureInfo.CurrentCulture, Resources.ColumnNameDoesntExist, columnName));
            }
            
            return columnIndex;
        }

        /// <summary>
        /// Creates the copy of table.
        /// </summary>
        /// <returns></returns>
        internal Table Clone()
        {
            // An unloaded table is cloned from its serialized text and stays unloaded, so nothing
            // gets parsed here.
            if (!_loaded)
            {
                return new Table(SerializedData, _field);
            }

            var columns = ColumnsList.Select(column => column.Clone()).ToList();

            // The clone is built with no field, and SetField is called only after the rectangles
            // are set. Dirty is not copied, so the clone starts out clean.
            var clone = new Table(columns)
                            {
                                LastRowId = LastRowId,
                                StartPage = StartPage,
                                EndPage = EndPage,
                                ErrorDescription = ErrorDescription,
                                Tag = Tag,
                                Valid = Valid,
                                RowsOrder = RowsOrder
                            };

            var clonedRectangles = new List<IPageRectangle>();
            foreach (var rect in _pageRectangles)
            {
                clonedRectangles.Add((IPageRectangle)rect.Clone());
            }

            clone.SetPageRectangles(clonedRectangles);
            clone.SetField(_field);

            return clone;
        }

        /// <summary>
        /// The normalization is required on the top level to point all internal object references to a valid object. 
        /// </summary>
        /// <param name="oldTable">the table object which was kept in an internal cache and which was exactly stored in the db</param>
        internal void UpdateInternalReferences(Table oldTable)
        {
            EnsureLoaded();
            foreach (var column in ColumnsList)
            {
                column.Table = this;
            }

            // Rows are matched by index with oldTable; oldTable needs at least as many rows and
            // cells, or the indexing throws.
            for (var i = 0; i < Rows.Count; i++)
            {
                var row = Rows[i] as TableRow;
                row.Table = this;
                for (var j = 0; j < row.CellsList.Count; j++)
                {
                    var cell = row.CellsList[j];
                    cell.Table = this;
                    if (oldTable != null)
                    {
                        // Keeps each cell's dirty state from the cached table that was stored.
                        cell.Dirty = ((TableRow)oldTable.Rows[i]).CellsList[j].Dirty;
                    }
                }
            }
        }

        internal TableRow GetRowWrapper(TableRowEntity entity)
        {
            var collection = Rows as TableRowsCollection;
            // IndexOf returns -1 when the entity is not in the collection; that index is passed
            // straight to the indexer.
            return collection[collection.Entities.IndexOf(entity)] as TableRow;
        }

        /// <summary>
        /// Recalculates some properties each time table data is modified. Caution - this recalculation may cause
        /// undesirable side-effects, as it considers some actions as modifications and clears validation window in the client. 
        /// </summary>
        internal void RecalculateOnRowDelete(params int[] pageIndexes)
        {
            Recalculate(pageIndexes);
            foreach (var column in ColumnsList)
            {
                column.Recalculate(pageIndexes);
            }
        }

        internal void Recalculate(params int[] pageIndexes)
        {
            if (IsCalculationStopped)
            {
                return;
            }

            // With no page indexes every column is recalculated, and all row rectangles are
            // grouped below.
            if (!pageIndexes.Any())
            {
                foreach (var column in ColumnsList)
                {
                    column.Recalculate();
                }
            }

            // 1. find all pages that exist in this table
            var tablePages = GetPageRectangles(pageIndexes);

            // Counts differ when some of the requested pages have no row rectangles left; those
            // pages lose their table rectangle.
            if (pageIndexes.Length != tablePages.Count)
            {
                // remove every page that it not found in the list of recalculated pages
                // and known in the whole table
                foreach (var ind in pageIndexes)
                {
                    // Negative page indexes are skipped.
                    if (ind >= 0 && (!tablePages.Any(gr => gr.Key == ind)))
                    {
                        // remove page - as no rows attach this page to range
                        var rect = _pageRectangles.SingleOrDefault(r => r.PageIndex == ind);
                        if (rect != null)
                        {
                            _pageRectangles.Remove(rect);
                        }
                    }
                }
            }

            if (tablePages.Any())
            {
                // 2. create new page rectangles for rows
                AggregatePageRectangles(PageAreaUtils.CalculatePageRectangles(tablePages));
            }

            // 3. now recalculate table start and end page
            if (!_pageRectangles.Any())
            {
                // -1 on both ends means the table covers no pages.
                _startPage = _endPage = -1;
            }
            else
            {
                var startEndPage = PageAreaUtils.CalculateStartEndPage(_pageRectangles);
                _startPage = startEndPage.Item1;
                _endPage = startEndPage.Item2;
            }
        }

        #endregion

        #region micro-serialization

        private static bool IsXml(string str)
        {
            // This test is ordinal and case-sensitive under the current culture's StartsWith
            // rules; a leading space or a byte-order mark makes the text count as the current
            // format.
            return str.StartsWith(XmlMarker);
        }

        /// <summary>
        /// the dirty hack but we shall support some of the table representations which were created by smallish version
        /// of Galtarix Capture commons.
        /// this method returns a tenant table, which is synchronized to the argument table.
        /// </summary>
        /// <param name="xmlString"> xml string, which can be either an older representation of the table or defined 
        /// by our own serializer. distinguish between them; old format table have marker <?xml at the start.</param>
        /// <param name="currentTable"></param>
        /// <returns></returns>
        private static Table DeserializeFromDatabaseState(string xmlString, Table currentTable)
        {
            if (xmlString == null)
            {
                return null;
            }

            Table table;
            if (IsXml(xmlString))
            {
                using (var sr = XmlReader.Create(new StringReader(xmlString)))
                {
                    var ser = new XmlSerializer(typeof (Table));
                    table = ser.Deserialize(sr) as Table;
                }
            }
            else
            {
                var ser = new TableSerializer();
                // Text in the current format is Base64 for the binary TableSerializer data.
                using (var ms = new MemoryStream(Convert.FromBase64String(xmlString)))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    table = ser.Deserialize(new Table(), ms);
                }
            }
            if (table != null)
            {
                foreach (TableRow row in table.Rows)
                {
                    row.Table = currentTable;
                    foreach (var cell in row.CellsList)
                    {
                        cell.Table = currentTable;
                        cell.Dirty = false;
                    }
                }

                foreach (var col in table.ColumnsList)
                {
                    col.Table = currentTable;
                }

                // A freshly loaded table starts clean; its cells were cleared above as well.
                table.Dirty = false;
            }

            return table;
        }

        private void AggregatePageRectangles(IEnumerable<IPageRectangle> rectangles)
        {
            foreach (var rect in rectangles)
            {
                // SingleOrDefault throws if two stored rectangles share the same page index.
                var existingRect = _pageRectangles.SingleOrDefault(r => r.PageIndex == rect.PageIndex);
                if (existingRect != null)
                {
                    // The cast turns a non-PageRectangle into null, and that null is what gets
                    // stored.
                    _pageRectangles[_pageRectangles.IndexOf(existingRect)] = rect as PageRectangle;
                }
                else
                {
                    _pageRectangles.Add(rect as PageRectangle);
                }
            }
        }

        /// <summary>
        /// Retrieves page rectangles from the rows matching by pageindex.
        /// </summary>
        /// <param name="pageIndexes"></param>
        /// <returns></returns>
        private IList<IGrouping<int, IRectangle>> GetPageRectangles(params int[] pageIndexes)
        {
            // Groups row rectangles by page index in ascending order; given indexes limit it to
            // those pages. For example, rows on pages 2, 0 and 2 give groups 0 and 2.
            return 
                (pageIndexes.Any()
                    ? (from row in RowsList
                     from pageRect in row.PageRectangles
                     where pageIndexes.Contains(pageRect.PageIndex)
                     select new
            {
                row,
                pageRect
            } into a
            group a.pageRect as IRectangle by a.pageRect.PageIndex into groups
            orderby groups.Key
            select groups)
                    : from row in RowsList
                      from pageRect in row.PageRectangles
                      select new
            {
                row,
                pageRect
            } into a
            group a.pageRect as IRectangle by a.pageRect.PageIndex into groups
            orderby groups.Key
            select groups).ToList();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Attaches the columns to this table and adds them to the column collection.
        /// </summary>
        private void AddColumns(IEnumerable<TableColumn> columns)
        {
            foreach (var column in columns)
            {
                column.Table = this;
                _columns.ColumnsList.Add(column);
            }

            FillColumnsNames();
        }

        #region methods for Add new row functionality

        /// <summary>
        /// Inserts new row to internal row collection. 
        /// </summary>
        /// <returns>Inserted row.</returns>
        private ITableRow InsertNewRow(int? insertIndex = null)
        {
            EnsureLoaded();
            if (!_columns.Any())
            {
                throw new RepositoryException(string.Format(
                    CultureInfo.CurrentCulture, Resources.UnableToAddRowForTableWithoutColumns));
            }

            var row = insertIndex.HasValue
                          ? (Rows as TableRowsCollection).Add(insertIndex.Value, null)
                          : (Rows as TableRowsCollection).Add(null);

            // The id is given after the row is added; ids go up from _lastRowId, so with 5 the row
            // gets 5 and the counter moves to 6.
            row.Id = GenerateRowId();
            return row;
        }

        /// <summary>
        /// Returns id of new row. 
        /// </summary>
        /// <returns>Id of new row.</returns>
        private int GenerateRowId()
        {
            // This increments without the Sync write scope, so the change-notification path is
            // skipped.
            return _lastRowId++;
        }

        #endregion

        /// <summary>
        /// Fills columns names.
        /// </summary>
        private void FillColumnsNames()
        {
            _columnsNames.Clear();
            // ToDictionary throws on duplicate column names or a null name.
            _columnsNames = _columns.ColumnsList.ToDictionary(c => c.Name, c => c.TableColumnIndex);
        }

        #endregion

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _deserializeLock = new object();
            _loaded = _serializedTable == null;
            // Re-points columns, rows and cells at this instance after binary deserialization.
            UpdateInternalReferences(null);
        }

        private void OnProperyChanged()
        {
            if (Field != null)
            {
                Field.OnChanged();
            }
        }

        private void EnsureLoaded()
        {
            // Double-checked load: the outer test keeps the common loaded path lock-free, and the
            // inner test stops a second thread from deserializing again after it waited on the
            // lock. _loaded is set only after every field is copied, so a thread that sees true
            // never reads half-copied state.
            if (!_loaded)
            {
                lock (_deserializeLock)
                {
                    if (!_loaded)
                    {
                        // Must be read before _serializedTable is cleared below, because
                        // IsOldRepresentation inspects the serialized string.
                        var isOldRepresentation = IsOldRepresentation;
                        // The loaded copy has its rows, cells and columns pointed at this table,
                        // so the column objects moved below already belong here. A null result
                        // from here would throw on the next line.
                        var tab = DeserializeFromDatabaseState(SerializedData, this);
                        _endPage = tab.EndPage;
                        _startPage = tab.StartPage;
                        _errorDescription = tab.ErrorDescription;
                        _tag = tab.Tag;
                        _valid = tab.Valid;
                        _lastRowId = tab._lastRowId;
                        _rowsOrder = tab._rowsOrder;
                        // Columns are moved from the loaded copy, not cloned; the copy is thrown
                        // away afterwards.
                        _columns.ColumnsList.Clear();
                        foreach (var column in tab.ColumnsList)
                        {
                            _columns.ColumnsList.Add(column);
                        }

                        foreach (var p in tab._pageRectangles)
                        {
                            _pageRectangles.Add(p);
                        }

                        // The name-to-index map is rebuilt only after the column list is final;
                        // filling it earlier would leave it empty or stale.
                        FillColumnsNames();
                        // reattach tables and collections, and if there are any
                        // cached rows - attach them properly
                        if (isOldRepresentation)
                        {
                            // data had to be cloned here 
                            // prior to mighty version 6.0 we attached regular row object to field object
                            // with "owner" property - that got FieldObject.Value getting reattached during all filtering and sorting calls. 
                            // this triggered incompatible value update item to the servodk.
                            foreach (var r in tab.Rows.Cast<TableRow>().Select(row => row.Clone()))
                            {
                                // Each cloned row entity is bound to this table's field and to
                                // this table before being added, so it never refers to the
                                // temporary loaded copy.
                                r.TableRowEntity.Field = _field;
                                r.TableRowEntity.Table = this;
                                _rows.Value.Add(r.TableRowEntity);
                            }
                        }

                        // The serialized text is dropped before the loaded flag is set; from then
                        // on IsOldRepresentation and SerializedData report the loaded state.
                        _serializedTable = null;
                        _loaded = true;
                    }
                }
            }
        }
    }
}
