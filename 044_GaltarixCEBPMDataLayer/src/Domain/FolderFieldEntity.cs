/*
 * Folder variant of the repository object field link; it adds no members.
 */
namespace Galtarix.CEBPM.DataLayer.Domain
{
	public class FolderFieldEntity : RepositoryObjectFieldEntity
	{
	}
}
