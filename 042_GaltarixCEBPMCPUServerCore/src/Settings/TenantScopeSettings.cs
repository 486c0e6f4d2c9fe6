/*
 * Carries the data layer repository opened for a tenant's settings.
 */
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class TenantScopeSettings
    {
        public IRepository DataLayerRepository { get; set; }
    }
}
