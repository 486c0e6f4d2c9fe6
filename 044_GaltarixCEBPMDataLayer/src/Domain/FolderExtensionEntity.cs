/*
 * Folder variant of the repository object extension link; it adds no members.
 */
namespace Galtarix.CEBPM.DataLayer.Domain
{
	public class FolderExtensionEntity : RepositoryObjectExtensionEntity
	{
	}
}
