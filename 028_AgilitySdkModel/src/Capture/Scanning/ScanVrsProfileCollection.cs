namespace Agility.Sdk.Model.Capture.Scanning
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ScanVrsProfileCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScanVrsProfileCollection : BaseCollection<Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile, DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfile>
    {
    }
}
