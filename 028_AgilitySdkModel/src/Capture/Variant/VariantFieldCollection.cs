namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Server;

    /// <summary>
    /// Defines a collection of <see cref="VariantField"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariantFieldCollection : BaseCollection<VariantField, DalsaTix.Core.Model.Capture.Variant.VariantField>
    {
    }
}
