using System.Diagnostics.CodeAnalysis;

using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Capture Configuration Management Service with a tenant connection configuration.
    /// This interface is the same as the interface for Capture Configuration Management Service on a Server, so any usages of Capture Configuration Management Service can use this interface instead
    /// and still be executed in the context of the tenant.
    /// </summary>
    public interface ICaptureConfigurationServiceForTenant : System.IDisposable
    {
        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureConfigurationService.GetDocumentTypeAsXml"/>
        string GetDocumentTypeAsXml(TenantInformation tenantInfo, DocumentTypeIdentity documentTypeIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureConfigurationService.GetDocumentType"/>
        DocumentType GetDocumentType(TenantInformation tenantInfo, DocumentTypeIdentity documentTypeIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureConfigurationService.GetDocumentGroup"/>
        DocumentGroup GetDocumentGroup(TenantInformation tenantInfo, DocumentGroupIdentity documentGroupIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureConfigurationService.GetClassificationGroup"/>
        ClassificationGroup GetClassificationGroup(TenantInformation tenantInfo, ClassificationGroupIdentity classificationGroupIdentity);

        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.ICaptureConfigurationService.GetDocumentGroupsWithOnlineLearningEnabled"/>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "TA contract uses this type")]
        DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(TenantInformation tenantInfo);
    }
}
