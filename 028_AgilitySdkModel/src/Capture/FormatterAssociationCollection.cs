/*
 * Data-contract collection of FormatterAssociation entries, typed by its base class against the
 * core model's matching element type.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Name="FormatterAssociationCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class FormatterAssociationCollection : Agility.Sdk.Model.BaseCollection<FormatterAssociation, DalsaTix.Core.Model.Capture.FormatterAssociation>
    {
    }
}
