namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.TextLineCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TextLineCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TextLineCollection : BaseCollection<Agility.Sdk.Model.Capture.TextLine, DalsaTix.Core.Model.Capture.TextLine>
    {
    }
}
