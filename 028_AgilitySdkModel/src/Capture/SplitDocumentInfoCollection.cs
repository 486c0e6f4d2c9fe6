namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.SplitDocumentInfoCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SplitDocumentInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SplitDocumentInfoCollection : BaseCollection<Agility.Sdk.Model.Capture.SplitDocumentInfo, DalsaTix.Core.Model.Capture.SplitDocumentInfo>
    {
    }
}
