namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FieldIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FieldIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.FieldIdentity, DalsaTix.Core.Model.Capture.FieldIdentity>
    {
    }
}
