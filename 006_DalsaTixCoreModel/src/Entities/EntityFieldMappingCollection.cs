namespace DalsaTix.Core.Model.Entities
{
    using System.Runtime.Serialization;
    using DalsaTix.Common;

    /// <summary>
    /// Data contract collection so field mappings serialize as a list.
    /// </summary>
    [CollectionDataContract]
    public class EntityFieldMappingCollection : BaseCollection<EntityFieldMapping>
    {
    }
}
