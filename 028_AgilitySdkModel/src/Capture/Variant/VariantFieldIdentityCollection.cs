namespace Agility.Sdk.Model.Capture.Variant
{
    using System.Runtime.Serialization;
    using Server;

    /// <summary>
    /// Defines a collection of <see cref="VariantFieldIdentity"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariantFieldIdentityCollection : BaseCollection<VariantFieldIdentity, DalsaTix.Core.Model.Capture.Variant.VariantFieldIdentity>
    {
    }
}
