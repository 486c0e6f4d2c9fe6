using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// Collection derived from base class that can hold EntityDefinitionRelationships
	/// </summary>
	[CollectionDataContract]
	public class EntityDefinitionRelationshipCollection : BaseCollection<EntityDefinitionRelationship>
	{
	}
}
