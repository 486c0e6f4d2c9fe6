using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// Collection derived from BaseCollection that can hold DataFieldEntities
	/// </summary>
	[CollectionDataContract]
	public class DataFieldEntityCollection : BaseCollection<DataFieldEntity>
	{
	}
}
