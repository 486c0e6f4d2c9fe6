/*
 * Exposes a DocumentEntity as an IDocument. Nearly every property read or write runs inside
 * SynchronizationScope, and operations that change structure (adding pages, merging, splitting,
 * commit) are wrapped in logging activities. The page collection is built lazily and first loads
 * the entity's collections when its Pages collection isn't initialized. Type changes parse an XML
 * definition into a DocumentTypeEntity and replace the fields through SetFields. Outside in-memory
 * repositories, loading goes through Repository.Retry with the document DAO and committing through
 * ExecuteCommit. In memory, those steps are skipped and new fields get Guid ids right away.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Data.Hibernate;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.DataLayer.Implementation.Collection;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;
    using Galtarix.CEBPM.DataLayer.Properties;

    /// <summary>
    /// Document object implementation over a <see cref="Domain.DocumentEntity"/>.
    /// </summary>
    internal class Document : RepositoryObject, IDocument, IContextObject
    {
        /// <summary>
        /// The pages are built only on first use; InitializeWrapperProperties swaps in a fresh Lazy
        /// so a page collection built earlier is dropped.
        /// </summary>
        private Lazy<PagesCollection> _pages;

        /// <summary>
        /// Wraps a document entity that already has its context.
        /// </summary>
        public Document(DocumentEntity entity)
            : this(entity, null, entity.Context, entity.IsReadOnly)
        {
        }

        /// <summary>
        /// Wraps a document of the given folder.
        /// </summary>
        public Document(DocumentEntity entity, Folder parent, bool isReadOnly)
            : this(entity, parent, parent.FolderEntity.Context, isReadOnly)
        {
        }

        /// <summary>
        /// Both public constructors end here. The pages Lazy is set up, but nothing is built until
        /// Pages is read.
        /// </summary>
        protected Document(DocumentEntity entity, Folder parent, RepositoryContext context, bool isReadOnly)
            : base(entity, parent, context, isReadOnly)
        {
            _pages = CreatePagesCollection();
        }

        internal DocumentEntity DocumentEntity
        {
            get { return (DocumentEntity)Entity; }
        }

        /// <summary>
        /// Gets the entity without loading it; it may be an uninitialized proxy.
        /// </summary>
        internal DocumentEntity UnloadedEntity
        {
            get { return (DocumentEntity)Entity; }
        }

        /// <summary>
        /// Gets a value indicating whether the entity is an uninitialized proxy.
        /// </summary>
        internal bool IsProxy
        {
            get { return !NHibernateSessionScope.IsInitialized(Entity); }
        }

        /// <summary>
        /// Gets the id the document is known by in a serialized folder structure.
        /// </summary>
        internal string SerializationId
        {
            get { return DocumentEntity.SerializationId.ToString(); }
        }

        RepositoryContext IContextObject.Context
        {
            // The context is read from Entity on each call, so after SetDocumentProxy the proxy's
            // context is used.
            get { return Entity.Context; }
        }

        public bool IsParentLoaded
        {
            get { return IsParentInitialized; }
        }

        public IPageCollection Pages
        {
            get
            {
                // Runs before the read scope is entered. LoadPartialDocument is the way a partial
                // document gets connected collections.
                Entity.RequireConnectedCollections();
                // The first access runs the Lazy factory inside the read scope; later reads return
                // the same PagesCollection.
                return SynchronizationScope.Read(() => _pages.Value);
            }
        }

        public IBinaryData SourceFile
        {
            // Each read makes a new BinaryData wrapper; the result is null when the document holds
            // no image file.
            get { return SynchronizationScope.Read(() => DocumentEntity.ImageFile != null ? new BinaryData(DocumentEntity.ImageFile, Entity.Context, DocumentEntity) : null); }
            // Replace returns the binary the document holds afterwards. That is the new orphan
            // data, the current entity when it is the same, or null when value is null. The old
            // binary is detached.
            set { SynchronizationScope.Write(() => DocumentEntity.ImageFile = BinaryAttachment.Replace(DocumentEntity.ImageFile, value, Entity.Context, DocumentEntity)); }
        }

        public IDocumentType DocumentType
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.DocumentType); }
        }

        public IDocumentType OriginalDocumentType
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.OriginalDocumentType); }
        }

        public IDocumentType OriginalTypeBeforeRedirection
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.OriginalTypeBeforeRedirection); }
        }

        public IDocumentTypeVariantIdentity DocumentTypeVariantIdentity
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.DocumentTypeVariantIdentity); }
        }

        public IDictionary<string, bool> ActivityVariantValidityStates
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.ActivityVariantValidityStates); }
        }

        public IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.ActivityVariantVerificationStates); }
        }

        public Api.IReadOnlyCollection<ClassificationResult> ClassificationResults
        {
            get { return SynchronizationScope.Read(() => new Collection.ReadOnlyCollection<ClassificationResult>(DocumentEntity.ClassificationResults)); }
        }

        public bool Indivisible
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.Indivisible); }
            set { SynchronizationScope.Write(() => DocumentEntity.Indivisible = value); }
        }

        public bool SeparationProceeded
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.SeparationProceeded); }
            set { SynchronizationScope.Write(() => DocumentEntity.SeparationProceeded = value); }
        }

        public bool ClassificationUnconfident
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.ClassificationUnconfident); }
            set { SynchronizationScope.Write(() => DocumentEntity.ClassificationUnconfident = value); }
        }

        public bool Rejected
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.Rejected); }
            set { SynchronizationScope.Write(() => DocumentEntity.Rejected = value); }
        }

        public string RejectionReason
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.RejectionReason); }
            set { SynchronizationScope.Write(() => DocumentEntity.RejectionReason = value); }
        }

        public bool ReviewForceValid
        {
            get { return SynchronizationScope.Read(() => Entity.ReviewForceValid); }
            set { SynchronizationScope.Write(() => Entity.ReviewForceValid = value); }
        }

        public OnlineLearningOptions OnlineLearningOptions
        {
            // The entity stores the options as an int and the property casts both ways, so any
            // stored int comes back as an enum value, even an undefined one.
            get { return SynchronizationScope.Read(() => (OnlineLearningOptions)DocumentEntity.OnlineLearningOptions); }
            set { SynchronizationScope.Write(() => DocumentEntity.OnlineLearningOptions = (int)value); }
        }

        public string OnlineLearningComments
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.OnlineLearningComments); }
            set { SynchronizationScope.Write(() => DocumentEntity.OnlineLearningComments = value); }
        }

        public bool ForceClassificationOnlineLearning
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.ForceClassificationOnlineLearning); }
            set { SynchronizationScope.Write(() => DocumentEntity.ForceClassificationOnlineLearning = value); }
        }

        public string ReviewForceValidReason
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.ReviewForceValidReason); }
            set { SynchronizationScope.Write(() => DocumentEntity.ReviewForceValidReason = value); }
        }

        public bool IsPartial
        {
            // A document is partial while its entity has no connected collections; unlike most
            // members, this is read outside the synchronization scope.
            get { return !Entity.HasConnectedCollections; }
        }

        public bool IsReclassified
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.IsReclassified); }
            set { SynchronizationScope.Write(() => DocumentEntity.IsReclassified = value); }
        }

        public bool RejectedByFailure
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.RejectedByFailure); }
            set { SynchronizationScope.Write(() => DocumentEntity.RejectedByFailure = value); }
        }

        public string DocumentTypeVariantName
        {
            get { return SynchronizationScope.Read(() => DocumentEntity.DocumentTypeVariantName); }
            set { SynchronizationScope.Write(() => DocumentEntity.DocumentTypeVariantName = value); }
        }

        public void LoadPartialDocument()
        {
            using (Logger.StartNewActivity("[{0}] IDocument.LoadPartialDocument()", Id))
            {
                // Returns at once when the collections are already connected, so the call can be
                // repeated.
                if (!IsPartial)
                {
                    return;
                }

                // LoadEntity repeats this check; for in-memory repositories only
                // ConnectCollections runs.
                if (!Entity.Context.Repository.InMemory)
                {
                    LoadEntity();
                }

                ConnectCollections();
            }
        }

        public IPage AddPage()
        {
            // An index of -1 means append: AddPage(int, IBinaryData) maps any negative or too
            // large index to the end.
            return AddPage(-1, null);
        }

        public IPage AddPage(int insertIndex)
        {
            return AddPage(insertIndex, null);
        }

        public IPage AddPage(IBinaryData data)
        {
            return AddPage(-1, data);
        }

        public IPage AddPage(int insertIndex, IBinaryData data)
        {
            using (Logger.StartNewActivity("[{0}] IDocument.AddPage(insertIndex:{1})", Id, insertIndex))
            {
                Entity.RequireConnectedCollections();
                return SynchronizationScope.Write(() =>
                {
                    // Indivisible documents refuse new pages with a RepositoryException.
                    if (DocumentEntity.Indivisible)
                    {
                        throw new RepositoryException(Resources.DocumentIsIndivisible);
                    }

                    // Out-of-range indexes append. With 3 pages, insertIndex -1 or 7 gives index
                    // 3, while 1 inserts before the second page.
                    int index = insertIndex < 0 || insertIndex > DocumentEntity.Pages.Count ? DocumentEntity.Pages.Count : insertIndex;
                    var page = new Page(new PageEntity(), this);
                    _pages.Value.InternalInsert(index, page);
                    // The binary is set only after the page is in the collection.
                    if (data != null)
                    {
                        page.SourceFile = data;
                    }

                    // Runs only after the insert, passing the insert position and a count of one
                    // page.
                    PagesCollection.UpdatePageIndexesForFieldOnInsert(index, 1, this);
                    return (IPage)page;
                });
            }
        }

        public void Commit()
        {
            // The parameterless overload releases the lock; pass another CommitBehavior to keep
            // it.
            Commit(CommitBehavior.ReleaseLock);
        }

        public void Commit(CommitBehavior commitBehavior)
        {
            using (Logger.StartNewActivity("[{0}] IDocument.Commit(commitBehavior:{1})", Id, commitBehavior))
            {
                SynchronizationScope.Write(() =>
                {
                    // Access time and name are updated in memory for both kinds of repository;
                    // only database-backed ones are written through the document DAO.
                    Entity.UpdateLastAccessTime();
                    Entity.GenerateNameIfNeeded();
                    if (!Entity.Context.Repository.InMemory)
                    {
                        ExecuteCommit(scope => scope.DocumentDao);
                    }
                });

                // Unlocking happens after the write scope ends. If the commit throws, this line is
                // not reached and the lock stays held.
                if (commitBehavior == CommitBehavior.ReleaseLock)
                {
                    Entity.Unlock();
                }
            }
        }

        /// <summary>
        /// Without a definition the document keeps its type and fields: 055's
        /// DocumentManager.UpdateDocumentType confirms a document's own type so (025's
        /// ConfirmDocumentType gives it none).
        /// </summary>
        public void SetDocumentTypeFromXml(string xmlDefinition)
        {
            using (Logger.StartNewActivity("[{0}] IDocument.SetDocumentTypeFromXml", Id))
            {
                if (string.IsNullOrEmpty(xmlDefinition))
                {
                    return;
                }

                SynchronizationScope.Write(() =>
                {
                    try
                    {
                        // Parsing comes before the type is changed, so malformed XML leaves the
                        // type and fields as they were.
                        var type = LoadTypeXml(xmlDefinition);
                        DocumentEntity.ChangeDocumentType(ReadDocumentType(type));
                        SetFields(FolderTypeWrapper.ReadFields(type));
                    }
                    catch (XmlException exception)
                    {
                        // XML errors reach the caller as RepositoryException with the XmlException
                        // inside; other exceptions pass through unchanged.
                        throw new RepositoryException(Resources.InvalidXmlDefinition, exception);
                    }
                });
            }
        }

        public void DropDocumentType()
        {
            SynchronizationScope.Write(() =>
            {
                // SetFields with no entities clears the fields and their wrappers and still flags
                // the field values as changed.
                DocumentEntity.SetDefaultDocumentType();
                SetFields(Enumerable.Empty<FieldEntity>());
            });
        }

        public void DropDocumentTypeVariant()
        {
            SynchronizationScope.Write(() =>
            {
                DocumentEntity.DocumentTypeVariantName = null;
                DocumentEntity.DocumentTypeVariantIdentity = null;
            });
        }

        public void SetOriginalTypeBeforeRedirection(string xmlDefinition)
        {
            if (string.IsNullOrEmpty(xmlDefinition))
            {
                // Unlike SetDocumentTypeFromXml, an empty definition is an error here.
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "xmlDefinition");
            }

            // An XmlException from malformed XML is not wrapped here and reaches the caller as it
            // is.
            SynchronizationScope.Write(() => DocumentEntity.SetOriginalTypeBeforeRedirection(ReadDocumentType(LoadTypeXml(xmlDefinition))));
        }

        /// <summary>
        /// Records the type the document had before it was classified again.
        /// </summary>
        internal void SetOriginalDocumentType(IDocumentType documentType)
        {
            SynchronizationScope.Write(() => DocumentEntity.SetOriginalDocumentType(documentType));
        }

        public void SetDocumentTypeVariantIdentity(string id, double version)
        {
            SynchronizationScope.Write(() => DocumentEntity.DocumentTypeVariantIdentity = new DocumentTypeVariantIdentity { Id = id, Version = version });
        }

        public void SetClassificationResults(IEnumerable<ClassificationResult> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            SynchronizationScope.Write(() =>
            {
                // The input is copied before the entity's results are cleared, so a sequence read
                // from those same results still yields its items.
                var results = collection.ToList();
                DocumentEntity.ClassificationResults.Clear();
                foreach (var result in results)
                {
                    DocumentEntity.ClassificationResults.Add(result);
                }
            });
        }

        /// <summary>
        /// Moves all pages of the given document to the end of this one; the emptied document is
        /// removed from its folder.
        /// </summary>
        public void Merge(IDocument document)
        {
            using (Logger.StartNewActivity("[{0}] IDocument.Merge(document:{1})", Id, document != null ? document.Id : null))
            {
                var source = document as Document;
                if (source == null)
                {
                    throw new ArgumentException(Resources.ArgumentTypeNotExpected, "document");
                }

                // Merging a document into itself is refused, whether it comes as the same wrapper
                // or as another wrapper of the same entity.
                if (ReferenceEquals(source, this) || source.Entity.Equals(Entity))
                {
                    throw new RepositoryException(Resources.MoveIsNotValid);
                }

                // All source pages are moved in index order to position Pages.Count, the current
                // end of this document.
                if (source.Pages.Count > 0)
                {
                    source.Pages.Move(Enumerable.Range(0, source.Pages.Count), this, Pages.Count);
                }

                // The source is removed from its folder even when it had no pages; a source
                // without a parent folder is left alone.
                var sourceFolder = source.ParentFolder;
                if (sourceFolder != null)
                {
                    sourceFolder.Documents.Remove(source);
                }
            }
        }

        /// <summary>
        /// Moves the pages from the given index on into a new document of the same type placed
        /// right after this one.
        /// </summary>
        public IDocument Split(int index)
        {
            using (Logger.StartNewActivity("[{0}] IDocument.Split(index:{1})", Id, index))
            {
                // Both parts must keep at least one page. With 4 pages, valid indexes are 1 to 3,
                // and index 1 moves pages 1, 2 and 3.
                if (index <= 0 || index >= Pages.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                var folder = ParentFolder;
                if (folder == null)
                {
                    throw new RepositoryException(Resources.MoveIsNotValid);
                }

                // The new document is created at the folder position right after this one, before
                // any page moves.
                var newDocument = (Document)folder.CreateDocument(DocumentEntity.Index + 1);
                newDocument.SynchronizationScope.Write(() =>
                {
                    // Inside the new document's own write scope it gets this document's type and
                    // copies of the field definitions. Values are not copied, and Text starts as
                    // the default value.
                    newDocument.DocumentEntity.ChangeDocumentType(DocumentEntity.DocumentType);
                    newDocument.SetFields(DocumentEntity.Fields.Select(f => f.CloneDefinition()));
                });

                // Pages index through Count-1 go to position 0 of the new document.
                Pages.Move(Enumerable.Range(index, Pages.Count - index), newDocument, 0);
                return newDocument;
            }
        }

        public override bool Equals(object obj)
        {
            var document = obj as Document;
            // Equality and hash code both go by the entity, so two wrappers of one entity are
            // equal and hash alike.
            return document != null && Entity.Equals(document.Entity);
        }

        public override int GetHashCode()
        {
            return Entity.GetHashCode();
        }

        /// <summary>
        /// Copies the document with its fields and pages into a new document of the given context.
        /// </summary>
        internal IDocument Clone(RepositoryContext context)
        {
            return SynchronizationScope.Read(() =>
            {
                // The clone gets the given context and is never read-only; its fields and pages
                // are built inside this document's read scope.
                var entity = DocumentEntity.Clone();
                entity.Context = context;
                var clone = new Document(entity, null, context, false);
                // Field clones go through SetFields, so they are added to the cloned entity the
                // same way as fields from a type definition.
                clone.SetFields(Fields.Cast<Field>().Select(f => f.Clone().FieldEntity));
                foreach (Page page in Pages)
                {
                    var pageClone = page.Clone(clone);
                    // Each page is cloned against the new document and added to the cloned entity
                    // directly, not through the clone's page collection.
                    entity.AddPage(pageClone.PageEntity);
                }

                return (IDocument)clone;
            });
        }

        /// <summary>
        /// Makes the wrapper use the given (proxy) entity instead of its own.
        /// </summary>
        internal void SetDocumentProxy(DocumentEntity proxy)
        {
            // From here on, DocumentEntity and the context are read from the given proxy.
            Entity = proxy;
        }

        internal override void UpdateWrapper(RepositoryObjectEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
        {
            base.UpdateWrapper(entity, context, updatedObjects);
            // A page collection not yet built needs no refresh, and one is refreshed only from an
            // entity whose collections are connected.
            if (_pages.IsValueCreated && entity.HasConnectedCollections)
            {
                _pages.Value.Reinitialize(((DocumentEntity)entity).Pages, (DocumentEntity)entity, context, updatedObjects);
            }
        }

        protected internal override void AggregateBinaries(List<IBinaryData> seed)
        {
            base.AggregateBinaries(seed);
            // The document's own image file is added after the base binaries and before those of
            // its pages.
            if (DocumentEntity.ImageFile != null)
            {
                seed.Add(new BinaryData(DocumentEntity.ImageFile, Entity.Context, DocumentEntity));
            }

            // Reading Pages here may build the page collection and load the entity's collections.
            foreach (Page page in Pages)
            {
                page.AggregateBinaries(seed);
            }
        }

        protected override void InitializeWrapperProperties()
        {
            base.InitializeWrapperProperties();
            _pages = CreatePagesCollection();
        }

        protected override void LoadEntity()
        {
            var context = Entity.Context;
            // With no context, or an in-memory repository, there is nothing to load; otherwise the
            // collections are loaded through the document DAO inside the retry helper.
            if (context == null || context.Repository.InMemory)
            {
                return;
            }

            context.Repository.Retry.ExecuteQuery(context.Session, (session, scope) =>
            {
                bool attached;
                scope.DocumentDao.LoadCollections(DocumentEntity, out attached);
            });
        }

        /// <summary>
        /// Replaces the fields of the document with new ones.
        /// </summary>
        internal void SetFields(IEnumerable<FieldEntity> fields)
        {
            // The input is materialized before the old fields are cleared, so a sequence derived
            // from the current fields is fully read first.
            var newFields = fields.ToList();
            DocumentEntity.ClearFields();
            ClearFieldWrappers();
            foreach (var field in newFields)
            {
                // Added before it gets an Id, so the document builds its link entity for the new field.
                DocumentEntity.AddField(field);
                // In-memory repositories give each field without an id a new Guid; in
                // database-backed repositories fields keep whatever id they have.
                if (Entity.Context.Repository.InMemory && !field.Id.HasValue)
                {
                    field.Id = Guid.NewGuid();
                }
            }

            // The flag is set even when the list is empty, the same flag FieldEntity.OnChanged
            // sets on its owner.
            DocumentEntity.FieldValueChanged = true;
        }

        private static XElement LoadTypeXml(string xmlDefinition)
        {
            // MoveToContent skips a declaration, comments and whitespace before the root element;
            // malformed input raises XmlException.
            using (XmlReader reader = XmlReader.Create(new StringReader(xmlDefinition)))
            {
                reader.MoveToContent();
                return XDocument.Load(reader).Root;
            }
        }

        private static DocumentTypeEntity ReadDocumentType(XElement type)
        {
            // Only the identity (id, name, version) and NameTemplate are read; a missing
            // NameTemplate element gives null through the string cast.
            var identity = FolderTypeWrapper.ReadIdentity(type.Element("Identity"));
            var result = new DocumentTypeEntity
            {
                Id = identity.Id,
                Name = identity.Name,
                Version = identity.Version,
                NameTemplate = (string)type.Element("NameTemplate")
            };

            return result;
        }

        private Lazy<PagesCollection> CreatePagesCollection()
        {
            // The factory runs inside ExclusiveRead and calls LoadEntity only when the entity's
            // Pages collection isn't initialized, then wraps that collection.
            return new Lazy<PagesCollection>(() => SynchronizationScope.ExclusiveRead(() =>
            {
                if (!NHibernateSessionScope.IsInitialized(DocumentEntity.Pages))
                {
                    LoadEntity();
                }

                return new PagesCollection(DocumentEntity.Pages, this);
            }));
        }
    }
}
