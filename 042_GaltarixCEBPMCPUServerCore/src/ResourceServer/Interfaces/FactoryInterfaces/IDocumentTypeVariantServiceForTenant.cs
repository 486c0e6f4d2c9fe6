using Galtarix.CEBPM.CPUServer.Core.Model;
using DalsaTix.Core.Model.Capture.Variant;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using DocumentType Variant Service with a tenant connection configuration.
    /// </summary>
    public interface IDocumentTypeVariantServiceForTenant
    {
        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Capture.IDocumentTypeVariantService.GetLatestActiveDocumentTypeVariant"/>
        DocumentTypeVariant GetLatestActiveDocumentTypeVariant(TenantInformation tenantInfo, string variantName, string documentTypeId);
    }
}
