namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageImageDataCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PageImageDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageImageDataCollection : BaseCollection<Agility.Sdk.Model.Capture.PageImageData, DalsaTix.Core.Model.Capture.PageImageData>
    {
    }
}
