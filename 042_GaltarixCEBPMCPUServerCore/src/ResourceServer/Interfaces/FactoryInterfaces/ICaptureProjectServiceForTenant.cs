using System.IO;

using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Capture Project Service with a tenant connection configuration.
    /// This interface is the same as the interface for Project Service on a Server, so any usages of Capture Project Service can use this interface instead
    /// and still be executed in the context of the tenant.
    /// </summary>
    public interface ICaptureProjectServiceForTenant : System.IDisposable
    {
        /// <inheritdoc cref="DalsaTix.Core.Capture.ICaptureProjectService.CSICaptureProjectService.GetDocumentGroupIdentity"/>
        DocumentGroupIdentity GetDocumentGroupIdentity(TenantInformation tenantInfo, DocumentTypeIdentity documentTypeIdentity);

        /// <inheritdoc cref="DalsaTix.Core.Capture.ICaptureProjectService.CSICaptureProjectService.GetDocumentTypeIdentity"/>
        DocumentTypeIdentity GetDocumentTypeIdentity(TenantInformation tenantInfo, ClassificationGroupIdentity classificationGroupIdentity, string documentClassName);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureProjectService.CSICaptureProjectService.GetProjectFolderZip"/>
        Stream GetProjectFolderZip(TenantInformation tenantInfo, ProjectIdentity projectIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureProjectService.CSICaptureProjectService.GetProject"/>
        ProjectDefinition GetProject(TenantInformation tenantInfo, ProjectIdentity projectIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureProjectService.CSICaptureProjectService.GetProjectsWithOnlineLearningEnabled"/>
        ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(TenantInformation tenantInfo);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureProjectService.CSICaptureProjectService.GetTrainingSets"/>
        Stream GetTrainingSets(TenantInformation tenantInfo, ProjectIdentity projectIdentity);
    }
}
