/*
 * Data-contract collection of AssociatedFolderType entries, typed by its base class against the
 * core model's matching element type.
 */
namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    [CollectionDataContract(Name="AssociatedFolderTypeCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class AssociatedFolderTypeCollection : Agility.Sdk.Model.BaseCollection<AssociatedFolderType, DalsaTix.Core.Model.Capture.AssociatedFolderType>
    {
    }
}
