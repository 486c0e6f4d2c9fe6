/*
 * A table cell holding extracted text, typed values, validation flags and a page rectangle, where
 * nearly every property goes through the NoLockScope built in the constructor. Each setter hands
 * Sync.Write the assignment plus a predicate comparing old and new values. The scope is created
 * with a read-only test on the owning table and with OnChanged, which notifies the table's field
 * and marks the cell dirty. Changing the page index or geometry recalculates the owning row
 * wrapper and column page areas unless the table has stopped calculation. Clone and Equals work on
 * values only, leaving out the table and row links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
	[DebuggerDisplay("Cell: {Text}")]
	[ObjectType]
	public class TableCell : ITableCell, IRectangle
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly NoLockScope _sync;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _tag;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Table _table;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TableRowEntity _tableRow;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _stringTag;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _pageIndex = -1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _doubleTag;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _text;

		private int _left;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _top;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _width;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _height;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _extractionConfident;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _errorDescription;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _valid;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _forcedValid;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? _dateValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double? _doubleValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _dirty;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _verified;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _forcedValidDescription;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? _originalValid;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[ObjectTypeMember(Version = 2)]
		private List<int> _ocrWordAssociations = new List<int>();
		
		#endregion

		#region CTOR

		public TableCell()
		{
			// The read-only lambda reads _table each time it runs, so a cell made detached and
			// later given a Table through the internal setter becomes subject to that table's
			// read-only state.
			_sync = NoLockScope.Create(() => _table != null && _table.Sync.IsReadOnly, OnChanged, null);
		}

		public TableCell(string defaultValue, int cellIndex, Table table, TableRowEntity row)
			: this()
		{
			// Fields are assigned directly rather than through the setters, so construction raises
			// no OnChanged and triggers no recalculation.
			_table = table;
			_text = defaultValue;
			TableCellIndex = cellIndex;
			_tableRow = row;
			// When a table is given, cellIndex must be a valid index into its ColumnsList; columns
			// flagged AlwaysValid start the cell as valid, otherwise _valid keeps its default
			// false.
			if (_table != null && _table.ColumnsList[TableCellIndex].AlwaysValid)
			{
				_valid = true;
			}
		}

		#endregion

		#region ITableCell implementation

		[ObjectTypeMember]
		public int Tag
		{
			get { return Sync.Read(() => _tag); }
			set { Sync.Write(() => _tag = value, () => _tag != value); }
		}

		[ObjectTypeMember]
		public string StringTag
		{
			get { return Sync.Read(() => _stringTag); }
			set { Sync.Write(() => _stringTag = value, () => _stringTag != value); }
		}

		[ObjectTypeMember]
		public double DoubleTag
		{
			get { return Sync.Read(() => _doubleTag); }
			// The change predicate is always true, so every assignment counts as a change even
			// when the value is equal; DoubleValue behaves the same way.
			set { Sync.Write(() => _doubleTag = value, () => true); }
		}

		[ObjectTypeMember]
		public string Text
		{
			get { return Sync.Read(() => _text); }
			set { Sync.Write(() => _text = value, () => _text != value); }
		}

		[ObjectTypeMember]
		public int PageIndex
		{
			get { return Sync.Read(() => _pageIndex); }
			set
			{
				Sync.Write(
					() =>
					{
						// The old page is kept so both pages are recalculated: moving from page 2
						// to 3 passes [2, 3], and moving from the default -1 to 0 passes [-1, 0],
						// where the -1 is filtered out later.
						var oldValue = _pageIndex;
						_pageIndex = value;
						RecalculatePageAreas(oldValue, _pageIndex);
					},
					() => _pageIndex != value);
			}
		}

		[ObjectTypeMember]
		public int Left
		{
			get { return Sync.Read(() => _left); }
			set
			{
				Sync.Write(
					() =>
					{
						_left = value;
						// Geometry setters recalculate only for the cell's current page and only
						// when the cell has one; Top, Width and Height follow the same pattern.
						RecalculatePageAreasIfNeeded();
					},
					() => _left != value);

			}
		}

		[ObjectTypeMember]
		public int Top
		{
			get { return Sync.Read(() => _top); }
			set
			{
				Sync.Write(
					() =>
					{
						_top = value;
						RecalculatePageAreasIfNeeded();
					},
					() => _top != value);

			}
		}

		[ObjectTypeMember]
		public int Width
		{
			get { return Sync.Read(() => _width); }
			set
			{
				Sync.Write(
					() =>
					{
						_width = value;
						RecalculatePageAreasIfNeeded();
					},
					() => _width != value);

			}
		}

		[ObjectTypeMember]
		public int Height
		{
			get { return Sync.Read(() => _height); }
			set
			{
				Sync.Write(
					() =>
					{
						_height = value;
						RecalculatePageAreasIfNeeded();
					},
					() => _height != value);

			}
		}

		[ObjectTypeMember]
		public bool ExtractionConfident
		{
			get { return Sync.Read(() => _extractionConfident); }
			set { Sync.Write(() => _extractionConfident = value, () => _extractionConfident != value); }
		}

		[ObjectTypeMember]
		public string ErrorDescription
		{
			get { return Sync.Read(() => _errorDescription); }
			set { Sync.Write(() => _errorDescription = value, () => _errorDescription != value); }
		}

		[ObjectTypeMember]
		public bool Valid
		{
			get { return Sync.Read(() => _valid); }
			set { Sync.Write(() => _valid = value, () => _valid != value); }
		}

		[ObjectTypeMember]
		public bool ForcedValid
		{
			get { return Sync.Read(() => _forcedValid); }
			set { Sync.Write(() => _forcedValid = value, () => _forcedValid != value); }
		}

		public IEnumerable<int> GetOcrWordAssociations()
		{
			// A copy is returned, so callers cannot change the stored list through the result.
			return Sync.Read(() => _ocrWordAssociations.ToList());
		}

		public void SetOcrWordAssociations(IEnumerable<int> wordIds)
		{
			if (wordIds == null)
			{
				throw new ArgumentNullException("wordIds");
			}

			// The null check runs before entering Sync; the list is copied so later changes to the
			// caller's sequence do not reach the cell, and no change predicate is passed.
			Sync.Write(() => _ocrWordAssociations = wordIds.ToList());
		}

		[ObjectTypeMember(Version = 2)]
		public bool? OriginalValid
		{
			get { return Sync.Read(() => _originalValid); }
			set { Sync.Write(() => _originalValid = value, () => _originalValid != value); }
		}

		[ObjectTypeMember]
		public DateTime? DateValue
		{
			get { return Sync.Read(() => _dateValue); }
			set { Sync.Write(() => _dateValue = value, () => _dateValue != value); }
		}

		[ObjectTypeMember]
		public double? DoubleValue
		{
			get { return Sync.Read(() => _doubleValue); }
			set { Sync.Write(() => _doubleValue = value, () => true); }
		}
	
		[ObjectTypeMember]
		public bool Verified
		{
			get { return Sync.Read(() => _verified); }
			set { Sync.Write(() => _verified = value, () => _verified != value); }
		}

		[ObjectTypeMember]
		public bool Dirty
		{
			// Dirty does not go through Sync, so setting it is not subject to the scope's
			// read-only test and does not call OnChanged.
			get { return _dirty; }
			set { _dirty = value; }
		}

		[ObjectTypeMember(Version = 2)]
		public string ForcedValidDescription
		{
			get { return Sync.Read(() => _forcedValidDescription); }
			set { Sync.Write(() => _forcedValidDescription = value, () => _forcedValidDescription != value); }
		}

		[ObjectTypeMember]
		public int TableCellIndex { get; set; }
		
		#endregion

		internal Table Table 
		{ 
			get { return _table; }
			set { _table = value; } 
		}

		internal TableRowEntity RowEntity
		{
			get { return _tableRow; }
			set { _tableRow = value; }
		}
		
		internal NoLockScope Sync
		{
			get { return _sync; }
		}

		/// <summary>
		/// Compares values only: Table, RowEntity, TableCellIndex, OriginalValid and the OCR word
		/// associations are ignored. Passing null throws a NullReferenceException at cell.Tag.
		/// </summary>
		internal bool Equals(TableCell cell)
		{
			if (Tag != cell.Tag || StringTag != cell.StringTag)
			{
				return false;
			}

			return DoubleTag.Equals(cell.DoubleTag) && string.Equals(Text, cell.Text)
				   && PageIndex == cell.PageIndex && Left == cell.Left && Top == cell.Top && Width == cell.Width && Height == cell.Height
				   && this.ExtractionConfident == cell.ExtractionConfident && string.Equals(this.ErrorDescription, cell.ErrorDescription) && this.Valid == cell.Valid
				   && this.ForcedValid == cell.ForcedValid && this.Dirty == cell.Dirty && this.Verified == cell.Verified
				   && this.ForcedValidDescription == cell.ForcedValidDescription
				   && Nullable.Equals(this.DateValue, cell.DateValue) && Nullable.Equals(this.DoubleValue, cell.DoubleValue);
		}

		protected internal TableCell Clone()
		{
			// The clone has no table or row, so OnChanged does nothing for the setter-based
			// assignments. Geometry and page index are written straight to the fields, skipping
			// their setters' recalculation. OriginalValid and the OCR word associations are not
			// copied.
			return new TableCell
			{
				DateValue = this.DateValue,				
				DoubleTag = this.DoubleTag,
				ErrorDescription = this.ErrorDescription,				
				ExtractionConfident = this.ExtractionConfident,				
				DoubleValue = this.DoubleValue,				
				ForcedValid = this.ForcedValid,
				ForcedValidDescription = this.ForcedValidDescription,
				_height = this.Height,
				_left = this.Left,
				_pageIndex = this.PageIndex,
				StringTag = this.StringTag,				
				TableCellIndex = this.TableCellIndex,				
				Tag = this.Tag,
				Text = this.Text,
				_top = this.Top,
				Valid = this.Valid,
				Verified = this.Verified,
				_width = this.Width,				
				_dirty = this.Dirty
			};
		}
	
		private void OnChanged()
		{
			// Changes to a cell without a table are neither reported nor marked dirty.
			if (Table != null)
			{
				if (Table.Field != null)
				{
					Table.Field.OnChanged();
				}

				this._dirty = true;
			}
		}

		private void RecalculatePageAreas(params int[] pageIndexes)
		{
			if (_tableRow != null && Table != null)
			{
				// While the table has calculation stopped, page-area changes are dropped here
				// rather than queued.
				if (Table.IsCalculationStopped)
				{
					return;
				}

				// Negative indexes are removed before both recalculations, so the unassigned page
				// -1 is never passed on; the column is located through TableCellIndex.
				Table.GetRowWrapper(_tableRow).Recalculate(pageIndexes.Where(i => i >= 0).ToArray());
				Table.ColumnsList[TableCellIndex].Recalculate(pageIndexes.Where(i => i >= 0).ToArray());
			}
		}

		private void RecalculatePageAreasIfNeeded()
		{
			// -1 is the default meaning the cell is on no page, so there is no page area to
			// update.
			if (PageIndex == -1)
			{
				return;
			}

			if (_tableRow != null && Table != null)
			{
				if (Table.IsCalculationStopped)
				{
					return;
				}

				var row = Table.GetRowWrapper(_tableRow);
				// The row wrapper decides for itself whether this cell needs a recalculation,
				// while the column is recalculated for the current page only when the cell no
				// longer fits that page's rectangle.
				row.RecalculateIfNeeded(this);

				var column = Table.ColumnsList[TableCellIndex];
				if (IsRecalculationRequired(column.PageRectangles))
				{
					column.Recalculate(new[] { PageIndex });
				}
			}
		}

		private bool IsRecalculationRequired(IEnumerable<IPageRectangle> rectangles)
		{
			// SingleOrDefault throws if the column holds more than one rectangle for this page and
			// yields null if it holds none; that null is passed on as is.
			var pageRectangle = rectangles.SingleOrDefault(r => r.PageIndex == PageIndex);

			// True means the cell lies outside its column's rectangle on this page, so the column
			// must be recalculated.
			return !PageAreaUtils.IsRectangleFitsArea(this, pageRectangle);
		}

	}
}
