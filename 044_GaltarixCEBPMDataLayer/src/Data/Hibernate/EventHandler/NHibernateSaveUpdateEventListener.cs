/*
 * Hooks into NHibernate's save-or-update before the default handling. Initialized repository
 * objects get a name generated. Entities without an id are recorded in the interceptor's
 * PersistedEntities, and new repository objects get their last access time updated. For a new
 * ExtensionEntity holding binary data, the link entity between the extension and its repository or
 * page owner is stored in PersistentBinaryReferences under the binary's id, which the flush
 * listener reads.
 */
using System;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using NHibernate.Event;
using NHibernate.Event.Default;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.EventHandler
{
	internal class NHibernateSaveUpdateEventListener : DefaultSaveOrUpdateEventListener
	{
		private static readonly Logger Logger = Logger.GetAssemblyLogger<NHibernateSaveUpdateEventListener>();

		protected override object PerformSaveOrUpdate(SaveOrUpdateEvent @event)
		{
			var entity = @event.Entity as Entity<Guid?>;
			Logger.LogVerbose("NHibernateSaveUpdateEventListener.PerformSaveOrUpdate(). type : {0}, id : {1}.", new object[] { @event.Entity.GetType(), entity != null ? entity.Id : (Guid?) null });
			if (entity != null)
			{
				var repositoryObject = entity as RepositoryObjectEntity;
				if ((repositoryObject != null) && NHibernateUtil.IsInitialized(repositoryObject))
					repositoryObject.GenerateNameIfNeeded();
				if (!entity.Id.HasValue)
				{
					var defaultInterceptor = @event.Session.GetSessionImplementation().Interceptor as DefaultInterceptor;
					if (defaultInterceptor != null)
						defaultInterceptor.PersistedEntities.Add(entity);

					if (repositoryObject != null)
					{
						repositoryObject.UpdateLastAccessTime();
					}
					else
					{
						var dataEntity = entity as ExtensionEntity;
						if ((dataEntity != null) && (dataEntity.BinaryData != null))
						{
							PageEntity pageEntity;
							Entity<Guid?> intermediateEntityProxy = null;
							var repositoryEntity = dataEntity.Owner;
							if (repositoryEntity != null)
							{
								intermediateEntityProxy = repositoryEntity.GetIntermediateExtensionEntity(dataEntity);
							}
							else
							{
								// Without a repository owner, the extension is treated as
								// page-owned, and the page's Parent supplies the context.
								pageEntity = ((IOwnedEntity<PageEntity>)dataEntity).Owner;
								if (pageEntity != null)
								{
									repositoryEntity = pageEntity.Parent;
									intermediateEntityProxy = pageEntity.GetIntermediateExtensionEntity(dataEntity);
								}
							}
							if (repositoryEntity != null && repositoryEntity.Context != null)
							{
								// The indexer overwrites any earlier entry for the same binary id,
								// and the stored link may be null.
								repositoryEntity.Context.PersistentBinaryReferences[dataEntity.BinaryData.Id] = intermediateEntityProxy;
							}
						}
					}
				}
			}
			return base.PerformSaveOrUpdate(@event);
		}
	}
}
