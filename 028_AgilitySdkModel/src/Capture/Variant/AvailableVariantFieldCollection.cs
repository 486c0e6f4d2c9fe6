namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Server;

    /// <summary>
    /// Defines a collection of <see cref="AvailableVariantField"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = Namespaces.ServiceNamespace)]
    public class AvailableVariantFieldCollection : BaseCollection<AvailableVariantField, DalsaTix.Core.Model.Capture.Variant.AvailableVariantField>
    {
    }
}
