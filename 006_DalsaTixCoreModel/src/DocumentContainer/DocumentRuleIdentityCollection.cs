namespace DalsaTix.Core.Model.DocumentContainer
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents Identity nature of DocumentRuleIdentity.
    /// </summary>
    [CollectionDataContract]
    public class DocumentRuleIdentityCollection : BaseCollection<DocumentRuleIdentity>
    {
    }
}
