using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// Collection derived from BaseCollection that can hold EntityFields
	/// </summary>
    [CollectionDataContract]
    public class EntityFieldCollection : BaseCollection<EntityField>
    {
    }
}
