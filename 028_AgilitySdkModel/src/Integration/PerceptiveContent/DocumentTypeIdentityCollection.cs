namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Integration;

    /// <summary>
    /// The s d k document type identity collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "DocumentTypeIdentityCollection")]
    public class DocumentTypeIdentityCollection : BaseCollection<DocumentTypeIdentity, DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentity>
    {
    }
}
