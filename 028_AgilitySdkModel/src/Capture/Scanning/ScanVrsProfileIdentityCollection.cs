namespace Agility.Sdk.Model.Capture.Scanning
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ScanVrsProfileIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScanVrsProfileIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity>
    {
    }
}
