using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.Tenants
{
    /// <summary>
    /// Collection of <see cref="DocumentTypeRetentionPolicy"/>
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentTypeRetentionPolicyCollection")]
    public class DocumentTypeRetentionPolicyCollection : BaseCollection<DocumentTypeRetentionPolicy, DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy>
    { }
}
