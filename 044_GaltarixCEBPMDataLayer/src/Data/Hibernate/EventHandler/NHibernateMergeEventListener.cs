/*
 * Extends NHibernate's merge. Before the base merge, it generates a name for an initialized
 * repository object. Afterwards, a result that newly received an id is added to the interceptor's
 * PersistedEntities, which the flush listener checks, and gets its last access time updated.
 * Merged folders get their document order reserialized, and merged fields are set again on their
 * table. Both CopyValues overloads copy OriginalId from the source to the merge target.
 */
using System;
using System.Collections;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Event.Default;
using NHibernate.Persister.Entity;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.EventHandler
{
	internal class NHibernateMergeEventListener : DefaultMergeEventListener
	{
		private static readonly Logger Logger = Logger.GetAssemblyLogger<NHibernateMergeEventListener>();

		public override void OnMerge(MergeEvent @event, IDictionary copiedAlready)
		{
			var originalEntity = @event.Original as Entity<Guid?>;
			Logger.LogVerbose("{0}.{1}(). type : {2}, id : {3}.", new object[] { GetType().GetBaseName(), "OnMerge", @event.Original.GetType(), originalEntity != null ? originalEntity.Id : (Guid?) null });
			var repositoryObject = originalEntity as RepositoryObjectEntity;
			// IsInitialized skips uninitialized proxies, so naming does not force them to load.
			if ((repositoryObject != null) && NHibernateUtil.IsInitialized(repositoryObject))
				repositoryObject.GenerateNameIfNeeded();

			base.OnMerge(@event, copiedAlready);

			var mergeEntity = @event.Result as Entity<Guid?>;
			// A merge counts as newly persisted only when the original had no id and the result
			// has one.
			if ((originalEntity != null) && !originalEntity.Id.HasValue && (mergeEntity != null) && mergeEntity.Id.HasValue)
			{
				var defaultInterceptor = (@event.Session as ISession).GetSessionImplementation().Interceptor as DefaultInterceptor;
				if (defaultInterceptor != null)
					defaultInterceptor.PersistedEntities.Add(mergeEntity);

				var entity = mergeEntity as RepositoryObjectEntity;
				if (entity != null)
					entity.UpdateLastAccessTime();
			}
			
			var folderEntity = @event.Result as FolderEntity;
			if (folderEntity != null)
			{
				folderEntity.DocumentsSorted = true;
				folderEntity.DocumentsOrder = folderEntity.SerializeDocumentsOrder();
			}

			var fieldEntity = @event.Result as FieldEntity;
			if (fieldEntity != null && fieldEntity.Table != null)
			{
				fieldEntity.Table.SetField(fieldEntity);
			}
		}

		protected override void CopyValues(IEntityPersister persister, object entity, object target, ISessionImplementor source, IDictionary copyCache)
		{
			base.CopyValues(persister, entity, target, source, copyCache);
			CopyOriginalId(entity, target);
		}

		protected override void CopyValues(IEntityPersister persister, object entity, object target, ISessionImplementor source, IDictionary copyCache, NHibernate.Type.ForeignKeyDirection foreignKeyDirection)
		{
			base.CopyValues(persister, entity, target, source, copyCache, foreignKeyDirection);
			CopyOriginalId(entity, target);
		}

		private static void CopyOriginalId(object entity, object target)
		{
			var transfer = entity as ITransferableEntity;
			if (transfer != null)
			{
				// A null OriginalId on the source leaves the target's value unchanged. The target
				// is cast directly, so it must also implement ITransferableEntity.
				if (transfer.OriginalId.HasValue)
					((ITransferableEntity)target).OriginalId = transfer.OriginalId;
			}
		}
	}
}
