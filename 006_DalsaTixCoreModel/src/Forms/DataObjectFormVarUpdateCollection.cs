/*
 * Data-contract collection of DataObjectFormVarUpdate items that adds no members to its base.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Variables;
    [CollectionDataContract]
    public class DataObjectFormVarUpdateCollection : BaseCollection<DataObjectFormVarUpdate>
    {
    }
}
