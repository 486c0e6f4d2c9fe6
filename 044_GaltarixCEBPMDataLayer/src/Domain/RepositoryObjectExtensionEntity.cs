/*
 * Abstract link from a repository object to an extension entity, with folder and document subtypes
 * declared through SubType attributes.
 */
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
	[ObjectType]
	[SubType(Type = typeof(FolderExtensionEntity))]
	[SubType(Type = typeof(DocumentExtensionEntity))]
	public abstract class RepositoryObjectExtensionEntity : IntermediateEntity<RepositoryObjectEntity, ExtensionEntity>
	{
		protected RepositoryObjectExtensionEntity()
		{
		}
	}
}
