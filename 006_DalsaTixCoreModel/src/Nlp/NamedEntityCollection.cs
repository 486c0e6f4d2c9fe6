/*
 * Serializable collection of NamedEntity items, built on BaseCollection with no members of its
 * own.
 */
namespace DalsaTix.Core.Model.Nlp
{
    using System.Runtime.Serialization;

    using DalsaTix.Common;

    [CollectionDataContract]
    public class NamedEntityCollection : BaseCollection<NamedEntity>
    {
    }
}
