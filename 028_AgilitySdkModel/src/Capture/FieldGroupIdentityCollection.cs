namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FieldGroupIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FieldGroupIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldGroupIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.FieldGroupIdentity, DalsaTix.Core.Model.Capture.FieldGroupIdentity>
    {
    }
}
