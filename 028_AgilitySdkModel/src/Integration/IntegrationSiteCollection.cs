namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// Defines a collection of IntegrationSiteModel objects.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationSiteCollection", Namespace = SdkUri.Value)]
    public class IntegrationSiteCollection : BaseCollection<IntegrationSite, Cor.IntegrationSite>
    {
        /// <summary>
        /// IntegrationSiteCollection Constructor.
        /// </summary>
        public IntegrationSiteCollection()
        {
        }
    }
}
