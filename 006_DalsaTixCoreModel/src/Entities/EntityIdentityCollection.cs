namespace DalsaTix.Core.Model.Entities
{
    using DalsaTix.Common;
    using System.Runtime.Serialization;

    /// <summary>
    /// Data contract collection so entity identities serialize as a list.
    /// </summary>
    [CollectionDataContract]
    public class EntityIdentityCollection : BaseCollection<EntityIdentity>
    {
    }
}
