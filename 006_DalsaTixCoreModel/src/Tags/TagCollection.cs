/*
 * Serializable collection of Tag objects with no members of its own.
 */
#region namespaces

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Tags
{
    [CollectionDataContract]
    public class TagCollection : BaseCollection<Tag>
    {
    }
}
