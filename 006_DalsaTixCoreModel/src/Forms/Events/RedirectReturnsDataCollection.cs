/*
 * A data-contract collection of RedirectReturns items that adds no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [CollectionDataContract]
    public class RedirectReturnsDataCollection : BaseCollection<RedirectReturns>
    {
    }
}
