/*
 * Adjusts binary, folder and extension entities before NHibernate's default flush handling of each
 * entity. For a BinaryEntity, it decides whether the binary is still assigned, using the shared
 * binary context and the session's DefaultInterceptor. Loaded orphans are then deleted, while
 * binaries to be evicted are removed from the session and the context, and the base flush is
 * skipped for them. Folders get their document order reserialized and their CascadeRootId synced.
 * Deleted extensions are deleted from the session.
 */
using System;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Event.Default;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.EventHandler
{
	internal class NHibernateFlushEntityEventListener : DefaultFlushEntityEventListener
	{
		private static readonly Logger Logger = Logger.GetAssemblyLogger<NHibernateFlushEntityEventListener>();

		public override void OnFlushEntity(FlushEntityEvent @event)
		{
			Logger.LogVerbose("NHibernateFlushEntityEventListener.OnFlushEntity(). type : {0}, id : {1}.", @event.Entity.GetType(), @event.EntityEntry != null ? @event.EntityEntry.Id : null);
			
			var binary = @event.Entity as BinaryEntity;
			var interceptor = @event.Session.Interceptor as DefaultInterceptor;
			if (binary != null)
			{
				// Assignment starts from the orphan flag, and Reassigned is cleared on every flush
				// of a binary.
				var assigned = !binary.IsOrphan;
				binary.Reassigned = false;
				// Chunked Entities that are not Orphan yet because of the Session Cache but are evicted from other session caches. Set orphan if not exist else proceed.
				if ((!binary.IsOrphan) && (binary.Context != null) && binary.Context.AttachedBinaries.ContainsKey(binary.Id))
				{
					assigned = !binary.Context.DetachedBinaries.ContainsKey(binary.Id);

					IChildEntity<Entity<Guid?>, FolderEntity> binaryOwner = null;
					if (binary.Context.BinaryOwners.TryGetValue(binary.Id, out binaryOwner) && binaryOwner != null)
					{
						// 'FolderEntity' without parent and root container is kind of RootFolder
						var folder = binaryOwner as FolderEntity;
						// The root is the folder itself when it has neither a parent nor a root
						// container, otherwise the owner's RootContainer. The binary stays
						// assigned only while that root has an id and is not deleted.
						var rootFolder = ((folder != null) && (binaryOwner.Parent == null) && (binaryOwner.RootContainer == null)) ? folder : binaryOwner.RootContainer;
						assigned = (rootFolder != null) && rootFolder.Id.HasValue && !rootFolder.IsDeleted;

					}
					if (!assigned)
					{
						binary.IsOrphan = true;
                    }
				}

				// Trigger-deleted binaries are evicted rather than deleted. An unassigned orphan
				// whose recorded referencing entity is in the interceptor's DeletedEntities is
				// evicted too.
				var evict = binary.DeletionType == DeletionType.ByTrigger;
				if (binary.IsOrphan)
				{
					if (binary.Id != null && binary.Context != null && !assigned && interceptor != null)
					{
						Entity<Guid?> originalEntity = null;
						if (binary.Context.PersistentBinaryReferences.TryGetValue(binary.Id, out originalEntity) && originalEntity != null)
						{
							evict = interceptor.DeletedEntities.Contains(originalEntity) || evict;
						}
					}
				}

				// Only loaded orphans that were not newly persisted in this session and have no
				// ChunkedDataId are deleted. Their DeletionType becomes Manual, and the last
				// branch turns Manual into Auto.
				if (!evict && 
					binary.IsOrphan && 
					(@event.EntityEntry.Status == Status.Loaded) &&
					(interceptor != null) && !interceptor.PersistedEntities.Contains(binary) && 
					string.IsNullOrEmpty(binary.ChunkedDataId))
				{
					@event.Session.Delete(binary);
					binary.DeletionType = DeletionType.Manual;
				}
				else if (evict)
				{
					@event.Session.Evict(binary);
					if (binary.Context != null)
					{
						// Remove binary from Binary Context
						binary.Context.EvictBinaryEntity(binary);
					}
					// Returning here skips base.OnFlushEntity for the evicted binary.
					return;
				}
				else if (binary.DeletionType == DeletionType.Manual)
				{
					binary.DeletionType = DeletionType.Auto;
				}
			}

			var folderEntity = @event.Entity as FolderEntity;
			if (folderEntity != null)
			{
				if (folderEntity.DocumentsSorted)
				{
                    folderEntity.DocumentsOrder = folderEntity.SerializeDocumentsOrder();
				}

				// A folder without a RootFolder uses its own id as the cascade root.
				var rootId = (folderEntity.RootFolder ?? folderEntity).Id;
				if (rootId.HasValue && folderEntity.CascadeRootId != rootId)
				{
					folderEntity.CascadeRootId = rootId;
				}
            }

			var extensionEntity = @event.Entity as ExtensionEntity;
			if(extensionEntity != null && extensionEntity.IsDeleted)
			{
				@event.Session.Delete(extensionEntity);
			}

			base.OnFlushEntity(@event);
		}
	}
}
