using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.Projects
{
    /// <summary>
    /// Managing capture project service.
    /// </summary>
    public interface ICaptureProjectServiceManager
    {
        /// <summary>
        /// Gets transformation project.
        /// </summary>
        /// <param name="projectId">Current application project id.</param>
        /// <param name="version">Current application project version.</param>
        /// <param name="tenant">Tenant information.</param>
        /// <returns>Data object that contains transformation project.</returns>
        TransformationProjectData GetTransformationProject(string projectId, double version, TenantInformation tenant);

        /// <summary>
        /// Gets Document Type Identity.
        /// </summary>
        /// <param name="classificationGroupIdentity">Classification group identity.</param>
        /// <param name="documentClassName">Document class name.</param>
        /// <param name="tenant">Tenant information.</param>
        /// <returns>Document Type Identity.</returns>
        DocumentTypeIdentity GetDocumentTypeIdentity(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName, TenantInformation tenant);

        /// <summary>
        /// Gets Document Group Identity.
        /// </summary>
        /// <param name="documentTypeIdentity">Document type identity.</param>
        /// <param name="tenant">Tenant information.</param>
        /// <returns>Document group identity.</returns>
        DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity, TenantInformation tenant);
    }
}
