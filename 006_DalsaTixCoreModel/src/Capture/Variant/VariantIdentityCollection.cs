namespace DalsaTix.Core.Model.Capture.Variant
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Type used for representing a Variant identity collection
    /// </summary>
    [CollectionDataContract]
    public class VariantIdentityCollection : BaseCollection<VariantIdentity>
    {
    }
}
