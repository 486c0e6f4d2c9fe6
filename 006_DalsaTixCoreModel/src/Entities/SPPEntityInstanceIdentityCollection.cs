namespace DalsaTix.Core.Model.Entities
{
    using System.Runtime.Serialization;
    using DalsaTix.Common;

    /// <summary>
    /// Data contract collection so instance identities serialize as a list.
    /// </summary>
    [CollectionDataContract]
    public class SPPEntityInstanceIdentityCollection : BaseCollection<SPPEntityInstanceIdentity>
    {
    }
}
