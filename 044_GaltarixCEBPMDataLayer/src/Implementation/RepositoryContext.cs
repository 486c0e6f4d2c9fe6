namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Threading;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Caching;
    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Data;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Implementation.Collection;

    using NHibernate.SqlAzure;

    /// <summary>
    /// Provides current execution context for each processing operation allowing to track
    /// local entities cache.
    /// </summary>
    [ObjectType]
    public class RepositoryContext :
            IDisposable
    {
        /// <summary>
        /// Creates new context instance that means that current operation needs database session.
        /// </summary>
        /// <param name="session">Session associated with the context.</param>
        /// <param name="lockId">Lock id to support volume locking during operation.</param>
        /// <param name="repository">Repository object instance.</param>
        /// <param name="folderLockType">The folder lock type.</param>
        /// <param name="isReadonly">Indicates whether the current operation is readonly.</param>
        /// <returns>New context instance.</returns>
        internal static RepositoryContext Create(ISessionScope session, string lockId, Repository repository,
                                                 FolderLockType folderLockType = FolderLockType.None, bool isReadonly = true)
        {
            // Only the repository is checked. A null session or lock id is accepted here, and a
            // null session fails later when Dispose calls Session.Dispose().
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            // Readonly is set after the constructor runs, so a context is read-only unless the
            // caller passes false.
            return new RepositoryContext(session, lockId, repository, folderLockType) { Readonly = isReadonly };
        }

        /// <summary>
        /// Used for serialization purposes. Do not use in production code.
        /// </summary>
        [Obsolete("Used for serialization purposes. Do not use in production code.")]
        public RepositoryContext()
        {
        }

        /// <summary>
        /// Gets or sets the document stream retriever.
        /// </summary>
        /// <value>The document stream retriever.</value>
        internal Func<string, Stream> DocumentStreamRetriever { get; set; }

        /// <summary>
        /// Gets or sets the root identifier.
        /// </summary>
        /// <value>The root identifier.</value>
        [ObjectTypeMember]
        internal Guid? RootId { get; set; }

        /// <summary>
        /// Gets or sets the lock ID.
        /// </summary>
        [ObjectTypeMember]
        internal string LockId
        {
            get
            {
                // Every accessor that checks Disposed throws once the context is disposed.
                // Readonly and the binary maps stay readable after disposal.
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                return this._lockId;
            }

            set
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                this._lockId = value;
            }
        }

        /// <summary>
        /// Gets the folder lock type.
        /// </summary>
        [ObjectTypeMember]
        internal FolderLockType FolderLock
        {
            get
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                return _folderLock;
            }

            private set
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }
                this._folderLock = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to use detached entities.
        /// </summary>
        internal bool Detached
        {
            get
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                return this._detached;
            }

            set
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                this._detached = value;
            }
        }

        /// <summary>
        /// Gets whether current instance is disposed.
        /// </summary>
        internal bool Disposed
        {
            get
            {
                return this._disposed;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current operation is readonly.
        /// </summary>
        internal bool Readonly
        {
            // This has no disposal check. The field is volatile, so a flag written on one thread
            // is visible to readers on other threads.
            get
            {
                return this._readonly;
            }

            set
            {
                this._readonly = value;
            }
        }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>The session.</value>
        /// <exception cref="ObjectDisposedException">Context</exception>
        internal ISessionScope Session
        {
            get
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                return this._session;
            }

            set
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Context");
                }

                this._session = value;
            }
        }

        /// <summary>
        /// Gets or sets repository instance the session was opened on.
        /// </summary>
        internal Repository Repository
        {
            get
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Storage");
                }

                return this._repository;
            }

            set
            {
                if (this.Disposed)
                {
                    throw new ObjectDisposedException("Storage");
                }

                this._repository = value;
            }
        }

        /// <summary>
        /// Each call returns a new read-only wrapper over the live map, so the view reflects later
        /// changes. Only Clear can empty it, by unwrapping Items.
        /// </summary>
        internal IDictionary<Guid?, BinaryEntity> AttachedBinaries
        {
            get
            {
                return new ReadOnlyDictionary<Guid?, BinaryEntity>(this._attachedBinaries);
            }
        }

        internal IDictionary<Guid?, BinaryEntity> DetachedBinaries
        {
            get
            {
                return new ReadOnlyDictionary<Guid?, BinaryEntity>(this._detachedBinaries);
            }
        }

        internal IDictionary<Guid?, IChildEntity<Entity<Guid?>, FolderEntity>> BinaryOwners
        {
            get
            {
                return new ReadOnlyDictionary<Guid?, IChildEntity<Entity<Guid?>, FolderEntity>>(this._binaryOwners);
            }
        }

        /// <summary>
        /// Unlike the other binary maps, this returns the live dictionary itself, so callers can
        /// add or remove entries directly.
        /// </summary>
        internal ConcurrentDictionary<Guid?, Entity<Guid?>> PersistentBinaryReferences
        {
            get
            {
                return this._persistentBinaryReferences;
            }
        }

        /// <summary>
        /// Disposes the current context instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Attaches given binary entity to the context.
        /// </summary>
        /// <param name="entity">Binary entity.</param>
        /// <param name="owner">The owner.</param>
        internal void AttachBinary(
                BinaryEntity entity,
                IChildEntity<Entity<Guid?>, FolderEntity> owner)
        {
            // A null entity is ignored.
            if (entity != null)
            {
                // One lock covers attach, detach and owner caching, so a binary is never seen in
                // both the attached and detached maps by those paths.
                lock (this._syncRoot)
                {
                    // Clearing IsOrphan lets CacheBinaryOwner record owners for this binary again.
                    entity.IsOrphan = false;
                    entity.Reassigned = true;

                    RemoveEntry(this._detachedBinaries, entity.Id);

                    this._attachedBinaries[entity.Id] = entity;

                    // A null owner keeps any owner already cached for this id instead of clearing
                    // it.
                    if (owner != null)
                    {
                        this._binaryOwners[entity.Id] = owner;
                    }
                }
            }
        }

        /// <summary>
        /// Evicts the binary entity by the binary.
        /// </summary>
        /// <param name="binary">The binary.</param>
        internal void EvictBinaryEntity(BinaryEntity binary)
        {
            // This runs without the lock. It leaves the owner and persistent-reference entries
            // untouched, and it needs a non-null binary.
            RemoveEntry(this._detachedBinaries, binary.Id);
            RemoveEntry(this._attachedBinaries, binary.Id);
        }

        /// <summary>
        /// Detaches given binary entity from the context.
        /// </summary>
        /// <param name="entity">Binary entity.</param>
        /// <param name="owner">The owner.</param>
        internal void DetachBinary(
                BinaryEntity entity,
                Entity<Guid?> owner)
        {
            if (entity != null)
            {
                lock (this._syncRoot)
                {
                    // An existing Context on the entity is kept; only an unset one is pointed at
                    // this context.
                    entity.IsOrphan = true;

                    if (entity.Context == null)
                    {
                        entity.Context = this;
                    }

                    if (entity.Id != null)
                    {
                        RemoveEntry(this._attachedBinaries, entity.Id);

                        this._detachedBinaries[entity.Id] = entity;

                        // The owner cache is dropped on detach; AttachBinary or CacheBinaryOwner
                        // must record it again.
                        RemoveEntry(this._binaryOwners, entity.Id);

                        // Only owners that already have an id are recorded, and the first one
                        // recorded for a binary is kept. A later detach from another owner does
                        // not replace it.
                        if (owner != null && owner.Id.HasValue && !this.PersistentBinaryReferences.ContainsKey(entity.Id))
                        {
                            this.PersistentBinaryReferences[entity.Id] = owner;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Caches the binary owner.
        /// </summary>
        /// <param name="binary">   The binary.</param>
        /// <param name="owner">The owner.</param>
        internal void CacheBinaryOwner(
            BinaryEntity binary,
            IChildEntity<Entity<Guid?>, FolderEntity> owner)
        {
            // Orphaned binaries and binaries without an id get no owner entry, so a detached
            // binary stays ownerless until it is attached again.
            if (binary != null && owner != null && !binary.IsOrphan && binary.Id != null)
            {
                lock (this._syncRoot)
                {
                    this._binaryOwners[binary.Id] = owner;
                }
            }
        }

        /// <summary>
        /// The selector may return one of the read-only views; the wrapper is unwrapped so the
        /// underlying map is cleared. A null result does nothing.
        /// </summary>
        internal void Clear<TKey, TValue>(
            Func<RepositoryContext, IDictionary<TKey, TValue>> dictionaryExpression)
        {
            IDictionary<TKey, TValue> dictionary = dictionaryExpression(this);

            var wrapper = dictionary as ReadOnlyDictionary<TKey, TValue>;
            if (wrapper != null)
            {
                dictionary = wrapper.Items;
            }

            if (dictionary != null)
            {
                lock (this._syncRoot)
                {
                    dictionary.Clear();
                }
            }
        }

        /// <summary>
        /// Caches serialization id for document.
        /// </summary>
        /// <param name="serializationId">Serialization id.</param>
        /// <param name="doc">Document instance.</param>
        /// <param name="parent">Parent folder instance.</param>
        internal void AddSerializationId(string serializationId, DocumentEntity doc, FolderEntity parent)
        {
            // Dictionary.Add throws on a duplicate serialization id. The map is not guarded by the
            // lock.
            this._serializaitonIdMap.Add(serializationId, Tuple.Create(doc, parent));
        }

        /// <summary>
        /// Returns serialization id for document.
        /// </summary>
        /// <param name="doc">Document instance.</param>
        /// <returns>Serialization id for document.</returns>
        internal Tuple<string, FolderEntity> GetSerializationInfo(DocumentEntity doc)
        {
            var serializationId = string.Empty;
            Tuple<DocumentEntity, FolderEntity> value = null;
            // A document with an id is looked up by its id string, for example a Guid in its
            // default hyphenated 36-character form. An unsaved document is found by reference
            // identity in a linear scan.
            if (doc.Id != null && doc.Id.HasValue)
            {
                serializationId = doc.Id.ToString();

                // A document with an id that has no entry returns null rather than falling back to
                // the reference scan.
                if (!this._serializaitonIdMap.TryGetValue(serializationId, out value))
                {
                    return null;
                }
            }
            else
            {
                // Find serialization id mapped to given document instance.
                foreach (var kvp in this._serializaitonIdMap)
                {
                    if (ReferenceEquals(doc, kvp.Value.Item1))
                    {
                        serializationId = kvp.Key;
                        value = kvp.Value;
                        break;
                    }
                }
            }

            // A null result means no mapping exists for the document.
            if (value == null)
            {
                return null;
            }

            return Tuple.Create(serializationId, value.Item2);
        }

        /// <summary>
        /// Caches serialization id of document that was deserialized.
        /// </summary>
        /// <param name="serializationId">Serialization id.</param>
        internal void AddDeserializedDocument(string serializationId)
        {
            // Adding an id that is already present has no effect.
            this._deserializedDocuments.Add(serializationId);
        }

        /// <summary>
        /// Clears collection of processed document ids.
        /// </summary>
        internal void ClearDeserializedDocuments()
        {
            this._deserializedDocuments.Clear();
        }

        /// <summary>
        /// Checks whether given document instance was deserialized from binary  and is a placeholder for
        /// existing document which is not persisted.
        /// </summary>
        /// <param name="doc">Document to check.</param>
        /// <returns>True if represents persisted document.</returns>
        internal bool IsDeserializedPersistedDocument(DocumentEntity doc)
        {
            // A document without an id always yields false.
            return doc.Id.HasValue && this._deserializedDocuments.Contains(doc.Id.ToString());
        }

        /// <summary>
        /// Determines whether is new document placeholder the specified document is placeholder for new document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>True or false.</returns>
        internal bool IsNewDocumentPlaceholder(DocumentEntity doc)
        {
            // This is true only for a document without an id that is mapped by reference and whose
            // key was not recorded as deserialized.
            if (doc.Id == null)
            {
                var serializationId = this.GetSerializationId(doc);

                return this._serializaitonIdMap.ContainsKey(serializationId) &&
                       !this._deserializedDocuments.Contains(serializationId);
            }

            return false;
        }

        private static void RemoveEntry<TKey, TValue>(ConcurrentDictionary<TKey, TValue> concurrentDictionary, TKey key)
        {
            TValue value;
            // A missing key is not an error.
            concurrentDictionary.TryRemove(key, out value);
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Only the list is marked for serialization, so detached binaries travel in it and
            // OnDeserialized rebuilds the map from it.
            this._detachedSerializationBinaries.Clear();
            this._detachedSerializationBinaries.AddRange(this._detachedBinaries.Select(pair => pair.Value));
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            foreach (BinaryEntity entity in this._detachedSerializationBinaries)
            {
                // Entries are keyed by each entity's Id, so two binaries with the same Id collapse
                // into one.
                this._detachedBinaries[entity.Id] = entity;
            }

            // Emptying the list after the rebuild leaves the map as the only copy of detached
            // binaries.
            this._detachedSerializationBinaries.Clear();
        }

        private string GetSerializationId(DocumentEntity doc)
        {
            if (doc.Id != null && doc.Id.HasValue)
            {
                return doc.Id.ToString();
            }

            foreach (var kvp in this._serializaitonIdMap)
            {
                if (ReferenceEquals(doc, kvp.Value.Item1))
                {
                    return kvp.Key;
                }
            }

            return string.Empty;
        }

        private void Dispose(bool isDisposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (!this.Disposed)
            {
                if (isDisposing)
                {
                    // The session is released before _disposed is set, because the Session setter
                    // throws once Disposed is true.
                    if (this.Session != null)
                    {
                        this.Session.Dispose();
                    }

                    this.Session = null;
                }

                this._disposed = true;
            }
        }

        /// <summary>
        /// Creates new context instance that means that current operation needs database session.
        /// </summary>
        /// <param name="session">Session associated with the context.</param>
        /// <param name="lockId">Lock id to support volume locking during operation.</param>
        /// <param name="repository">Repository object instance.</param>
        /// <param name="folderLockType">The folder lock type.</param>
        private RepositoryContext(ISessionScope session, string lockId, Repository repository,
                                  FolderLockType folderLockType)
        {
            // Disposed is still false here, so the checking setters accept these values.
            this.Session = session;
            this.LockId = lockId;
            this._repository = repository;
            this.FolderLock = folderLockType;
        }

        /// <summary>
        /// Define session object to use within repository interface implementation.
        /// </summary>
        private ISessionScope _session;

        /// <summary>
        /// Determine whether the context was disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Determines whether to use detached entities.
        /// </summary>
        /// <remarks>This is useful for imports and other operations where a large amount of data will be processed.</remarks>
        private bool _detached;

        #region lockguid

        /// <summary>
        /// Volume locking id.
        /// </summary>
        private string _lockId;

        #endregion

        /// <summary>
        /// The folder lock type.
        /// </summary>
        private FolderLockType _folderLock;

        #region readonly

        /// <summary>
        /// Determines whether the operation is readonly.
        /// </summary>
        private volatile bool _readonly;

        #endregion

        /// <summary>
        /// Represents the binaries detached from session and related to the context.
        /// </summary>
        [ObjectTypeMember]
        private readonly List<BinaryEntity> _detachedSerializationBinaries = new List<BinaryEntity>();

        private readonly ConcurrentDictionary<Guid?, BinaryEntity> _detachedBinaries =
            new ConcurrentDictionary<Guid?, BinaryEntity>();

        private readonly ConcurrentDictionary<Guid?, BinaryEntity> _attachedBinaries =
            new ConcurrentDictionary<Guid?, BinaryEntity>();

        private readonly
            ConcurrentDictionary<Guid?, IChildEntity<Entity<Guid?>, FolderEntity>>
            _binaryOwners =
                new ConcurrentDictionary<Guid?, IChildEntity<Entity<Guid?>, FolderEntity>>();

        /// <summary>
        /// Binary id mapped to the first persisted owner it was detached from.
        /// </summary>
        private readonly ConcurrentDictionary<Guid?, Entity<Guid?>> _persistentBinaryReferences =
            new ConcurrentDictionary<Guid?, Entity<Guid?>>();

        /// <summary>
        /// Contains map between document persisted serialization id and document object instance.
        /// </summary>
        private readonly IDictionary<string, Tuple<DocumentEntity, FolderEntity>> _serializaitonIdMap =
            new Dictionary<string, Tuple<DocumentEntity, FolderEntity>>();

        /// <summary>
        /// Contains collection of processed serialization ids.
        /// </summary>
        private readonly ISet<string> _deserializedDocuments = new HashSet<string>();

        /// <summary>
        /// Synchronization object for the binaries collections.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Repository the session was opened on.
        /// </summary>
        private Repository _repository;
    }
}
