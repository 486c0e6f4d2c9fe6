namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageTextOcrCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PageTextOcrCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageTextOcrCollection : BaseCollection<Agility.Sdk.Model.Capture.PageTextOcr, DalsaTix.Core.Model.Capture.PageTextOcr>
    {
    }
}
