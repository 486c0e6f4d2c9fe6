/*
 * Looks up a tenant's latest active document type variant through a core service channel that is
 * created on the first call and reused afterwards.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    public class DocumentTypeVariantServiceForTenant : TenantServiceFactoryCore<IDocumentTypeVariantService, CoreServiceChannelFactory<IDocumentTypeVariantService>>, IDocumentTypeVariantServiceForTenant
    {
        public DocumentTypeVariantServiceForTenant()
            : base(CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory)
        {
        }

        /// <summary>
        /// The call runs inside a TenantSpecificScope that is disposed right after it, even when
        /// the service throws. It passes the tenant's server session id along with the variant name
        /// and document type id.
        /// </summary>
        public DocumentTypeVariant GetLatestActiveDocumentTypeVariant(TenantInformation tenantInfo, string variantName, string documentTypeId)
        {
            DocumentTypeVariant variant;
            using (new TenantSpecificScope(tenantInfo))
            {
                variant = Service.GetLatestActiveDocumentTypeVariant(tenantInfo.ServerSessionId, variantName, documentTypeId);
            }

            return variant;
        }
    }
}
