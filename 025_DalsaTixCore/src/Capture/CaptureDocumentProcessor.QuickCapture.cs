/*
 * Forwards capture operations on documents, pages and folders to a document-services SDK,
 * converting between this layer's model types and the SDK's structures. Almost every method opens
 * its own short-lived ISdkService from a session id and a fresh CommonInfo, makes one or a few
 * calls, and disposes the service before returning, so the calls share no state apart from what
 * the SDK stores. Lookups that come back null, empty or false are turned into user exceptions that
 * carry an error code. The QuickCapture methods export and import a whole root folder as XML
 * assets, upload binaries in indexed chunks, and pass work to the transformation server.
 * ExportQCSolution and ImportQCSolution must agree on the asset paths they use.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Pdf;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.TransformationServer;
using DalsaTix.Scripting;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.InMemory;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.TaldeRo.DocumentServices.Context;
using Newtonsoft.Json;
using ProtoBuf;
using Task = System.Threading.Tasks.Task;
using WordCollection = DalsaTix.Core.Model.Capture.WordCollection;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using DocumentContentSummary = DalsaTix.Core.Model.Capture.DocumentContentSummary;
using Word = DalsaTix.Core.Model.Capture.Word;
using VariantInfo = Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo;
using XDocument = Galtarix.CEBPM.DataLayer.Extensions.Convert.XDocument;

#endregion

namespace DalsaTix.Core.Capture
{
    /// <summary> 
    /// This CaptureProcessor class implements methods for Document Object and executes them 
    /// using the Capture API for Document Object.
    /// 
    /// </summary>	
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {

        /// <summary>
        /// Returns one named text extension of a page. The context is built from the session and
        /// reporting data. A null result from the SDK means the extension does not exist and
        /// becomes the PageTextExtensionNotFound user error, with the name as its argument.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Because I want so.")]
        public string GetPageTextExtension(string sessionId,
                                                            ReportingData reportingData,
                                                            string documentId,
                                                            string pageId,
                                                            string name)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                var stringData = sdk.GetPageTextExtension(documentId, pageId, name);
                // Only null counts as missing, so an empty string stored as an extension is
                // returned normally.
                if (stringData == null)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.CaptureError_PageTextExtensionNotFound, null, name);
                }
                return stringData;
            }
        }

        /// <summary>
        /// Fetches several page text extensions in one SDK call. The method throws only when
        /// nothing at all comes back. If just some names are found, the partial result is returned
        /// without an error.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Because I want so.")]
        public Core.Model.StringCollection GetPageTextExtensions(string sessionId,
                                                            ReportingData reportingData,
                                                            string documentId,
                                                            string pageId,
                                                            string[] names)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                var textExtensions = sdk.GetAllPageTextExtensions(documentId, pageId, names);
                // The error message lists every requested name joined with ", ", so names
                // {"a","b"} give "a, b".
                if (textExtensions == null || textExtensions.Count() == 0)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.CaptureError_PageTextExtensionNotFound, null, string.Join(", ", names));
                }
                return new Model.StringCollection(textExtensions);
            }
        }

        /// <summary>
        /// Removes a named extension from a page. The SDK's result is not checked, so whatever it
        /// does for an unknown name reaches the caller unchanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Because I want so.")]
        public void DeletePageExtension(string sessionId,
                                        ReportingData reportingData,
                                        string documentId,
                                        string pageId,
                                        string extensionName)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                sdk.DeletePageExtension(documentId, pageId, extensionName);
            }
        }

        /// <summary>
        /// Stores a byte array as a named binary extension of a folder. The array is wrapped in a
        /// MemoryStream that is disposed as soon as the SDK call returns, so the SDK must read the
        /// stream completely within the call.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public void SaveFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name, string mimeType, byte[] data)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            using (var dataStream = new MemoryStream(data))
            {
                sdk.SaveFolderBinaryExtension(folderId, name, new Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData { Data = dataStream, MimeType = mimeType });
            }
        }

        /// <summary>
        /// Reads a folder's binary extension and copies the returned stream into a byte array. The
        /// array is paired with the stream's MIME type in a model BinaryData. A null result raises
        /// FolderBinaryExtensionNotFound with the name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public Model.Capture.BinaryData GetFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                var data = sdk.GetFolderBinaryExtension(folderId, name);
                if (data != null)
                {
                    try
                    {
                        // The finally block disposes the SDK stream even if copying fails. The
                        // caller only ever receives the copied array, never the stream.
                        return new Model.Capture.BinaryData { Data = ConvertStreamToArray(data.Data), MimeType = data.MimeType };
                    }
                    finally
                    {
                        // the stream must be closed cause it's not a user stream
                        data.Data.Dispose();
                    }
                }
                // Reached only when the SDK returned no data for the name.
                throw ExceptionHandler.CreateUserException(ErrorCode.CaptureError_FolderBinaryExtensionNotFound, null, name);
            }
        }

        /// <summary>
        /// Stores plain text under a name on a folder. This is the text counterpart of
        /// SaveFolderBinaryExtension.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public void SaveFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name, string text)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                sdk.SaveFolderTextExtension(folderId, name, text);
            }
        }

        /// <summary>
        /// Reads a folder's text extension. A null result raises the FolderBinaryExtensionNotFound
        /// user error with the name, the same code the binary lookup uses.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public string GetFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                var textResult = sdk.GetFolderTextExtension(folderId, name);

                if (textResult == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CaptureError_FolderBinaryExtensionNotFound, null, name);
                }
                return textResult;
            }
        }

        /// <summary>
        /// Deletes a named folder extension. Like DeletePageExtension, it does not check whether
        /// anything was removed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public void DeleteFolderExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                sdk.DeleteFolderExtension(folderId, name);
            }
        }


        /// <summary>
        /// Replaces a document's source file with the caller's stream and MIME type. The stream is
        /// handed to the SDK as it is, without copying or disposing, so the caller keeps ownership
        /// of it. sourceFile must not be null because it is dereferenced directly.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Ok", MessageId = "3")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public void UpdateSourceFile(string sessionId, ReportingData reportingData, string documentId, DocumentSourceFile sourceFile)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                sdk.UpdateDocumentSourceFile(documentId, new Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData { Data = sourceFile.SourceFile, MimeType = sourceFile.MimeType });
            }
        }

        /// <summary>
        /// Points the document at a binary already stored under sourceFileId, so no file content
        /// passes through this method.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Ok", MessageId = "3")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public void UpdateSourceFileUsingFileId(string sessionId, ReportingData reportingData, string documentId, string sourceFileId)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                sdk.UpdateDocumentSourceFile(documentId, sourceFileId);
            }
        }

        /// <summary>
        /// Removes the document's source file. The context comes from
        /// CaptureDsUtility.BuildContextInfo rather than PopulateCommonInfo. A false result from
        /// the SDK means there was nothing to delete and becomes the NothingToDelete user error.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public void DeleteSourceFile(string sessionId, ReportingData reportingData, string documentId)
        {
            using (ISdkService sdk = GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true)))
            {
                var result = sdk.DeleteSourceFile(documentId);
                if (!result)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.CaptureError_NothingToDelete);
                }
            }
        }

        /// <summary>
        /// Counts documents and pages below an id through the maintenance service. The context is
        /// built with no session and no reporting data. isFolder is passed through so the service
        /// knows how to interpret id. The result packs documents first and pages second, for
        /// example (3, 12).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "Required")]
        public Tuple<int, int> GetDocsAndPagesCount(string id, bool isFolder)
        {
            // no real need for us to create a transaction scope for quieries.
            // core code catches all UserExceptions, puts the exception in error log table, then rethrows the exception.  However in a transaction scope an inner exception causes "The transaction has aborted"
            // outer frames then fail as the transaction has aborted which overwrites the message from the inner exception.

            int docsCount = 0;
            int pagesCount = 0;

            // Because the scope suppresses any ambient transaction, the SDK query runs outside it.
            // If the query throws, Complete is skipped and the scope is simply disposed.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                using (var sdk = CaptureDsUtility.GetSdkDocumentMaintenanceService(CaptureDsUtility.BuildContextInfo(null, new CommonInfo(), null, true)))
                {
                    var result = sdk.GetDocsAndPagesCount(id, isFolder);
                    docsCount = result.Item1;
                    pagesCount = result.Item2;
                }
                scope.Complete();
            }

            return new Tuple<int, int>(docsCount, pagesCount);

        }

        /// <summary>
        /// Copies the SDK's content summary into the model type: the source file and generated PDF
        /// flags and their lengths, plus the page image ids.
        /// </summary>
        public DocumentContentSummary GetDocumentContentSummary(string sessionId, string documentId)
        {
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, new CommonInfo(), null, true)))
            {
                var contentSummary = sdk.GetDocumentContentSummary(documentId);

                var documentContentSummary = new DocumentContentSummary
                {
                    IsSourceFileAssigned = contentSummary.IsSourceFileAssigned,
                    IsGeneratedPdfAssigned = contentSummary.IsGeneratedPdfAssigned,
                    SourceFileLength = contentSummary.SourceFileLength,
                    GeneratedPdfLength = contentSummary.GeneratedPdfLength
                };

                // The page image ids are appended to the model's own collection only when the SDK
                // supplies a list. If the SDK returns null, that collection is left as the model
                // created it.
                if (contentSummary.PageImageIdsCollection != null)
                {
                    documentContentSummary.PageImageIdsCollection.AddRange(contentSummary.PageImageIdsCollection);
                }

                return documentContentSummary;
            }
        }

        /// <summary>
        /// Keeps only the words that lie completely inside the rectangle, with inclusive edges and
        /// no SDK call. For top=10, left=20, height=30, width=40, the box spans x 20..60 and y
        /// 10..40. A word at left 50 with width 10 ends at 60 and is kept, while width 11 ends at
        /// 61 and is dropped. Words that only partly overlap are excluded. A default words value
        /// gives an empty collection.
        /// </summary>
        public WordCollection GetWordsInRectangle(WordCollection words, int top, int left, int height, int width)
        {
            var wordsInRectangleResult = new WordCollection();

            if (words != default(WordCollection))
            {
                foreach (Word wordMetaData in words)
                {
                    if (wordMetaData.Left >= left && wordMetaData.Top >= top
                                && (wordMetaData.Left + wordMetaData.Width <= left + width)
                                && (wordMetaData.Top + wordMetaData.Height <= top + height))
                    {
                        wordsInRectangleResult.Add(wordMetaData);
                    }
                }
            }
            return wordsInRectangleResult;
        }

        /// <summary>
        /// Opens the document-services SDK with false as the second argument.
        /// GetSdkDocumentServicesForImage is the same call with true.
        /// </summary>
        internal static ISdkService GetSdkDocumentServices(Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo)
        {
            return CaptureDsUtility.GetSdkDocumentServices(contextInfo, false);
        }

        /// <summary>
        /// Assigns a named variant to a document. The method loads the document with its pages,
        /// fields and annotations to learn its type identity. It then asks for the latest active
        /// variant with that name for that type and stores the first match. If no variant matches,
        /// the name is still stored, with an empty Id and version 0.0.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Ok", MessageId = "3")]
        public void UpdateDocumentVariant(string sessionId, string documentId, string variantName)
        {
            var commonInfo = new CommonInfo();
            using (var sdk = GetSdkDocumentServices(sessionId, null, commonInfo, true))
            {
                var document = sdk.GetDocument(documentId, DocumentLoadFlags.LoadPages | DocumentLoadFlags.LoadFields | DocumentLoadFlags.LoadAnnotations);

                DocumentTypeIdentity docType = new DocumentTypeIdentity
                {
                    Id = document.Type.Id,
                    Name = document.Type.Name,
                    Version = document.Type.Version
                };

                var variantNames = new List<string> { variantName };
                var variantDocumentTypeIds = new DocumentTypeIdentityCollection();
                variantDocumentTypeIds.Add(docType);

                // Both lists hold exactly one entry, so the lookup is narrowed to this single name
                // and this single document type.
                var variants = DocumentTypeVariants.DocumentTypeVariantReader.GetNamedLatestActiveDocVariants(variantNames, variantDocumentTypeIds);

                var variant = variants.FirstOrDefault();

                // For example, if variantName is "Invoice" and nothing matches, the SDK receives
                // Name "Invoice", Id "" and Version 0.0.
                var variantInfo = variant == null
                                      ? new VariantInfo { Name = variantName, Id = string.Empty, Version = 0.0 }
                                      : new VariantInfo
                                      {
                                          Name = variant.VariantIdentity.Name,
                                          Id = variant.VariantIdentity.Id,
                                          Version = variant.VariantIdentity.Version
                                      };

                sdk.UpdateDocumentVariant(documentId, variantInfo);
            }
        }

        /// <summary>
        /// Reads the value of the field with the fixed runtime identity below, using a fresh
        /// ReportingData and a CaptureObject that carries only the document id. A null value gives
        /// null, and any other value is returned through ToString.
        /// </summary>
        public string GetDocumentVariantName(string sessionId, string documentId)
        {
            object variantFieldValue = InternalGetDocumentFieldValue(sessionId, new ReportingData(),
                                                                     new CaptureObject { DocumentId = documentId }, new RuntimeFieldIdentity("8A2B611345804ACCB73EB50C51781558")).Value;
            return variantFieldValue == null ? null : variantFieldValue.ToString();
        }

        /// <summary>
        /// Returns the value of the first property on the SDK's result, cast to
        /// IList&lt;TableColumn&gt;. If that value is of another type the cast gives null, and if
        /// there are no properties at all First() throws InvalidOperationException.
        /// </summary>
        public IList<TableColumn> GetTableFieldColumns(string sessionId, IFieldCollection fieldCollection, string fieldId)
        {
            var commonInfo = new CommonInfo();
            using (var sdk = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                return sdk.GetTableFieldColumns(fieldCollection, fieldId).Properties.First().Value as IList<TableColumn>;
            }
        }


        /// <summary>
        /// Makes sure the caller gets a MemoryStream. A MemoryStream is returned as the same
        /// instance, with its position unchanged, and null gives null. Any other stream is copied
        /// from its current position into a new MemoryStream and then disposed. The caller
        /// therefore gives up ownership of a non-memory input and owns the returned stream.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MemoryStream may not be disposed and is required for outer sending.")]
        internal static MemoryStream ConvertStreamToMemoryStream(Stream stream)
        {
            var ms = stream as MemoryStream;
            if (ms != null || stream == null) // if it's a memory stream or null return it
            {
                return ms;
            }

            // The using block disposes the input stream once the copy is finished.
            using (stream)
            {
                // otherwise create the new one and copy the data from inbound stream
                var result = new MemoryStream();
                stream.CopyTo(result);
                // Rewinding to position 0 is needed because CopyTo leaves the position at the end.
                // Without it, a reader would get no data.
                result.Seek(0, SeekOrigin.Begin);
                return result;
            }
        }

        /// <summary>
        /// Validates document XML against its document type without using a stored document. The
        /// method resolves the type's document group and category, builds an in-memory document
        /// from the XML, the source file binaries and the type XML, and runs the normal validation
        /// on it. It returns the validated document serialized back to XML. sourceFileBinaries may
        /// be empty but not null.
        /// </summary>
        public string ValidateDocumentData(string sessionId,
                                           DocumentTypeIdentity documentTypeIdentity,
                                           string documentXml,
                                           List<byte[]> sourceFileBinaries)
        {
            #region Arguments Validation

            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentXml", documentXml);
            ArgumentValidator.ValidateForNotNull("sourceFileBinaries", sourceFileBinaries);

            #endregion

            // load document's type
            var documentProcessor = new CaptureConfigurationReader();
            var projectProcessor = new CaptureProjectReader();
            // The group identity comes from the project reader. The group's configuration, which
            // supplies the category id and name, comes from the configuration reader.
            var documentGroupIdentity = projectProcessor.GetDocumentGroupIdentity(documentTypeIdentity);
            var documentGroup = documentProcessor.GetDocumentGroup(documentGroupIdentity);
            var documentGroupInfo = new DocumentGroupInfo
            {
                Id = documentGroupIdentity.Id,
                Version = documentGroupIdentity.Version,
                Name = documentGroupIdentity.Name,
                CategoryId = documentGroup.Category.Id,
                CategoryName = documentGroup.Category.Name
            };

            string documentTypeXml = GetDocumentTypeXml(documentTypeIdentity.Id, documentProcessor, documentTypeIdentity.Version);
            // XDocument here is the data-layer extension type aliased at the top of the file, not
            // System.Xml.Linq. It is disposed when validation and serialization are finished.
            using (var xDocument = XDocument.Parse(documentXml, sourceFileBinaries, documentTypeXml, documentGroupInfo))
            {
                ObjectValidationResult validatedDocument;
                // Validation runs with the ambient transaction suppressed and reporting disabled.
                // If validation throws, Complete is skipped.
                using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
                {
                    var reportingData = new ReportingData { IsReportingDisabled = true };
                    // validate using real methords, so we can support order of validation, etc.
                    validatedDocument = InternalValidateDocument(sessionId,
                                                                 xDocument.RepositoryDocument.Id,
                                                                 xDocument.RepositoryDocument,
                                                                 xDocument.Repository,
                                                                 reportingData,
                                                                 true);
                    scope.Complete();
                }

                // ReSharper disable SuspiciousTypeConversion.Global
                var validatedXDocument = XDocument.FromRepositoryDocument(validatedDocument.DataLayerObject as IDocument);
                // ReSharper restore SuspiciousTypeConversion.Global

                return validatedXDocument.ToString(true);
            }
        }

        #region QuickCapture

        /// <summary>
        /// Same as GetSdkDocumentServices except that true is passed as the second argument.
        /// </summary>
        private static ISdkService GetSdkDocumentServicesForImage(Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo contextInfo)
        {
            return CaptureDsUtility.GetSdkDocumentServices(contextInfo, true);
        }

        /// <summary>
        /// Exports a root folder and its images into one stream as XML assets. The folder data goes
        /// to "ExportedFolderData" under "CaptureSolution". Each image id that the export reports
        /// is downloaded and written under "CaptureSolution/&lt;id&gt;". ImportQCSolution looks
        /// items up by these exact paths, so any renaming must be done in both methods. sessionId
        /// is checked only for null.
        /// </summary>
        public void ExportQCSolution(string sessionId, string rootFolderId, ImportExportHelper importExportHelper, Stream memoryStream)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("importExportHelper", importExportHelper);

            using (ISdkService sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                // Item1 holds the exported folder bytes and Item2 the ids of the binaries they
                // reference. "QCExportLockId" is passed as the lock id for the export.
                var result = sdk.ExportCompleteRootFolder(rootFolderId, "QCExportLockId");
                var captureFolderAsset = new Asset
                {
                    AssetData = result.Item1,
                    Identity = new AssetIdentity
                    {
                        AssetType = AssetType.Other,
                        Name = "ExportedFolderData",
                        Id = "ExportedFolderData"
                    },
                    LastModifiedDate = DateTime.Now
                };
                importExportHelper.SaveArtifactAsXml(memoryStream, DalsaTix.Common.Xml.XmlConverter.ConvertToXml(captureFolderAsset), "ExportedFolderData", "CaptureSolution");

                foreach (var imageId in result.Item2)
                {
                    var imageData = sdk.DownloadBinaryData(imageId);
                    // The id is formatted with the invariant culture so the asset name stays
                    // stable across cultures and matches the name the import callback builds.
                    var stringImageId = imageId.ToString(CultureInfo.InvariantCulture);

                    var imageAsset = new Asset
                    {
                        AssetData = imageData,
                        Identity = new AssetIdentity
                        {
                            AssetType = AssetType.Other,
                            Name = stringImageId,
                            Id = stringImageId
                        },
                        LastModifiedDate = DateTime.Now
                    };

                    importExportHelper.SaveArtifactAsXml(memoryStream, DalsaTix.Common.Xml.XmlConverter.ConvertToXml(imageAsset), stringImageId, "CaptureSolution/" + stringImageId);
                }
            }
        }

        /// <summary>
        /// Rebuilds a root folder from exported items and returns the new folder's id. If there is
        /// no "/CaptureSolution/ExportedFolderData.xml" item, the method returns an empty string
        /// without opening the SDK. New document types are not added to the project, because
        /// doNotAddNewTypesToProject is true.
        /// </summary>
        public string ImportQCSolution(string sessionId, SpaExportedItemCollection exportedCaptureSolution)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("exportedCaptureSolution", exportedCaptureSolution);

            string rootFolderId = string.Empty;

            byte[] importedCaptureFolderZippedData = null;
            var doNotAddNewTypesToProject = true;
            var exportedItem = exportedCaptureSolution.Find(x => x.FileName == "/CaptureSolution/ExportedFolderData.xml");
            if (exportedItem != null)
            {
                var importedCaptureFolderAsset = (Asset)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(exportedItem.Xml, typeof(Asset));
                importedCaptureFolderZippedData = importedCaptureFolderAsset.AssetData;

                using (ISdkService sdk = GetSdkDocumentServices(sessionId, null, null, true))
                {
                    // The SDK calls the callback for each binary id it needs. The callback finds
                    // the matching item by path, for example id 42 maps to
                    // "/CaptureSolution/42/42.xml", and returns the asset's bytes. Every requested
                    // id must have an item in the collection, because its Xml is read directly.
                    rootFolderId = sdk.ImportCompleteRootFolder(importedCaptureFolderZippedData, doNotAddNewTypesToProject, binaryId =>
                        {
                            var itemName = string.Format(CultureInfo.InvariantCulture, "/CaptureSolution/{0}/{0}.xml", binaryId);

                            var exportedImageItem = exportedCaptureSolution.Find(x => x.FileName == itemName);

                            var importedImageAsset = (Asset)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(exportedImageItem.Xml, typeof(Asset));
                            var imageData = importedImageAsset.AssetData;
                            return imageData;
                        }, "QCImport").Id;
                }
            }

            return rootFolderId;
        }

        /// <summary>
        /// Stores bytes data[offset .. offset+length) as chunk chunkIndex of a group, so offset 100
        /// with length 50 stores bytes 100 to 149. The chunk methods share nothing except
        /// chunkGroupId, and all chunk state is kept by the SDK.
        /// </summary>
        public void StoreBinaryChunk(string sessionId, string chunkGroupId, int chunkIndex, byte[] data, int offset, int length)
        {
            using (var sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                sdk.StoreChunk(chunkGroupId, chunkIndex, data, offset, length);
            }
        }

        /// <summary>
        /// Combines the group's stored chunks into one binary with the given MIME type and returns
        /// the identifier string the SDK gives back.
        /// </summary>
        public string MergeBinaryChunks(string sessionId, string chunkGroupId, string mimeType)
        {
            using (var sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return sdk.MergeChunks(chunkGroupId, mimeType);
            }
        }

        /// <summary>
        /// Discards every chunk stored under the group id.
        /// </summary>
        public void DeleteBinaryChunks(string sessionId, string chunkGroupId)
        {
            using (var sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                sdk.DeleteChunks(chunkGroupId);
            }
        }

        /// <summary>
        /// Reports how many chunks the SDK holds for the group. A caller can compare this with the
        /// number it sent before merging.
        /// </summary>
        public int GetBinaryChunksCount(string sessionId, string chunkGroupId)
        {
            using (ISdkService sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return sdk.GetImageChunkCount(chunkGroupId);
            }
        }

        /// <summary>
        /// Saves an image binary and describes it as PageImageData. The id, pixel size and
        /// horizontal and vertical resolution come from the SDK's response, and batchId is copied
        /// through. The stream is disposed after SaveBinary returns, so the save must read all of
        /// it within the call.
        /// </summary>
        private static PageImageData InternalSavePageImageImpl(IThinClientService service, byte[] data, string mimeType, string batchId)
        {
            // create data stream
            using (var dataStream = new MemoryStream(data))
            {
                // save data stream to DB without generation thumbnails, because image will be deleted very soon
                var imageIdentifier = service.SaveBinary(dataStream, mimeType, false, true);

                // fill page image data
                var pageImageData = new PageImageData
                {
                    ImageId = imageIdentifier.ImageId,
                    BatchId = batchId,
                    Height = imageIdentifier.ImageInfo.Size.Height,
                    Width = imageIdentifier.ImageInfo.Size.Width,
                    HorizontalResolution = imageIdentifier.ImageInfo.HorzRes,
                    VerticalResolution = imageIdentifier.ImageInfo.VertRes
                };
                return pageImageData;
            }
        }

        /// <summary>
        /// Converts model bookmarks to SDK PdfBookmark objects (text, color, page index) and adds
        /// them to the document's PDF. Null bookmarks are passed on as null. target is cast
        /// straight to PdfBookmarkTarget. options must not be null, because ClearExisting and
        /// InsertIndex are read from it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062", Justification = "Validated in upper level")]
        public void AddPdfBookmarks(string sessionId, string documentId, PdfBookmarkCollection bookmarks, short target, PdfBookmarksOptions options)
        {
            using (var sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                System.Collections.Generic.IReadOnlyCollection<Galtarix.CEBPM.DataLayer.Imaging.PDF.PdfBookmark> sdkBookmarks = null;
                if (bookmarks != null)
                {
                    sdkBookmarks = bookmarks.Select(b => new Galtarix.CEBPM.DataLayer.Imaging.PDF.PdfBookmark(b.Text, b.Color, b.PageIndex)).ToList();
                }

                sdk.AddPdfBookmarks(documentId, sdkBookmarks, (PdfBookmarkTarget)target, options.ClearExisting, options.InsertIndex);
            }
        }

        /// <summary>
        /// Forwards both the raw PDF bytes and a stored binary id to the SDK in one call.
        /// </summary>
        public void UpdateGeneratedPdf(string sessionId, string documentId, byte[] data, string binaryDataId)
        {
            using (var sdk = GetSdkDocumentServices(sessionId, null, null, true))
            {
                sdk.UpdateGeneratedPdf(documentId, data, binaryDataId);
            }
        }

        /// <summary>
        /// Uses a new TransformationServerCommunicator for each call to queue the document for
        /// QuickCapture processing.
        /// </summary>
        public void QuickCaptureQueueDocumentProcessing(string documentId)
        {
            new TransformationServerCommunicator().QuickCaptureQueueDocumentProcessing(documentId);
        }

        /// <summary>
        /// Asks the transformation server for the document's narrative text, again through a new
        /// communicator.
        /// </summary>
        public string GetNarrativeText(string documentId)
        {
            return new TransformationServerCommunicator().GetNarrativeText(documentId);
        }

        #endregion QuickCapture

    }
}
