namespace Agility.Sdk.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfigurationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CCMDocumentPackageConfigurationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentPackageConfigurationCollection : BaseCollection<Agility.Sdk.Model.Integration.CCM.CCMDocumentPackageConfiguration, DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfiguration>
    {
    }
}
