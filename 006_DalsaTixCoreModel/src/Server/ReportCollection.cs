/*
 * Collection data contract holding Report items, with behaviour from BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class ReportCollection : BaseCollection<Report>
    {
    }
}
