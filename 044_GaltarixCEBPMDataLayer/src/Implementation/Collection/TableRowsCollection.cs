namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Api;
	using Data;
	using Domain;

	/// <summary>
	/// Table row wrapper.
	/// </summary>
	internal class TableRowsCollection : ITableRowsCollection
	{
		private readonly FieldEntity _fieldEntity;
		private readonly Table _table;
		private readonly SynchronizationScope _sync;

		private IList<TableRowEntity> _entities;
		private readonly Collection<TableRow> _wrappers = new Collection<TableRow>();

		/// <summary>Initializes a new instance of the TableRowsCollection class.</summary>
		/// <param name="table">The table.</param>
		/// <exception cref="System.ArgumentNullException">Table cannot be null.</exception>
		public TableRowsCollection(Table table)
		{
			if(table == null)
			{
				throw new ArgumentNullException("table");
			}

			this._table = table;
			_fieldEntity = _table.Field;
			// Without a field entity, rows live in a standalone list attached to no entity.
			_entities = _fieldEntity == null ? new List<TableRowEntity>() : _fieldEntity.Rows;

			foreach(TableRowEntity entity in _entities)
			{
				_wrappers.Add(CreateWrapper(entity));
			}

			// The first callback is the read-only condition: the table's sync is read-only and the
			// table was deserialized. The second marks the table dirty.
			_sync = SynchronizationScope.Create(() => _table.Sync.IsReadOnly && _table.IsDeserialized, () => _table.Dirty = true);
		}

		/// <summary>Gets the number of elements contained in the <see cref="ITableRowsCollection"/>.</summary>
		/// <returns>The number of elements contained in the <see cref="ITableRowsCollection"/>. </returns>
		public int Count => _table.Sync.Read(() => _wrappers.Count);

		internal SynchronizationScope Sync => _sync;

		internal Collection<TableRow> RowsList => _wrappers;

		internal IList<TableRowEntity> Entities => _entities;

		/// <summary>Gets the a row at specified index.</summary>
		/// <param name="row">Index of <see cref="ITableRowsCollection"/> to get.</param>
		/// <returns>The a row at specified index.</returns>
		public ITableRow this[int row] => Sync.Read(() => _wrappers[row]);

		/// <summary>Remove all the rows.</summary>
		public void Clear()
		{
			Sync.Write(() =>
				{
					Entities.Clear();
					_wrappers.Clear();
				});
		}

		/// <summary>Removes specified row.</summary>
		/// <param name="row">The row to remove.</param>
		/// <returns>True if specified row was found and removed.</returns>
		public bool Remove(ITableRow row)
		{
			if(row == null)
			{
				throw new ArgumentNullException("row");
			}

			return Sync.Write(() =>
				{
					var rowWrapper = row as TableRow;
					// Page indexes are taken before removal so the table can recalculate for the
					// pages the row touched.
					var pageIndexes = rowWrapper.GetPageIndexes();
					// Entities and wrappers are kept index-aligned and are always changed
					// together.
					Entities.Remove(rowWrapper.TableRowEntity);
					var result = _wrappers.Remove(rowWrapper);
					_table.RecalculateOnRowDelete(pageIndexes.ToArray());
					return result;
				});
		}

		/// <summary>Remove specified row.</summary>
		/// <param name="index">Row's index.</param>
		public void RemoveAt(int index)
		{
			// Range is checked before entering the write scope.
			if(index < 0 || index >= _wrappers.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			Sync.Write(() =>
			{
				var rowPageIndexes = _wrappers[index].GetPageIndexes();
				Entities.RemoveAt(index);
				_wrappers.RemoveAt(index);
				_table.RecalculateOnRowDelete(rowPageIndexes.ToArray());
			});
		}

		/// <summary>Returns an enumerator.</summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<ITableRow> GetEnumerator()
		{
			return _wrappers.GetEnumerator();
		}

		/// <summary>Returns an enumerator.</summary>
		/// <returns>The enumerator.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal ITableRow Add(TableRowEntity entity = null)
		{
			return Sync.Write(() => AddRow(_wrappers.Count, entity));
		}

		internal ITableRow Add(int insertIndex, TableRowEntity entity = null)
		{
			if(insertIndex < 0 || insertIndex > _wrappers.Count)
			{
				throw new ArgumentOutOfRangeException("insertIndex");
			}

			return Sync.Write(() => AddRow(insertIndex, entity));
		}

		private ITableRow AddRow(int index, TableRowEntity entity = null)
		{
			// Only a brand-new row gets one default cell per column. A supplied entity is inserted
			// as is.
			var newRow = entity == null;
			entity = entity ?? new TableRowEntity();
			var wrapper = CreateWrapper(entity);
			if(newRow)
			{
				foreach(var column in _table.ColumnsList)
				{
					wrapper.AddCell(column.DefaultValue);
				}
			}

			// Same index in both lists keeps entities and wrappers aligned.
			Entities.Insert(index, entity);
			_wrappers.Insert(index, wrapper);
			return wrapper;
		}

		private TableRow CreateWrapper(TableRowEntity entity)
		{
			// Every entity, including one passed to Add, is bound to this field and table.
			entity.Field = _fieldEntity;
			entity.Table = _table;
			return new TableRow(entity);
		}
	}
}
