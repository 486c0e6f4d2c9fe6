namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using System.IO;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using Galtarix.CEBPM.CPUServer.Core.Model;

    /// <summary>
    /// Provides the Capture project service for any tenant.
    /// </summary>
    public class CaptureProjectServiceForTenant : TenantServiceFactory<ICaptureProjectService, SdkServiceChannelFactory<ICaptureProjectService>>, ICaptureProjectServiceForTenant
    {
        /// <summary>
        /// Initializes a new instance of the 'CaptureProjectServiceForTenant' class.
        /// </summary>
        public CaptureProjectServiceForTenant()
            : base(SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory)
        {
        }

        /// <summary>
        /// Gets the document group identity.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The document group identity.</returns>
        public DocumentGroupIdentity GetDocumentGroupIdentity(TenantInformation tenantInfo, DocumentTypeIdentity documentTypeIdentity)
        {
            // Every call opens a tenant scope for its own duration and passes the tenant's server
            // session id.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetDocumentGroupIdentity(tenantInfo.ServerSessionId, documentTypeIdentity);
            }
        }

        /// <summary>
        /// Gets the document type identity.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="documentClassName">Name of the document class.</param>
        /// <returns>The document type identity.</returns>
        public DocumentTypeIdentity GetDocumentTypeIdentity(TenantInformation tenantInfo, ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetDocumentTypeIdentity(tenantInfo.ServerSessionId, classificationGroupIdentity, documentClassName);
            }
        }

        /// <summary>
        /// Gets the project folder zip.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns>The project folder zip.</returns>
        public Stream GetProjectFolderZip(TenantInformation tenantInfo, ProjectIdentity projectIdentity)
        {
            // The stream is returned after the tenant scope is disposed; the caller owns it and
            // must dispose it.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetProjectFolderZip(tenantInfo.ServerSessionId, projectIdentity);
            }
        }

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns>The project definition.</returns>
        public ProjectDefinition GetProject(TenantInformation tenantInfo, ProjectIdentity projectIdentity)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                // The public name differs from the service call here: GetProject maps to
                // GetCaptureProject.
                return Service.GetCaptureProject(tenantInfo.ServerSessionId, projectIdentity);
            }
        }

        /// <summary>
        /// Gets the projects with online learning enabled.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <returns>The project identity collection.</returns>
        public ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(TenantInformation tenantInfo)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetProjectsWithOnlineLearningEnabled(tenantInfo.ServerSessionId);
            }
        }

        /// <summary>
        /// Gets the training sets.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns>The training sets.</returns>
        public Stream GetTrainingSets(TenantInformation tenantInfo, ProjectIdentity projectIdentity)
        {
            // The training sets come back as a stream the caller must read and dispose; the scope
            // does not cover reading it.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetTrainingSets(tenantInfo.ServerSessionId, projectIdentity);
            }
        }
    }
}
