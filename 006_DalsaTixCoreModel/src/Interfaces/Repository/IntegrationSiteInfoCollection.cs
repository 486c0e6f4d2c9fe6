/*
 * A data-contract collection of integration sites, holding IntegrationSite items from the
 * Integration namespace.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [CollectionDataContract]
    public class IntegrationSiteInfoCollection : BaseCollection<DalsaTix.Core.Model.Integration.IntegrationSite>
    {
    }
}
