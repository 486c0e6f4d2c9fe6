namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using Galtarix.CEBPM.CPUServer.Core.Model;
    using Galtarix.CEBPM.DataLayer.Api;

    /// <summary>
    /// Provides the Capture document service for any tenant.
    /// </summary>
    public class CaptureDocumentServiceForTenant : TenantServiceFactoryCore<ICaptureDocumentService, CoreServiceChannelFactory<ICaptureDocumentService>>, ICaptureDocumentServiceForTenant
    {
        /// <summary>
        /// Initializes a new instance of the 'CaptureDocumentServiceForTenant' class.
        /// </summary>
        public CaptureDocumentServiceForTenant()
            : base(CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory)
        {
        }

        /// <summary>
        /// Validates the document.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="docTypeIdentity">The document type identity.</param>
        /// <param name="document">The document.</param>
        /// <param name="repository">The repository.</param>
        /// <param name="fieldsValid">if set to <c>true</c> [fields valid].</param>
        /// <returns>The validated document.</returns>
        public IDocument ValidateDocumentWithType(TenantInformation tenantInfo, DocumentTypeIdentity docTypeIdentity, IDocument document, IRepository repository, out bool fieldsValid)
        {
            // The document is sent together with its own id, so a null document fails here before
            // any remote call is made.
            using (new TenantSpecificScope(tenantInfo))
            {
                // Validation runs remotely and may hand back a different object than the one
                // passed in.
                ObjectValidationResult result = Service.ValidateDocumentWithType(tenantInfo.ServerSessionId, document.Id, docTypeIdentity, document, repository);

                // The out flag is set only when the remote call returns; if it throws, the caller
                // gets the exception and no result.
                fieldsValid = result.FieldsAreValid;
                // The cast assumes the returned data layer object is a document; any other type
                // throws InvalidCastException.
                return (IDocument)result.DataLayerObject;
            }
        }

        /// <summary>
        /// Validates the folder.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="repository">The repository.</param>
        /// <param name="fieldsValid">if set to <c>true</c> [fields valid].</param>
        /// <returns>The validated folder.</returns>
        public IFolder ValidateFolderWithType(TenantInformation tenantInfo, FolderTypeIdentity folderTypeIdentity, IFolder folder, IRepository repository, out bool fieldsValid)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                // As with documents, a null folder fails on its id before the service is called.
                ObjectValidationResult result = Service.ValidateFolderWithType(tenantInfo.ServerSessionId, folder.Id, folderTypeIdentity, folder, repository);

                fieldsValid = result.FieldsAreValid;
                // The cast assumes the returned object is a folder.
                return (IFolder)result.DataLayerObject;
            }
        }

        /// <summary>
        /// Validates the document for review.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="docTypeIdentity">The document type identity.</param>
        /// <returns>The validated document.</returns>
        public ReviewValidationResult ValidateDocumentForReviewWithType(TenantInformation tenantInfo, string documentId, DocumentTypeIdentity docTypeIdentity)
        {
            // Review validation works by id alone, so no local document object is needed.
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.ValidateDocumentForReviewWithType(tenantInfo.ServerSessionId, documentId, docTypeIdentity);
            }
        }

        /// <summary>
        /// Validates the folder for review.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The validated folder.</returns>
        public ReviewValidationResult ValidateFolderForReviewWithType(TenantInformation tenantInfo, string folderId, FolderTypeIdentity folderTypeIdentity)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.ValidateFolderForReviewWithType(tenantInfo.ServerSessionId, folderId, folderTypeIdentity);
            }
        }
    }
}
