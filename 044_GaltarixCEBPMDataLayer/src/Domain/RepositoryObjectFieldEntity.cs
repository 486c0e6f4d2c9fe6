/*
 * Links a repository object to a field entity and exposes the link's position in the owner's field
 * list.
 */
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
	[ObjectType]
	[SubType(Type = typeof(FolderFieldEntity))]
	[SubType(Type = typeof(DocumentFieldEntity))]
	public class RepositoryObjectFieldEntity : IntermediateEntity<RepositoryObjectEntity, FieldEntity>
	{
		[ObjectTypeMember(Version = 2)]
		public virtual int Index
		{
			get
			{
				if (Owner == null)
				{
					return -1;
				}
				// The index is looked up in the owner's ObjFields (-1 without an owner), and the
				// setter discards any assigned value.
				return Owner.ObjFields.IndexOf(this);
			}
			set
			{
			}
		}
	}
}
