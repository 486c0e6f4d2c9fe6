namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// Defines a collection of IntegrationSiteModel objects.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationSiteCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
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
