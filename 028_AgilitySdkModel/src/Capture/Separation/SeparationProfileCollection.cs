namespace Agility.Sdk.Model.Capture.Separation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Separation.SeparationProfileCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SeparationProfileCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationProfileCollection : BaseCollection<Agility.Sdk.Model.Capture.Separation.SeparationProfile, DalsaTix.Core.Model.Capture.Separation.SeparationProfile>
    {
    }
}
