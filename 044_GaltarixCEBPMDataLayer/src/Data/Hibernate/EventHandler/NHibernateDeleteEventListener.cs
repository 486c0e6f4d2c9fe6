using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Event.Default;
using NHibernate.Persister.Collection;
using NHibernate.Persister.Entity;

using Logger = Galtarix.CEBPM.DataLayer.Common.Diagnostics.Logger;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.EventHandler
{
    /// <summary>
    /// <see cref="IDeleteEventListener"/> that handles the delete event.
    /// </summary>
    internal class NHibernateDeleteEventListener : DefaultDeleteEventListener
    {
        /// <summary>
        /// Default logger.
        /// </summary>
        private static readonly Logger Logger = Logger.GetAssemblyLogger<NHibernateDeleteEventListener>();

        /// <summary>
        /// Performs operations requested when an entity is deleted.
        /// </summary>
        /// <param name="session">The event source session.</param>
        /// <param name="entity">The entity being deleted.</param>
        /// <param name="entityEntry">The entity's entry in the <see cref="IPersistenceContext"/>.</param>
        /// <param name="isCascadeDeleteEnabled">Whether the entity is to be cascade deleted.</param>
        /// <param name="persister">The entity's persister instance.</param>
        /// <param name="transientEntities">The cache of entities that are transient when this event first occurred.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Parameters left for future changes.")]
        protected override void DeleteEntity(IEventSource session, object entity, EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            // Dispatches on the runtime type of the entity. Order matters: each branch is tested
            // before the more general ones below it, and the first match wins.
            Logger.LogVerbose("NHibernateDeleteEventListener.DeleteEntity(). type : {0}, id : {1}.", entity.GetType(), (entityEntry != null ? entityEntry.Id : null));

            if (entity is FolderEntity)
            {
                this.ProcessFolderEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
            }
            else if (entity is DocumentEntity)
            {
                this.ProcessDocumentEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
            }
            else if (entity is RepositoryObjectExtensionEntity || entity is PageExtensionEntity)
            {
                // Both intermediate extension kinds share one handler, which detaches their
                // ExtensionEntity before the base delete runs.
                this.ProcessIntermediateExtensionEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
            }
            else if (entity is ExtensionEntity)
            {
                //// Do nothing since should be deleted by db trigger.
                return; // --> do not update DefaultInterceptor.DeletedEntities since ExtensionTable is a NotTracked entity.
            }
            else if (entity is PageEntity)
            {
                // PageEntity is tested only after the extension types, so a page extension never
                // reaches this branch.
                this.ProcessPageEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
            }
            else if (entity is BinaryEntity)
            {
                // A true result means the binary was already cascaded by hand and marked orphaned.
                // It must then skip both DeletedEntities and base.DeleteEntity.
                bool shoudlStopProcessing = this.ProcessBinaryEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
                if (shoudlStopProcessing)
                {
                    // do not update DefaultInterceptor.DeletedEntities in this case!
                    // data for Azure storage will be deleted in DefaultInterceptor.OnTransactionCompleted method
                    return; 
                }
            }
            else
            {
                // Any entity not matched above falls through to here. Only a DocumentField with a
                // loaded Entity gets extra handling before the normal delete.
                DocumentFieldEntity documentField = entity as DocumentFieldEntity;
                if (documentField != null && documentField.Entity != null)
                {
                    // this code added to resolve deadlocksbetween two delete statements.
                    session.Evict(documentField.Entity);
                }
            }

            // Deleted entities are recorded on the interceptor only when the session uses
            // DefaultInterceptor. Otherwise the recording is skipped silently.
            DefaultInterceptor interceptor = session.Interceptor as DefaultInterceptor;
            if (interceptor != null)
            {
                // This cast throws InvalidCastException for an entity that does not derive from
                // Entity<Guid?>.
                interceptor.DeletedEntities.Add((Entity<Guid?>)entity);
            }

            // This runs after the type-specific fix-ups, so the base delete sees the detached
            // children and adjusted binaries.
            base.DeleteEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
        }

        /// <summary>
        /// Removes matching items in place. It walks backwards so that RemoveAt does not shift
        /// indices that have not been visited yet. A null list throws, and an empty list is a
        /// no-op.
        /// </summary>
        private static void RemoveAll<T>(IList<T> entities, Func<T, bool> predicate)
        {
            if (entities == null)
            {
                throw new ArgumentNullException("entities");
            }

            for (int i = entities.Count - 1; i >= 0; i--)
            {
                if (predicate((T)entities[i]))
                {
                    //// Hibernate proxy issue.
                    entities.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Inherits the parent's Context only when this entity has none of its own. An existing
        /// Context is never overwritten.
        /// </summary>
        private static void FixContext(RepositoryObjectEntity entity)
        {
            if (entity.Context == null && entity.Parent != null)
            {
                entity.Context = entity.Parent.Context;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Parameters left for future changes.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Left as instance member for future changes.")]
        private void ProcessFolderEntity(IEventSource session, object entity, EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            if (entity is FolderEntity)
            {
                // The context is fixed before the children are trimmed, while Parent is still
                // reachable.
                FixContext(entity as FolderEntity);

                var subfolders = (entity as FolderEntity).Subfolders;
                // Drops children whose Parent no longer points to this folder, so the delete does
                // not cascade to items that were moved elsewhere.
                RemoveAll(subfolders, (subfolder) => subfolder.Parent != entity);

                var documents = (entity as FolderEntity).Documents;
                RemoveAll(documents, (document) => document.Parent != entity);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Parameters left for future changes.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Left as instance member for future changes.")]
        private void ProcessDocumentEntity(IEventSource session, object entity, EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            if (entity is DocumentEntity)
            {
                DocumentEntity document = entity as DocumentEntity;
                // The document's Context is set first, because it is passed on to the image file
                // below.
                FixContext(document);

                var pages = document.Pages;
                // Pages reassigned to another document are removed from the collection so they
                // survive this delete.
                RemoveAll(pages, (page) => page.Parent != document);

                // delete file always because of no trigger is defined using
                if (document.ImageFile != null && !string.IsNullOrEmpty(document.ImageFile.Path))
                {
                    // The image file is marked as orphaned with Manual deletion, whether or not a
                    // trigger exists.
                    this.ProcessBinaryDataForAzure(document.ImageFile, document.Context, session);
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Left as instance member for future changes.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Parameters left for future changes.")]
        private void ProcessPageEntity(IEventSource session, object entity, EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            PageEntity page = entity as PageEntity;
            if (page != null)
            {
                if (page.ImageFile != null && !string.IsNullOrEmpty(page.ImageFile.Path))
                {
                    // A page has no Context of its own, so its parent document's Context is used,
                    // or null when the page is detached.
                    this.ProcessBinaryDataForAzure(page.ImageFile, (page.Parent != null) ? page.Parent.Context : null, session);
                }

                // The text-lines binary is handled the same way as the image, independently of it.
                // Either, both or neither may be marked.
                if (page.TextLinesBinaryDataEntity != null && !string.IsNullOrEmpty(page.TextLinesBinaryDataEntity.Path))
                {
                    this.ProcessBinaryDataForAzure(page.TextLinesBinaryDataEntity, (page.Parent != null) ? page.Parent.Context : null, session);
                }
            }
        }

        /// <summary>
        /// Method which perfoms logic of binary entity delete operation
        /// </summary>
        /// <param name="session">The event source session.</param>
        /// <param name="entity">The entity being deleted.</param>
        /// <param name="entityEntry">The entity's entry in the <see cref="IPersistenceContext"/>.</param>
        /// <param name="isCascadeDeleteEnabled">Whether the entity is to be cascade deleted.</param>
        /// <param name="persister">The entity's persister instance.</param>
        /// <param name="transientEntities">The cache of entities that are transient when this event first occurred.</param>
        /// <returns>True if method should break processing of the rest code, otherwise false</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Parameters left for future changes.")]
        private bool ProcessBinaryEntity(IEventSource session, object entity, EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            BinaryEntity binary = entity as BinaryEntity;
            if (binary != null)
            {
                DefaultInterceptor interceptor = session.Interceptor as DefaultInterceptor;

                if (!string.IsNullOrEmpty(binary.Path))
                {
                    // A binary with a stored path is not deleted in this session. It is marked
                    // Auto and orphaned, and then saved through UpdatedEntities.
                    binary.DeletionType = DeletionType.Auto;
                    binary.IsOrphan = true;

                    if (binary.Context != null)
                    {
                        // need for azure storage manager .NET (needdelete.dev.cebpm_img)
                        binary.DeletionToken = binary.Context.RootId;
                    }

                    if (interceptor != null)
                    {
                        interceptor.UpdatedEntities.Add(binary as Entity<Guid?>);
                    }

                    // perform deletion manially
                    this.CascadeBeforeDelete(session, persister, entity, entityEntry, transientEntities);
                    // Cascades are run by hand because base.DeleteEntity is skipped for this
                    // binary, so its dependents would otherwise not be processed.
                    this.CascadeAfterDelete(session, persister, entity, transientEntities);
                    
                    return true; // --> do not update DefaultInterceptor.DeletedEntities in this case! binary will be deleted by trigger
                }
                else
                {
                    // A binary without a path has no stored file to clean up, so it goes through
                    // the normal delete and is flagged for the trigger.
                    binary.DeletionType = DeletionType.ByTrigger;

                    if (interceptor != null)
                    {
                        // attached object with empty reference to binary content
                        interceptor.DetachedEntitiesToDelete.Add(binary as Entity<Guid?>);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Marks a binary whose file must be removed later. The supplied context fills in only a
        /// missing Context, and an existing one is kept.
        /// </summary>
        private void ProcessBinaryDataForAzure(BinaryEntity binary, RepositoryContext context, IEventSource session)
        {
            if (binary.Context == null && context != null)
            {
                binary.Context = context;
            }

            // Manual must be set after any ByTrigger assignment made elsewhere, because
            // ProcessExtensionEntity checks for Manual and will not downgrade it.
            binary.DeletionType = DeletionType.Manual; // - no trigger should be invoked
            binary.IsOrphan = true;
        }

        /// <summary>
        /// When entity is <see cref="RepositoryObjectExtensionEntity"/> or <see cref="PageExtensionEntity"/>, processes its extension entity and detaches it.
        /// </summary>
        /// <param name="session">The event source session.</param>
        /// <param name="entity">The entity being deleted.</param>
        /// <param name="entityEntry">The entity's entry in the <see cref="IPersistenceContext"/>.</param>
        /// <param name="isCascadeDeleteEnabled">Whether the entity is to be cascade deleted.</param>
        /// <param name="persister">The entity's persister instance.</param>
        /// <param name="transientEntities">The cache of entities that are transient when this event first occurred.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Parameters left for future changes.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Left as instance member for future changes.")]
        private void ProcessIntermediateExtensionEntity(IEventSource session, object entity, EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            RepositoryObjectExtensionEntity repositoryExtension = entity as RepositoryObjectExtensionEntity;
            if (repositoryExtension != null)
            {
                RepositoryContext ownerContext = repositoryExtension.Owner != null ? repositoryExtension.Owner.Context : null;
                // Reading ExistsInDatabase assumes entityEntry is not null. A null entry throws
                // here.
                this.ProcessExtensionEntity(session, repositoryExtension.Entity, ownerContext, entityEntry.ExistsInDatabase);

                // The reference is cleared after processing so the base delete does not cascade
                // into the extension, which the database trigger removes.
                repositoryExtension.Entity = null;
            }
            else
            {
                PageExtensionEntity pageExtension = entity as PageExtensionEntity;
                if (pageExtension != null)
                {
                    RepositoryContext ownerContext = null;
                    PageEntity page = pageExtension.Owner;
                    if (page != null && page.Parent != null)
                    {
                        ownerContext = page.Parent.Context;
                    }

                    this.ProcessExtensionEntity(session, pageExtension.Entity, ownerContext, entityEntry.ExistsInDatabase);

                    pageExtension.Entity = null;
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Left as instance member for future changes.")]
        private void ProcessExtensionEntity(IEventSource session, object entity, RepositoryContext ownerContext, bool existInDb)
        {
            ExtensionEntity extension = entity as ExtensionEntity;
            if (extension != null)
            {
                BinaryEntity binary = extension.BinaryData;
                if (binary != null)
                {
                    // Manual is never overwritten. Every other deletion type becomes ByTrigger.
                    if (binary.DeletionType != DeletionType.Manual)
                    {
                        extension.BinaryData.DeletionType = DeletionType.ByTrigger;
                    }

                    // delete file always because of no trigger is defined using (AttributeBinaryTrigger)
                    if (!string.IsNullOrEmpty(binary.Path))
                    {
                        this.ProcessBinaryDataForAzure(binary, ownerContext, session);
                    }
                }

                // A persisted extension is evicted so NHibernate issues no statement for it. A
                // transient one is only flagged IsDeleted.
                if (existInDb)
                {
                    session.Evict(extension);
                }
                else
                {
                    extension.IsDeleted = true;
                }
            }
        }
    }
}
