/*
 * A serializable collection of RelayState entries.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Authentication.Saml
{
    [CollectionDataContract]
    public class RelayStateCollection : BaseCollection<RelayState>
    {
    }
}
