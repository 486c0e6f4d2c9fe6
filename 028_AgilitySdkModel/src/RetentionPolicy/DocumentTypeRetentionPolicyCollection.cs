namespace Agility.Sdk.Model.RetentionPolicy
{
    using System.Runtime.Serialization;
    using CoreModel = DalsaTix.Core.Model.RetentionPolicy;
    using CoreConstants = DalsaTix.Core.Model.Enumerations;
    using Agility.Common.Validation;

    /// <summary>
    /// Represent document type retention policy collection.
    /// </summary>
    [CollectionDataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "DocumentTypeRetentionPolicyCollection")]
    public class DocumentTypeRetentionPolicyCollection : BaseCollection<DocumentTypeRetentionPolicy, CoreModel.DocumentTypeRetentionPolicy>
    {
    }
}
