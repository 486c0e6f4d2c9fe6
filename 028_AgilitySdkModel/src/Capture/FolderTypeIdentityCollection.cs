namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FolderTypeIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FolderTypeIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.FolderTypeIdentity, DalsaTix.Core.Model.Capture.FolderTypeIdentity>
    {
    }
}
