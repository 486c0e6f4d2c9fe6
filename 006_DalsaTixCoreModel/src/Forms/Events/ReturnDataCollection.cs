/*
 * A data-contract collection of ReturnData items with no extra members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [CollectionDataContract]
    public class ReturnDataCollection : BaseCollection<ReturnData>
    {
    }
}
