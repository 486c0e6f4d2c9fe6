/*
 * Serializable collection of JobDocument items, with behavior inherited from BaseCollection.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.DocumentSet
{
    [CollectionDataContract]
    public class JobDocumentCollection : BaseCollection<JobDocument>
    {
    }
}
