namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageMaskCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PageMaskCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageMaskCollection : BaseCollection<Agility.Sdk.Model.Capture.PageMask, DalsaTix.Core.Model.Capture.PageMask>
    {
    }
}
