/*
 * A collection of LinkedCase items, marked so that data contracts serialize it as a collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaseProcesses
{
    [CollectionDataContract]
    public class LinkedCaseCollection : BaseCollection<LinkedCase>
    {
    }
}
