/*
 * Serializes lists of CCMPackData as a data contract collection, adding no members to
 * BaseCollection.
 */
namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = ServiceConstants.WEBNAMESPACE)]
    public class CCMPackDataCollection : BaseCollection<CCMPackData>
    {
    }
}
