using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// Collection derived from BaseCollection that can hold EntityRefs
	/// </summary>
	[CollectionDataContract]
	public class EntityRefCollection : BaseCollection<Entities.EntityRef>
	{
		/// <summary>
		/// Find the Entityref with the specified id
		/// </summary>
		/// <param name="findEntity"></param>
		/// <returns></returns>
		public EntityRef FindEntityBasedOnId(EntityRef findEntity)
		{
			// The first reference with an equal ID is returned, or null when none matches;
			// findEntity must not be null.
			return Find(tempEntity => tempEntity.ID == findEntity.ID);
		}
	}
}
