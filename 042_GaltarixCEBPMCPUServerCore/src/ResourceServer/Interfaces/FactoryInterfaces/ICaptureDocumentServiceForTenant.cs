using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.DataLayer.Api;

using AC = DalsaTix.Core.Model.Capture;
using SC = DalsaTix.Core.Model.Capture.Validation;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Capture Document Service with a tenant connection configuration.
    /// This interface is the same as the interface for Capture Document Service on a Server, so any usages of Capture Document Service can use this interface instead
    /// and still be executed in the context of the tenant.
    /// </summary>
    public interface ICaptureDocumentServiceForTenant
    {
        /// <inheritdoc cref="DalsaTix.Core.Capture.ICaptureDocumentService.Validation.ValidateDocumentWithType(DalsaTix.Core.Model.Capture.DocumentTypeIdentity,Galtarix.CEBPM.DataLayer.Api.IDocument,Galtarix.CEBPM.DataLayer.Api.IRepository,out bool)"/>
        IDocument ValidateDocumentWithType(TenantInformation tenantInfo, AC.DocumentTypeIdentity docTypeIdentity, IDocument document, IRepository repository, out bool fieldsValid);

        /// <inheritdoc cref="DalsaTix.Core.Capture.ICaptureDocumentService.Validation.ValidateFolderWithType(DalsaTix.Core.Model.Capture.FolderTypeIdentity,Galtarix.CEBPM.DataLayer.Api.IFolder,Galtarix.CEBPM.DataLayer.Api.IRepository,out bool)"/>
        IFolder ValidateFolderWithType(TenantInformation tenantInfo, AC.FolderTypeIdentity folderTypeIdentity, IFolder folder, IRepository repository, out bool fieldsValid);

        /// <inheritdoc cref="DalsaTix.Core.Capture.ICaptureDocumentService.Validation.ValidateDocumentForReviewWithType(string,DalsaTix.Core.Model.Capture.DocumentTypeIdentity)"/>
        SC.ReviewValidationResult ValidateDocumentForReviewWithType(TenantInformation tenantInfo, string documentId, AC.DocumentTypeIdentity docTypeIdentity);

        /// <inheritdoc cref="DalsaTix.Core.Capture.ICaptureDocumentService.Validation.ValidateFolderForReviewWithType(string,DalsaTix.Core.Model.Capture.FolderTypeIdentity)"/>
        SC.ReviewValidationResult ValidateFolderForReviewWithType(TenantInformation tenantInfo, string folderId, AC.FolderTypeIdentity folderTypeIdentity);
    }
}
