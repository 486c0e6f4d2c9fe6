namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using Galtarix.CEBPM.CPUServer.Core.Model;

    /// <summary>
    /// Provides the Capture configuration service for any tenant.
    /// </summary>
    public class CaptureConfigurationServiceForTenant : TenantServiceFactory<ICaptureConfigurationService, SdkServiceChannelFactory<ICaptureConfigurationService>>, ICaptureConfigurationServiceForTenant
    {
        /// <summary>
        /// Initializes a new instance of the 'CaptureConfigurationServiceForTenant' class.
        /// </summary>
        public CaptureConfigurationServiceForTenant()
            : base(SdkServicesCommunicator.CreateSdkCaptureConfigurationServiceChannelFactory)
        {
        }

        /// <summary>
        /// Gets the serialized document type.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The serialized document type.</returns> 
        public string GetDocumentTypeAsXml(TenantInformation tenantInfo, DocumentTypeIdentity documentTypeIdentity)
        {
            // The call runs inside a tenant scope that is disposed when the method returns, so the
            // remote call sees this tenant's context and no other.
            using (new TenantSpecificScope(tenantInfo))
            {
                // The session id comes from the same tenant info that opened the scope, so a call
                // never mixes one tenant's scope with another's session.
                return Service.GetDocumentTypeAsXml(tenantInfo.ServerSessionId, documentTypeIdentity);
            }
        }

        /// <summary>
        /// Get the document type.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The document type.</returns>
        public DocumentType GetDocumentType(TenantInformation tenantInfo, DocumentTypeIdentity documentTypeIdentity)
        {
            // Same pattern as above: scope first, then the remote call with this tenant's server
            // session id.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetDocumentType(tenantInfo.ServerSessionId, documentTypeIdentity);
            }
        }

        /// <summary>
        /// Gets the document group.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="documentGroupIdentity">The document group identity</param>
        /// <returns>The document group.</returns>
        public DocumentGroup GetDocumentGroup(TenantInformation tenantInfo, DocumentGroupIdentity documentGroupIdentity)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetDocumentGroup(tenantInfo.ServerSessionId, documentGroupIdentity);
            }
        }

        /// <summary>
        /// Gets the classification group.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>        
        /// <param name="classificationGroupIdentity">the Classification group identity.</param>
        /// <returns>The classification group.</returns>
        public ClassificationGroup GetClassificationGroup(TenantInformation tenantInfo, ClassificationGroupIdentity classificationGroupIdentity)
        {
            // An exception from the remote call still leaves the using block, so the tenant scope
            // is disposed on failure too.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetClassificationGroup(tenantInfo.ServerSessionId, classificationGroupIdentity);
            }
        }

        /// <summary>
        /// Gets the document groups with online learning enabled.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <returns>The document group identity collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "TA contract uses this type")]
        public DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled(TenantInformation tenantInfo)
        {
            // The collection is returned as the remote contract gives it; no copy or filtering is
            // made here.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.GetDocumentGroupsWithOnlineLearningEnabled(tenantInfo.ServerSessionId);
            }
        }
    }
}
