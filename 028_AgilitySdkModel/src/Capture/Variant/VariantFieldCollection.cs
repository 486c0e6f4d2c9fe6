namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Server;

    /// <summary>
    /// Defines a collection of <see cref="VariantField"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = Namespaces.ServiceNamespace)]
    public class VariantFieldCollection : BaseCollection<VariantField, DalsaTix.Core.Model.Capture.Variant.VariantField>
    {
    }
}
