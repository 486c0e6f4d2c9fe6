/*
 * Declares a serializable collection of KnownServers items that adds no members to BaseCollection.
 */
#region using directives
using System.Runtime.Serialization;
#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// CollectionDataContract makes data-contract serializers write this type as a list of its
    /// items.
    /// </summary>
    [CollectionDataContract]
    public class KnownServerCollection : BaseCollection<KnownServers>
    {
    }
}
