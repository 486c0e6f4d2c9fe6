/*
 * Wraps a folder entity and exposes its fields, documents and subfolders: every getter reads
 * through SynchronizationScope.Read and every public setter or change goes through
 * SynchronizationScope.Write. The document and subfolder wrapper collections are built lazily on
 * first access, loading the folder's details from the store first when NHibernate reports the
 * entity's list as uninitialized and the repository is not in memory. New subfolders take their
 * type from the root folder's chain of subfolder types and get cloned field definitions. Commit
 * touches the folder and its descendants before persisting through the folder DAO, and Merge and
 * Split are built on the collections' Move. Clone copies the whole entity tree recursively into
 * another context.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Data.Hibernate;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.DataLayer.Implementation.Collection;
    using Galtarix.CEBPM.DataLayer.Implementation.Data;
    using Galtarix.CEBPM.DataLayer.Properties;

    /// <summary>
    /// Folder object implementation over a <see cref="Domain.FolderEntity"/>.
    /// </summary>
    internal class Folder : RepositoryObject, IFolder, IContextObject
    {
        /// <summary>
        /// Assigned in CreateCollections. UpdateWrapper reinitializes a collection only if its
        /// value was already created.
        /// </summary>
        private Lazy<DocumentsCollection> _documents;
        private Lazy<FoldersCollection> _subfolders;

        /// <summary>
        /// Wraps a folder entity that already has its context.
        /// </summary>
        public Folder(FolderEntity entity)
            : this(entity, null, entity.Context, entity.IsReadOnly)
        {
        }

        /// <summary>
        /// Wraps a subfolder of the given folder.
        /// </summary>
        public Folder(FolderEntity entity, Folder parent)
            : this(entity, parent, parent.FolderEntity.Context, parent.FolderEntity.IsReadOnly)
        {
        }

        /// <summary>
        /// Both public constructors end here, taking the context and read-only flag either from the
        /// entity itself or from the parent's entity. The lazy collections must exist before any
        /// Documents or Subfolders access, so they are created here.
        /// </summary>
        protected Folder(FolderEntity entity, Folder parent, RepositoryContext context, bool isReadOnly)
            : base(entity, parent, context, isReadOnly)
        {
            CreateCollections();
        }

        internal FolderEntity FolderEntity
        {
            get { return (FolderEntity)Entity; }
        }

        RepositoryContext IContextObject.Context
        {
            get { return Entity.Context; }
        }

        public IFolderType FolderType
        {
            get { return SynchronizationScope.Read(() => FolderEntity.FolderType); }
        }

        public int Level
        {
            get { return SynchronizationScope.Read(() => FolderEntity.Level); }
        }

        public string Description
        {
            get { return SynchronizationScope.Read(() => Entity.Description); }
            set { SynchronizationScope.Write(() => Entity.Description = value); }
        }

        public string CreatedBy
        {
            get { return SynchronizationScope.Read(() => FolderEntity.CreatedBy); }
            // The internal setter does not open a write scope. Its use in CreateSubfolder already
            // runs inside SynchronizationScope.Write.
            internal set { FolderEntity.CreatedBy = value; }
        }

        public int Tag
        {
            get { return SynchronizationScope.Read(() => FolderEntity.Tag); }
            set { SynchronizationScope.Write(() => FolderEntity.Tag = value); }
        }

        public string NamingCustomText
        {
            get { return SynchronizationScope.Read(() => FolderEntity.NamingCustomText); }
            set { SynchronizationScope.Write(() => FolderEntity.NamingCustomText = value); }
        }

        public bool ReviewForceValid
        {
            get { return SynchronizationScope.Read(() => Entity.ReviewForceValid); }
            set { SynchronizationScope.Write(() => Entity.ReviewForceValid = value); }
        }

        public Api.IReadOnlyCollection<string> DocumentIds
        {
            // Reads the entity's document list directly rather than the wrapper collection. A new
            // read-only collection of GetIdAsString values is built on each call.
            get { return SynchronizationScope.Read(() => new Collection.ReadOnlyCollection<string>(FolderEntity.Documents.Select(d => d.GetIdAsString()))); }
        }

        public Api.IReadOnlyCollection<string> SubfolderIds
        {
            get { return SynchronizationScope.Read(() => new Collection.ReadOnlyCollection<string>(FolderEntity.Subfolders.Select(f => f.GetIdAsString()))); }
        }

        public IDictionary<string, bool> ActivityVariantValidityStates
        {
            get { return SynchronizationScope.Read(() => FolderEntity.ActivityVariantValidityStates); }
        }

        public IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get { return SynchronizationScope.Read(() => FolderEntity.ActivityVariantVerificationStates); }
        }

        public IDocumentCollection Documents
        {
            get
            {
                // The connected-collections requirement is checked on every access, outside the
                // read scope. The lazy wrapper itself is only built on the first successful
                // access.
                Entity.RequireConnectedCollections();
                return SynchronizationScope.Read(() => _documents.Value);
            }
        }

        public IFolderCollection Subfolders
        {
            get
            {
                Entity.RequireConnectedCollections();
                return SynchronizationScope.Read(() => _subfolders.Value);
            }
        }

        /// <summary>
        /// Sets the type of a folder from a type definition: identity and fields.
        /// </summary>
        internal static void InitFolderFromType(Folder folder, FolderTypeWrapper folderType)
        {
            var entity = folder.FolderEntity;
            entity.SetFolderType(folderType.Identity);
            // Both the entity's fields and the wrapper's field objects are cleared, so a folder
            // re-typed here keeps nothing from its previous type.
            entity.ClearFields();
            folder.ClearFieldWrappers();
            foreach (var field in folderType.Fields)
            {
                // Each definition is cloned, so folders never share the FieldEntity instances held
                // by the type wrapper.
                var newField = field.CloneDefinition();
                // Added before it gets an Id, so the folder builds its link entity for the new field.
                entity.AddField(newField);
                // Only a folder in an in-memory repository gets a new Guid here. Otherwise the
                // field keeps whatever Id the cloned definition carries.
                if (entity.Context != null && entity.Context.Repository.InMemory)
                {
                    newField.Id = Guid.NewGuid();
                }
            }

            entity.DropInheritedFields();
        }

        /// <summary>
        /// Gets the type allowed for the subfolders of the given folder, or null.
        /// </summary>
        internal static FolderTypeWrapper GetSubfolderXmlType(Folder folder)
        {
            // A root folder uses itself, and any other folder uses its RootFolder. If neither is a
            // RootFolder, the result is null. The lookup goes by this folder's type name, so a
            // type that is last in the root's chain yields null.
            var rootFolder = folder as RootFolder ?? folder.RootFolder as RootFolder;
            return rootFolder != null ? rootFolder.GetSubfolderXmlType(folder.FolderEntity.FolderType.Name) : null;
        }

        public IFolder CreateSubfolder()
        {
            return CreateSubfolder(-1, null);
        }

        public IFolder CreateSubfolder(string createdBy)
        {
            return CreateSubfolder(-1, createdBy);
        }

        public IFolder CreateSubfolder(int insertIndex)
        {
            return CreateSubfolder(insertIndex, null);
        }

        public IFolder CreateSubfolder(int insertIndex, string createdBy)
        {
            using (Logger.StartNewActivity("[{0}] IFolder.CreateSubfolder(insertIndex:{1}, createdBy:{2})", Id, insertIndex, createdBy))
            {
                Entity.RequireConnectedCollections();
                return SynchronizationScope.Write(() =>
                {
                    // Same lookup as GetSubfolderXmlType. A null type means the type definition
                    // allows no folders below this folder's type.
                    var rootFolder = this as RootFolder ?? RootFolder as RootFolder;
                    var subfolderType = rootFolder != null ? rootFolder.GetSubfolderXmlType(FolderEntity.FolderType.Name) : null;
                    if (subfolderType == null)
                    {
                        throw new RepositoryException(Resources.SubfoldersNotAllowedByType);
                    }

                    // Out-of-range indexes append. With 3 subfolders, insertIndex -1 or 7 gives 3,
                    // while insertIndex 1 inserts before the current second subfolder.
                    int index = insertIndex < 0 || insertIndex > FolderEntity.Subfolders.Count ? FolderEntity.Subfolders.Count : insertIndex;
                    // The new folder shares this folder's context and is never read-only, whatever
                    // this folder's read-only flag is.
                    var folder = new Folder(new FolderEntity(), this, Entity.Context, false);
                    // Without an explicit creator, the repository's session id is recorded.
                    folder.CreatedBy = createdBy ?? Entity.Context.Repository.SessionId;
                    // The folder is placed in the wrapper collection first, and only then gets its
                    // type and fields.
                    _subfolders.Value.InternalInsert(index, folder);
                    InitFolderFromType(folder, subfolderType);
                    return (IFolder)folder;
                });
            }
        }

        public IDocument CreateDocument()
        {
            return CreateDocument(-1);
        }

        public IDocument CreateDocument(int insertIndex)
        {
            using (Logger.StartNewActivity("[{0}] IFolder.CreateDocument(insertIndex:{1})", Id, insertIndex))
            {
                Entity.RequireConnectedCollections();
                return SynchronizationScope.Write(() =>
                {
                    // Uses the same clamping as CreateSubfolder, so a negative or too-large index
                    // appends. Documents are created without any type check.
                    int index = insertIndex < 0 || insertIndex > FolderEntity.Documents.Count ? FolderEntity.Documents.Count : insertIndex;
                    var document = new Document(new DocumentEntity(), this, false);
                    _documents.Value.InternalInsert(index, document);
                    return (IDocument)document;
                });
            }
        }

        public void Commit()
        {
            Commit(CommitBehavior.ReleaseLock);
        }

        public void Commit(CommitBehavior commitBehavior)
        {
            using (Logger.StartNewActivity("[{0}] IFolder.Commit(commitBehavior:{1})", Id, commitBehavior))
            {
                SynchronizationScope.Write(() =>
                {
                    // Covers this folder plus all its descendants; entities for which IsProxy is
                    // true are skipped. Access times and generated names are set before anything
                    // is persisted, so they are part of the commit.
                    foreach (var entity in new RepositoryObjectEntity[] { FolderEntity }.Concat(FolderEntity.GetAllDescendants()).Where(e => !e.IsProxy()))
                    {
                        entity.UpdateLastAccessTime();
                        entity.GenerateNameIfNeeded();
                    }

                    // In an in-memory repository, the in-place entity changes are the whole commit
                    // and nothing is written through the DAO.
                    if (!Entity.Context.Repository.InMemory)
                    {
                        ExecuteCommit(scope => scope.FolderDao);
                    }
                });

                // The unlock runs after the write scope returns. If ExecuteCommit throws, this
                // line is not reached and the lock is kept.
                if (commitBehavior == CommitBehavior.ReleaseLock)
                {
                    Entity.Unlock();
                }
            }
        }

        /// <summary>
        /// Moves the documents and subfolders of the given folder into this one; the emptied folder
        /// is removed from its parent.
        /// </summary>
        public void Merge(IFolder folder)
        {
            using (Logger.StartNewActivity("[{0}] IFolder.Merge(folder:{1})", Id, folder != null ? folder.Id : null))
            {
                // A null argument also fails this cast and ends in the same ArgumentException. The
                // log line above already allows for null.
                var source = folder as Folder;
                if (source == null)
                {
                    throw new ArgumentException(Resources.ArgumentTypeNotExpected, "folder");
                }

                // Rejects merging a folder into itself, and merging a folder into one of its own
                // descendants, where the source is found among this folder's ancestors.
                if (source.Entity.Equals(Entity) || FolderEntity.Ancestors.Contains(source.FolderEntity))
                {
                    throw new RepositoryException(Resources.MoveIsNotValid);
                }

                if (source.Documents.Count > 0)
                {
                    // All source indexes are moved to the end of this folder. For example, a
                    // source with 2 documents and a target with 3 moves indexes 0 and 1 to insert
                    // position 3.
                    source.Documents.Move(Enumerable.Range(0, source.Documents.Count), this, Documents.Count);
                }

                if (source.Subfolders.Count > 0)
                {
                    source.Subfolders.Move(Enumerable.Range(0, source.Subfolders.Count), this, Subfolders.Count);
                }

                var parent = source.ParentFolder;
                if (parent != null)
                {
                    // A source without a parent folder is left in place, emptied but not removed.
                    parent.Subfolders.Remove(source);
                }
            }
        }

        /// <summary>
        /// Moves the documents from the given index on into a new folder of the same type placed
        /// right after this one.
        /// </summary>
        public IFolder Split(int documentIndex)
        {
            using (Logger.StartNewActivity("[{0}] IFolder.Split(documentIndex:{1})", Id, documentIndex))
            {
                // The split must leave at least one document on each side. With 5 documents, index
                // 2 moves documents 2, 3 and 4 and keeps 0 and 1, while index 0 or 5 throws.
                if (documentIndex <= 0 || documentIndex >= Documents.Count)
                {
                    throw new ArgumentOutOfRangeException("documentIndex");
                }

                var parent = ParentFolder;
                if (parent == null)
                {
                    // A folder without a parent cannot get a sibling, so it cannot be split.
                    throw new RepositoryException(Resources.MoveIsNotValid);
                }

                // The new folder goes right after this one in the parent and keeps the same
                // creator. Its type is resolved through the parent's CreateSubfolder, which throws
                // if the parent's type allows no subfolders.
                var newFolder = (Folder)parent.CreateSubfolder(FolderEntity.Index + 1, FolderEntity.CreatedBy);
                // The moved documents go to the start of the still-empty new folder.
                Documents.Move(Enumerable.Range(documentIndex, Documents.Count - documentIndex), newFolder, 0);
                return newFolder;
            }
        }

        public IFolder FindSubfolder(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
            }

            // Depth-first search: each subfolder is compared and then its own subtree is searched
            // before the next sibling. The first match in that order is returned, or null if
            // nothing matches.
            foreach (var subfolder in Subfolders)
            {
                if (id.Equals(subfolder.Id))
                {
                    return subfolder;
                }

                var found = subfolder.FindSubfolder(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public IDocument FindDocument(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
            }

            // This folder's own documents are checked first, then each subfolder's subtree in
            // order. The Select is lazy, so the search stops at the first subfolder that returns a
            // document.
            return Documents.FirstOrDefault(d => id.Equals(d.Id))
                   ?? Subfolders.Select(f => f.FindDocument(id)).FirstOrDefault(d => d != null);
        }

        /// <summary>
        /// Equality and the hash code both come from the entity, so two wrappers over one entity
        /// are equal and hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            var folder = obj as Folder;
            return folder != null && Entity.Equals(folder.Entity);
        }

        public override int GetHashCode()
        {
            return Entity.GetHashCode();
        }

        /// <summary>
        /// Copies the folder with its fields, documents and subfolders into a new folder of the
        /// given context.
        /// </summary>
        internal Folder Clone(RepositoryContext context)
        {
            // The whole copy runs under one read scope of the source folder, including the
            // recursive clones of documents and subfolders.
            return SynchronizationScope.Read(() =>
            {
                var entity = new FolderEntity();
                entity.Context = context;
                entity.SetFolderType(FolderEntity.FolderType);
                entity.Description = FolderEntity.Description;
                entity.Tag = FolderEntity.Tag;
                entity.CreatedBy = FolderEntity.CreatedBy;
                // The clone has no parent. Its entity is filled after the wrapper exists, by
                // adding cloned field, document and subfolder entities.
                var clone = new Folder(entity, null, context, false);
                foreach (Field field in Fields)
                {
                    entity.AddField(field.Clone().FieldEntity);
                }

                foreach (Document document in Documents)
                {
                    entity.AddDocument(((Document)document.Clone(context)).DocumentEntity);
                }

                foreach (Folder subfolder in Subfolders)
                {
                    // Recursion copies the full subtree into the same target context.
                    entity.AddSubfolder(subfolder.Clone(context).FolderEntity);
                }

                clone.CreateCollections();
                return clone;
            });
        }

        internal override void UpdateWrapper(RepositoryObjectEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
        {
            base.UpdateWrapper(entity, context, updatedObjects);
            var folderEntity = (FolderEntity)entity;
            // Collections whose lazy value was never created are skipped. Built wrappers are
            // reinitialized from the new entity's lists, with updatedObjects passed along.
            if (entity.HasConnectedCollections)
            {
                if (_documents.IsValueCreated)
                {
                    _documents.Value.Reinitialize(folderEntity.Documents, folderEntity, context, updatedObjects);
                }

                if (_subfolders.IsValueCreated)
                {
                    _subfolders.Value.Reinitialize(folderEntity.Subfolders, folderEntity, context, updatedObjects);
                }
            }
        }

        /// <summary>
        /// Collects binaries depth-first into seed: first this folder's own through the base class,
        /// then each document's, then each subfolder's subtree. Reading Documents and Subfolders
        /// here can create the lazy collections and trigger a load.
        /// </summary>
        protected internal override void AggregateBinaries(List<IBinaryData> seed)
        {
            base.AggregateBinaries(seed);
            foreach (Document document in Documents)
            {
                document.AggregateBinaries(seed);
            }

            foreach (Folder subfolder in Subfolders)
            {
                subfolder.AggregateBinaries(seed);
            }
        }

        protected override void InitializeWrapperProperties()
        {
            base.InitializeWrapperProperties();
            CreateCollections();
        }

        protected override void LoadEntity()
        {
            var context = Entity.Context;
            // Nothing is loaded without a context or in an in-memory repository. The lazy
            // collections then wrap whatever the entity already holds.
            if (context == null || context.Repository.InMemory)
            {
                return;
            }

            // Folder details are loaded through the repository's retry wrapper, using the folder
            // DAO of the context's session.
            context.Repository.Retry.ExecuteQuery(context.Session, (session, scope) => scope.FolderDao.LoadDetails(FolderEntity));
        }

        private void CreateCollections()
        {
            // Each Lazy uses the default thread-safe mode, so its factory runs once. The factory
            // builds the wrapper under ExclusiveRead, after loading details if NHibernate reports
            // the entity's list uninitialized.
            _documents = new Lazy<DocumentsCollection>(() => SynchronizationScope.ExclusiveRead(() =>
            {
                if (!NHibernateSessionScope.IsInitialized(FolderEntity.Documents))
                {
                    LoadEntity();
                }

                return new DocumentsCollection(FolderEntity.Documents, this);
            }));
            _subfolders = new Lazy<FoldersCollection>(() => SynchronizationScope.ExclusiveRead(() =>
            {
                if (!NHibernateSessionScope.IsInitialized(FolderEntity.Subfolders))
                {
                    LoadEntity();
                }

                return new FoldersCollection(FolderEntity.Subfolders, this);
            }));
        }
    }
}
