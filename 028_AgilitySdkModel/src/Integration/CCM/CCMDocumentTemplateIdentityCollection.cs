namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMDocumentTemplateIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentTemplateIdentityCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentity, DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity>
    {
    }
}
