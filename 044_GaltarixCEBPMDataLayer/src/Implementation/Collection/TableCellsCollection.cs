/*
 * Holds one row's table cells, either as a ready list or as a serialized byte array that is turned
 * into cells on first use. Every member that reads or adds cells goes through List, which calls
 * EnsureCellsLoaded. That method runs DeserializeData once under a lock, attaches each cell to the
 * owning row and its table, and then drops the bytes. Cloning a collection that is still unloaded
 * copies only the bytes, while a loaded one is deep-copied cell by cell.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;

    using Galtarix.CEBPM.DataLayer.Data.Hibernate;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;

    public class TableCellsCollection : IEnumerable<TableCell>
    {
        private readonly object _deserializeLock = new object();

        private readonly Collection<TableCell> _wrappers = new Collection<TableCell>();

        /// <summary>
        /// Starts true so a collection built without bytes never tries to deserialize; only the
        /// byte-array constructor clears it.
        /// </summary>
        private bool _loaded = true;

        public TableCellsCollection(TableRowEntity owner)
        {
            this.Owner = owner;
        }

        public TableCellsCollection(TableRowEntity owner, byte[] serializedData = null)
            : this(owner)
        {
            this.SerializedData = serializedData;
            this._loaded = false;
        }

        public virtual bool IsDeserialized
        {
            get
            {
                return this._loaded;
            }
        }

        public int Count
        {
            get
            {
                return this.List.Count;
            }
        }

        internal Collection<TableCell> List
        {
            get
            {
                this.EnsureCellsLoaded();

                return this._wrappers;
            }
        }

        internal TableRowEntity Owner { get; set; }

        internal byte[] SerializedData { get; private set; }

        public TableCell this[int index]
        {
            get
            {
                return this.List[index];
            }
        }

        public IEnumerator<TableCell> GetEnumerator()
        {
            return this.List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(TableCell cell)
        {
            this.List.Add(cell);
        }

        public bool Equals(TableCellsCollection collection)
        {
            if (collection == null)
            {
                return false;
            }

            // Reading Count loads both collections before the loop. Cells are then compared
            // pairwise by position, and the loop stops at the first mismatch: for [a, b] against
            // [a, c], the counts match, index 0 matches, and index 1 makes the result false.
            var isEqual = this.Count == collection.Count;
            for (var i = 0; i < this.List.Count && isEqual; i++)
            {
                isEqual &= this.List[i].Equals(collection.List[i]);
            }

            return isEqual;
        }

        internal TableCellsCollection Clone()
        {
            // Passes the same byte array to the new collection, so cloning never forces
            // deserialization of either one.
            if (!this.IsDeserialized && this.SerializedData != null)
            {
                return new TableCellsCollection(this.Owner, this.SerializedData);
            }

            var clone = new TableCellsCollection(this.Owner);
            foreach (var cell in this.List)
            {
                clone.Add(cell.Clone());
            }

            return clone;
        }

        private void EnsureCellsLoaded()
        {
            // The outer check skips the lock once the cells are loaded. The inner check stops a
            // thread that waited on the lock from adding the cells a second time.
            if (!this._loaded)
            {
                lock (this._deserializeLock)
                {
                    if (!this._loaded)
                    {
                        var cells = this.DeserializeData();
                        foreach (TableCell cell in cells)
                        {
                            // Without an owner, cells keep whatever Table and RowEntity
                            // deserialization gave them.
                            if (this.Owner != null)
                            {
                                cell.Table = this.Owner.Table;
                                cell.RowEntity = this.Owner;
                            }

                            this._wrappers.Add(cell);
                        }

                        // The flag is set only after every cell has been added. Nulling the bytes
                        // afterwards also sends later Clone calls down the deep-copy path.
                        this._loaded = true;
                        this.SerializedData = null;
                    }
                }
            }
        }

        private IEnumerable<TableCell> DeserializeData()
        {
            var list = new List<TableCell>();
            using (var ms = new MemoryStream())
            {
                ms.Write(this.SerializedData, 0, this.SerializedData.Length);
                // Rewinds the stream so Deserialize reads from the first byte.
                ms.Seek(0, SeekOrigin.Begin);

                BinarySerializedTableCellCollection.Deserialize(list, ms);
            }

            foreach (var item in list)
            {
                // Cells freshly read from stored data are marked unchanged, so loading alone never
                // makes them look modified.
                item.Dirty = false;
            }

            return list;
        }
    }
}
