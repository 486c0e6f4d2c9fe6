using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    /// <summary>
    ///     Represents a collection of time-stamped locations where a barcode was found on the specified document.
    /// </summary>
    internal class BarcodesCollection : IList<IBarcode>
    {
        /// <summary>
        /// Yields "IBarcodesCollection", which prefixes every log line this class writes.
        /// </summary>
        protected readonly string CollectionName = "I" + typeof (BarcodesCollection).Name;

        protected static readonly Logger Logger = Logger.GetAssemblyLogger<BarcodesCollection>();

        private readonly PageEntity _page;

        /// <summary>
        ///     Initializes a new instance of the <see cref = "BarcodesCollection" /> class.
        /// </summary>
        /// <param name = "page">Page entity which contains given collection.</param>
        public BarcodesCollection(PageEntity page)
        {
            // A page is required because every member reads or edits the page's barcode list and
            // its parent's state.
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            _page = page;
        }

        #region IList<> members

        /// <summary>
        /// Gets the number of elements in collection.
        /// </summary>
        public int Count
        {
            // No wrapper list is cached here; count, indexer and enumeration all read the page's
            // barcode list directly.
            get { return _page.Barcodes.Count; }
        }

        /// <summary>
        ///     Gets a value indicating whether this collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            // Read-only state belongs to the document that owns the page, not to the page itself.
            get { return _page.Parent.IsReadOnly; }
        }

        /// <summary>
        ///     Gets or sets the <see cref = "IBarcode" /> at given position.
        /// </summary>
        public IBarcode this[int index]
        {
            get { return _page.Barcodes[index]; }

            set
            {
                // Validate runs before the argument checks, so a locked or partial document
                // rejects the edit even when the value is null.
                Validate();

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Only the concrete Barcode type can be stored in the page's list; other IBarcode
                // implementations are rejected.
                Barcode item = value as Barcode;
                if (item == null)
                {
                    throw new ArgumentException(Resources.ArgumentTypeNotExpected, "value");
                }

                _page.Barcodes[index] = item;
            }
        }

        public IEnumerator<IBarcode> GetEnumerator()
        {
            return _page.Barcodes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IBarcode item)
        {
            Logger.LogInfo(CollectionName + ".Add(item)");

            // As with the setter, lock and partial-document checks come before the null check.
            Validate();

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Unlike the setter and Insert, a non-Barcode item is not rejected here and reaches
            // AddBarcode as null.
            Barcode bc = item as Barcode;
            _page.AddBarcode(bc);
        }

        /// <summary>
        ///     Removes all elements from this collection.
        /// </summary>
        public void Clear()
        {
            Logger.LogInfo(CollectionName + ".Clear()");

            Validate();

            // Only Clear skips the null and type checks, because it takes no argument.
            _page.Barcodes.Clear();
        }

        /// <summary>
        ///     Determines whether this collection contains a specific value.
        /// </summary>
        /// <returns>True if item is found in the collection; otherwise, false.</returns>
        public bool Contains(IBarcode item)
        {
            // Contains throws on null rather than returning false, and it needs no write
            // permission.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return _page.Barcodes.Contains(item);
        }

        /// <summary>
        ///     Copies the elements of this collection to a <see cref = "T:System.Array"/>, starting at a particular <see cref = "T:System.Array"/> index.
        /// </summary>
        /// <param name = "array">The one-dimensional <see cref = "T:System.Array"/> that is the destination of the elements copied from this collection. The <see cref = "T:System.Array"/> must have zero-based indexing.</param>
        /// <param name = "arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(IBarcode[] array, int arrayIndex)
        {
            // Copies through a temporary list, so the array receives the elements in page order.
            _page.Barcodes.OfType<IBarcode>().ToList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        ///     Removes the first occurrence of a specified object from this collection.
        /// </summary>
        /// <param name = "item">The object to remove from the this collection.</param>
        /// <returns>True if item was successfully removed from this collection; otherwise, false. This method also returns false if item is not found in the collection.</returns>
        public bool Remove(IBarcode item)
        {
            Logger.LogInfo(CollectionName + ".Remove(item)");

            Validate();

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // A non-Barcode item is passed on as null, so Remove returns false for it rather than
            // throwing.
            return _page.Barcodes.Remove(item as Barcode);
        }

        /// <summary>
        ///     Determines the index of a specific item in this collection.
        /// </summary>
        public int IndexOf(IBarcode item)
        {
            Logger.LogInfo(CollectionName + ".IndexOf(item)");

            // A null or foreign item is looked up as null and yields -1.
            Barcode bc = item as Barcode;
            return _page.Barcodes.IndexOf(bc);
        }

        /// <summary>
        ///     Insert an item to this collection at the specified index.
        /// </summary>
        /// <param name = "index">The zero-based index at which item should be inserted.</param>
        public void Insert(int index, IBarcode item)
        {
            Logger.LogInfo(CollectionName + ".Insert(index, item)");

            Validate();

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            Barcode bc = item as Barcode;
            if (bc == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
            }

            _page.Barcodes.Insert(index, bc);
        }

        /// <summary>
        ///     Removes the item at the specified index.
        /// </summary>
        /// <param name = "index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            Logger.LogInfo(CollectionName + ".RemoveAt(index)");

            Validate();

            _page.Barcodes.RemoveAt(index);
        }

        #endregion

        /// <summary>
        ///     Ensures that collection is actually editable.
        /// </summary>
        private void Validate()
        {
            // A document loaded without its connected collections cannot have its barcodes edited;
            // this check precedes the lock check, so a partial document reports that condition
            // first.
            if (!_page.Parent.HasConnectedCollections)
            {
                throw new RepositoryException(Resources.PartialDocumentIsReadOnly);
            }

            // The RepositoryObjectLockException type lets callers tell a lock failure apart from
            // the partial-document case.
            if (IsReadOnly)
            {
                throw new RepositoryObjectLockException(Resources.ObjectReadOnly);
            }
        }
    }
}
