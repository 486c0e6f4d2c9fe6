namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMDocumentPackTemplateIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentPackTemplateIdentityCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMDocumentPackTemplateIdentity, DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentity>
    {
    }
}
