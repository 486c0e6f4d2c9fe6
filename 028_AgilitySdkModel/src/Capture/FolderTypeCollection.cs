namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FolderTypeCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FolderTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeCollection : BaseCollection<Agility.Sdk.Model.Capture.FolderType, DalsaTix.Core.Model.Capture.FolderType>
    {
    }
}
