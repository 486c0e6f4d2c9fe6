namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.DocumentIdentity, DalsaTix.Core.Model.Capture.DocumentIdentity>
    {
    }
}
