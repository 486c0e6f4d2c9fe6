namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfigurationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMDocumentFormConfigurationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentFormConfigurationCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMDocumentFormConfiguration, DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration>
    {
    }
}
