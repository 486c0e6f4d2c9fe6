/*
 * Implements a streaming WCF contract on top of existing core services. Most operations validate
 * their argument, read any incoming stream fully into a byte array through Read, and pass the
 * bytes to a core service created for that call. Byte or text results go back as a MemoryStream
 * over the whole result, and typed results go back through Copy into response types derived from
 * them. Only the resource profile, profile picture and binary download operations check the
 * session and convert exceptions to faults here. Uploads to the capture document service are split
 * into ChunkSize pieces, stored under one group id and then merged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.ImportArtifacts;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// The core side of the streamed transfers (the SDK's streaming services, 007's package comparison, 025's release
    /// and message import call it): each operation reads the stream it is sent and hands the work to the core service
    /// that does it (server, package, process, asset, resource and capture services), with that service's session check;
    /// a stream it answers with is the result read into memory.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class StreamingService : DefaultServiceBehavior, IStreamingService
    {
        /// <summary>The size of the chunks in which an upload is handed to the capture document service.</summary>
        private const int ChunkSize = 1024 * 1024;

        public Stream ExportPackage(PackageExportOptions packageExportOptions)
        {
            // Validated first so that a null options object fails before any service is created;
            // its SessionId is the session passed on.
            ArgumentValidator.ValidateForNotNull("packageExportOptions", packageExportOptions);
            // The exported bytes are wrapped as they are, and the returned stream starts at
            // position zero.
            return new MemoryStream(new ServerService().ExportPackage(packageExportOptions.SessionId, packageExportOptions));
        }

        public Stream ExportProcessDocument(string sessionId, ProcessDocumentationOptions processDocumentationOptions)
        {
            ArgumentValidator.ValidateForNotNull("processDocumentationOptions", processDocumentationOptions);
            // Only the documentation mode and a single process are set, so each call documents
            // exactly one process.
            var settings = new ProcessDocumentSettings { DocumentationMode = processDocumentationOptions.DocumentationMode };
            settings.Processes.Add(processDocumentationOptions.ProcessIdentity);
            ProcessDocument document = new ProcessService().GetProcessDocument(sessionId, settings);
            // A null DocumentOutput gives an empty stream; otherwise the text is encoded as UTF-8
            // without a byte order mark.
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(document.DocumentOutput ?? string.Empty));
        }

        public ImportPackageResultResponse ImportPackage(StreamPackageImportOptions streamPackageImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("streamPackageImportOptions", streamPackageImportOptions);
            // The whole package stream is read into memory before the server service sees it.
            ImportPackageResult result = new ServerService().ImportPackage2(streamPackageImportOptions.SessionId, Read(streamPackageImportOptions.PackageData), streamPackageImportOptions.PackageImportOptions);
            // Copy moves every read/write property of the result onto a new response of the
            // derived type.
            return Copy(result, new ImportPackageResultResponse());
        }

        public ImportPackageInfoResponse GetImportPackageData(PackageDataImportOptions packageDataImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("packageDataImportOptions", packageDataImportOptions);
            ImportPackageInfo info = new ServerService().GetImportPackageData(packageDataImportOptions.SessionId, Read(packageDataImportOptions.PackageData), packageDataImportOptions.PackageImportType);
            // Only the process and form info are carried over to the response.
            return new ImportPackageInfoResponse { ImportProcessInfo = info.ImportProcessInfo, ImportFormData = info.ImportFormData };
        }

        public Stream ExportSpaPackage(SpaPackageExportInfo spaPackageExportInfo)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageExportInfo", spaPackageExportInfo);
            // The package to export is identified by its id, name and version alone.
            var package = new SpaPackageIdentity { Id = spaPackageExportInfo.Id, Name = spaPackageExportInfo.Name, Version = spaPackageExportInfo.Version };
            return new MemoryStream(new PackageService().ExportPackage(spaPackageExportInfo.SessionId, package, spaPackageExportInfo.Deployment));
        }

        public SpaPackageComparisonSummaryResponse GetImportSpaPackageData(PackageDataImportOptions packageDataImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("packageDataImportOptions", packageDataImportOptions);
            // The comparison summary is wrapped in the response type by that type's constructor.
            return new SpaPackageComparisonSummaryResponse(new PackageService().ComparePackages(packageDataImportOptions.SessionId, Read(packageDataImportOptions.PackageData), null));
        }

        /// <summary>
        /// With PopulateDeployment (a whole package, as the SDK's package streaming service sends it) every item of the
        /// package is imported, as PackageService.ImportPackage2 does; else the items the options select.
        /// </summary>
        public SpaPackageImportResultResponse ImportSpaPackage(SpaPackageImportStreamOptions spaPackageImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportOptions", spaPackageImportOptions);
            // Missing options fall back to a default options object, so both branches below always
            // have options to read.
            SpaPackageImportOptions options = spaPackageImportOptions.SpaPackageImportOptions ?? new SpaPackageImportOptions();
            byte[] package = Read(spaPackageImportOptions.PackageData);
            // With PopulateDeployment, exactly the six settings listed are copied into the
            // ImportPackage2 options type; nothing else from the original options is set there.
            SpaPackageImportResult result = spaPackageImportOptions.PopulateDeployment
                ? new PackageService().ImportPackage2(spaPackageImportOptions.SessionId, package, new SpaPackageImportOptions2
                {
                    ProcessImportOptions = options.ProcessImportOptions,
                    FormImportOptions = options.FormImportOptions,
                    SystemExportOptions = options.SystemExportOptions,
                    OverwriteExistingServerVariables = options.OverwriteExistingServerVariables,
                    OverwriteNonVersionedItems = options.OverwriteNonVersionedItems,
                    SpaPackageImportType = options.SpaPackageImportType
                })
                : new PackageService().ImportPackage(spaPackageImportOptions.SessionId, package, options);
            return Copy(result, new SpaPackageImportResultResponse());
        }

        public SpaPackageComparisonSummary2 ComparePackageWithSystem(PackageDataImportOptions packageDataImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("packageDataImportOptions", packageDataImportOptions);
            // The buffered bytes are wrapped again as a stream, because this comparison takes a
            // stream rather than a byte array.
            return new PackageService().ComparePackageWithSystem(packageDataImportOptions.SessionId, new MemoryStream(Read(packageDataImportOptions.PackageData)));
        }

        public SpaPackageInfo GetPackageInfo(PackageDataImportOptions packageDataImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("packageDataImportOptions", packageDataImportOptions);
            // No session is passed for reading package info; only the package bytes are.
            return new SpaPackageInfo { PackageInfoXml = new PackageService().GetPackageInfo(new MemoryStream(Read(packageDataImportOptions.PackageData))) };
        }

        /// <summary>The asset with the data sent; one that is to overwrite an asset of its name that exists updates it.</summary>
        public AssetIdentityResponse AddAsset(AssetDetails assetDetails)
        {
            ArgumentValidator.ValidateForNotNull("assetDetails", assetDetails);
            // The asset itself must be present, and it is checked separately after its container.
            ArgumentValidator.ValidateForNotNull("asset", assetDetails.Asset);
            var assetService = new AssetService();
            Asset asset = assetDetails.Asset;
            // The asset object from the request is changed in place: its data is set here and its
            // identity below.
            asset.AssetData = Read(assetDetails.AssetDataStream);
            // The existing id is looked up only when overwriting is requested. A lookup that
            // returns null or empty falls through to adding, so overwriting an asset that does not
            // exist creates a new one.
            string existingId = assetDetails.OverwriteAsset ? assetService.GetAssetId(assetDetails.SessionId, asset.Identity) : null;
            if (!string.IsNullOrEmpty(existingId))
            {
                // The found id is put on the identity before the update, so that the existing
                // asset is the one replaced.
                asset.Identity.Id = existingId;
                assetService.UpdateAsset(assetDetails.SessionId, asset);
            }
            else
            {
                // The identity returned by AddAsset replaces the one that was sent, so the
                // response below carries the new id.
                asset.Identity = assetService.AddAsset(assetDetails.SessionId, asset);
            }

            return new AssetIdentityResponse { Id = asset.Identity.Id, Name = asset.Identity.Name, AssetType = asset.Identity.AssetType };
        }

        /// <summary>A SPA package's data is read as PackageService compares it with the system, any other as ServerService reads a package.</summary>
        public ImportArtifactsInfo GetImportArtifactsData(PackageDataImportOptions packageDataImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("packageDataImportOptions", packageDataImportOptions);
            byte[] package = Read(packageDataImportOptions.PackageData);
            var info = new ImportArtifactsInfo { ArtifactType = packageDataImportOptions.PackageImportType };
            // Both the Spa and SpaPackage types count as SPA packages; every other type goes to
            // the server service.
            if (IsSpaPackage(packageDataImportOptions.PackageImportType))
            {
                // Only one of SpaPackageData and ProcessAndFormData is ever set, and the other
                // keeps its default.
                info.SpaPackageData = new SpaPackageComparisonSummaryResponse(new PackageService().ComparePackages(packageDataImportOptions.SessionId, package, null));
            }
            else
            {
                ImportPackageInfo data = new ServerService().GetImportPackageData(packageDataImportOptions.SessionId, package, packageDataImportOptions.PackageImportType);
                info.ProcessAndFormData = new ImportPackageInfoResponse { ImportProcessInfo = data.ImportProcessInfo, ImportFormData = data.ImportFormData };
            }

            return info;
        }

        /// <summary>A SPA package is imported by PackageService with its options, any other artifact by ServerService as a package of its type.</summary>
        public ImportArtifactsResult ImportArtifacts(StreamArtifactsImportOptions streamArtifactsImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("streamArtifactsImportOptions", streamArtifactsImportOptions);
            // The inner options are checked before the stream is read, so a call without them
            // reads no data.
            ArgumentValidator.ValidateForNotNull("artifactImportOptions", streamArtifactsImportOptions.ArtifactImportOptions);
            ArtifactImportOptions options = streamArtifactsImportOptions.ArtifactImportOptions;
            byte[] artifacts = Read(streamArtifactsImportOptions.ArtifactsData);
            var result = new ImportArtifactsResult();
            if (IsSpaPackage(options.ArtifactType))
            {
                // For SPA artifacts only SpaPackageImportOptions is used. For other artifacts only
                // ProcessAndFormImportOptions and the artifact type are used. The result has
                // exactly one of its two results set.
                result.SpaPackageImportResult = Copy(new PackageService().ImportPackage(streamArtifactsImportOptions.SessionId, artifacts, options.SpaPackageImportOptions), new SpaPackageImportResultResponse());
            }
            else
            {
                result.ImportPackageResult = Copy(new ServerService().ImportPackage3(streamArtifactsImportOptions.SessionId, artifacts, options.ProcessAndFormImportOptions, options.ArtifactType), new ImportPackageResultResponse());
            }

            return result;
        }

        /// <summary>The profile (and its picture) of the session's resource, written by 025's resource writer.</summary>
        public void UpdateResourceProfile(ResourceProfile resourceProfile)
        {
            ArgumentValidator.ValidateForNotNull("resourceProfile", resourceProfile);
            try
            {
                string sessionId = resourceProfile.SessionId;
                // The identity comes from the validated session and replaces whatever identity the
                // request carried. Validate may also change the local sessionId through ref.
                resourceProfile.Identity = SessionValidator.Validate(ref sessionId);
                // A picture that is sent is buffered and rewrapped as a MemoryStream; a null
                // picture stays null.
                resourceProfile.ProfilePicture = resourceProfile.ProfilePicture == null ? null : new MemoryStream(Read(resourceProfile.ProfilePicture));
                new ResourceWriter().UpdateResourceProfile(resourceProfile);
            }
            catch (Exception ex)
            {
                // Any failure, including the session check, leaves the method as a fault produced
                // by the exception handler.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public Stream GetResourceProfilePicture(string sessionId, string resourceId)
        {
            try
            {
                // Only the session check runs before the repository is asked for the picture of
                // the resource id given.
                SessionValidator.Validate(ref sessionId);
                // A resource without a picture gets an empty stream rather than null.
                return RepositoryFactory.CreateResourceRepository().GetResourceProfilePicture(resourceId) ?? new MemoryStream();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>A new document of the file sent, in the folder given, made by the capture document service.</summary>
        public AddCaptureDocumentResponse AddCaptureDocument(DocumentDetails documentDetails)
        {
            ArgumentValidator.ValidateForNotNull("documentDetails", documentDetails);
            // Only the folder id is set on the new capture object. The file bytes, the MIME type
            // and a new empty field collection are the other real inputs; the remaining arguments
            // are null, zero or no activity.
            CaptureObject document = new CaptureDocumentService().CreateDocumentUsingStream(documentDetails.SessionId, null, new CaptureObject { FolderId = documentDetails.FolderId },
                null, new RuntimeFieldCollection(), Read(documentDetails.DocumentDataStream), 0, null, documentDetails.MimeType, null, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.NoActivity);
            // Only the new document's id is returned.
            return new AddCaptureDocumentResponse { DocumentId = document.DocumentId };
        }

        /// <summary>The export zip that the capture solution service stored as an asset.</summary>
        public Stream GetCaptureSolutionExportZip(CaptureSolutionExportInfo captureSolutionExportInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureSolutionExportInfo", captureSolutionExportInfo);
            Asset zip = new AssetService().GetAsset(captureSolutionExportInfo.SessionId, new AssetIdentity { Id = captureSolutionExportInfo.AssetId });
            // An asset that is not found, or that has no data, gives an empty stream.
            return new MemoryStream(zip?.AssetData ?? new byte[0]);
        }

        /// <summary>The data sent, stored in chunks of its group (a new one where none is given) and merged by the capture document service.</summary>
        public UploadCaptureBinaryDataResponse UploadCaptureBinaryData(CaptureBinaryDataDetails binaryDetails)
        {
            ArgumentValidator.ValidateForNotNull("binaryDetails", binaryDetails);
            var documentService = new CaptureDocumentService();
            // A missing group id starts a new group under a new GUID. A group id that is given
            // receives chunks whose indexes again start at zero.
            string groupId = string.IsNullOrEmpty(binaryDetails.BinaryGroupId) ? Guid.NewGuid().ToString() : binaryDetails.BinaryGroupId;
            byte[] data = Read(binaryDetails.Data);
            // For example, 2,621,440 bytes with a ChunkSize of 1,048,576 store chunks 0 and 1 of
            // 1,048,576 bytes each and chunk 2 of 524,288 bytes. Empty data stores no chunk, but
            // the merge below still runs.
            for (int offset = 0, index = 0; offset < data.Length; offset += ChunkSize, index++)
            {
                byte[] chunk = data.Skip(offset).Take(ChunkSize).ToArray();
                // Each chunk is its own array, so the offset passed is zero and the count is the
                // chunk's length.
                documentService.StoreBinaryChunk(binaryDetails.SessionId, groupId, index, chunk, 0, chunk.Length);
            }

            // The merge uses the same group id the chunks were stored under, and it returns the id
            // of the combined data.
            return new UploadCaptureBinaryDataResponse { BinaryDataId = documentService.MergeBinaryChunks(binaryDetails.SessionId, groupId, binaryDetails.MimeType) };
        }

        /// <summary>The binary data of the id, read from the document services with the session check of the chunk storage.</summary>
        public Stream GetCaptureBinaryDataStream(string sessionId, string binaryDataId)
        {
            try
            {
                // Runs inside the try, so an empty id also comes back as a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("binaryDataId", binaryDataId);
                // The session is validated with the arguments shown before any document service is
                // created. sessionId may be changed through ref, and that value builds the context
                // below.
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                // The document services are disposed when the block ends. The downloaded array is
                // wrapped before that, so the returned stream does not depend on them.
                using (var documentServices = CaptureDsUtility.GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true)))
                {
                    byte[] data = documentServices.DownloadBinaryData(binaryDataId);
                    if (data == null)
                    {
                        // Missing data for the id becomes a user error, which the catch below
                        // converts into a fault like any other exception.
                        throw ExceptionHandler.CreateUserException(ErrorCode.RuntimeInvalidFileHandle);
                    }

                    return new MemoryStream(data);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        public Stream GetDocumentFileStream(string sessionId, string documentId, DocumentFileOptions documentFileOptions)
        {
            // Passes the document service's stream straight back, with no buffering, validation or
            // fault conversion here.
            return new CaptureDocumentService().GetDocumentFile(sessionId, null, documentId, documentFileOptions);
        }

        /// <summary>
        /// Both enum values, Spa and SpaPackage, are treated as SPA packages by the two import
        /// operations above.
        /// </summary>
        private static bool IsSpaPackage(PackageImportType type) => type == PackageImportType.Spa || type == PackageImportType.SpaPackage;

        /// <summary>The whole of a stream sent (none: no bytes).</summary>
        private static byte[] Read(Stream stream)
        {
            var memory = new MemoryStream();
            // Copies from the stream's current position to its end; a null stream copies nothing
            // and yields an empty array.
            stream?.CopyTo(memory);
            // ToArray returns exactly the bytes written, not the larger internal buffer.
            return memory.ToArray();
        }

        /// <summary>The result a core service gave, as the response type of this contract that extends it.</summary>
        private static TResponse Copy<TResult, TResponse>(TResult result, TResponse response)
            where TResponse : TResult
        {
            // A null result returns the response just as the caller created it, with all its
            // properties at their defaults.
            if (result != null)
            {
                // Only public instance properties visible on TResult that can be read and written
                // and take no index are copied. Properties declared only on TResponse keep their
                // defaults, and reference values are shared rather than cloned.
                foreach (var property in typeof(TResult).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                {
                    property.SetValue(response, property.GetValue(result));
                }
            }

            return response;
        }
    }
}
