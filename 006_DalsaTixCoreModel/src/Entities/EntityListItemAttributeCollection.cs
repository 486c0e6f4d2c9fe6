namespace DalsaTix.Core.Model.Entities
{
    using DalsaTix.Common;

    /// <summary>
    /// Typed collection of list item attributes, without the data contract attribute the other
    /// entity collections carry.
    /// </summary>
    public class EntityListItemAttributeCollection : BaseCollection<EntityListItemAttribute>
    {
    }
}
