/*
 * Data-contract list of query associations that adds no members of its own.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class QueryAssociationCollection : BaseCollection<QueryAssociation>
    {
    }
}
