/*
 * Serializable list of ArtefactCompareResult entries built on BaseCollection.
 */
namespace DalsaTix.Core.Model.Compare
{
    using System.Runtime.Serialization;

[CollectionDataContract]
    public class ArtefactCompareResultCollection : BaseCollection<ArtefactCompareResult>
    {
    }
}
