/*
 * Declares the WCF contract for operations that move binary content. Exports of packages, process
 * documents, SPA packages, capture solutions, capture binary data, resource pictures and document
 * files come back as Stream results. Imports, uploads and inspections take a single options or
 * details object. GetImportPackageData, GetImportSpaPackageData, ComparePackageWithSystem,
 * GetPackageInfo and GetImportArtifactsData all take PackageDataImportOptions. The Import
 * operations each take their own stream-specific options type. Every operation declares
 * CustomExceptionDetail faults.
 */
#region using

using System.IO;
using System.ServiceModel;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.ImportArtifacts;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Integration.Common.ErrorHandling;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// A Stream return lets WCF send content incrementally when the binding uses streamed transfer.
    /// The caller reads and closes each returned Stream.
    /// </summary>
    [ServiceContract]
    public interface IStreamingService
    {
        //streamed binary data methods (dataflow)

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream ExportPackage(PackageExportOptions packageExportOptions);

        //process documentation
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream ExportProcessDocument(string sessionId, ProcessDocumentationOptions processDocumentationOptions);

        /// <summary>
        /// Takes one options object and no separate session id, unlike ExportProcessDocument, so
        /// any session data has to travel inside StreamPackageImportOptions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageResultResponse ImportPackage(StreamPackageImportOptions streamPackageImportOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageInfoResponse GetImportPackageData(PackageDataImportOptions packageDataImportOptions);

        //streamed binary data methods (spa package)
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream ExportSpaPackage(SpaPackageExportInfo spaPackageExportInfo);

        /// <summary>
        /// Uses the same input type as GetImportPackageData but returns an SPA-specific comparison
        /// summary response.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageComparisonSummaryResponse GetImportSpaPackageData(PackageDataImportOptions packageDataImportOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageImportResultResponse ImportSpaPackage(SpaPackageImportStreamOptions spaPackageImportOptions);

        /// <summary>
        /// Takes the same options as GetImportSpaPackageData but returns
        /// SpaPackageComparisonSummary2 itself rather than a Response type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageComparisonSummary2 ComparePackageWithSystem(PackageDataImportOptions packageDataImportOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageInfo GetPackageInfo(PackageDataImportOptions packageDataImportOptions);


        /// <summary>
        /// Like AddCaptureDocument and UploadCaptureBinaryData, this sends content inside a single
        /// details object and returns a response describing what was stored.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AssetIdentityResponse AddAsset(AssetDetails assetDetails);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportArtifactsInfo GetImportArtifactsData(PackageDataImportOptions packageDataImportOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportArtifactsResult ImportArtifacts(StreamArtifactsImportOptions streamArtifactsImportOptions);

        /// <summary>
        /// Writes a profile. The picture for a profile is read back separately through
        /// GetResourceProfilePicture by resource id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateResourceProfile(ResourceProfile resourceProfile);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetResourceProfilePicture(string sessionId, string resourceId);


        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AddCaptureDocumentResponse AddCaptureDocument(DocumentDetails documentDetails);

        /// <summary>
        /// Its input is one CaptureSolutionExportInfo object, unlike the capture getters below,
        /// which take a session id plus string ids.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetCaptureSolutionExportZip(CaptureSolutionExportInfo captureSolutionExportInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        UploadCaptureBinaryDataResponse UploadCaptureBinaryData(CaptureBinaryDataDetails binaryDetails);

        /// <summary>
        /// Reads back capture binary data by its id as a stream, complementing
        /// UploadCaptureBinaryData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetCaptureBinaryDataStream(string sessionId, string binaryDataId);

        /// <summary>
        /// DocumentFileOptions is the only input beyond the session and document ids.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetDocumentFileStream(string sessionId, string documentId, DocumentFileOptions documentFileOptions);
    }
}
