using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Properties;
using NHibernate;

namespace Galtarix.CEBPM.DataLayer.Domain
{

    /// <summary>
    /// Represents <see cref="IExtendedDataEntity"/> that is managed by hibernate library and its intermediate classes
    /// </summary>
    [SubType(Type = typeof(DocumentEntity), Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
    [SubType(Type = typeof(FolderEntity), Models = SerializationScenario.FolderStructure | SerializationScenario.FolderHierarchy)]
    [ObjectType]
    public abstract class RepositoryObjectEntity : VersionedEntity, IExtendedDataEntity, ITransferableEntity
    {
        #region members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<FieldEntity> _fields;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ISet<ExtensionEntity> _extensions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _createdAt;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _lastAccessedAt;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte _lockType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _lockedBy;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _lockedAt;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<string, ExtensionEntity> _extensionsDictionary;

        /// <summary>
        /// Organizes a list of ancestor container (folder) entities that current object entity is a part of
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ISet<FolderEntity> _ancestors = new HashSet<FolderEntity>();

        /// <summary>
        /// The repository context
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RepositoryContext _context;

        /// <summary>
        /// Organizes a list of obsolete intermediate objects that will be deleted
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<RepositoryObjectFieldEntity> _temporarilyDeletedObjectFields = new List<RepositoryObjectFieldEntity>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<RepositoryObjectFieldEntity> _objectFields = new List<RepositoryObjectFieldEntity>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ISet<RepositoryObjectExtensionEntity> _objectExtensions = new HashSet<RepositoryObjectExtensionEntity>();

        /// <summary>
        /// Whether the object has been deleted or not
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isDeleted;

        /// <summary>
        /// Whether the object has been valid or not
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _valid = true;

        /// <summary>
        /// Whether the object is readonly or not
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isReadOnly = true;

        /// <summary>
        /// Whether the object is readonly and its owner should be readonly too.
        /// <para>
        /// This is used when we have batches mode = Readonly but we need to Edit it and save it in place creating
        /// new version for it instead of creating new batch version on save.
        /// </para>
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _forceReadOnly;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _hasConnectedCollections = true;

        /// <summary>
        /// Id of the batch or folder where batch or folder was created. If it is not null means that batch or folder is a
        /// child version of batch or folder with provided Id
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid? _originalId;

        #endregion

        #region constructors

        protected RepositoryObjectEntity()
        {
        }

        #endregion

        #region facade and internal methods

        /// <summary>
        /// Creates the intermediate extension entity.
        /// </summary>
        /// <param name="extension">The extension.</param>
        protected internal abstract RepositoryObjectExtensionEntity CreateIntermediateExtensionEntity(ExtensionEntity extension);

        /// <summary>
        /// Gets the type identity.
        /// </summary>
        protected internal abstract ITypeIdentity GetTypeIdentity();

        #endregion

        #region api

        #region properties

        /// <summary>
        /// Gets collection of <see cref="ExtensionEntity"/> entities that are related to current object
        /// </summary>
        [DebuggerDisplay("Count = {Extensions.Count}")]
        public virtual ICollection<ExtensionEntity> Extensions
        {
            get
            {
                // Built lazily from the intermediate set and cached. After PrepareForSerialize,
                // _objectExtensions is null, so reading this before RestoreAfterSerialize throws.
                return _extensions ??
                       (_extensions = new HashSet<ExtensionEntity>(_objectExtensions.Select(e => e.Entity).ToList()));
            }
        }

        /// <summary>
        /// Gets collection of <see cref="FieldEntity"/> entities that are related to current object
        /// </summary>
        [DebuggerDisplay("Count = {Fields.Count}")]
        public virtual IList<FieldEntity> Fields
        {
            // A cached projection of ObjFields in the same order, so Fields[i] always corresponds
            // to ObjFields[i]. It is rebuilt only after the cache is set to null.
            get { return _fields ?? (_fields = _objectFields.Select(f => f.Entity).ToList()); }
        }

        /// <summary>
        /// Gets the list of <see cref="RepositoryObjectFieldEntity"/> intermediate entities that are used to store current object's fields data
        /// </summary>
        [ObjectTypeMember]
        public virtual IList<RepositoryObjectFieldEntity> ObjFields
        {
            get { return _objectFields; }
            set { _objectFields = value; }
        }

        /// <summary>
        /// Gets the set of <see cref="RepositoryObjectExtensionEntity"/> intermediate entities that are used to store current object's extensions data
        /// </summary>
        [ObjectTypeMember]
        public virtual ISet<RepositoryObjectExtensionEntity> ObjExtensions
        {
            get { return _objectExtensions; }
            set { _objectExtensions = value; }
        }

        /// <summary>
        /// Gets the intermediate extensions collection that is used internally by sql collection
        /// </summary>
        object IExtendedDataEntity.ObjExtensions
        {
            get { return _objectExtensions; }
        }

        /// <summary>
        /// Gets or sets the root folder that current object is a part of
        /// </summary>
        /// <value>
        /// The root folder.
        /// </value>
        public virtual FolderEntity RootFolder { get; set; }

        /// <summary>
        /// Gets the root container.
        /// </summary>
        /// <value>
        /// The root container.
        /// </value>
        public virtual FolderEntity RootContainer
        {
            get { return RootFolder; }
        }

        /// <summary>
        /// Gets the list of all ancestor folders that current object is a part of
        /// </summary>
        [DebuggerDisplay("Count = {Ancestors.Count}")]
        public virtual ISet<FolderEntity> Ancestors
        {
            get
            {
                return _ancestors;
            }
        }

        /// <summary>
        /// Gets or sets the parent folder that the current object is a part of
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public virtual FolderEntity Parent { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [ObjectTypeMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets the internal name counter by applying name template
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                GenerateNameIfNeeded();
                // Falls back to the type name when no name was produced, for example with no
                // template or on a read-only object that has never cached one.
                return CachedName != null && CachedName.Length > 0 ? CachedName : GetTypeIdentity().Name;
            }
        }

        /// <summary>
        /// The flag that shows that object is valid
        /// </summary>
        /// <value>
        /// <c>true</c> if valid; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        public virtual bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        /// <summary>
        /// The flag that shows that validation process has been completed
        /// </summary>
        /// <value>
        /// <c>true</c> if validation process has been completed; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        public virtual bool ValidationPerformed { get; set; }

        /// <summary>
        /// The flag that shows that verification process has been completed
        /// </summary>
        /// <value>
        /// 
        /// <c>true</c> if verification process has been completed; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        public virtual bool Verified { get; set; }

        /// <summary>
        /// The flag that defines the current lock type of current object
        /// </summary>
        /// <value>
        /// The type of the lock.
        /// </value>
        [ObjectTypeMember]
        public virtual byte LockType
        {
            get { return _lockType; }
            protected set { _lockType = value; }
        }

        /// <summary>
        /// Gets a value indicating whether entity is locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if locked; otherwise, <c>false</c>.
        /// </value>
        public virtual bool Locked
        {
            // Both parts are required: a nonzero lock type without an owner id, or an owner id
            // with lock type 0, does not count as locked.
            get { return _lockType > 0 && !string.IsNullOrWhiteSpace(_lockedBy); }
        }

        /// <summary>
        /// The username of the user that locked the batch
        /// </summary>
        /// <value>
        /// The locked by.
        /// </value>
        [ObjectTypeMember]
        public virtual string LockedBy
        {
            get { return _lockedBy; }
            protected set { _lockedBy = value; }
        }

        /// <summary>
        /// The datetime of locked operation
        /// </summary>
        /// <value>
        /// The locked at.
        /// </value>
        [ObjectTypeMember]
        public virtual DateTime? LockedAt
        {
            get { return _lockedAt; }
            // Times are stored without milliseconds, so a value read back from the database
            // compares equal to the one held in memory. For example, 10:15:30.874 is stored as
            // 10:15:30.000.
            protected set { _lockedAt = value == null ? (DateTime?) null : TruncateMilliseconds(value.Value); }
        }

        /// <summary>
        /// The datetime of createion operation
        /// </summary>
        /// <value>
        /// The created at.
        /// </value>
        [ObjectTypeMember]
        public virtual DateTime? CreatedAt
        {
            get { return _createdAt; }
            protected set { _createdAt = value == null ? (DateTime?) null : TruncateMilliseconds(value.Value); }
        }

        /// <summary>
        /// tje datetime of last access to the object
        /// </summary>
        /// <value>
        /// The last accessed at.
        /// </value>
        [ObjectTypeMember]
        public virtual DateTime? LastAccessedAt
        {
            get { return _lastAccessedAt; }
            protected set { _lastAccessedAt = value == null ? (DateTime?) null : TruncateMilliseconds(value.Value); }
        }

        /// <summary>
        /// Id of the batch or folder where batch or folder was created. If it is not null means that batch or folder is a
        /// child version of batch or folder with provided Id
        /// </summary>
        [ObjectTypeMember]
        public virtual Guid? OriginalId
        {
            get { return _originalId; }
            set { _originalId = value; }
        }

        /// <summary>
        /// The flag that shows whether the object has been valid after manual review proccess
        /// </summary>
        /// <value>
        /// 
        /// <c>true</c> if object has been valid after manual review proccess; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        public virtual bool ReviewValid { get; set; }

        /// <summary>
        /// The flag that shows whether the object has been force valid after manual review proccess
        /// </summary>
        /// <value><c>true</c> if object has been force valid after manual review proccess; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        public virtual bool ReviewForceValid { get; set; }

        /// <summary>
        /// Error description
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        [ObjectTypeMember]
        public virtual string ErrorDescription { get; set; }

        /// <summary>
        /// The serialization context that is required for hybrid serialize technique
        /// </summary>
        /// <value>
        /// The serialization context.
        /// </value>
        [ObjectTypeMember]
        public virtual SerializationContext SerializationContext { get; set; }

        /// <summary>
        /// Gets or sets whether objects have been connected to its properties or properties are in memory.
        /// </summary>
        [ObjectTypeMember]
        public virtual bool HasConnectedCollections
        {
            get { return _hasConnectedCollections; }
            set { _hasConnectedCollections = value; }
        }

        /// <summary>
        /// Gets or sets a cached name version so that in serialized models this version will be used instead of creation at runtime
        /// </summary>
        /// <value>
        /// The name of the cached.
        /// </value>
        [ObjectTypeMember(Version = 3)]
        public virtual string CachedName { get; set; }

        /// <summary>
        /// Gets or sets the context that is used internally. Required to resolve context when object come from other queries and
        /// we need to write it. By default updates to an entity are ignored due to Readonly = true.
        /// </summary>
        [ObjectTypeMember(AsReferance = true)]
        protected internal virtual RepositoryContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Gets the readonly.
        /// </summary>
        [ObjectTypeMember]
        protected internal virtual bool IsReadOnly
        {
            // Read-only when either the context is read-only or the flag is set. Setting the flag
            // to false therefore does not make the object writable while its context stays
            // read-only.
            get { return (Context != null && Context.Readonly) || _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [force read only].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [force read only]; otherwise, <c>false</c>.
        /// </value>
        protected internal virtual bool ForceReadOnly
        {
            get { return _forceReadOnly; }
            set
            {
                _forceReadOnly = value;
            }
        }

        /// <summary>
        /// Indicates if any field value has been changed since last time name was generated
        /// </summary>
        [ObjectTypeMember(Version = 3)]
        protected internal virtual bool FieldValueChanged { get; set; }

        /// <summary>
        /// The flag that shows that batch has been deleted or restored
        /// </summary>
        /// <value>The flag that shows that batch has been deleted or restored
        /// <c>true</c> if valid; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        protected internal virtual bool IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }

        /// <summary>
        /// Gets the extensions dictionary.
        /// </summary>
        /// <value>
        /// The extensions dictionary.
        /// </value>
        protected virtual IDictionary<string, ExtensionEntity> ExtensionsDictionary
        {
            // Built once from Extensions and keyed by name, so extensions with duplicate names
            // already in the data make the first access throw. It is not cleared after
            // deserialization, so it can keep entries from the earlier collections.
            get { return _extensionsDictionary ?? (_extensionsDictionary = Extensions.ToDictionary(ext => ext.Name)); }
        }

        #endregion

        #region AddExtension

        /// <summary>
        /// Adds the extension to current object
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <exception cref="System.ArgumentNullException">when <paramref name="extension" /> is null</exception>
        public virtual void AddExtension(ExtensionEntity extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }

            extension.Owner = this;
            // The dictionary is filled before the sets because Dictionary.Add throws on a
            // duplicate name. A second extension with the same name therefore fails before
            // Extensions and ObjExtensions are changed, but after its Owner has already been set.
            ExtensionsDictionary.Add(extension.Name, extension);
            Extensions.Add(extension);
            _objectExtensions.Add(CreateIntermediateExtensionEntity(extension));
        }

        #endregion

        #region AddField

        /// <summary>
        /// Adds the field to current object
        /// </summary>
        /// <param name="field">The field.</param>
        /// <exception cref="System.ArgumentNullException">when <paramref name="field" /> is null</exception>
        public virtual void AddField(FieldEntity field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }

            field.Owner = this;
            Fields.Add(field);
            // Appends at the same position as in Fields to keep both lists index-aligned, which
            // RemoveFieldAssociation relies on.
            _objectFields.Add(GetIntermediateFieldEntity(field));
        }

        /// <summary>
        /// Inserts the field to in the specified index in existing Fields
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="field">The field.</param>
        public virtual void InsertField(int index, FieldEntity field)
        {
            field.Owner = this;
            Fields.Insert(index, field);
            // Inserts at the same index in both lists so they stay aligned; an index out of range
            // throws after Fields has already been changed.
            _objectFields.Insert(index, GetIntermediateFieldEntity(field));
        }

        #endregion

        #region ClearFields

        /// <summary>
        /// Clears the fields.
        /// </summary>
        public virtual void ClearFields()
        {
            Fields.Clear();
            _objectFields.Clear();
        }

        #endregion

        #region SetField

        /// <summary>
        /// Sets the specified field
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="field">The field.</param>
        public virtual void SetField(int index, FieldEntity field)
        {
            field.Owner = this;
            Fields[index] = field;
            // Replaces the intermediate at the same index as the field so the two lists stay
            // aligned.
            _objectFields[index] = GetIntermediateFieldEntity(field);
        }

        #endregion

        #region RemoveExtension

        /// <summary>
        /// Removes the extension from current object.
        /// </summary>
        /// <param name="extension">The extension to remove.</param>
        /// <exception cref="System.ArgumentNullException">when <paramref name="extension" /> is null</exception>
        public virtual void RemoveExtension(ExtensionEntity extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }

            // The binary data is flagged as orphaned before the extension is detached, so it can
            // be dropped with the extension.
            if (extension.BinaryData != null)
            {
                extension.BinaryData.IsOrphan = true;
            }

            ExtensionsDictionary.Remove(extension.Name);
            Extensions.Remove(extension);

            // Matched by Equals on the wrapped entity, so the intermediate is found whether or not
            // the extension has been saved yet.
            var intermediate = _objectExtensions.FirstOrDefault(e => e.Entity.Equals(extension));
            if (intermediate != null)
            {
                _objectExtensions.Remove(intermediate);
            }

            // Detaching is done last, after the extension is out of every collection, and receives
            // the current Context, which may be null.
            extension.DetachBinary(Context);
        }

        #endregion

        #region GetExtensionByName

        /// <summary>
        /// Gets the extension by its name
        /// </summary>
        /// <param name="name">The name.</param>
        public virtual ExtensionEntity GetExtensionByName(string name)
        {
            ExtensionEntity res;
            return ExtensionsDictionary.TryGetValue(name, out res) ? res : null;
        }

        #endregion

        #region Unlock

        /// <summary>
        /// Unlocks this instance.
        /// </summary>
        public virtual void Unlock()
        {
            Unlock(true);
        }

        /// <summary>
        /// Unlocks this instance.
        /// </summary>
        /// <param name="unlockContext">if set to <c>true</c> set context to readonly.</param>
        public virtual void Unlock(bool unlockContext)
        {
            _lockType = 0;
            _lockedBy = null;
            // The setter is used here, while lock type and owner are written directly to the
            // fields.
            LockedAt = null;
            IsReadOnly = true;

            if (Context != null)
            {
                if (unlockContext)
                {
                    // Unlocking only sets the context to read-only, never back to writable. The
                    // flag cleared by Lock is set again above.
                    Context.Readonly = true;
                }
            }
        }

        #endregion

        #region IsLockedWithIdentifier

        /// <summary>
        /// Determines whether [is locked with identifier] [the specified lock id].
        /// </summary>
        /// <param name="lockId">The lock id that is used to lock the object</param>
        /// <returns>
        ///   <c>true</c> if locked; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentException">when <paramref name="lockId" /> is <c>null</c> or empty</exception>
        public virtual bool IsLockedWithIdentifier(string lockId)
        {
            if (string.IsNullOrWhiteSpace(lockId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "lockId");
            }

            // Uses an ordinal, case-sensitive comparison with the stored owner id.
            return Locked && string.Equals(_lockedBy, lockId);
        }

        #endregion

        #region IsLockedWithDifferentIdentifier

        /// <summary>
        /// Determines whether is locked with different indentifier .
        /// </summary>
        /// <param name="lockId">The lock id.</param>
        /// <returns>
        ///   <c>true</c> if is locked with different indentifier; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentException">when <paramref name="lockId" /> is <c>null</c> or empty</exception>
        public virtual bool IsLockedWithDifferentIdentifier(string lockId)
        {
            if (string.IsNullOrWhiteSpace(lockId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "lockId");
            }

            return Locked && !string.Equals(_lockedBy, lockId);
        }

        #endregion

        #region RemoveFieldAssociation

        /// <summary>
        /// Removes a <see cref="FieldEntity"/> from an object stored collection and remove relation with the object.
        /// </summary>
        /// <param name="field">the field to remove.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="field"/> is <c>null</c>.</exception>
        public virtual void RemoveFieldAssociation(FieldEntity field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }

            // The owner is cleared even when the field is not in Fields, so a field that was never
            // attached still ends up with no owner.
            field.Owner = null;

            // Fields and ObjFields are kept index-aligned, so the index found in Fields is also
            // the position of the matching intermediate. Any change that adds to one list without
            // the other breaks this removal.
            var index = Fields.IndexOf(field);
            if (index >= 0)
            {
                Fields.RemoveAt(index);
                // Only intermediates that already have an Id are kept for reuse; an unsaved one
                // has no row to recover, so it is simply dropped.
                if (_objectFields[index].Id.HasValue)
                {
                    _temporarilyDeletedObjectFields.Add(_objectFields[index]);
                }

                _objectFields.RemoveAt(index);
            }
        }

        #endregion

        #region UpdateLastAccessTime

        /// <summary>
        /// Updates the last access time and creates the created at if nessasery
        /// </summary>
        public virtual void UpdateLastAccessTime()
        {
            var now = DateTime.UtcNow;
            // CreatedAt is set only once, on the first access; later calls move only
            // LastAccessedAt. Both share one timestamp on that first call.
            if (!CreatedAt.HasValue)
            {
                CreatedAt = now;
            }

            LastAccessedAt = now;
        }

        #endregion

        #region FixAssociations

        /// <summary>
        /// Fixes the associations.
        /// </summary>
        public virtual void FixAssociations()
        {
            foreach (FieldEntity field in Fields)
            {
                field.Owner = this;
            }

            foreach (IOwnedEntity<RepositoryObjectEntity> extension in Extensions)
            {
                extension.Owner = this;
            }
        }

        #endregion

        #region ResetIntermediateObjectsIds

        /// <summary>
        /// Resets the batch intermediate objects ids.
        /// </summary>
        public virtual void ResetIntermediateObjectsIds()
        {
            foreach (RepositoryObjectExtensionEntity extension in _objectExtensions)
            {
                extension.ResetId();
            }

            foreach (RepositoryObjectFieldEntity field in _objectFields)
            {
                field.ResetId();
            }
        }

        #endregion

        #region GetIntermediateExtensionEntity

        /// <summary>
        /// Gets the intermediate extension entity that is related to provided extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// <see cref="RepositoryObjectExtensionEntity"/> object.
        /// </returns>
        public virtual Entity<Guid?> GetIntermediateExtensionEntity(ExtensionEntity extension)
        {
            return extension.Id.HasValue
                       ? _objectExtensions.FirstOrDefault(e => e.Entity.Id == extension.Id)
                       : null;
        }

        #endregion

        #region GenerateId

        /// <summary>
        /// Generates the id based on transfer generator.
        /// </summary>
        public virtual void GenerateId()
        {
            // An Id that is already assigned is kept, so calling this again never changes an
            // existing identity.
            if (Id.HasValue)
            {
                return;
            }

            var generator = new TransferIdentifierGenerator();
            Id = (Guid) generator.Generate(null, this);
        }

        #endregion

        #region RequireConnectedCollections

        /// <summary>
        /// Validates whether <see cref="RepositoryObjectEntity"/> has connected collections. This method should be called for
        /// read-only access only for <see cref="RepositoryObjectEntity"/> when it is accessed from <see cref="BatchInstanceEntity"/>.
        /// </summary>
        /// <exception cref="Galtarix.CEBPM.DataLayer.Exceptions.RepositoryAccessException">If requirement is not met.</exception>
        public virtual void RequireConnectedCollections()
        {
            if (!HasConnectedCollections)
            {
                throw new RepositoryAccessException(Resources.ConnectedCollectionsRequired);
            }
        }

        #endregion

        #region PrepareForSerialize

        /// <summary>
        /// We don't want to serialize a collections since it will create huge amount of objects because it will save all versions
        /// of an objects. Instead we clear all collections and in custom serialization save only intermediate collections and their childs.
        /// Then we restore all collection on demand using childs but these new collections will contain actual versions of the objects.
        /// We have provide a tuple as result because OnSerializing doesn't work in this scenario for classes.
        /// </summary>
        public virtual Tuple<IList<RepositoryObjectFieldEntity>, ISet<RepositoryObjectExtensionEntity>> PrepareForSerialize()
        {
            // The intermediate collections are returned before the fields are nulled, so the
            // caller can pass them back to RestoreAfterSerialize. Until then every collection
            // accessor on this object throws.
            var collections = new Tuple<IList<RepositoryObjectFieldEntity>, ISet<RepositoryObjectExtensionEntity>>(_objectFields, _objectExtensions);
            _extensions = null;
            _fields = null;
            _objectExtensions = null;
            _objectFields = null;
            return collections;
        }

        #endregion

        #region RestoreAfterSerialize

        /// <summary>
        /// Restore all collections to its initial state
        /// </summary>
        /// <param name="collections">The collections.</param>
        public virtual void RestoreAfterSerialize(Tuple<IList<RepositoryObjectFieldEntity>, ISet<RepositoryObjectExtensionEntity>> collections)
        {
            // Only the intermediate collections come back. Extensions and Fields stay null and are
            // rebuilt on demand from these.
            _objectFields = collections.Item1;
            _objectExtensions = collections.Item2;
        }

        #endregion

        #region ResetCollections

        /// <summary>
        /// Resets collections basing on the restored entity
        /// </summary>
        /// <param name="entity">The entity.</param>
        public virtual void ResetCollections(RepositoryObjectEntity entity)
        {
            // The cached projections are cleared first so they are rebuilt from the other entity's
            // intermediates. FixAssociations then points every owner back at this object.
            _extensions = null;
            _extensionsDictionary = null;
            _fields = null;
            _objectExtensions = entity._objectExtensions;
            _objectFields = entity._objectFields;
            FixAssociations();
        }

        #endregion

        #region IsAttachedToSession

        /// <summary>
        /// We need this because we need to check whether collections has been initialized or it is in memory.
        /// In NH there is Hibernate.IsInitialized method but we are not allowed to call it from outside RepositoryObjectEntity.
        /// </summary>
        public virtual bool IsAttachedToSession()
        {
            // True when either intermediate collection is still an uninitialized proxy, which
            // means it is backed by a session rather than held in memory.
            return (!NHibernateUtil.IsInitialized(_objectFields) || !NHibernateUtil.IsInitialized(_objectExtensions));
        }

        #endregion

        #region GenerateNameIfNeeded

        /// <summary>
        /// Verifies whether any of field values that are used to construct display name has been changed.
        /// If needed then generates name kept in DisplayName property
        /// </summary>
        public virtual void GenerateNameIfNeeded()
        {
            if (!IsNameRegenerationRequired())
            {
                return;
            }

            CachedName = GetGeneratedName();
            // Cleared only after the new name is stored, so the next read does not regenerate it
            // unless a field changes again.
            FieldValueChanged = false;
        }

        #endregion

        #region SetNameTemplate

        /// <summary>
        /// Sets the name template of the type and resets the cached name when the template changes
        /// </summary>
        public virtual void SetNameTemplate(string nameTemplate)
        {
            ITypeIdentity typeIdentity = GetTypeIdentity();
            // Uses an ordinal-insensitive culture comparison, so two templates that differ only in
            // culture-specific equivalence are not treated as equal.
            if (string.Equals(typeIdentity.NameTemplate, nameTemplate, StringComparison.InvariantCulture))
            {
                return;
            }

            typeIdentity.NameTemplate = nameTemplate;
            // Clearing the cached name makes the next DisplayName read regenerate it from the new
            // template.
            CachedName = null;
        }

        #endregion

        #endregion

        #region implementation

        #region FindContext

        /// <summary>
        /// Finds the context.
        /// </summary>
        protected internal override RepositoryContext FindContext()
        {
            return FindContext(this);
        }

        #endregion

        #region CopyMemoryState

        /// <summary>
        /// Copies the memory state.
        /// </summary>
        /// <param name="source">The source.</param>
        protected internal override void CopyMemoryState(Entity<Guid?> source)
        {
            var sourceEntity = source as RepositoryObjectEntity;
            // An uninitialized source proxy is skipped so its state is not loaded just to copy two
            // flags.
            if (sourceEntity == null || !NHibernateSessionScope.IsInitialized(sourceEntity))
            {
                return;
            }

            IsReadOnly = sourceEntity.IsReadOnly;
            IsDeleted = sourceEntity.IsDeleted;
        }

        #endregion

        #region FindContext

        /// <summary>
        /// Finds the context.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private static RepositoryContext FindContext(RepositoryObjectEntity entity)
        {
            RepositoryContext context = entity.Context;
            if (context == null)
            {
                // Walks up through the parents until one has a context. It stops at an
                // uninitialized parent so that no lazy load is triggered, and returns null at the
                // root.
                return NHibernateSessionScope.IsInitialized(entity.Parent) && entity.Parent != null ? FindContext(entity.Parent) : null;
            }

            return context;
        }

        #endregion

        #region GetIntermediateFieldEntity

        /// <summary>
        /// Gets the intermediate field entity or returns null if no intermediate entities exist.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns>
        /// <see cref="RepositoryObjectFieldEntity"/> object.
        /// </returns>
        protected internal virtual RepositoryObjectFieldEntity GetIntermediateFieldEntity(FieldEntity field)
        {
            // Returns null for a field whose intermediate entry was never removed; a new field (no
            // Id yet) gets its link from the folder or document. Only an intermediate removed earlier by
            // RemoveFieldAssociation, and matched by the field's Id, is reused, so re-adding a
            // stored field brings back its existing row.
            return _temporarilyDeletedObjectFields.FirstOrDefault(f => f.Entity.Id == field.Id);
        }

        #endregion

        #region GenerateDisplayName

        /// <summary>
        /// Generates the name from the name template and keeps it in the cached name
        /// </summary>
        protected internal virtual void GenerateDisplayName()
        {
            CachedName = GetGeneratedName();
        }

        #endregion

        #region GetGeneratedName

        /// <summary>
        /// Gets name that is constructed from name template and fields present on this object
        /// </summary>
        protected virtual string GetGeneratedName()
        {
            ITypeIdentity typeIdentity = GetTypeIdentity();
            string generatedName = GenerateDisplayName(typeIdentity.NameTemplate);
            // Only document types get "[DocumentType]" replaced with the type name; a folder keeps
            // the token as it is.
            return typeIdentity is DocumentTypeEntity ? generatedName.Replace("[DocumentType]", typeIdentity.Name) : generatedName;
        }

        #endregion

        #region GenerateDisplayName

        /// <summary>
        /// Generates the name from provided name template
        /// </summary>
        /// <param name="nameTemplate">Name template</param>
        /// <returns>
        /// Generated name
        /// </returns>
        protected virtual string GenerateDisplayName(string nameTemplate)
        {
            // A null template gives an empty builder, so the result is an empty string rather than
            // null.
            var sb = new StringBuilder(nameTemplate);

            if (Fields != null)
            {
                int fieldsCount = Fields.Count;

                for (var i = 0; i < fieldsCount; i++)
                {
                    FieldEntity field = Fields[i];

                    string fieldName = field.Name;
                    // The Contains check on the whole field name is only a cheap filter; the
                    // replacement itself matches "[[Name]]". Table fields are never substituted,
                    // so their placeholders stay in the name.
                    if (!string.IsNullOrEmpty(fieldName) && sb.ToString().Contains(fieldName) &&
                        field.FieldType != FieldType.Table)
                    {
                        string fieldText = field.Text;
                        if (field.FieldType == FieldType.Boolean)
                        {
                            // Boolean values are normalised: "true" or "1" becomes "1", and any
                            // other text, including "True" or null, becomes "0".
                            fieldText = (fieldText == "true" || fieldText == "1") ? "1" : "0";
                        }
                        // Replaced in field order, so text inserted for an earlier field can
                        // itself contain a later field's placeholder and be replaced again.
                        sb.Replace(string.Format("[[{0}]]", fieldName), fieldText);
                    }
                }
            }

            return sb.ToString();
        }

        #endregion

        #region IsRegenerationRequired

        /// <summary>
        /// Determines whether name regeneration action should be performed
        /// </summary>
        protected virtual bool IsNameRegenerationRequired()
        {
            string nameTemplate = GetTypeIdentity().NameTemplate;
            // Checks the raw _isReadOnly field, not IsReadOnly, so a read-only context alone does
            // not stop regeneration. A name is never generated on an object whose flag has not
            // been cleared, for example by Lock.
            if (string.IsNullOrEmpty(nameTemplate) || _isReadOnly || !HasConnectedCollections)
            {
                return false;
            }

            // An empty cached name counts as missing, so it is generated again on every read until
            // the template gives a non-empty result.
            return string.IsNullOrEmpty(CachedName) || FieldValueChanged;
        }

        #endregion

        #region Lock

        /// <summary>
        /// Locks the specified lock type.
        /// </summary>
        /// <param name="lockType">Type of the lock.</param>
        /// <param name="lockId">The lock id.</param>
        protected virtual void Lock(byte lockType, string lockId)
        {
            _lockType = lockType;
            _lockedBy = lockId;
            LockedAt = DateTime.UtcNow;
            // Taking a lock clears the read-only flag, which is what lets names be regenerated and
            // changes be saved.
            IsReadOnly = false;
        }

        #endregion

        #region OnDeserialized

        /// <summary>
        /// Hook method
        /// </summary>
        protected virtual void OnDeserialized()
        {
            FixAssociations();
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The caches are reset so Fields and Extensions are rebuilt from the deserialized
            // intermediates before owners are fixed.
            _extensions = null;
            _fields = null;
            OnDeserialized();
        }

        #endregion

        #endregion
    }
}
