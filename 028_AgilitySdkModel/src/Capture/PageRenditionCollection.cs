namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageRenditionCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PageRenditionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageRenditionCollection : BaseCollection<Agility.Sdk.Model.Capture.PageRendition, DalsaTix.Core.Model.Capture.PageRendition>
    {
    }
}
