namespace DalsaTix.Core.Model.Entities
{
    using System.Runtime.Serialization;
    using DalsaTix.Common;

    /// <summary>
    /// Data contract collection so entity instances serialize as a list.
    /// </summary>
    [CollectionDataContract]
    public class SPPEntityInstanceCollection : BaseCollection<SPPEntityInstance>
    {
    }
}
