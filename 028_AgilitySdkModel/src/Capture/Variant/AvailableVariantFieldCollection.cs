namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Server;

    /// <summary>
    /// Defines a collection of <see cref="AvailableVariantField"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AvailableVariantFieldCollection : BaseCollection<AvailableVariantField, DalsaTix.Core.Model.Capture.Variant.AvailableVariantField>
    {
    }
}
