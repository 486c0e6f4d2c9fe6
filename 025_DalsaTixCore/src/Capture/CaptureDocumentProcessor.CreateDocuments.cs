/*
 * Creates capture documents and pages through the document services SDK, and reads back document
 * files, page images and data-layer objects. The three document creators (CreateDocumentWithPages,
 * CreateDocument and CreateDocumentUsingStream) each look up the document type, build a context,
 * apply default field values, serialize the type to XML and add it as a runtime field, then hand
 * everything to InternalCreateDocument. They differ only in where the content comes from: page
 * data, a file path with page images, or a byte array with a MIME type. The three page creators
 * each open a service whose context keeps a copy of encrypted images, turn runtime fields into
 * identity/value pairs, build one PageData, decrypt its image ids and call CreatePages. Most read
 * methods open a short-lived service in a using block, so results must be taken out before it
 * closes; the data-layer getters go through CaptureDocumentCache instead.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.TaldeRo.DocumentServices.Context;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
using Document = DalsaTix.Core.Model.Capture.Document;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using IncludeAnnotationOption = DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption;
using BinaryData = Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Generates the document services context of a call, as the base class does; with
        /// useCopyWhenEncrypted, pages created in the call keep a copy of an encrypted source image.
        /// </summary>
        public CommonInfo PopulateCommonInfo(string sessionId, Model.Capture.CommonInfo coreCommonInfo, ReportingData reportingData, bool validateLogonState = true, bool useCopyWhenEncrypted = false)
        {
            // Builds the context through CaptureDsUtility with the caller's logon-validation
            // choice, passing the model info and reporting data through unchanged.
            CommonInfo contextInfo = CaptureDsUtility.BuildContextInfo(sessionId, coreCommonInfo, reportingData, validateLogonState);
            // Set after the builder returns, so this value replaces whatever the builder left in
            // the flag. Callers that omit the argument get false; the page creators below pass
            // true.
            contextInfo.UseCopyWhenEncrypted = useCopyWhenEncrypted;
            return contextInfo;
        }

        /// <summary>
        /// Creates the documents.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The reporting data</param>
        /// <param name="parentCaptureObject">Parent capture object</param>
        /// <param name="runtimeFolderFields">Runtime folder fields</param>
        /// <param name="documentTypeId">the document type id</param>
        /// <param name="folderTypeId">folder type id</param>
        /// <param name="activityType">the activity type</param>
        /// <param name="documentData">document data</param>
        /// <returns>Return List of CaptureObject</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "validated in other places")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "not used")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It's fine.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "fine")]
        public List<CaptureObject> CreateDocuments(
            string sessionId,
            ReportingData reportingData,
            CaptureObject parentCaptureObject,
            RuntimeFieldCollection runtimeFolderFields,
            string documentTypeId,
            string folderTypeId,
            ActivityType activityType,
            DocumentDataInputCollection documentData)
        {
            // Starts empty so that a null collection from CreateDocuments2 still gives the caller
            // an empty list rather than null.
            List<CaptureObject> captureObjects = new List<CaptureObject>();
            // FolderId is passed as a string, so this binds to the folder-id overload of
            // CreateDocuments2, not to the CaptureObject overload defined below.
            DocumentIdentityCollection captureObjectsData = CreateDocuments2(
                sessionId,
                reportingData,
                parentCaptureObject.FolderId,
                runtimeFolderFields,
                folderTypeId,
                activityType,
                documentData);
            if (captureObjectsData != null)
            {
                // Each returned identity becomes one CaptureObject, in the collection's order.
                // Only DocumentId and FolderId are set here; for example, two identities give two
                // capture objects with those two ids each.
                captureObjects.AddRange(captureObjectsData.Select(item =>
                {
                    return new CaptureObject()
                    {
                        DocumentId = item.DocumentId,
                        FolderId = item.FolderId
                    };
                }));
            }

            // The result is never null: it is either empty or holds one entry per returned
            // identity.
            return captureObjects;
        }

        /// <summary>
        /// To Create Documents
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="reportingData">The reporting data</param>
        /// <param name="parentCaptureObject">Parent capture object</param>
        /// <param name="runtimeFolderFields">Runtime folder fields</param>
        /// <param name="folderTypeId">folder type id</param>
        /// <param name="activityType">the activity type</param>
        /// <param name="documentData">document data</param>
        /// <returns>Return DocumentIdentityCollection</returns>
        public DocumentIdentityCollection CreateDocuments2(
            string sessionId,
            ReportingData reportingData,
            CaptureObject parentCaptureObject,
            RuntimeFieldCollection runtimeFolderFields,
            string folderTypeId,
            ActivityType activityType,
            DocumentDataInputCollection documentData)
        {
            // Stays null when no parent object is given, and that null is what the folder-id
            // overload receives.
            string folderId = null;
            if (parentCaptureObject != null)
            {
                folderId = parentCaptureObject.FolderId;
            }

            // folderId is a string, so this call binds to the folder-id overload and does not
            // recurse into this method.
            return CreateDocuments2(sessionId, reportingData, folderId, runtimeFolderFields, folderTypeId, activityType, documentData);
        }

        /// <summary>
        /// Creates the capture document
        /// </summary>
        /// <param name="sessionId"> Session id</param>
        /// <param name="parentCaptureObject">Parent capture object </param>
        /// <param name="runtimeDocumentFields">Runtime Document Fields</param>
        /// <param name="runtimeFolderFields">Runtime Folder Fields</param>
        /// <param name="documentTypeId">Document type Id</param>
        /// <param name="folderTypeId">Folder type Id</param>
        /// <param name="activityType">Activity Type</param>
        /// <param name="pages">Page data</param>
        /// <param name="reportingData">Reporting Data</param>
        /// <returns>Return Capture Object</returns>
        public CaptureObject CreateDocumentWithPages(
            string sessionId,
            CaptureObject parentCaptureObject,
            RuntimeFieldCollection runtimeDocumentFields,
            RuntimeFieldCollection runtimeFolderFields,
            string documentTypeId,
            string folderTypeId,
            ActivityType activityType,
            PageDataCollection pages,
            ReportingData reportingData)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // All three checks run before the document type is read or any context is built, so a
            // bad argument fails before any lookup or service work.
            ArgumentValidator.ValidateListForNotNullOrEmpty("pages", pages);
            ArgumentValidator.ValidateForNotNull("runtimeDocumentFields", runtimeDocumentFields);

            // A new CaptureConfigurationReader is created for each call and used to resolve the
            // type from its id.
            DocumentType documentType = GetDocumentType(documentTypeId, new CaptureConfigurationReader());
            // The context is built from the resolved type, the folder type, the activity and the
            // reporting data. No service is opened here; the context travels to
            // InternalCreateDocument.
            CommonInfo commonInfoForContext = BuildDsContextInfo(sessionId, documentType, folderTypeId, activityType, reportingData);
            // Held as a list because the serialized document type is appended to it two steps
            // below.
            IList<FieldIdentityValuePair> runtimeDocFields = CaptureDsUtility.Convert(runtimeDocumentFields);

            // Runs before ConvertToXml, so whatever SetDefaultValues changes in the field groups
            // is included in the XML. Swapping the two steps would serialize the type without
            // those changes.
            SetDefaultValues(documentType.FieldGroups);
            string typeString = XmlConverter.ConvertToXml(documentType);
            // The whole document type travels as one extra runtime document field keyed by
            // CaptureDsUtility.TypeXmlIdentity, added after the caller's own fields.
            runtimeDocFields.Add(new FieldIdentityValuePair(CaptureDsUtility.TypeXmlIdentity, typeString));

            // Folder fields are converted on their own and passed next to the document fields.
            IList<FieldIdentityValuePair> runtimeFldFields = CaptureDsUtility.Convert(runtimeFolderFields);
            // The scope flag is true when reportingData is null or marks a system change. For
            // example, null reporting data gives true and a non-system change gives false. The
            // using ends the scope once InternalCreateDocument returns or throws.
            using (new ReportingCallModeScope(reportingData is null || reportingData.IsSystemChange))
            {
                // Page data is the only content source here. filePath and the MIME type are empty,
                // pageImages and data are null, and insertIndex is -1.
                return InternalCreateDocument(
                    sessionId,
                    parentCaptureObject,
                    string.Empty,
                    insertIndex: -1,
                    folderTypeId,
                    pageImages: null,
                    pageDataList: pages,
                    commonInfoForContext,
                    runtimeDocFields,
                    runtimeFldFields,
                    data: null,
                    string.Empty);
            }
        }

        /// <summary>
        /// Creates the capture document
        /// </summary>
        /// <param name="sessionId"> Session id</param>
        /// <param name="reportingData"> Reporting data</param>
        /// <param name="parentCaptureObject"> Parent capture object</param>
        /// <param name="runtimeDocumentFields"> Runtime document Fields</param>
        /// <param name="runtimeFolderFields"> Runtime folder fields</param>
        /// <param name="filePath"> File Path</param>
        /// <param name="insertIndex"> Insert Index</param>
        /// <param name="documentTypeId"> Document Type Id</param>
        /// <param name="folderTypeId"> Folder Type Id</param>
        /// <param name="activityType"> Activity Type</param>
        /// <param name="pageImages"> Page Images</param>
        /// <param name="pageDataList">Page Data List</param>
        /// <returns>Capture Object</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Intended")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "we need to port old code as it is, Hence no changes are required.")]
        public CaptureObject CreateDocument(
            string sessionId,
            ReportingData reportingData,
            CaptureObject parentCaptureObject,
            RuntimeFieldCollection runtimeDocumentFields,
            RuntimeFieldCollection runtimeFolderFields,
            string filePath,
            int insertIndex,
            string documentTypeId,
            string folderTypeId,
            ActivityType activityType,
            PageImageDataCollection pageImages,
            PageDataCollection pageDataList)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // Only sessionId and runtimeDocumentFields are checked. filePath, pageImages and
            // pageDataList are not checked here and are passed on as given.
            ArgumentValidator.ValidateForNotNull("runtimeDocumentFields", runtimeDocumentFields);

            // Preparation follows CreateDocumentWithPages step for step: type lookup, context,
            // field conversion, defaults, then the type XML added as a field.
            DocumentType documentType = GetDocumentType(documentTypeId, new CaptureConfigurationReader());
            CommonInfo commonInfoForContext = BuildDsContextInfo(sessionId, documentType, folderTypeId, activityType, reportingData);
            IList<FieldIdentityValuePair> runtimeDocFields = CaptureDsUtility.Convert(runtimeDocumentFields);

            SetDefaultValues(documentType.FieldGroups);
            string typeString = XmlConverter.ConvertToXml(documentType);
            runtimeDocFields.Add(new FieldIdentityValuePair(CaptureDsUtility.TypeXmlIdentity, typeString));

            IList<FieldIdentityValuePair> runtimeFldFields = CaptureDsUtility.Convert(runtimeFolderFields);
            // Same reporting scope rule as above: null reportingData or a system change turns the
            // flag on for the duration of the call.
            using (new ReportingCallModeScope(reportingData is null || reportingData.IsSystemChange))
            {
                // The caller's file path, insert index, page images and page data are all passed
                // on unchanged. Only data stays null and the MIME type empty, since this method
                // takes no byte array.
                return InternalCreateDocument(
                    sessionId,
                    parentCaptureObject,
                    filePath,
                    insertIndex,
                    folderTypeId,
                    pageImages,
                    pageDataList,
                    commonInfoForContext,
                    runtimeDocFields,
                    runtimeFldFields,
                    data: null,
                    string.Empty);
            }
        }

        /// <summary>
        /// Creates the capture document
        /// </summary>
        /// <param name="sessionId"> Session Id </param>
        /// <param name="reportingData">Reporting data</param>
        /// <param name="parentCaptureObject"> Parent capture object</param>
        /// <param name="runtimeFolderFields"> Runtime folders fields</param>
        /// <param name="runtimeDocumentFields"> Runtime document fields</param>
        /// <param name="data"> Source document</param>
        /// <param name="insertIndex"> Insert index</param>
        /// <param name="documentTypeId"> Document Type Id</param>
        /// <param name="mimeType"> Mime Type</param>
        /// <param name="folderTypeId"> Folder Type Id</param>
        /// <param name="activityType"> Activity type</param>
        /// <returns>Capture Object</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "not used")]
        public CaptureObject CreateDocumentUsingStream(
            string sessionId,
            ReportingData reportingData,
            CaptureObject parentCaptureObject,
            RuntimeFieldCollection runtimeFolderFields,
            RuntimeFieldCollection runtimeDocumentFields,
            byte[] data,
            int insertIndex,
            string documentTypeId,
            string mimeType,
            string folderTypeId,
            ActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // Only sessionId and runtimeDocumentFields are checked; data and mimeType are passed
            // on as given.
            ArgumentValidator.ValidateForNotNull("runtimeDocumentFields", runtimeDocumentFields);

            // Same preparation order as the other creators, so the type XML field is added only
            // after defaults are set on the field groups.
            DocumentType documentType = GetDocumentType(documentTypeId, new CaptureConfigurationReader());
            CommonInfo commonInfoForContext = BuildDsContextInfo(sessionId, documentType, folderTypeId, activityType, reportingData);
            IList<FieldIdentityValuePair> runtimeDocFields = CaptureDsUtility.Convert(runtimeDocumentFields);

            SetDefaultValues(documentType.FieldGroups);
            string typeString = XmlConverter.ConvertToXml(documentType);
            runtimeDocFields.Add(new FieldIdentityValuePair(CaptureDsUtility.TypeXmlIdentity, typeString));

            IList<FieldIdentityValuePair> runtimeFldFields = CaptureDsUtility.Convert(runtimeFolderFields);
            // No ReportingCallModeScope is opened around this call. The content comes only from
            // data and mimeType; filePath is empty and both page collections are null.
            return InternalCreateDocument(
                    sessionId,
                    parentCaptureObject,
                    filePath: string.Empty,
                    insertIndex,
                    folderTypeId,
                    pageImages: null,
                    pageDataList: null,
                    commonInfoForContext,
                    runtimeDocFields,
                    runtimeFldFields,
                    data,
                    mimeType);
        }

        /// <summary>
        /// Creates a page using the stream.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="reportingData">Reporting data fields</param>
        /// <param name="documentId">Document id</param>
        /// <param name="runtimeFields">Runtime fields</param>
        /// <param name="data">source data</param>
        /// <param name="insertIndex">Insert index</param>
        /// <param name="mimeType">Mime type</param>
        /// <param name="fromImport">Is from import</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public void CreatePageUsingStream(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, byte[] data, int insertIndex, string mimeType, bool fromImport)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // data must be non-null because it is wrapped in a MemoryStream below. runtimeFields,
            // by contrast, may be null.
            ArgumentValidator.ValidateForNotNull("data", data);

            // A fresh model context is used. At most the activity type is set on it before the
            // service context is built.
            Model.Capture.CommonInfo commonInfo = new Model.Capture.CommonInfo();

            // When fromImport is false, the activity type is left as the new instance set it.
            if (fromImport)
            {
                commonInfo.ActivityType = 7; //Import
            }

            // The service context asks for a copy when the source image is encrypted. The service
            // is disposed when this block ends, after CreatePages has returned.
            using (ISdkService dsService = GetSdkDocumentServices(PopulateCommonInfo(
                                                                        sessionId,
                                                                        commonInfo,
                                                                        reportingData,
                                                                        useCopyWhenEncrypted: true)))
            {


                // Starts empty so that null runtimeFields still yields a page, with an empty
                // property list.
                List<FieldIdentityValuePair> docFields = new List<FieldIdentityValuePair>();
                if (runtimeFields is not null)
                {
                    // Each runtime field becomes one pair keyed by its id plus table row and
                    // column, so separate table cells get separate identities. Each value is
                    // converted to the document services form before being paired.
                    foreach (RuntimeField runtimeField in runtimeFields)
                    {
                        FieldIdentityValuePair docField = new FieldIdentityValuePair(
                                                                                new FieldIdentity(
                                                                                        runtimeField.Id,
                                                                                        runtimeField.TableRow,
                                                                                        runtimeField.TableColumn),
                                                                                ConvertValueToDocumentServicesValue(runtimeField.Value));
                        docFields.Add(docField);
                    }
                }

                // The byte array is wrapped, not copied. The stream is disposed when this block
                // ends, so CreatePages must finish reading it before it returns.
                using (MemoryStream fileStream = new MemoryStream(data))
                {
                    // The page carries the converted fields, the stream over the caller's bytes
                    // and the caller's MIME type. No file path is set.
                    PageData createPageData = new PageData
                    {
                        Properties = docFields,
                        Stream = fileStream,
                        MimeType = mimeType,
                        DecrementImageVolumeForPages = true,
                    };

                    // Decrypt id's in pages
                    DecryptImageIds(createPageData, sessionId);

                    // Call CreatePages API in order to create a new page based on a source document
                    dsService.CreatePages(documentId, new List<PageData>() { createPageData }, insertIndex, true);
                }
            }
        }


        /// <summary>
        /// Creates a page from Snippet Rectangle.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="reportingData">Reporting data fields</param>
        /// <param name="documentId">Document id</param>
        /// <param name="runtimeFields">Runtime fields</param>
        /// <param name="rectangleJson">Snippet rectangle as JSON</param>
        /// <param name="insertIndex">Insert index</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public void CreatePageFromSnippetRectangle(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string rectangleJson, int insertIndex)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // Only sessionId and rectangleJson are checked for null before the service is opened.
            ArgumentValidator.ValidateForNotNull("data", rectangleJson);

            // Unlike CreatePageUsingStream, no activity type is set on this context.
            Model.Capture.CommonInfo commonInfo = new Model.Capture.CommonInfo();

            // One service instance does both the snippet read and the page creation, so both run
            // under the same context with copy-when-encrypted on.
            using (ISdkService dsService = GetSdkDocumentServices(PopulateCommonInfo(
                                                                        sessionId,
                                                                        commonInfo,
                                                                        reportingData,
                                                                        useCopyWhenEncrypted: true)))
            {
                // Null runtimeFields gives an empty property list, as in the other page creators.
                List<FieldIdentityValuePair> docFields = new List<FieldIdentityValuePair>();
                if (runtimeFields is not null)
                {
                    // Same mapping as the other page creators: id, table row and table column form
                    // the identity, and the value is converted for document services.
                    foreach (RuntimeField runtimeField in runtimeFields)
                    {
                        FieldIdentityValuePair docField = new FieldIdentityValuePair(
                                                                                new FieldIdentity(
                                                                                        runtimeField.Id,
                                                                                        runtimeField.TableRow,
                                                                                        runtimeField.TableColumn),
                                                                                ConvertValueToDocumentServicesValue(runtimeField.Value));
                        docFields.Add(docField);
                    }
                }

                // The JSON supplies the source document id, page id and rendition name, and the
                // rectangle's X, Y, Width and Height. It is deserialized with no settings
                // argument.
                PageSnippetRectangle pageRect = JsonConvert.DeserializeObject<PageSnippetRectangle>(rectangleJson);

                // Reads the cut-out from the source page's rendition as bytes. For example, X 10,
                // Y 20, Width 300 and Height 100 ask for the 300 by 100 area whose top-left corner
                // is at (10, 20).
                var pageImage = dsService.GetPageImageSnippet(pageRect.DocId, pageRect.PageId, pageRect.RenditionName, new Rectangle(pageRect.X, pageRect.Y, pageRect.Width, pageRect.Height));

                // The snippet bytes are wrapped in a stream that is disposed after CreatePages
                // returns, so the page must be created before this block ends.
                using (MemoryStream fileStream = new MemoryStream(pageImage))
                {
                    // The MIME type is fixed to image/tiff, whatever rendition the snippet was
                    // read from.
                    PageData createPageData = new PageData
                    {
                        Properties = docFields,
                        Stream = fileStream,
                        MimeType = "image/tiff",
                        DecrementImageVolumeForPages = true,
                    };

                    // Decrypt id's in pages
                    DecryptImageIds(createPageData, sessionId);

                    // Call CreatePages API in order to create a new page based on a source document
                    dsService.CreatePages(documentId, new List<PageData>() { createPageData }, insertIndex, true);
                }
            }
        }


        /// <summary>
        /// Creates a page.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="reportingData">Reporting data fields</param>
        /// <param name="documentId">Document id</param>
        /// <param name="runtimeFields">Runtime fields</param>
        /// <param name="filePath">file path</param>
        /// <param name="insertIndex">Insert index</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        public void CreatePage(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldCollection runtimeFields, string filePath, int insertIndex)
        {
            ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
            // filePath is checked with the string validator, since the page is built from that
            // path rather than from bytes.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("filePath", filePath);

            // A fresh model context with no activity type set.
            Model.Capture.CommonInfo commonInfo = new Model.Capture.CommonInfo();
            // Same service context as the other page creators, with copy-when-encrypted turned on.
            using (ISdkService dsService = GetSdkDocumentServices(PopulateCommonInfo(
                                                                        sessionId,
                                                                        commonInfo,
                                                                        reportingData,
                                                                        useCopyWhenEncrypted: true)))
            {
                // Starts empty so that null runtimeFields still yields a page with no properties.
                List<FieldIdentityValuePair> docFields = new List<FieldIdentityValuePair>();
                if (runtimeFields is not null)
                {
                    // Same identity mapping as above: id, table row and table column per field,
                    // with the value converted for document services.
                    foreach (RuntimeField runtimeField in runtimeFields)
                    {
                        FieldIdentityValuePair docField = new FieldIdentityValuePair(
                                                                                new FieldIdentity(
                                                                                        runtimeField.Id,
                                                                                        runtimeField.TableRow,
                                                                                        runtimeField.TableColumn),
                                                                                ConvertValueToDocumentServicesValue(runtimeField.Value));
                        docFields.Add(docField);
                    }
                }

                // The page refers to its content by file path; no stream or MIME type is set here,
                // unlike the two page creators above.
                PageData createPageData = new PageData
                {
                    Properties = docFields,
                    FilePath = filePath,
                    DecrementImageVolumeForPages = true,
                };

                // Decrypt id's in pages
                DecryptImageIds(createPageData, sessionId);

                // Call CreatePages API in order to create a new page based on a source document
                dsService.CreatePages(documentId, new List<PageData>() { createPageData }, insertIndex, true);
            }
        }

        /// <summary>
        /// Get the souce file from document services.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="reportingData">Reporting data fields</param>
        /// <param name="documentId">Document id</param>
        /// <returns>Dcoument source file</returns>
        public DocumentSourceFile GetSourceFile(string sessionId, ReportingData reportingData, string documentId)
        {
            // Uses a fresh model context with logon validation on. copy-when-encrypted stays at
            // its default of false.
            using (ISdkService dsService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), reportingData, true)))
            {
                // A null result means no source file came back. Control then leaves the using
                // block and reaches the throw below.
                BinaryData fileData = dsService.GetDocumentSourceFile(documentId);

                if (fileData is not null)
                {
                    // Built inside the using block, so the data stream is converted while the
                    // service is still open.
                    return new DocumentSourceFile
                    {
                        MimeType = fileData.MimeType,
                        SourceFile = ConvertStreamToMemoryStream(fileData.Data)
                    };
                }
            }

            // Reached only when the service returned null. The service has already been disposed
            // by then.
            throw ExceptionHandler.CreateUserException(ErrorCode.FileNotFound);
        }

        /// <summary>
        /// Get the file using the document services.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="reportingData">Reporting data</param>
        /// <param name="documentId">Document id</param>
        /// <param name="documentFileOptions">Options to configure contents of returned file.</param>
        /// <returns>File in the form of a stream</returns>
        public Stream GetDocumentFile(string sessionId, ReportingData reportingData, string documentId, DocumentFileOptions documentFileOptions)
        {
            // Same context as GetSourceFile: a fresh model context, logon validation on, and the
            // caller's reporting data.
            using (ISdkService dsService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), reportingData, true)))
            {
                // With null options, fileType becomes null and IncludeAnnotations is read as 0.
                string fileType = documentFileOptions?.FileType;

                // The integer is cast straight to the enum. For example, null options or a null
                // IncludeAnnotations setting both give (IncludeAnnotationOption)0.
                IncludeAnnotationOption includeAnnotationOption = (IncludeAnnotationOption)(documentFileOptions?.IncludeAnnotations ?? 0);

                // Asks for the document file with an empty rendition name, the chosen file type
                // and the chosen annotation option.
                DocumentFileData documentFileData = dsService.GetDocumentRenditionsFile(documentId, String.Empty, fileType, false,
                    includeAnnotationOption);

                // A null result passes a null stream to ConvertStreamToMemoryStream. The
                // conversion runs before the service is disposed.
                return ConvertStreamToMemoryStream(documentFileData?.Stream);
            }
        }

        /// <summary>
        /// Returns one named rendition of a document as a file of the given type, with no reporting
        /// data and the default annotation option. The conversion into the returned stream happens
        /// inside the using block, before the service is disposed.
        /// </summary>
        public Stream GetDocumentRenditionsFile(string sessionId, string documentId, string renditionName, string fileType)
        {
            using (ISdkService dsService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), null, true)))
            {
                // default(IncludeAnnotationOption) is the enum's value 0, the same value
                // GetDocumentFile uses when no options are given.
                DocumentFileData documentFileData = dsService.GetDocumentRenditionsFile(documentId, renditionName, fileType, false, default(IncludeAnnotationOption));

                return ConvertStreamToMemoryStream(documentFileData?.Stream);
            }
        }

        /// <summary>
        /// Get document source in the form of a DocumentSourceFile, which includes mime type and the stream of the file contents.
        /// </summary>
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="documentId">The Document Identifier.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public DocumentSourceFile GetDocumentFileData(string sessionId, string documentId, bool tiffIfNoFileType = false, string fileType = null)
        {
            // Builds the context directly through CaptureDsUtility rather than PopulateCommonInfo,
            // so this method never sets UseCopyWhenEncrypted. No reporting data is given.
            CommonInfo commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new Model.Capture.CommonInfo(), null, true);
            using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
            {
                // Stays null when the service returns nothing, and the caller then receives null.
                DocumentSourceFile documentSourceFileData = null;

                // With the defaults, fileType is null and tiffIfNoFileType is false; the service
                // receives both as given.
                DocumentFileData documentFileData = dsService.GetDocumentFileData(documentId, fileType, tiffIfNoFileType);
                if (documentFileData is not null)
                {
                    documentSourceFileData = new DocumentSourceFile();
                    documentSourceFileData.MimeType = documentFileData.MimeType;
                    documentSourceFileData.DisplayName = documentFileData.DisplayName;
                    // The stream is converted while the service is open, unlike
                    // GetDocumentFileDataToStream, which hands back the service's stream as it is.
                    documentSourceFileData.SourceFile = ConvertStreamToMemoryStream(documentFileData.Stream);
                    documentSourceFileData.FileName = documentFileData.SourceFileName;
                }

                return documentSourceFileData;
            }
        }

        /// <summary>
        /// Gets the source document and the corresponding pages and snippets
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="document">The document</param>
        /// <returns>The document source file</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public (Stream SourceStream, Stream PagesStream, Stream ImagesStream) GetDocumentSourceAndPages(string sessionId, Document document)
        {
            // Checked before any context is built, since document.Id is needed for every service
            // call below.
            if (document is null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            // Same direct context build as GetDocumentFileData, with no reporting data. The using
            // declaration keeps the service open until the method returns.
            CommonInfo commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new Model.Capture.CommonInfo(), null, true);
            using ISdkService dsService = GetSdkDocumentServices(commonInfo);

            // Three separate service calls fetch three data kinds for the same document, each with
            // no file type and tiffIfNoFileType false. The ?. makes an element null when its call
            // returns null.
            Stream pagesSnippetsImport = dsService
                    .GetDocumentFileData(document.Id, documentFileType: null, tiffIfNoFileType: false, DocumentDataType.PagesSnippetsImport)?.Stream;

            Stream sourceFila = dsService
                    .GetDocumentFileData(document.Id, documentFileType: null, tiffIfNoFileType: false, DocumentDataType.SourceDocument)?.Stream;

            Stream mimeType = dsService
                    .GetDocumentFileData(document.Id, documentFileType: null, tiffIfNoFileType: false, DocumentDataType.MimeType)?.Stream;

            // The streams are returned as obtained, with no conversion. The service is disposed
            // after the tuple is built, as the method exits.
            return (pagesSnippetsImport, sourceFila, mimeType);
        }

        /// <summary>
        /// Get document source in the form of a DocumentSourceFile, which includes mime type and the stream of the file contents.
        /// </summary>
        /// <param name="sessionId">The session Identifier.</param>
        /// <param name="documentId">The Document Identifier.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public DocumentSourceFile GetDocumentFileDataToStream(string sessionId, IStreamProvider streamPorvider, string documentId, bool tiffIfNoFileType = false, string fileType = null)
        {
            // Same context as GetDocumentFileData. The difference is that the file data is
            // requested through the caller's stream provider.
            CommonInfo commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new Model.Capture.CommonInfo(), null, true);
            using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
            {
                DocumentSourceFile documentSourceFileData = null;

                // streamPorvider is handed to the service as it is; this method does not check it.
                DocumentFileData documentFileData = dsService.GetDocumentFileDataToStream(documentId, streamPorvider, fileType, tiffIfNoFileType);
                if (documentFileData is not null)
                {
                    documentSourceFileData = new DocumentSourceFile();
                    documentSourceFileData.MimeType = documentFileData.MimeType;
                    documentSourceFileData.DisplayName = documentFileData.DisplayName;
                    // The result's stream is assigned directly, not converted, and is returned
                    // after the service is disposed at the end of the block.
                    documentSourceFileData.SourceFile = documentFileData.Stream;
                    documentSourceFileData.FileName = documentFileData.SourceFileName;
                }
                return documentSourceFileData;
            }
        }

        /// <summary>
        /// Get document page as an image in the form of a stream, which is based on the pagenumer and filetype parameters.
        /// </summary>
        /// <param name="sessionId">The session Identifier.</param> 
        /// <param name="documentId">The Document Identifier.</param>
        /// <param name="renditionName">The rendition name.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="includeAnnotations">if set to <c>true</c> [include annotations].</param>
        /// <param name="fileType">a string represents the file extension to convert too</param>
        ///  <param name="rotationType">RotationType</param>
        public Stream GetDocumentPageAsImage(string sessionId, string documentId, string renditionName, int pageNumber, bool includeAnnotations, string fileType, DalsaTix.Core.Model.Capture.AutorotationType rotationType)
        {
            // Direct context build with a fresh model context and no reporting data.
            CommonInfo commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new Model.Capture.CommonInfo(), null, true);
            using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
            {
                // The service takes a list of page numbers; this method always asks for exactly
                // one.
                List<int> pageNumbers = new List<int>() { pageNumber };
                // The boolean picks between the two annotation options, so no other enum value can
                // be requested from here.
                IncludeAnnotationOption includeAnnotationOption = includeAnnotations ? IncludeAnnotationOption.IncludeWithAnnotations : IncludeAnnotationOption.IncludeWithoutAnnotations;

                // The service's stream is returned directly, without conversion, and the service
                // is disposed after the call.
                return dsService.GetDocumentPagesAsImage(documentId, renditionName, pageNumbers, includeAnnotationOption, fileType, rotationType);
            }
        }

        /// <summary>
        /// Get the document by document id
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="documentId">Document id</param>
        /// <returns>Dataset document</returns>
        public IDocument GetDataLayerDocument(string sessionId, string documentId)
        {
            // A null or empty id fails before any context is built or the cache is read.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            // The context is built before the cache lookup, so it is built even when a cached
            // value is returned.
            CommonInfo commonInfo = this.PopulateCommonInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), null, true);

            // The cache call gets the name "GetDataLayerDocument" and the document id; the folder
            // method passes "GetDataLayerFolder" with its folder id instead.
            return CaptureDocumentCache.GetCaptureDocumentData<IDocument>(
                                                                            "GetDataLayerDocument",
                                                                            documentId,
                                                                            () =>
                                                                            {
                                                                                // The delegate hands GetDocumentServiceData the
                                                                                // prebuilt context and a call on the service, ds =>
                                                                                // ds.GetDataLayerDocument(documentId), which
                                                                                // captures documentId.
                                                                                return GetDocumentServiceData(
                                                                                                                commonInfo,
                                                                                                                ds => ds.GetDataLayerDocument(documentId));
                                                                            });
        }

        /// <summary>
        /// Get the folder using dataset
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="folderId">Folder id</param>
        /// <returns>Data set folder</returns>
        public IFolder GetDataLayerFolder(string sessionId, string folderId)
        {
            // A null or empty folder id fails before the context is built or the cache is read.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            // Built before the cache lookup, so it is built even when the cached folder is
            // returned.
            CommonInfo commonInfo = this.PopulateCommonInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), null, true);

            // Uses the name "GetDataLayerFolder" with the folder id, so these entries are
            // requested under a different name from documents.
            return CaptureDocumentCache.GetCaptureDocumentData<IFolder>(
                                                                            "GetDataLayerFolder",
                                                                            folderId,
                                                                            () =>
                                                                            {
                                                                                // Same delegate shape as the document method,
                                                                                // calling GetDataLayerFolder on the service with the
                                                                                // captured folder id.
                                                                                return GetDocumentServiceData(
                                                                                                                commonInfo,
                                                                                                                ds => ds.GetDataLayerFolder(folderId));
                                                                            });
        }

        /// <summary>
        /// Get the document server using session id and capture object
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="reportingData"> Reporting Data</param>
        /// <param name="captureObject"> Capture object</param>
        /// <returns>Document</returns>
        public Document GetDocument(string sessionId, ReportingData reportingData, CaptureObject captureObject)
        {
            // Stays null when captureObject is null, so the caller gets null rather than an
            // exception.
            Document document = null;
            if (captureObject is not null)
            {
                Galtarix.CEBPM.ThinClient.DocumentServices.Document docData;
                // This overload of GetSdkDocumentServices takes the session and reporting data
                // itself instead of a prebuilt context.
                using (ISdkService dsService = this.GetSdkDocumentServices(sessionId, reportingData, null, true))
                {
                    // Loads the document with DocumentLoadFlags.All. The service is disposed right
                    // after, so docData must already hold everything the model wrapper needs.
                    docData = dsService.GetDocument(captureObject.DocumentId, DocumentLoadFlags.All);
                }

                // The model Document is built from the loaded data only after the service is
                // closed.
                document = new Document(docData);
                // CalculatedMimeType is converted to a string with the invariant culture and
                // stored in MimeType, so the result does not depend on the thread's culture.
                document.MimeType = Convert.ToString(document.CalculatedMimeType, CultureInfo.InvariantCulture);
                // Properties are encrypted with the session id as the last step, after MimeType
                // has been set.
                document.EncryptProperties(sessionId);
            }

            return document;
        }
    }
}
