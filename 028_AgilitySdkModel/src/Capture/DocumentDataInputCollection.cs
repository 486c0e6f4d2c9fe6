namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentDataInputCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DocumentDataInputCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentDataInputCollection : BaseCollection<Agility.Sdk.Model.Capture.DocumentDataInput, DalsaTix.Core.Model.Capture.DocumentDataInput>
    {
    }
}
