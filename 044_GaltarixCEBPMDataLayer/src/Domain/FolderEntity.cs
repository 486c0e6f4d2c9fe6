/*
 * Models a repository folder as a node in a tree of folders and documents, keeping the parent
 * link, ancestor set, root folder and deleted flag of every child consistent as children are
 * added, inserted, replaced or detached. Documents keep their order through the DocumentsOrder
 * string: the Documents getter restores that order once the lazily loaded collection is
 * initialized, and from then on DocumentsOrder is rebuilt from the live list. Inherited fields are
 * collected once from the parent chain and cached until DropInheritedFields is called. After
 * deserialization, loaded documents are kept by Id so that proxy entries can be swapped for them
 * when the folder is serialized again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Exceptions;
using NHibernate.Proxy;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    [DebuggerDisplay("Folder {Id}")]
    public class FolderEntity : RepositoryObjectEntity, IChildEntity<FolderEntity, FolderEntity>
    {
        /// <summary>
        /// Filled only by OnDeserialized, keyed by document Id; while it is null,
        /// SerializationDocuments returns Documents unchanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<Guid?, DocumentEntity> _documentPlaceholders;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<DocumentEntity> _documents = new List<DocumentEntity>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<FolderEntity> _subfolders = new List<FolderEntity>();

        /// <summary>
        /// Keyed by document Guid; CopyMemoryState merges a source folder's entries into it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [ObjectTypeMember]
        private readonly IDictionary<Guid, DocumentStateCache> _cachedDocuments = new Dictionary<Guid, DocumentStateCache>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PropertyBag _propertyBag = new PropertyBag();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FolderTypeEntity _folderType = new FolderTypeEntity();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerable<RepositoryObjectEntity> _descendants = new List<RepositoryObjectEntity>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _documentsOrder = string.Empty;

        /// <summary>
        /// Null means not yet computed; the InheritedFields getter builds it on first read and
        /// DropInheritedFields sets it back to null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<FieldEntity> _inheritedFields;

        /// <summary>
        /// Stays false until the Documents getter has applied the stored order; once true,
        /// DocumentsOrder is reserialized from the live list on each read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _documentsSorted;

        private string _namingCustomText;

        public FolderEntity()
        {
        }

        public virtual int Index
        {
            get
            {
                // A folder with no parent reports -1, the same value IndexOf gives when this
                // folder is missing from its parent's Subfolders.
                if (Parent == null)
                {
                    return -1;
                }

                return Parent.Subfolders.IndexOf(this);
            }

            set
            {
            }
        }

        [ObjectTypeMember]
        public virtual FolderTypeEntity FolderType
        {
            get
            {
                return _folderType;
            }

            protected set
            {
                _folderType = value;
            }
        }

        /// <summary>
        /// A stored sequence that is only assigned through the setter; it is not rebuilt from the
        /// tree, unlike GetAllDescendants.
        /// </summary>
        [DebuggerDisplay("Count = {Descendants.Count}")]
        public virtual IEnumerable<RepositoryObjectEntity> Descendants
        {
            get
            {
                return _descendants;
            }

            set
            {
                _descendants = value;
            }
        }

        [DebuggerDisplay("Count = {Documents.Count}")]
        public virtual IList<DocumentEntity> Documents
        {
            get
            {
                // The order is applied at most once, and only after the lazy collection is loaded,
                // so reading Documents never applies the order to an uninitialized collection.
                if (!DocumentsSorted &&
                    NHibernateSessionScope.IsInitialized(_documents))
                {
                    CollectionOrderHelper.RestoreCollectionOrder(
                        _documents,
                        DocumentsOrder,
                        doc => doc.GetIdAsString());
                    DocumentsSorted = true;
                }

                return _documents;
            }
        }

        [ObjectTypeMember]
        [DebuggerDisplay("Count = {Subfolders.Count}")]
        public virtual IList<FolderEntity> Subfolders
        {
            get
            {
                return _subfolders;
            }
        }

        [DebuggerDisplay("Count = {InheritedFields.Count}")]
        public virtual IList<FieldEntity> InheritedFields
        {
            get
            {
                // Built recursively, ancestors first: with root R holding field a and child C
                // holding b, a grandchild gets C.InheritedFields [a] followed by C.Fields [b],
                // giving [a, b].
                if (_inheritedFields == null)
                {
                    SetInheritedFields(Enumerable.Empty<FieldEntity>());
                    if (Parent != null)
                    {
                        _inheritedFields.AddRange(Parent.InheritedFields);
                        _inheritedFields.AddRange(Parent.Fields);
                    }
                }

                return _inheritedFields;
            }
        }

        public virtual int Level
        {
            get
            {
                // Ancestors holds every folder above this one, so a folder added to the root gets
                // Level 1 and its own subfolder gets Level 2.
                return Ancestors.Count;
            }

            protected set
            {
            }
        }

        [ObjectTypeMember]
        public virtual int Tag
        {
            get;
            set;
        }

        [ObjectTypeMember]
        public virtual string CreatedBy { get; set; }

        [ObjectTypeMember]
        public virtual string FolderXmlType { get; set; }

        [ObjectTypeMember]
        public virtual string DocumentsOrder
        {
            get
            {
                // After sorting, the live list decides the order, so the saved string follows any
                // adds, inserts or replacements made since.
                if (DocumentsSorted)
                {
                    _documentsOrder = SerializeDocumentsOrder();
                }

                return _documentsOrder;
            }

            set
            {
                _documentsOrder = value;
            }
        }

        [ObjectTypeMember(Version = 3)]
        public virtual string NamingCustomText
        {
            get
            {
                return _namingCustomText;
            }

            set
            {
                // Assigning the current value again returns early and skips regenerating the name.
                if (string.Equals(_namingCustomText, value))
                {
                    return;
                }

                _namingCustomText = value;
                // Called for its side effect: GetGeneratedName stores the rebuilt name in
                // CachedName.
                GetGeneratedName();
            }
        }

        [ObjectTypeMember]
        public virtual IDictionary<string, bool> ActivityVariantValidityStates
        {
            get { return _propertyBag.ActivityVariantValidityStates; }
        }

        [ObjectTypeMember]
        public virtual IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get { return _propertyBag.ActivityVariantVerificationStates; }
        }

        [ObjectTypeMember(Version = 4)]
        public virtual Guid? CascadeRootId { get; set; }

        [ObjectTypeMember]
        protected internal virtual bool DocumentsSorted
        {
            get
            {
                return _documentsSorted;
            }

            set
            {
                _documentsSorted = value;
            }
        }

        protected internal virtual IDictionary<Guid, DocumentStateCache> CachedDocuments
        {
            get
            {
                return _cachedDocuments;
            }
        }

        /// <summary>
        /// By default NHibernate saves cascading collections in the moment when
        /// object passed to function Repository.Create.
        /// If the collection was not changed it saves it neither. So,
        /// Created by user documents will be saved properly.
        /// But collections containing proxies will be saved as well, resulting
        /// in moving "proxy" documents (see RepositoryService.Copy method, when
        /// documents are copied to another folder and then deleted from this one)
        /// Therefore, collection should contain placeholders for proxies.
        /// </summary>
        [ObjectTypeMember(AsReferance = true)]
        private IList<DocumentEntity> SerializationDocuments
        {
            // Placeholders are looked up by the proxy's Id, so a proxy in Documents must have had
            // a loaded counterpart when the folder was deserialized.
            get
            {
                if (_documentPlaceholders == null)
                {
                    return Documents;
                }

                return Documents
                    .Select(doc => doc.IsProxy() ? _documentPlaceholders[doc.Id] : doc)
                    .ToList();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is potentially long-running method.")]
        public virtual IEnumerable<RepositoryObjectEntity> GetAllDescendants()
        {
            // Pre-order walk, with documents first at each level: a folder holding document d1 and
            // subfolder S, where S holds d2, yields d1, S, d2. The walk is lazy, so nothing is
            // visited until the result is enumerated.
            foreach (DocumentEntity document in Documents)
            {
                yield return document;
            }

            foreach (FolderEntity subfolder in Subfolders)
            {
                yield return subfolder;
                foreach (var childDocument in subfolder.GetAllDescendants())
                {
                    yield return childDocument;
                }
            }
        }

        public virtual void Lock(
            FolderLockType type,
            string lockId)
        {
            // Forwards to the byte-based base overload by casting the enum value.
            Lock((byte)type, lockId);
        }

        public virtual void AddDocument(
            DocumentEntity document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The document is put in the list before SetChildDocumentAssociation checks that it is
            // initialized.
            Documents.Add(document);
            SetChildDocumentAssociation(document);
        }

        public virtual void InsertDocument(
            int index,
            DocumentEntity document)
        {
            Documents.Insert(index, document);
            SetChildDocumentAssociation(document);
        }

        public virtual void SetDocument(
            int index,
            DocumentEntity document)
        {
            // Reading Documents[index] throws for an index out of range before anything changes;
            // otherwise the old document is detached and marked deleted before the new one takes
            // its place.
            RemoveChildAssociation(Documents[index]);
            Documents[index] = document;
            SetChildDocumentAssociation(document);
        }

        public virtual void AddSubfolder(
            FolderEntity folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            Subfolders.Add(folder);
            SetChildFolderAssociation(folder);
        }

        public virtual void InsertSubfolder(
            int index,
            FolderEntity folder)
        {
            Subfolders.Insert(index, folder);
            SetChildFolderAssociation(folder);
        }

        public virtual void SetSubfolder(
            int index,
            FolderEntity folder)
        {
            // The replaced subfolder is detached and marked deleted before the new one takes its
            // slot, as in SetDocument.
            RemoveChildAssociation(Subfolders[index]);
            Subfolders[index] = folder;
            SetChildFolderAssociation(folder);
        }

        public virtual void SetFolderType(FolderTypeEntity identity)
        {
            // Review is valid only when the type differs from the default folder type Id and has a
            // non-empty name.
            ReviewValid =
                identity.Id != Properties.Resources.DefaultFolderTypeId &&
                !string.IsNullOrEmpty(identity.Name);

            // The values are copied into the existing FolderType instance rather than replacing
            // the reference.
            FolderType.Id = identity.Id;
            FolderType.Name = identity.Name;
            FolderType.Version = identity.Version;
            FolderType.NameTemplate = identity.NameTemplate;

            // Clearing CachedName makes the next name read reflect the new type's name and
            // template.
            CachedName = null;
        }

        public virtual void RemoveChildAssociation(RepositoryObjectEntity child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            // An uninitialized child is left untouched, so detaching it does not load it.
            if (!NHibernateSessionScope.IsInitialized(child))
            {
                return;
            }

            var childFolder = child as FolderEntity;
            if (childFolder != null)
            {
                // Descendants of a detached folder lose only the ancestors that sit above that
                // folder and take it as their new root, so the detached subtree stays internally
                // consistent. This must run before child.Ancestors is cleared below, or ExceptWith
                // would remove nothing.
                foreach (RepositoryObjectEntity descendant in
                    childFolder
                    .GetAllDescendants()
                    .Where(d => !d.IsProxy()))
                {
                    descendant.Ancestors.ExceptWith(child.Ancestors);
                    descendant.RootFolder = childFolder;
                }
            }

            // Parent is cleared only on a real entity; a proxy keeps its Parent but is still
            // marked deleted and loses its root and ancestors.
            if (!child.IsProxy())
            {
                child.Parent = null;
            }

            child.IsDeleted = true;
            child.RootFolder = null;
            child.Ancestors.Clear();
        }

        public virtual void SetInheritedFields(IEnumerable<FieldEntity> fields)
        {
            // Replaces any cached list with a new one, so callers' later changes to the passed
            // sequence do not affect it.
            _inheritedFields = new List<FieldEntity>();
            _inheritedFields.AddRange(fields);
        }

        public virtual void DropInheritedFields()
        {
            _inheritedFields = null;
        }

        public virtual void SetDefaultFolderType()
        {
            SetFolderType(new FolderTypeEntity());
        }

        public virtual void DisconnectCollections()
        {
            // Documents are touched only when the collection is already loaded, so disconnecting
            // does not force a load; subfolders are always walked recursively.
            if (NHibernateSessionScope.IsInitialized(_documents))
            {
                foreach (DocumentEntity document in Documents)
                {
                    document.HasConnectedCollections = false;
                }
            }

            foreach (FolderEntity subfolder in Subfolders)
            {
                subfolder.DisconnectCollections();
            }
        }

        protected internal virtual IEnumerable<string> GetDatabaseDocumentIds()
        {
            // Goes through the DocumentsOrder getter, so once sorted the ids come from the current
            // list rather than the stored string.
            return CollectionOrderHelper.GetDatabaseRowIds(DocumentsOrder);
        }

        protected internal virtual string SerializeDocumentsOrder()
        {
            // Reads _documents directly instead of Documents, so serializing never triggers the
            // sort-on-read in the Documents getter.
            return CollectionOrderHelper.SerializeCollectionOrder(_documents.Select(doc => doc.Id.ToString()));
        }

        protected internal virtual void SetChildDocumentAssociation(DocumentEntity child)
        {
            // Proxies cannot be moved, so an uninitialized document raises a RepositoryException
            // before any association is changed.
            if (!NHibernateSessionScope.IsInitialized(child))
            {
                throw new RepositoryException(Properties.Resources.ProxyEntityMoveIsNotAllowed);
            }

            SetChildAssociation(child);
        }

        protected internal override void CopyMemoryState(Entity<Guid?> source)
        {
            base.CopyMemoryState(source);

            var sourceFolder = source as FolderEntity;
            if (null != sourceFolder)
            {
                // Entries from the source overwrite those with the same key, and keys present only
                // here are kept.
                foreach (var entry in sourceFolder.CachedDocuments)
                {
                    CachedDocuments[entry.Key] = entry.Value;
                }
            }
        }

        protected internal override RepositoryObjectFieldEntity GetIntermediateFieldEntity(FieldEntity field)
        {
            // A field that already has an Id takes the base lookup; an unsaved field gets a new
            // FolderFieldEntity owned by this folder.
            if (field.Id.HasValue)
            {
                return base.GetIntermediateFieldEntity(field);
            }

            return new FolderFieldEntity { Entity = field, Owner = this };
        }

        protected internal override RepositoryObjectExtensionEntity CreateIntermediateExtensionEntity(ExtensionEntity extension)
        {
            return new FolderExtensionEntity { Entity = extension, Owner = this };
        }

        protected internal override ITypeIdentity GetTypeIdentity()
        {
            return _folderType;
        }

        protected override string GetGeneratedName()
        {
            // Both [FolderName] and [FolderType] resolve to the folder type's name, and a null
            // NamingCustomText removes [CustomText]; the result is stored in CachedName as well as
            // returned.
            return CachedName = base.GetGeneratedName()
                .Replace("[CustomText]", NamingCustomText)
                .Replace("[FolderName]", FolderType.Name)
                .Replace("[FolderType]", FolderType.Name);
        }

        protected override void OnDeserialized()
        {
            base.OnDeserialized();

            // Only documents with an Id are kept; ToDictionary throws if two documents share an
            // Id.
            _documentPlaceholders = _documents
                .Where(d => d.Id != null)
                .ToDictionary(d => d.Id);
        }

        private void SetChildFolderAssociation(FolderEntity child)
        {
            // Same proxy guard as for documents: only loaded folders may be moved.
            if (!NHibernateSessionScope.IsInitialized(child))
            {
                throw new RepositoryException(Properties.Resources.ProxyEntityMoveIsNotAllowed);
            }

            SetChildAssociation(child);
            child.Level = Level + 1;

            // Each loaded descendant gains the moved folder's new ancestors and root. Existing
            // ancestors within the subtree are kept, because UnionWith only adds.
            foreach (RepositoryObjectEntity descendant in
                child
                .GetAllDescendants()
                .Where(d => !d.IsProxy()))
            {
                descendant.Ancestors.UnionWith(child.Ancestors);
                descendant.RootFolder = child.RootFolder;
            }
        }

        private void SetChildAssociation(RepositoryObjectEntity child)
        {
            child.Parent = this;
            // The child gets this folder's ancestors plus this folder: adding A to root R gives A
            // the set {R}, and adding B to A gives {R, A}.
            child.Ancestors.UnionWith(Ancestors);
            child.Ancestors.Add(this);
            // A folder with no RootFolder is taken to be the root itself, so its children point at
            // it.
            child.RootFolder = RootFolder ?? this;
            // Clears a deleted mark left by an earlier RemoveChildAssociation, so a detached
            // entity can be reattached.
            child.IsDeleted = false;
        }
    }
}
