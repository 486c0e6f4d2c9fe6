namespace DalsaTix.Core.Model.Capture.Variant
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Type used for representing a variant field identity collection
    /// </summary>
    [CollectionDataContract]
    public class VariantFieldIdentityCollection : BaseCollection<VariantFieldIdentity>
    {
    }
}
