using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Server;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Job Service with a tenant connection configuration.
    /// This interface is the same as the interface for Job Service on a Server, so any usages of Job Service can use this interface instead
    /// and still be executed in the context of the tenant.
    /// </summary>
    public interface IJobServiceForTenant : System.IDisposable
    {
        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Jobs.IJobService.SuspendJob"/>
        void SuspendJob(TenantInformation tenantInfo, JobIdentity jobIdentity, JobNote jobNote);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Jobs.IJobService.AddJobNote"/>
        void AddJobNote(TenantInformation tenantInfo, JobIdentity jobIdentity, NoteInfo noteInfo);
    }
}
