namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Integration;

    /// <summary>
    /// The s d k folder type identity collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "FolderTypeIdentityCollection")]
    public class FolderTypeIdentityCollection : BaseCollection<FolderTypeIdentity, DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentity>
    {
    }
}
