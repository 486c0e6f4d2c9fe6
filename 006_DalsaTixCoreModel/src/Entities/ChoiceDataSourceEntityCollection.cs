namespace DalsaTix.Core.Model.Entities
{
    using DalsaTix.Common;
    using System.Runtime.Serialization;

    /// <summary>
    /// Data contract collection so choice data sources serialize as a list.
    /// </summary>
    [CollectionDataContract]
    public class ChoiceDataSourceEntityCollection : BaseCollection<ChoiceDataSourceEntity>
    {
    }
}
