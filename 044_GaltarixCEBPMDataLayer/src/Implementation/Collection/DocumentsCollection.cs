/*
 * Exposes a folder's document entities as Document wrappers on top of EntityWrapperCollection,
 * whose list operations call the overrides here to unwrap, copy, insert, remove and rebuild items.
 * The base class keeps a cached wrapper list beside the entity list and rebuilds it from the
 * entities when the two drift apart. Clearing, and removing saved documents, need an exclusive
 * folder lock in the owning context. A move within one folder reorders the list; a move to another
 * folder removes the documents here and inserts them there, after EnsureMoveValid has checked
 * locks, deletion state and detached-context rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    internal class DocumentsCollection : EntityWrapperCollection<DocumentEntity, IDocument, FolderEntity>, IDocumentCollection
    {
        private readonly Folder _parent;

        public DocumentsCollection(IList<DocumentEntity> entities, Folder parent)
            : base(entities, parent.FolderEntity)
        {

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            _parent = parent;
            // Replaces the default "FolderEntity" with "IFolder" in the log messages built by
            // InternalInsert and Move.
            ParentTypeName = "IFolder";
        }

        /// <remarks>
        /// Consumes objects of type <see cref="IDocument" />, produces objects of type <see cref="Document" />, has parent of type <see cref="FolderEntity" />.
        /// </remarks>
        /// <param name="id">Id of the required document.</param>
        /// <returns>Document wrapper.</returns>
        public IDocument this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                {
                    throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "id");
                }

                // Reading InnerList first rebuilds the wrappers if their count differs from the
                // entities; this is a linear search, and it returns null when no document has that
                // id.
                return InnerList.FirstOrDefault(doc => id.Equals(doc.Id));
            }
        }

        public void Move(IEnumerable<int> indexes, IFolder targetContainer, int targetIndex)
        {
            using (var logActivity = Logger.StartNewActivity("[{0}] " + ParentTypeName + "." + CollectionName + ".Move(indexes, targetContainer:{1}, targetIndex:{2})", _parent.Id, targetContainer != null ? targetContainer.Id : "null", targetIndex))
            {
                var thisFolder = AssociationParent;
                var targetFolder = (targetContainer as Folder);

                var targetEntity = targetFolder == null ? null : targetFolder.FolderEntity;
                var targetCollection = (targetFolder == null ? null : targetFolder.Documents) as DocumentsCollection;

                // In the same folder, base Move subtracts the number of moved indexes below
                // targetIndex; for example, moving 1 and 2 to targetIndex 4 in [a,b,c,d,e] removes
                // them to get [a,d,e], then inserts at 2 and 3, giving [a,d,b,c,e].
                if (thisFolder == targetEntity)
                {
                    Move(indexes, targetIndex);
                }
                else
                {
                    Debug.Assert(targetEntity != null, "targetEntity is null");
                    // Across folders the shift stays 0, because removing from this folder does not
                    // change positions in the target; a null or non-Folder target reaches base
                    // Move as null and is rejected with ArgumentNullException.
                    Move(indexes, targetEntity, targetCollection, targetIndex);
                }
            }
        }

        protected override DocumentEntity GetEntity(IDocument value)
        {
            var doc = value as Document;
            if (doc == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "value");
            }

            // The base class compares this entity with AreEntitiesEqual in IndexOf, Contains and
            // GetWrapperAt, so it must be the same instance that is held in Entities.
            return doc.UnloadedEntity;
        }

        protected override IDocument GetDeepCopy(IDocument item)
        {
            var doc = item as Document;
            if (doc == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
            }

            // Insert and the indexer setter store this clone, built in this folder's context, and
            // not the caller's instance.
            var newDoc = doc.Clone(AssociationParent.Context);
            return newDoc;
        }

        protected override void SetEntity(int index, DocumentEntity entity)
        {
            AssociationParent.SetDocument(index, entity);
        }

        protected override void InsertEntity(int index, IDocument item)
        {
            var doc = item as Document;
            if (doc == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
            }

            // InternalInsert has already put the wrapper into InnerList, so the entity goes in at
            // the same index to keep both lists aligned.
            AssociationParent.InsertDocument(index, GetEntity(item));
            doc.ParentFolder = _parent;
        }

        protected override void RemoveEntityAssociation(IDocument item)
        {
            var doc = item as Document;
            if (doc == null)
            {
                throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
            }

            // Both proxy and loaded documents lose the folder association, but only loaded ones
            // get their ParentFolder cleared.
            if (!doc.IsProxy)
            {
                doc.ParentFolder = null;
            }

            AssociationParent.RemoveChildAssociation(GetEntity(item));
        }

        protected override bool IsRemoveAllowed(DocumentEntity entity)
        {
            if (base.IsRemoveAllowed(entity))
            {
                // Without an exclusive lock, only a null entity or one with no Id yet can be
                // removed, so a document that was never saved can still be taken out.
                return AssociationParent.Context.FolderLock == FolderLockType.Exclusive
                       || (entity == null || !entity.Id.HasValue);
            }

            return false;
        }

        protected override bool IsClearAllowed()
        {
            return base.IsClearAllowed() && AssociationParent.Context.FolderLock == FolderLockType.Exclusive;
        }

        protected override IList<IDocument> CreateWrappers(IList<DocumentEntity> entities)
        {
            // Each wrapper is read-only when the folder is read-only or not exclusively locked; a
            // single document is also read-only if its entity is not initialized in the session or
            // has ForceReadOnly set.
            bool hierarchyReadOnly = _parent.FolderEntity.IsReadOnly
                        || _parent.FolderEntity.Context.FolderLock != FolderLockType.Exclusive;

            return entities.Select(doc => new Document(doc, _parent, hierarchyReadOnly || !NHibernateSessionScope.IsInitialized(doc) || doc.ForceReadOnly)).Cast<IDocument>().ToList();
        }

        protected override void ReinitializeItem(IDocument wrapper, DocumentEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
        {
            if (wrapper == null)
            {
                throw new ArgumentNullException("wrapper");
            }

            // Base Reinitialize calls this for each index only after checking that the wrapper and
            // entity counts match.
            var doc = (Document)wrapper;
            doc.UpdateWrapper(entity, context, updatedObjects);
        }

        protected override void EnsureMoveValid(List<IDocument> movedItems, FolderEntity targetContainer)
        {
            // PerformMoveItems calls this before any removal, so an exception here leaves both
            // source and target unchanged.
            var sourceTenantContext = AssociationParent.Context;

            if (sourceTenantContext.FolderLock != FolderLockType.Exclusive)
            {
                throw new RepositoryObjectLockException(Resources.ExclusiveHierarchyLockRequired);
            }

            if(targetContainer.IsReadOnly)
            {
                throw new RepositoryObjectLockException(Resources.ObjectReadOnly);
            }

            if (this._parent.IsDeleted || targetContainer.IsDeleted || (targetContainer.RootFolder != null && targetContainer.RootFolder.IsDeleted))
            {
                throw new RepositoryException(Resources.ObjectIsDeleted);
            }

            if (_parent.FolderEntity.Context.Repository.InMemory)
            {
                // this hole allows to successfully complete the move operation on "empty" folders with no grandchildren records.
                return;
            }

            // Reordering inside the same folder skips this check even in a detached context.
            if (_parent.FolderEntity.Context.Detached && targetContainer != _parent.FolderEntity)
            {
                // The state of the objects is known only if they are initialized (to avoid additional DB calls).
                // If at least one of the objects is not initialized, we prohibit the operation in detached context.
                if (movedItems.Cast<Document>().Any(doc => !NHibernateSessionScope.IsInitialized(doc.UnloadedEntity)
                                                           || _parent.FolderEntity.Context.Session.IsReadOnly(doc.UnloadedEntity)))
                {
                    // While users can't do a big deal in detached context, this restriction protects us
                    // against async scenarios in RA-like clients
                    throw new RepositoryException(Resources.ProxyEntityMoveIsNotAllowed);
                }
            }
        }

    }
}
