/*
 * Data-contract collection of BusinessRuleAssociation entries, typed by its base class against the
 * core model's matching element type.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Name="BusinessRuleAssociationCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleAssociationCollection : Agility.Sdk.Model.BaseCollection<BusinessRuleAssociation, DalsaTix.Core.Model.Capture.BusinessRuleAssociation>
    {
    }
}
