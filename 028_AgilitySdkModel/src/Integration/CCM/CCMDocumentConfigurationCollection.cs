namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentConfigurationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMDocumentConfigurationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentConfigurationCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMDocumentConfiguration, DalsaTix.Core.Model.Integration.CCM.CCMDocumentConfiguration>
    {
    }
}
