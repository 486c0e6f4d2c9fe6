/*
 * Serializes lists of CCMDataBackboneField as a data contract collection, adding no members to
 * BaseCollection.
 */
namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace = ServiceConstants.WEBNAMESPACE)]
    public class CCMDataBackboneFieldCollection : BaseCollection<CCMDataBackboneField>
    {
    }
}
