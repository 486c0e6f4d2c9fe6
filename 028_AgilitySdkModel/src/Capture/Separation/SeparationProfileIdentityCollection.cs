namespace Agility.Sdk.Model.Capture.Separation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SeparationProfileIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationProfileIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity, DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity>
    {
    }
}
