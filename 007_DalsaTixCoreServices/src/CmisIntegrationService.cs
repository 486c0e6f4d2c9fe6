/*
 * Exposes CMIS repository operations as a service: creating documents and folders, updating
 * metadata, saving content to disk, checking documents out and in, running queries and listing
 * document types. Public operations validate the session, load the integration site through the
 * core integration service and check the site's URLs against a whitelist. They then build a new
 * SOAP client for the object, versioning, repository or discovery service from the site's
 * settings. Most operations do nothing unless the matching service URL setting is non-empty.
 * Content comes from a local file resolved by GetPath or from the capture document service.
 * Queries are built by GetCmisQuery from legacy field lists or rule scripts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Integration.Cmis;
using DalsaTix.Core.Integration.Cmis.ObjectService;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Model.Interfaces;
using DiscoveryService = DalsaTix.Core.Integration.Cmis.DiscoveryService;
using ObjectService = DalsaTix.Core.Integration.Cmis.ObjectService;
using RepositoryService = DalsaTix.Core.Integration.Cmis.RepositoryService;
using VersionService = DalsaTix.Core.Integration.Cmis.VersionService;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// This class provides methods to access and manipulate a repository of the CMIS integration.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CmisIntegrationService : DefaultServiceBehavior, ICmisIntegrationService
    {
        /// <summary>
        /// ICmisIntegrationService implementation
        /// </summary>
        public CmisIntegrationService()
        {

        }

        /// <summary>
        /// Updates the metadata.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="list">The list.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentType">Type of the document</param>
        /// <returns>String value represents the Document id</returns>
        public string UpdateMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, string documentId, string documentType)
        {
            // The session is validated through the core user service before the site is loaded;
            // every public operation here uses this helper except CheckInDocument.
            this.ValidateSession(sessionId);

            // list.Id is the repository id passed to every CMIS call below, so list is checked for
            // null before anything else runs.
            ArgumentValidator.ValidateForNotNull("list", list);
            IntegrationSite integrationSite = null;

            try
            {
                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                // The whitelist check needs the site loaded on the line above, so the two calls
                // must stay in this order; the site is also checked for null there.
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                // A single empty extension object is passed by ref to updateProperties; nothing is
                // put into it before the call.
                cmisExtensionType cmisExtension = new cmisExtensionType();
                cmisPropertiesType cmisProperties = new cmisPropertiesType();

                // With no ObjectService URL configured the method makes no repository call and
                // returns documentId exactly as it was given.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "ObjectService")))
                {
                    ObjectServicePortClient objectService = null;
                    objectService = this.GetObjectService(integrationSite);

                    if (fields != null)
                    {
                        // The array is sized to fields.Count and filled by position, so a field
                        // whose value is null or blank leaves its slot null; i advances for every
                        // field. Fields A='x', B='' and C='y' give Items [A, null, C].
                        cmisProperties.Items = new DalsaTix.Core.Integration.Cmis.ObjectService.cmisProperty[fields.Count];
                        int i = 0;
                        foreach (IntegrationData data in fields)
                        {
                            cmisPropertyString cmisproperty = null;
                            cmisproperty = new cmisPropertyString();
                            // Each field's Name is used directly as the CMIS property definition
                            // id, and every value is sent as one string built with ToString,
                            // whatever its original type.
                            cmisproperty.propertyDefinitionId = data.Name;
                            if (data.Value != null && !string.IsNullOrWhiteSpace(data.Value.ToString()))
                            {
                                cmisproperty.value = new string[] { data.Value.ToString() };
                                cmisProperties.Items[i] = cmisproperty;
                            }

                            i++;
                        }
                    }

                    // A null change token is sent with the update.
                    string changeToken = null;
                    // documentId is passed by ref, so the method returns whatever id the
                    // repository reports after the update, which need not equal the id passed in.
                    objectService.updateProperties(list.Id, ref documentId, ref changeToken, cmisProperties, ref cmisExtension);
                }
            }
            catch (FaultException fe)
            {
                // Only FaultException is converted through ExceptionHandler here; other exception
                // types propagate unchanged.
                throw ExceptionHandler.ProcessExceptionAsFault(fe, true);
            }

            return documentId;
        }

        /// <summary>
        /// Adds the document.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="list">The list.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="sourceDocument">The source document.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <param name="versioningState">State of the versioning.</param>
        /// <param name="documentType">Type of the document</param>
        /// <returns>Guid value</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        public string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, short versioningState, string documentType)
        {
            this.ValidateSession(sessionId);

            // Both list and sourceDocument are dereferenced below, so both are checked for null up
            // front.
            ArgumentValidator.ValidateForNotNull("list", list);
            ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);
            IntegrationSite integrationSite = null;
            // Stays empty, and is returned empty, when no ObjectService URL is configured.
            string documentid = string.Empty;

            try
            {
                // relativePath is turned into a repository path: an empty value becomes the root
                // '/', and 'Invoices' becomes '/Invoices'.
                if (string.IsNullOrEmpty(relativePath))
                {
                    //CmisPath is empty.. set the default parth as root
                    relativePath = "/";
                }
                else
                {
                    relativePath = "/" + relativePath;
                }

                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                cmisExtensionType cmisExtension = new cmisExtensionType();
                cmisPropertiesType cmisProperties = new cmisPropertiesType();
                cmisContentStreamType cmisContentStream = new cmisContentStreamType();

                string documentFileName = string.Empty;

                if (!string.IsNullOrEmpty(sourceDocument.Path))
                {
                    // documentFileName is the part after the last backslash: 'C:\in\scan.pdf'
                    // gives LastIndexOf 5, index 6 and 'scan.pdf'; a path with no backslash gives
                    // -1, index 0 and the whole path.
                    int index = sourceDocument.Path.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase) + 1;
                    documentFileName = sourceDocument.Path.Substring(index, sourceDocument.Path.Length - index);
                    // The name is taken before GetPath rewrites the path, so in a multitenant
                    // deployment the file is read from below the generated documents folder while
                    // the name sent stays the caller's.
                    sourceDocument.Path = this.GetPath(sourceDocument.Path, false);
                    // FileShare.ReadWrite lets the file be opened even while another process has
                    // it open for writing; the whole file is read into memory in one Read call.
                    using (FileStream fileStream = new FileStream(sourceDocument.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The content stream carries its length as an invariant-culture string of
                        // the byte count.
                        cmisContentStream.length = fileStream.Length.ToString(CultureInfo.InvariantCulture);
                        cmisContentStream.stream = new byte[fileStream.Length];
                        fileStream.Read(cmisContentStream.stream, 0, (int)fileStream.Length);
                    }
                }
                else if (!string.IsNullOrEmpty(sourceDocument.DocumentId))
                {
                    // With no local path the content comes from the capture document service by
                    // DocumentId; a null result is reported with the same empty-filename error as
                    // a missing source.
                    DocumentSourceFile documentSourceFile = this.InternalGetDocumentFromDataLayer(sessionId, sourceDocument);

                    if (documentSourceFile != null)
                    {
                        // The source stream is copied into memory so it can be sent as one byte
                        // array; mime type and file name come from the stored document, not from a
                        // local file.
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            documentSourceFile.SourceFile.CopyTo(memoryStream);
                            cmisContentStream.stream = memoryStream.ToArray();
                        }

                        cmisContentStream.length = Convert.ToString(documentSourceFile.SourceFile.Length, CultureInfo.InvariantCulture);
                        cmisContentStream.mimeType = documentSourceFile.MimeType;
                        cmisContentStream.filename = documentSourceFile.DisplayName;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AddDocumentManagerFilenameEmpty, null);
                    }
                }
                else if ((list.Type == (int)IntegrationType.OutProcess) || (list.Type == (int)IntegrationType.OutProcessRecognition) ||
                         (list.Type == (int)IntegrationType.OutProcessRecognitionUpdateMetadata) ||
                         (list.Type == (int)IntegrationType.OutProcessUpdateMetadata))
                {
                    // Out-process integration types need content, so having neither a path nor a
                    // document id is an error for them; any other type carries on and creates a
                    // document with an empty content stream.
                    throw ExceptionHandler.CreateUserException(ErrorCode.AddDocumentManagerFilenameEmpty, null);
                }

                // For a local file the name and mime type are set here, after GetPath, so
                // MimeManager is given the resolved path.
                if (!string.IsNullOrEmpty(sourceDocument.Path))
                {
                    cmisContentStream.filename = documentFileName;
                    cmisContentStream.mimeType = MimeManager.GetMimeFromFile(sourceDocument.Path);
                }

                // Without an ObjectService URL no document is created and the empty documentid is
                // returned.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "ObjectService")))
                {
                    ObjectServicePortClient objectService = null;
                    objectService = this.GetObjectService(integrationSite);

                    if (fields != null)
                    {
                        // One extra slot is reserved for cmis:objectTypeId, which lands at index
                        // fields.Count because i counts every field. Blank-valued fields leave
                        // null slots as in UpdateMetadata. When fields is null Items stays unset
                        // and no type id is sent.
                        cmisProperties.Items = new DalsaTix.Core.Integration.Cmis.ObjectService.cmisProperty[fields.Count + 1];
                        int i = 0;
                        foreach (IntegrationData data in fields)
                        {
                            cmisPropertyString cmisproperty = null;
                            cmisproperty = new cmisPropertyString();
                            cmisproperty.propertyDefinitionId = data.Name;
                            if (data.Value != null && !string.IsNullOrWhiteSpace(data.Value.ToString()))
                            {
                                cmisproperty.value = new string[] { data.Value.ToString() };
                                cmisProperties.Items[i] = cmisproperty;
                            }

                            i++;
                        }

                        cmisPropertyId cmisDocumentTypeId = null;
                        cmisDocumentTypeId = new cmisPropertyId();
                        // documentType becomes the object type of the new document and is sent as
                        // an id property, unlike the field values, which are string properties.
                        cmisDocumentTypeId.propertyDefinitionId = "cmis:objectTypeId";
                        cmisDocumentTypeId.value = new string[] { documentType };
                        cmisProperties.Items[i] = cmisDocumentTypeId;
                    }

                    // Create Document
                    cmisAccessControlEntryType[] ace1 = new cmisAccessControlEntryType[0];
                    // ace1 and ace2 are empty and policies is null, so createDocument is given no
                    // access control entries and no policies.
                    cmisAccessControlEntryType[] ace2 = new cmisAccessControlEntryType[0];
                    cmisObjectType objectType = new cmisObjectType();
                    string documentObjectId = "-1";
                    string[] policies = null;

                    // The folder at relativePath is fetched with all properties ('*'), and its
                    // cmis:objectId becomes the parent folder of the new document.
                    objectType = objectService.getObjectByPath(
                        list.Id,
                        relativePath,
                        "*",
                        true,
                        enumIncludeRelationships.none,
                        null,
                        false,
                        false,
                        cmisExtension);

                    // GetIdPropertyValue returns an empty string when the folder has no id-typed
                    // cmis:objectId property.
                    documentObjectId = this.GetIdPropertyValue(objectType.properties, "cmis:objectId");

                    if (documentObjectId == null)
                    {
                        // A null id is replaced with '-1' before createDocument is called.
                        documentObjectId = "-1";
                    }

                    // versioningState is cast from short to the generated enum, so callers must
                    // pass one of that enum's numeric values; createDocument returns the new
                    // document's id.
                    documentid = objectService.createDocument(
                        list.Id,
                        cmisProperties,
                        documentObjectId,
                        cmisContentStream,
                        (enumVersioningState?)versioningState,
                        policies,
                        ace1,
                        ace2,
                        ref cmisExtension);

                    // Allowable actions are fetched for the new document even when no checkout is
                    // requested; canCheckOut then gates the checkout below.
                    bool isCheckOutAllowable = objectService.getAllowableActions(list.Id, documentid, cmisExtension).canCheckOut;

                    // Check out document
                    if ((versioningState == (int)enumVersioningState.checkedout) && isCheckOutAllowable)
                    {
                        // Checkout runs only when the caller asked for the checked-out state and
                        // the repository allows it. documentid goes by ref, so the method then
                        // returns the id the versioning service reports instead of the one
                        // createDocument gave.
                        VersionService.cmisExtensionType extension = new VersionService.cmisExtensionType();
                        this.GetVersionService(integrationSite).checkOut(
                            list.Id,
                            ref documentid,
                            ref extension);
                    }
                }
            }
            catch (FaultException fe)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fe, true);
            }

            return documentid;
        }

        /// <summary>
        /// Creates the folder.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>string folder Id</returns>
        public string CreateFolder(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolder folder)
        {
            this.ValidateSession(sessionId);
            // folder is dereferenced for its Identity, Path and ParentFolderId below, so it is
            // checked for null first.
            ArgumentValidator.ValidateForNotNull("folder", folder);
            IntegrationSite integrationSite = null;
            string folderId = string.Empty;

            try
            {
                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                // Folder creation needs the ObjectService URL; without it folderId stays empty and
                // is returned as such.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "ObjectService")))
                {
                    ObjectServicePortClient objectService = null;
                    objectService = this.GetObjectService(integrationSite);

                    cmisExtensionType extension = new cmisExtensionType();

                    // Create folder
                    cmisPropertiesType properties = new cmisPropertiesType();
                    // Exactly two properties are sent: the fixed type cmis:folder as an id
                    // property and the folder name as a string property.
                    properties.Items = new cmisProperty[2];

                    cmisPropertyId folderObjectId = new cmisPropertyId();
                    folderObjectId.propertyDefinitionId = "cmis:objectTypeId";
                    folderObjectId.value = new string[] { "cmis:folder" };
                    properties.Items[0] = folderObjectId;

                    cmisPropertyString folderName = new cmisPropertyString();
                    folderName.propertyDefinitionId = "cmis:name";
                    // A non-blank name is trimmed in place on the caller's object; a null or blank
                    // name is sent unchanged.
                    if (!string.IsNullOrWhiteSpace(folder.Identity.Name))
                    {
                        folder.Identity.Name = folder.Identity.Name.Trim();
                    }

                    folderName.value = new string[] { folder.Identity.Name };
                    properties.Items[1] = folderName;

                    cmisAccessControlEntryType[] ace1 = new cmisAccessControlEntryType[0];
                    cmisAccessControlEntryType[] ace2 = new cmisAccessControlEntryType[0];
                    string[] policies = null;

                    // The parent is chosen in this order: a non-empty Path is resolved to its
                    // object id, replacing any ParentFolderId; otherwise a given ParentFolderId is
                    // used; otherwise the repository's root folder id is fetched.
                    if (!string.IsNullOrEmpty(folder.Path))
                    {
                        // Here the repository id comes from folder.Identity.RepositoryId; this
                        // method has no list argument.
                        cmisObjectType objectType = objectService.getObjectByPath(
                        folder.Identity.RepositoryId,
                        folder.Path,
                        "*",
                        true,
                        enumIncludeRelationships.none,
                        null,
                        false,
                        false,
                        extension);

                        folder.ParentFolderId = this.GetIdPropertyValue(objectType.properties, "cmis:objectId");
                    }
                    else if (string.IsNullOrEmpty(folder.ParentFolderId))
                    {
                        // The repository service is contacted only in this branch, to read
                        // rootFolderId from the repository info.
                        RepositoryService.RepositoryServicePortClient repositoryService = this.GetRepositoryService(integrationSite);
                        RepositoryService.cmisExtensionType repositoryExtension = new RepositoryService.cmisExtensionType();

                        RepositoryService.cmisRepositoryInfoType cmisRepositoryInfo = repositoryService.getRepositoryInfo(folder.Identity.RepositoryId, repositoryExtension);
                        folder.ParentFolderId = cmisRepositoryInfo.rootFolderId;
                    }

                    // createFolder returns the new folder's object id, which becomes the method's
                    // result.
                    folderId = objectService.createFolder(
                        folder.Identity.RepositoryId,
                        properties,
                        folder.ParentFolderId,
                        policies,
                        ace1,
                        ace2,
                        ref extension);
                }
            }
            catch (FaultException fault)
            {
                // The repository's not-found message is matched as a substring and replaced by a
                // shorter path message, the usual case being a Path that does not exist.
                if (fault.Message.Contains("The service call has specified an object that does not exist in the Repository"))
                {
                    throw new FaultException("The specified path does not exist in the Repository.");
                }
                else
                {
                    // Any other FaultException is rethrown as a new FaultException carrying only
                    // the original message, instead of going through ExceptionHandler as in the
                    // other operations.
                    throw new FaultException(fault.Message);
                }
            }

            return folderId;
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="list">The list.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="documentSavePath">The document save path.</param>
        /// <param name="checkout">if set to <c>true</c> [checkout].</param>
        /// <returns>String document Id</returns>
        public string GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, string relativePath, string documentName, string documentId, string documentSavePath, bool checkout)
        {
            this.ValidateSession(sessionId);

            // list.Id is the repository id for every call below, so list is checked for null
            // first.
            ArgumentValidator.ValidateForNotNull("list", list);
            IntegrationSite integrationSite = null;
            string documentObjectId = string.Empty;
            string workingDocumentObjectId = string.Empty;
            cmisObjectType documentType = null;

            try
            {
                string documentFileName = string.Empty;
                // inStream and outStream alias the memory and file streams created below; those
                // streams are owned and disposed by their own using blocks.
                Stream inStream = null;
                Stream outStream = null;
                string workDocumentFilename = string.Empty;

                // Same normalisation as in AddDocument: empty gives '/', anything else gets a
                // leading '/'.
                if (string.IsNullOrEmpty(relativePath))
                {
                    //CmisPath is empty.. set the default parth as root
                    relativePath = "/";
                }
                else
                {
                    relativePath = "/" + relativePath;
                }

                // A null, empty or whitespace save path fails before the site is even loaded.
                if (string.IsNullOrEmpty(documentSavePath) || string.IsNullOrWhiteSpace(documentSavePath))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationGetDocumentLocationWrong, null);
                }

                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                cmisExtensionType cmisExtension = new cmisExtensionType();
                documentType = new cmisObjectType();

                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "ObjectService")))
                {
                    ObjectServicePortClient objectService = null;
                    objectService = this.GetObjectService(integrationSite);

                    // Get Content Stream of a document
                    if (string.IsNullOrEmpty(documentId))
                    {
                        // With no documentId the document is found by path: documentName is
                        // appended to relativePath, so folder '/A' and name 'x.pdf' give
                        // '/A/x.pdf', and the root gives '/x.pdf'.
                        if (relativePath == "/")
                        {
                            relativePath = relativePath + documentName;
                        }
                        else
                        {
                            relativePath = relativePath + "/" + documentName;
                        }

                        documentType = objectService.getObjectByPath(
                        list.Id,
                        relativePath,
                        "*",
                        true,
                        enumIncludeRelationships.none,
                        null,
                        false,
                        false,
                        cmisExtension);
                    }
                    else
                    {
                        // With a documentId the object is fetched directly and its cmis:name
                        // becomes the name the file is saved under; documentName plays no part in
                        // this branch.
                        documentType = objectService.getObject(
                        list.Id,
                        documentId,
                        "*",
                        true,
                        enumIncludeRelationships.none,
                        null,
                        false,
                        false,
                        cmisExtension);

                        workDocumentFilename = this.GetStringPropertyValue(documentType.properties, "cmis:name");
                    }

                    // In both branches the id used for the content and for the checkout is read
                    // back from the fetched object's cmis:objectId.
                    documentObjectId = this.GetIdPropertyValue(documentType.properties, "cmis:objectId");

                    // getContentStream returns the whole content as a byte array, wrapped in a
                    // MemoryStream that the using block below disposes.
                    MemoryStream memoryStream = new MemoryStream(objectService.getContentStream(list.Id, documentObjectId, null, null, null, cmisExtension).stream);
                    inStream = memoryStream;
                    using (memoryStream)
                    {
                        // With checkForSlash true GetPath ends the folder with a backslash, so the
                        // file name can be appended directly; in a multitenant deployment it also
                        // keeps the folder under the generated documents folder.
                        string filepath = this.GetPath(documentSavePath, true);

                        // A missing save folder is created; any failure while creating it is
                        // reported as the same wrong-location error.
                        if (!Directory.Exists(filepath))
                        {
                            try
                            {
                                Directory.CreateDirectory(filepath);
                            }
                            catch
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationGetDocumentLocationWrong, null);
                            }
                        }

                        // The name is documentName for a path lookup and cmis:name for an id
                        // lookup, and must pass IsPlainFileName so it cannot carry folder parts
                        // into the path built from filepath.
                        string saveFileName = string.IsNullOrEmpty(documentId) ? documentName : workDocumentFilename;
                        if (!IsPlainFileName(saveFileName))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationGetDocumentLocationWrong, null);
                        }

                        documentFileName = filepath + saveFileName;
                        if (inStream != null)
                        {
                            // FileMode.Create overwrites an existing file of the same name.
                            FileStream stFile = new FileStream(documentFileName, FileMode.Create, FileAccess.ReadWrite);
                            outStream = stFile;
                            using (stFile)
                            {
                                // The content is copied in 256-byte chunks until Read returns 0; a
                                // 1000-byte document gives three full chunks and a last one of 232
                                // bytes.
                                const int ChunkSize = 256;
                                byte[] fileChunk = new byte[ChunkSize];
                                int readChunkBytes = inStream.Read(fileChunk, 0, ChunkSize);
                                while (readChunkBytes > 0)
                                {
                                    outStream.Write(fileChunk, 0, readChunkBytes);
                                    readChunkBytes = inStream.Read(fileChunk, 0, ChunkSize);
                                }
                            }
                        }
                    }

                    // Checkout is optional and runs after the file is saved, so a failed checkout
                    // still leaves the file on disk.
                    if (checkout)
                    {
                        VersionService.cmisExtensionType checkoutExtension = new VersionService.cmisExtensionType();

                        // checkOut takes documentObjectId by ref and returns a flag; only when it
                        // is true is the id it left behind taken as the working copy id.
                        if (this.GetVersionService(integrationSite).checkOut(
                                list.Id,
                                ref documentObjectId,
                                ref checkoutExtension))
                        {
                            workingDocumentObjectId = documentObjectId.ToString();
                        }
                    }
                }
            }
            catch (FaultException fe)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fe, true);
            }

            // The result is the working copy id only after a successful checkout; otherwise it is
            // an empty string even though the file was saved.
            return workingDocumentObjectId;
        }

        /// <summary>
        /// Cancels the checkout.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="list">The list.</param>
        /// <param name="pwcCopyId">The PWC copy id.</param>
        public void CancelCheckout(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, string pwcCopyId)
        {
            this.ValidateSession(sessionId);

            ArgumentValidator.ValidateForNotNull("list", list);
            IntegrationSite integrationSite = null;

            try
            {
                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                // This operation is gated on the VersionService URL rather than the ObjectService
                // URL, and makes no call without it.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "VersionService")))
                {
                    VersionService.cmisExtensionType cmisExtension = new VersionService.cmisExtensionType();
                    // pwcCopyId is sent as given; cancelCheckOut produces no result here.
                    this.GetVersionService(integrationSite).cancelCheckOut(
                        list.Id,
                        pwcCopyId,
                        ref cmisExtension);
                }
            }
            catch (FaultException fe)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fe, true);
            }
        }

        /// <summary>
        /// Checks the in document.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="list">The list.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="pwcCopyId">The PWC copy id.</param>
        /// <param name="sourceDocument">The source document.</param>
        /// <param name="checkInComment">The check in comment.</param>
        /// <param name="majorVersion">if set to <c>true</c> [major version].</param>
        /// <param name="documentType">Type of the document</param>
        /// <returns>Guid value.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "this ok")]
        public string CheckInDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkInComment, bool majorVersion, string documentType)
        {
            // This operation validates through SessionValidator, which takes sessionId by ref,
            // rather than through the ValidateSession helper the others use.
            SessionValidator.Validate(ref sessionId, false, AclType.None, 0);
            ArgumentValidator.ValidateForNotNull("list", list);
            ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);
            // The clients, properties and content stream are declared outside the try so that the
            // catch block can hand them to the retry.
            IntegrationSite integrationSite = null;
            VersionService.VersioningServicePortClient versionService = null;
            ObjectServicePortClient objectService = null;
            VersionService.cmisPropertiesType cmisProperties = null;
            VersionService.cmisContentStreamType cmisContentStream = null;

            try
            {
                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                // The whole check-in runs only when an ObjectService URL is configured, although
                // it also uses the versioning service.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "ObjectService")))
                {
                    VersionService.cmisExtensionType cmisExtension = new VersionService.cmisExtensionType();
                    VersionService.cmisAccessControlEntryType[] ace1 = new VersionService.cmisAccessControlEntryType[0];
                    VersionService.cmisAccessControlEntryType[] ace2 = new VersionService.cmisAccessControlEntryType[0];

                    cmisProperties = new VersionService.cmisPropertiesType();

                    versionService = this.GetVersionService(integrationSite);
                    objectService = this.GetObjectService(integrationSite);

                    ObjectService.cmisExtensionType objectServiceExtension = new ObjectService.cmisExtensionType();
                    ObjectService.cmisPropertiesType cmisPropertiesPS = new ObjectService.cmisPropertiesType();
                    string documentFileName = string.Empty;

                    // The content source is chosen as in AddDocument: local path first, then
                    // DocumentId through the capture document service. When neither is given for a
                    // type that is not out-process, cmisContentStream stays null and the check-in
                    // carries no new content.
                    if (!string.IsNullOrEmpty(sourceDocument.Path))
                    {
                        // Same file-name extraction as in AddDocument, taken before GetPath
                        // rewrites the path.
                        int index = sourceDocument.Path.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase) + 1;
                        documentFileName = sourceDocument.Path.Substring(index, sourceDocument.Path.Length - index);
                        sourceDocument.Path = this.GetPath(sourceDocument.Path, false);

                        using (FileStream fileStream = new FileStream(sourceDocument.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            cmisContentStream = new VersionService.cmisContentStreamType();
                            cmisContentStream.length = fileStream.Length.ToString(CultureInfo.InvariantCulture);
                            cmisContentStream.stream = new byte[fileStream.Length];
                            fileStream.Read(cmisContentStream.stream, 0, (int)fileStream.Length);
                        }

                        cmisContentStream.filename = documentFileName;
                        cmisContentStream.mimeType = MimeManager.GetMimeFromFile(sourceDocument.Path);
                    }
                    else if (!string.IsNullOrEmpty(sourceDocument.DocumentId))
                    {
                        cmisContentStream = new VersionService.cmisContentStreamType();

                        DocumentSourceFile documentSourceFile = this.InternalGetDocumentFromDataLayer(sessionId, sourceDocument);

                        if (documentSourceFile != null)
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                documentSourceFile.SourceFile.CopyTo(memoryStream);
                                cmisContentStream.stream = memoryStream.ToArray();
                            }

                            cmisContentStream.length = Convert.ToString(documentSourceFile.SourceFile.Length, CultureInfo.InvariantCulture);
                            cmisContentStream.filename = documentSourceFile.DisplayName;
                            cmisContentStream.mimeType = documentSourceFile.MimeType;
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.AddDocumentManagerFilenameEmpty, null);
                        }
                    }
                    else if ((list.Type == (int)IntegrationType.OutProcess) || (list.Type == (int)IntegrationType.OutProcessRecognition) ||
                             (list.Type == (int)IntegrationType.OutProcessRecognitionUpdateMetadata) ||
                             (list.Type == (int)IntegrationType.OutProcessUpdateMetadata))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AddDocumentManagerFilenameEmpty, null);
                    }

                    // When fields are given, the working copy's current content file name is read
                    // first to decide which properties go with the check-in.
                    if (fields != null)
                    {
                        cmisPropertiesType cmisPropertiesGetProp = new cmisPropertiesType();
                        // getProperties is called on pwcCopyId with no filter argument, and the
                        // cmis:contentStreamFileName string is picked from the result.
                        cmisPropertiesGetProp = objectService.getProperties(list.Id, pwcCopyId, null, objectServiceExtension);
                        string cmisName = this.GetStringPropertyValue(cmisPropertiesGetProp, "cmis:contentStreamFileName");

                        // A non-blank file name without the '(Working Copy)' marker is sent back
                        // as the only property. Otherwise the metadata fields are sent, with blank
                        // values leaving null slots as elsewhere.
                        if (!string.IsNullOrWhiteSpace(cmisName) && !cmisName.Contains("(Working Copy)"))
                        {
                            // need to send the original file name that was checked out, otherwise the version history won't exist when this was checked in.
                            cmisProperties.Items = new VersionService.cmisProperty[1];
                            VersionService.cmisPropertyString fileName = new VersionService.cmisPropertyString();
                            fileName.propertyDefinitionId = "cmis:contentStreamFileName";
                            fileName.value = new string[] { cmisName.ToString() };
                            cmisProperties.Items[0] = fileName;
                        }
                        else
                        {
                            // else send metadata fields.
                            cmisProperties.Items = new DalsaTix.Core.Integration.Cmis.VersionService.cmisProperty[fields.Count];
                            int i = 0;
                            foreach (IntegrationData data in fields)
                            {
                                VersionService.cmisPropertyString cmisproperty = null;
                                cmisproperty = new VersionService.cmisPropertyString();
                                cmisproperty.propertyDefinitionId = data.Name;

                                if (data.Value != null && !string.IsNullOrWhiteSpace(data.Value.ToString()))
                                {
                                    cmisproperty.value = new string[] { data.Value.ToString() };
                                    cmisProperties.Items[i] = cmisproperty;
                                }

                                i++;
                            }
                        }
                    }

                    // checkIn takes pwcCopyId by ref, so afterwards it holds the id the versioning
                    // service reports, and both the update below and the result use that id. When
                    // fields is null cmisProperties.Items was never set, so no properties go with
                    // the check-in.
                    versionService.checkIn(
                        list.Id,
                        ref pwcCopyId,
                        majorVersion,
                        cmisProperties,
                        cmisContentStream,
                        checkInComment,
                        new string[0],
                        ace1,
                        ace2,
                        ref cmisExtension);

                    // Update document type
                    if (fields != null)
                    {
                        // The fields are written again through the object service after the
                        // check-in, so they reach the checked-in object even in the branch where
                        // only the file name went with checkIn.
                        cmisPropertiesPS.Items = new DalsaTix.Core.Integration.Cmis.ObjectService.cmisProperty[fields.Count];
                        int i = 0;
                        foreach (IntegrationData data in fields)
                        {
                            cmisPropertyString cmisproperty = null;
                            cmisproperty = new cmisPropertyString();
                            cmisproperty.propertyDefinitionId = data.Name;
                            if (data.Value != null && !string.IsNullOrWhiteSpace(data.Value.ToString()))
                            {
                                cmisproperty.value = new string[] { data.Value.ToString() };
                                cmisPropertiesPS.Items[i] = cmisproperty;
                            }

                            i++;
                        }

                        string changeToken = null;
                        // updateProperties also takes the id by ref, so pwcCopyId can change a
                        // second time before it is returned.
                        objectService.updateProperties(list.Id, ref pwcCopyId, ref changeToken, cmisPropertiesPS, ref objectServiceExtension);
                    }
                }
            }
            catch (FaultException fe)
            {
                /* Some repositories treat cmis:contentStreamFileName as a read-only property, so a check-in carrying it fails.
                 * Only in that case is the check-in retried with the metadata fields.
                 */
                if (fe != null && !string.IsNullOrWhiteSpace(fe.Message) && fe.Message.Contains("cmis:contentStreamFileName"))
                {
                    // The retry reuses the clients, content stream and property container built by
                    // the failed attempt, and its result becomes the method's result.
                    try
                    {
                        return pwcCopyId = this.CheckInDocumentWhenExceptionRaised(list, fields, pwcCopyId, checkInComment, majorVersion, versionService, objectService, cmisProperties, cmisContentStream);
                    }
                    catch (FaultException fe1)
                    {
                        // A FaultException during the retry is converted through ExceptionHandler.
                        throw ExceptionHandler.ProcessExceptionAsFault(fe1, true);
                    }
                }
                else
                {
                    // A bare throw keeps the original FaultException and its stack trace; unlike
                    // the other operations, this one does not pass it through ExceptionHandler.
                    throw;
                }
            }

            return pwcCopyId;
        }

        /// <summary>
        /// Finds the documents.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="list">The list.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="rule">The rule.</param>
        /// <param name="cmisQuery">The cmis query.</param>
        /// <returns>Collection of strings</returns>
        public List<string> FindDocuments(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationDataCollection fields, object rule, string cmisQuery)
        {
            this.ValidateSession(sessionId);

            ArgumentValidator.ValidateForNotNull("list", list);
            IntegrationSite integrationSite = null;
            DiscoveryService.cmisObjectListType documentObjectList = null;
            List<string> cmisDocumentIds = null;
            // The built query is kept outside the try so that a failing query can be reported with
            // both the caller's query and the built one.
            string getCmisQuery = string.Empty;

            try
            {
                // Get the Integration site object from its siteidentity
                integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);
                // Query options: searchAllVersions false, allowable actions included, all
                // properties ('*'), and one page of at most 100 results starting at the first, so
                // later matches are not returned. includeRelationships is the enum's zero value.
                bool searchAllVersions = false;
                bool includeAllowableActions = true;
                DiscoveryService.enumIncludeRelationships includeRelationships = 0;
                string objectInfo = "*";
                string maxItems = "100";
                string skipCount = "0";
                DiscoveryService.cmisExtensionType extension = new DiscoveryService.cmisExtensionType();
                XmlAttribute[] anyAttr = null;
                // rule arrives as object; anything that is not a Rule becomes null here, which
                // GetCmisQuery treats as no rule.
                Rule agilitySdkRule = rule as Rule;

                // The query is built before the DiscoveryService check, so a bad rule or field
                // list can fail even when no discovery URL is configured.
                getCmisQuery = this.GetCmisQuery(fields, agilitySdkRule, cmisQuery);

                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "DiscoveryService")))
                {
                    // GetDiscoveryService enlarges the binding's buffer before the client is
                    // built.
                    DiscoveryService.DiscoveryServicePortClient discoveryService = this.GetDiscoveryService(integrationSite);

                    documentObjectList = discoveryService.query(
                    list.Id,
                    getCmisQuery,
                    searchAllVersions,
                    includeAllowableActions,
                    includeRelationships,
                    objectInfo,
                    maxItems,
                    skipCount,
                    extension,
                    anyAttr);

                    // The result stays null when no DiscoveryService URL is configured or when the
                    // result carries no objects list.
                    cmisDocumentIds = this.GetCmisDocumentIds(documentObjectList);
                }
            }
            catch (FaultException fault)
            {
                // A FaultException whose HResult equals InvalidNoOfArguments gets its own error;
                // every other one is reported as an invalid query with the fault message, the
                // caller's query and the built query.
                if (fault.HResult == (int)ExceptionCode.InvalidNoOfArguments)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNoOfArguments, null);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationInvalidQuery, null, fault.Message, cmisQuery, getCmisQuery);
                }
            }

            return cmisDocumentIds;
        }

        /// <summary>
        /// Gets the integration repository folders.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="repositoryFolderIdentity">The repository folder.</param>
        /// <param name="getChildren">if set to <c>true</c> [get children].</param>
        /// <returns></returns>
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolderIdentity repositoryFolderIdentity, bool getChildren)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            // These argument checks run before the try, so their errors are not converted by the
            // catch below.
            ArgumentValidator.ValidateForNotNull("repositoryFolder", repositoryFolderIdentity);
            IntegrationRepositoryFolderCollection integrationRepositoryFolders = new IntegrationRepositoryFolderCollection();

            try
            {
                // Here the session check sits inside the try, so a failure there is converted like
                // any other error.
                this.ValidateSession(sessionId);

                // Get the Integration site object from its siteidentity
                IntegrationSite integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                // Only WebServiceUrl is checked against the whitelist, and only when it is set;
                // ValidateCmisUrlForWhitelistValidation is not used in this operation.
                if(!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                // Folders come from an integration proxy chosen by the site's add-in id, not from
                // the CMIS clients this class builds.
                IIntegrationProxy integrationProxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);

                // The requested folder identity is wrapped in a new folder object that the proxy
                // receives as the starting folder; getChildren is passed through unchanged.
                IntegrationRepositoryFolder rootIntegrationRepositoryFolder = new IntegrationRepositoryFolder();
                rootIntegrationRepositoryFolder.Identity = repositoryFolderIdentity;
                integrationRepositoryFolders = integrationProxy.GetIntegrationRepositoryFolders(integrationSite, rootIntegrationRepositoryFolder, getChildren);
            }
            catch (Exception e)
            {
                // Every exception type is caught and converted here, not just FaultException as in
                // the document operations.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }



            return integrationRepositoryFolders;
        }

        /// <summary>
        /// Gets the Metadata from the Net Repository
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="integrationEvent">The integration event.</param>
        /// <returns></returns>
        public DocumentDataTypeCollection GetIntegrationMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventIdentity2 integrationEvent)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);
            // Returned empty when no RepositoryService URL is configured or EventSourceId is null.
            DocumentDataTypeCollection documentDataTypes = new DocumentDataTypeCollection();

            try
            {
                this.ValidateSession(sessionId);

                RepositoryService.RepositoryServicePortClient repositoryServicePortClient = null;
                // The Integration Event Source ID is the Repository Id.

                // Get the Integration site object from its siteidentity
                IntegrationSite integrationSite = this.GetCmisSiteByID(sessionId, siteIdentity);
                ValidateCmisUrlForWhitelistValidation(integrationSite);

                // Metadata discovery needs the RepositoryService URL; without it the empty
                // collection is returned.
                if (!string.IsNullOrEmpty(CmisHelper.GetIntegrationSettingsValue(integrationSite, "RepositoryService")))
                {
                    repositoryServicePortClient = this.GetRepositoryService(integrationSite);

                    if (integrationEvent.EventSourceId != null)
                    {
                        RepositoryService.cmisRepositoryInfoType repository;
                        // EventSourceId serves as the repository id; the repositoryId reported
                        // back in the repository info is what getTypeDescendants receives.
                        repository = repositoryServicePortClient.getRepositoryInfo(
                            integrationEvent.EventSourceId,
                            null);

                        RepositoryService.cmisTypeContainer[] typeContainers;
                        // The type tree is requested from the top with depth '-1', which in CMIS
                        // means all levels, and with property definitions included, which
                        // GetIntegrationData needs.
                        typeContainers = repositoryServicePortClient.getTypeDescendants(
                            repository.repositoryId,
                            null,
                            "-1",
                            true,
                            null);

                        // The First typeContainer is Document. The second array value is folder.
                        foreach (RepositoryService.cmisTypeContainer typeContainer in typeContainers)
                        {
                            // Only the first container whose base type is cmis:document is used:
                            // its own type is added, then all its descendants through
                            // GetDocumentTypes, and the loop stops. Folder and other base types
                            // are skipped.
                            if (typeContainer.type.baseId == RepositoryService.enumBaseObjectTypeIds.cmisdocument)
                            {
                                DocumentDataType docType = new DocumentDataType();
                                docType.Id = typeContainer.type.id;
                                docType.Name = typeContainer.type.displayName;

                                // Create Metadata using the Cmis properties present in the Document type.
                                IntegrationDataCollection integrationDatas = new IntegrationDataCollection();

                                // Each property definition becomes an IntegrationData;
                                // GetIntegrationData returns null for cmis:objectTypeId, which is
                                // left out.
                                foreach (RepositoryService.cmisPropertyDefinitionType repItem in typeContainer.type.Items)
                                {
                                    IntegrationData integrationData = this.GetIntegrationData(repItem);
                                    if (integrationData != null)
                                    {
                                        integrationDatas.Add(integrationData);
                                    }
                                }

                                docType.Metadata = integrationDatas;
                                documentDataTypes.Add(docType);

                                // Discover child DocumentTypes specified in the child type container
                                if (typeContainer.children == null)
                                {
                                    // With no child types only the base document type is returned.
                                    break;
                                }

                                this.GetDocumentTypes(typeContainer.children, documentDataTypes);
                                break;
                            }
                        }

                        //to sort in alphabetical order of user given document types
                        if (documentDataTypes != null && documentDataTypes.Count > 0)
                        {
                            // Types are sorted by display name with OrderBy, which keeps discovery
                            // order for equal names and compares with the current culture; the
                            // collection is then refilled in that order.
                            var sortedDataType = documentDataTypes.ToList().Cast<DocumentDataType>().OrderBy(docType => docType.Name).ToList();
                            documentDataTypes.Clear();
                            documentDataTypes.AddRange(sortedDataType);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a session or whitelist error, is wrapped as
                // DataTypeFetchFailed together with the original exception and its message.
                throw ExceptionHandler.CreateUserException(ErrorCode.DataTypeFetchFailed, e, e.Message);
            }



            return documentDataTypes;
        }

        /// <summary>
        /// Get Integration Site By ID
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="siteIdentity"></param>
        /// <returns></returns>
        private IntegrationSite GetCmisSiteByID(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            try
            {
                IntegrationSite integrationSite = null;

                // gets the integration service channel from CoreServicesCommunicator
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // The site is loaded through a channel from the core integration service; the
                    // channel factory lives only for this call and is disposed when it returns.
                    integrationSite = integrationServiceChannelFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }

                return integrationSite;
            }
            catch (Exception e)
            {
                // Any exception from loading the site is converted through ExceptionHandler before
                // reaching the calling operation.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Internals the get document from data layer.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sourceDocument">The source document.</param>
        /// <returns>DocumentSourceFile object</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "this is ok")]
        private DocumentSourceFile InternalGetDocumentFromDataLayer(string sessionId, SourceDocument sourceDocument)
        {
            // Stays null if the capture service returns null; callers report that case as an empty
            // file name error.
            DocumentSourceFile documentSourceFile = null;

            // gets the capture document service channel from CoreServicesCommunicator
            using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

                string fileType = string.Empty;

                // The file type is sent by its enum name; DocumentFileType.None is sent as an
                // empty string.
                if (sourceDocument.FileType != (short)DocumentFileType.None)
                {
                    fileType = ((DocumentFileType)sourceDocument.FileType).ToString();
                }

                // Null is passed as the reporting data, and the DocumentId and file type select
                // the file.
                documentSourceFile = captureDocumentService.GetDocumentFileData(
                    sessionId,
                    (ReportingData)null,
                    sourceDocument.DocumentId,
                    fileType);
            }

            return documentSourceFile;
        }

        /// <summary>
        /// Gets the object service.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>ObjectServicePortClient object</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private ObjectServicePortClient GetObjectService(IntegrationSite integrationSite)
        {
            ObjectServicePortClient objectService = null;
            string Username = string.Empty;
            string Password = string.Empty;
            // Username and Password start empty and are filled from the site by CmisHelper.
            CmisHelper.GetUserCredentials(integrationSite, ref Username, ref Password);
            // A new client is built on every call, using the site's binding and its object service
            // URL.
            objectService = new ObjectServicePortClient(CmisHelper.GetServiceBinding(integrationSite), new EndpointAddress(CmisHelper.GetObjectServiceUrl(integrationSite)));
            // Credentials are applied before the endpoint behavior is added, so both are in place
            // before the first call on the client.
            CmisHelper.SetServiceCredentials(Username, Password, objectService.ClientCredentials, integrationSite);
            CmisHelper.AddEndpointBehavior(integrationSite, objectService);
            return objectService;
        }

        /// <summary>
        /// Gets the repository service.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>repository service client object</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private RepositoryService.RepositoryServicePortClient GetRepositoryService(IntegrationSite integrationSite)
        {
            RepositoryService.RepositoryServicePortClient repositoryService = null;
            string Username = string.Empty;
            string Password = string.Empty;
            // Same construction as GetObjectService, aimed at the site's repository service URL.
            CmisHelper.GetUserCredentials(integrationSite, ref Username, ref Password);
            repositoryService = new RepositoryService.RepositoryServicePortClient(CmisHelper.GetServiceBinding(integrationSite), new EndpointAddress(CmisHelper.GetRepositoryServiceUrl(integrationSite)));
            CmisHelper.SetServiceCredentials(Username, Password, repositoryService.ClientCredentials, integrationSite);
            CmisHelper.AddEndpointBehavior(integrationSite, repositoryService);
            return repositoryService;
        }

        /// <summary>
        /// Gets the versioning service.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>VersioningServicePortClient object</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private VersionService.VersioningServicePortClient GetVersionService(IntegrationSite integrationSite)
        {
            VersionService.VersioningServicePortClient versionService = null;
            string Username = string.Empty;
            string Password = string.Empty;
            // Same construction as GetObjectService, aimed at the site's versioning service URL.
            CmisHelper.GetUserCredentials(integrationSite, ref Username, ref Password);
            versionService = new VersionService.VersioningServicePortClient(CmisHelper.GetServiceBinding(integrationSite), new EndpointAddress(CmisHelper.GetVersioningServiceUrl(integrationSite)));
            CmisHelper.SetServiceCredentials(Username, Password, versionService.ClientCredentials, integrationSite);
            CmisHelper.AddEndpointBehavior(integrationSite, versionService);
            return versionService;
        }

        /// <summary>
        /// Gets the id property value.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="id">The id.</param>
        /// <returns>String uniqueId</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        private string GetIdPropertyValue(cmisPropertiesType properties, string id)
        {
            // Returns an empty string when no property matches id, or when the first match is not
            // an id property.
            string uniqueId = string.Empty;

            // properties.Items must not be null; the match on propertyDefinitionId ignores case
            // and stops at the first hit.
            foreach (cmisProperty cmisProperty in properties.Items)
            {
                if (cmisProperty.propertyDefinitionId.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    if (!(cmisProperty is cmisPropertyId))
                    {
                        break;
                    }

                    // Only the first value of a multi-valued id property is returned.
                    uniqueId = ((cmisPropertyId)cmisProperty).value[0];
                    break;
                }
            }

            return uniqueId;
        }

        /// <summary>
        /// Gets the string property value.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="id">The id.</param>
        /// <returns>String uniqueId</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        private string GetStringPropertyValue(cmisPropertiesType properties, string id)
        {
            // Returns an empty string when no property matches id, or when the first match is not
            // a string property.
            string uniqueId = string.Empty;

            foreach (cmisProperty cmisProperty in properties.Items)
            {
                if (cmisProperty.propertyDefinitionId.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    if (!(cmisProperty is cmisPropertyString))
                    {
                        break;
                    }

                    // Only the first value is returned; GetDocument and CheckInDocument use this
                    // for cmis:name and cmis:contentStreamFileName.
                    uniqueId = ((cmisPropertyString)cmisProperty).value[0];
                    break;
                }
            }

            return uniqueId;
        }

        /// <summary>
        /// Gets the discovery service.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>DiscoveryServicePortClient object</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private DiscoveryService.DiscoveryServicePortClient GetDiscoveryService(IntegrationSite integrationSite)
        {
            DiscoveryService.DiscoveryServicePortClient discoveryService = null;
            string Username = string.Empty;
            string Password = string.Empty;
            // Credentials are read from the site first, the same as in the other client builders.
            CmisHelper.GetUserCredentials(integrationSite, ref Username, ref Password);
            // To Increase the error buffer size, AS allow more error to be captured.
            BasicHttpBinding basicHttpBinding = CmisHelper.GetServiceBinding(integrationSite);
            // 5 * 10000000 sets a 50,000,000-byte buffer on the binding instance CmisHelper
            // returned, before the client is built with it.
            basicHttpBinding.MaxBufferSize = 5 * 10000000;

            discoveryService = new DiscoveryService.DiscoveryServicePortClient(basicHttpBinding, new EndpointAddress(CmisHelper.GetDiscoveryServiceUrl(integrationSite)));
            CmisHelper.SetServiceCredentials(Username, Password, discoveryService.ClientCredentials, integrationSite);
            CmisHelper.AddEndpointBehavior(integrationSite, discoveryService);
            return discoveryService;
        }

        /// <summary>
        /// Gets the cmis query.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="rule">The rule.</param>
        /// <param name="cmisQuery">The cmis query.</param>
        /// <returns>Cmis Query string</returns>
        private string GetCmisQuery(IntegrationDataCollection fields, Rule rule, string cmisQuery)
        {
            // Legacy field lists win: when fields has any entry the rule is ignored and
            // ProcessOldCmisFields fills the query's numbered placeholders. With neither fields
            // nor rule inputs the query is returned unchanged.
            if ((fields != null) && (fields.Count() > 0))
            {
                /*backward compatibility*/
                cmisQuery = this.ProcessOldCmisFields(fields, cmisQuery);
            }
            else if ((rule != null) && (rule.RuleInputs != null))
            {
                List<string> cmisFields = new List<string>();

                // The rule script is normalised by the formatter and written back into
                // rule.Script, so the caller's Rule object is changed by this method.
                RuleFormatter ruleFormatter = new RuleFormatter();
                ruleFormatter.RuleParser.RuleText = rule.Script;
                ruleFormatter.AddSpacesAroundOperators();
                ruleFormatter.ReplaceLiterals();
                rule.Script = ruleFormatter.RuleParser.RuleText;

                // First pass: collect the placeholders that name repository fields into cmisFields
                // and quote document and user-defined placeholders, without substituting any
                // values yet.
                this.ReplaceRuleVariables(rule, false, ref cmisFields);

                ruleFormatter.RuleParser.RuleText = rule.Script;
                // The script goes back into the formatter for ReplaceLiteralsGuids before date
                // literals are searched for.
                ruleFormatter.RuleParser.ReplaceLiteralsGuids();

                /* below code is for handling raw dates in rule format CS - CMISDate = 2013-9-9T08:14:45.1250558Z*/
                Dictionary<string, string> dateLiterals = ruleFormatter.FindDateLiterals();

                // Each raw date literal found becomes an extra Date input added to
                // rule.RuleInputs, so the second pass substitutes it like any other date variable.
                if (dateLiterals.Count > 0)
                {
                    foreach (string id in dateLiterals.Keys)
                    {
                        rule.RuleInputs.Add(new RuleInput { Id = id, Value = dateLiterals[id], VariableType = VariableType.Date });
                    }
                }

                rule.Script = ruleFormatter.RuleParser.RuleText;
                // Second pass: substitute values, turning date equalities on the fields in
                // cmisFields into ranges.
                this.ReplaceRuleVariables(rule, true, ref cmisFields);
                // All ¬ markers are then removed, so a field placeholder such as ¬cmis:name¬ is
                // left as cmis:name.
                rule.Script = rule.Script.Replace("¬", string.Empty);
                // The script is appended after a space: cmisQuery 'SELECT cmis:objectId FROM
                // cmis:document WHERE' and script cmis:name = 'x' give 'SELECT cmis:objectId FROM
                // cmis:document WHERE cmis:name = 'x''.
                cmisQuery = cmisQuery + " " + rule.Script.Trim();
            }

            return cmisQuery;
        }

        /// <summary>
        /// Replaces the rule variables.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="repalceVariableValue">if set to <c>true</c> [repalce variable value].</param>
        /// <param name="cmisFields">The cmis fields.</param>
        private void ReplaceRuleVariables(Rule rule, bool repalceVariableValue, ref List<string> cmisFields)
        {
            // Placeholders are each input Id wrapped in ¬ characters; inputs with a null Id are
            // skipped in both passes.
            VariableValidator variableValidator = new VariableValidator();

            foreach (RuleInput ruleInput in rule.RuleInputs)
            {
                if (ruleInput.Id != null)
                {
                    string inputId = "¬" + ruleInput.Id + "¬";

                    // An input counts as a repository field when its Id contains ':', as in
                    // cmis:name, or when it has no value and a type that is not user-defined;
                    // fields are collected in the first pass and never substituted.
                    if (ruleInput.Id.Contains(":") || ((ruleInput.Value == null) && !variableValidator.IsUserDefinedDataType(ruleInput.VariableType)))
                    {
                        if (!repalceVariableValue)
                        {
                            cmisFields.Add(inputId);
                        }
                    }
                    else
                    {
                        if (!repalceVariableValue)
                        {
                            // In the first pass document and user-defined placeholders are wrapped
                            // in single quotes, so the value inserted in the second pass ends up
                            // quoted: '¬V¬' becomes 'abc'.
                            if (ruleInput.VariableType == VariableType.Document || variableValidator.IsUserDefinedDataType(ruleInput.VariableType))
                            {
                                rule.Script = rule.Script.Replace(inputId, "'" + inputId + "'");
                            }
                        }
                        else
                        {
                            if (ruleInput.Value == null)
                            {
                                // Only user-defined inputs reach here with a null value, since
                                // other null-valued inputs were treated as fields; they become the
                                // bare word null.
                                rule.Script = rule.Script.Replace(inputId, "null");
                            }
                            else if (ruleInput.VariableType == VariableType.Date || variableValidator.IsUserDefinedDataType(ruleInput.VariableType))
                            {
                                // Date inputs and user-defined inputs with a value go through
                                // ProcessCmisDateFields, so a user-defined value must parse as a
                                // date.
                                this.ProcessCmisDateFields(rule, cmisFields, ruleInput, inputId);
                            }
                            else
                            {
                                // Any other value is inserted with ToString, quoted only if the
                                // first pass added quotes around its placeholder.
                                rule.Script = rule.Script.Replace(inputId, ruleInput.Value.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes the cmis date fields.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="cmisFields">The cmis fields.</param>
        /// <param name="ruleInput">The rule input.</param>
        /// <param name="inputId">The input id.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "first check conversion with current culture and then with invariant culture")]
        private void ProcessCmisDateFields(Rule rule, List<string> cmisFields, RuleInput ruleInput, string inputId)
        {
            DateTime dt = default(DateTime);

            try
            {
                // The value is parsed with the current culture first and, if that throws, with the
                // invariant culture; a failure in the second parse propagates.
                dt = DateTime.Parse(ruleInput.Value.ToString(), CultureInfo.CurrentCulture);
            }
            catch
            {
                dt = DateTime.Parse(ruleInput.Value.ToString(), CultureInfo.InvariantCulture);
            }

            // The pattern matches a field placeholder, whitespace, '=', whitespace and this
            // input's placeholder, as in '¬cmis:creationDate¬ = ¬d1¬'; both ids are inserted into
            // the pattern as they are.
            string equalityFilter = "{0}\\s+(=)\\s+({1})";

            foreach (string s in cmisFields)
            {
                Regex regex = new Regex(string.Format(CultureInfo.InvariantCulture, equalityFilter, s, inputId));

                foreach (Match m in regex.Matches(rule.Script))
                {
                    // Each equality match is replaced by a range: a value on day D gives ((field >
                    // 'D-1') AND (field < 'D+1')) with both dates in yyyy-MM-dd.
                    rule.Script = this.SubstituteEqualToOperatorForDate(s, rule.Script, dt, m.Value);
                }
            }

            // Remaining occurrences of the placeholder, as in '>' or '<' comparisons, become the
            // date as a quoted yyyy-MM-dd literal, dropping the time.
            rule.Script = rule.Script.Replace(inputId, this.ConvertDateToCMisFormat(dt));
        }

        /// <summary>
        /// Gets the cmis document ids.
        /// </summary>
        /// <param name="documentObjectList">The document object list.</param>
        /// <returns>List of string value represents the Document ids</returns>
        private List<string> GetCmisDocumentIds(DiscoveryService.cmisObjectListType documentObjectList)
        {
            // null is returned when the result has no objects list; an objects list with no
            // entries gives an empty list.
            List<string> cmisDocumentIds = null;

            if (documentObjectList.objects != null)
            {
                cmisDocumentIds = new List<string>();
                foreach (DiscoveryService.cmisObjectType objecttype in documentObjectList.objects)
                {
                    // Every property of every result object is cast to an id property and all its
                    // values are added, so the query must select only id properties, such as
                    // cmis:objectId, to get one id per document.
                    foreach (DiscoveryService.cmisProperty document in objecttype.properties.Items)
                    {
                        foreach (string docid in ((DiscoveryService.cmisPropertyId)document).value)
                        {
                            cmisDocumentIds.Add(docid);
                        }
                    }
                }
            }

            return cmisDocumentIds;
        }

        /// <summary>
        /// Gets the integration data.
        /// </summary>
        /// <param name="repItem">The rep item.</param>
        /// <returns>IntegrationData object</returns>
        private IntegrationData GetIntegrationData(RepositoryService.cmisPropertyDefinitionType repItem)
        {
            IntegrationData integrationData = new IntegrationData();
            integrationData.Name = repItem.displayName;

            // Name and RuntimeName is the same in CMIS.
            integrationData.RuntimeName = repItem.id;
            integrationData.Required = repItem.required;
            // Type holds the name of the propertyType enum value as text.
            integrationData.Type = System.Convert.ToString(repItem.propertyType, System.Globalization.CultureInfo.InvariantCulture);
            integrationData.Description = repItem.description;
            // updatability is converted through its underlying value: zero gives ReadOnly true,
            // any other value gives ReadOnly false.
            integrationData.ReadOnly = !(Convert.ToBoolean(repItem.updatability, System.Globalization.CultureInfo.InvariantCulture));

            // hidden not supported in CMIS.. so it is set as false.
            integrationData.Hidden = false;
            integrationData.Queryable = repItem.queryable;

            // cmis:objectTypeId is never offered as metadata; AddDocument sets it separately from
            // the document type.
            if (repItem.id == "cmis:objectTypeId")
            {
                return null;
            }

            // Hidden was set to false above, so every property other than cmis:objectTypeId is
            // returned.
            if (!(integrationData.Hidden))
            {
                return integrationData;
            }

            return null;
        }

        /// <summary>
        /// Gets the document types.
        /// </summary>
        /// <param name="childrentypeContainer">The childrentype container.</param>
        /// <param name="documentDataTypeCollection">The document data type collection.</param>
        private void GetDocumentTypes(RepositoryService.cmisTypeContainer[] childrentypeContainer, DocumentDataTypeCollection documentDataTypeCollection)
        {
            // Walks the type tree depth first, adding each type before its children and building
            // its metadata as GetIntegrationMetadata does; the final order comes from the later
            // sort.
            foreach (RepositoryService.cmisTypeContainer typeContainer in childrentypeContainer)
            {
                DocumentDataType docType = new DocumentDataType();
                docType.Id = typeContainer.type.id;
                docType.Name = typeContainer.type.displayName;

                // Create Metadata using the Cmis properties present in the Document type.

                IntegrationDataCollection integrationDatas = new IntegrationDataCollection();
                foreach (RepositoryService.cmisPropertyDefinitionType repItem in typeContainer.type.Items)
                {
                    IntegrationData integrationData = this.GetIntegrationData(repItem);
                    if (integrationData != null)
                    {
                        integrationDatas.Add(integrationData);
                    }
                }

                docType.Metadata = integrationDatas;
                documentDataTypeCollection.Add(docType);

                // Recursion ends at containers with no children, so its depth follows the
                // repository's type tree.
                if (typeContainer.children != null)
                {
                    this.GetDocumentTypes(typeContainer.children, documentDataTypeCollection);
                }
            }
        }

        /// <summary>
        /// Check in document when exception raised.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="pwcCopyId">The Pwc Copy Id.</param>
        /// <param name="checkInComment">The check in comment.</param>
        /// <param name="majorVersion">if set to <c>true</c> [major version].</param>
        /// <param name="versionService">The version service.</param>
        /// <param name="objectService">The object service.</param>
        /// <param name="cmisProperties">The cmis properties.</param>
        /// <param name="cmisContentStream">The cmis content stream.</param>
        /// <returns>returns Guid string</returns>
        private string CheckInDocumentWhenExceptionRaised(IntegrationEventCategory list, IntegrationDataCollection fields, string pwcCopyId, string checkInComment, bool majorVersion, VersionService.VersioningServicePortClient versionService, ObjectServicePortClient objectService, VersionService.cmisPropertiesType cmisProperties, VersionService.cmisContentStreamType cmisContentStream)
        {
            // Fresh extensions and empty ACE arrays are built, while the clients, content stream
            // and property container come from the failed attempt.
            VersionService.cmisExtensionType versionServiceExtension = new VersionService.cmisExtensionType();
            VersionService.cmisAccessControlEntryType[] ace1 = new VersionService.cmisAccessControlEntryType[0];
            VersionService.cmisAccessControlEntryType[] ace2 = new VersionService.cmisAccessControlEntryType[0];
            cmisPropertiesType cmisPropertiesPS = new cmisPropertiesType();
            cmisExtensionType objectServiceExtension = new cmisExtensionType();
            // The container's properties are replaced by the metadata fields alone, without
            // cmis:contentStreamFileName; fields must be non-null here because Count is read
            // before any check.
            cmisProperties.Items = new DalsaTix.Core.Integration.Cmis.VersionService.cmisProperty[fields.Count];
            int i = 0;
            foreach (IntegrationData data in fields)
            {
                VersionService.cmisPropertyString cmisproperty = null;
                cmisproperty = new VersionService.cmisPropertyString();
                cmisproperty.propertyDefinitionId = data.Name;
                if (data.Value != null && !string.IsNullOrWhiteSpace(data.Value.ToString()))
                {
                    cmisproperty.value = new string[] { data.Value.ToString() };
                    cmisProperties.Items[i] = cmisproperty;
                }

                i++;
            }

            // Same check-in call as in CheckInDocument; pwcCopyId is updated through ref and used
            // by the update below.
            versionService.checkIn(
                list.Id,
                ref pwcCopyId,
                majorVersion,
                cmisProperties,
                cmisContentStream,
                checkInComment,
                new string[0],
                ace1,
                ace2,
                ref versionServiceExtension);

            // Update document type
            if (fields != null)
            {
                // The fields are then written through the object service, as after a normal
                // check-in.
                cmisPropertiesPS.Items = new cmisProperty[fields.Count];
                i = 0;
                foreach (IntegrationData data in fields)
                {
                    cmisPropertyString cmisproperty = null;
                    cmisproperty = new cmisPropertyString();
                    cmisproperty.propertyDefinitionId = data.Name;
                    if (data.Value != null && !string.IsNullOrWhiteSpace(data.Value.ToString()))
                    {
                        cmisproperty.value = new string[] { data.Value.ToString() };
                        cmisPropertiesPS.Items[i] = cmisproperty;
                    }

                    i++;
                }

                string changeToken = null;
                objectService.updateProperties(list.Id, ref pwcCopyId, ref changeToken, cmisPropertiesPS, ref objectServiceExtension);
            }

            // Returns the id as left by checkIn and updateProperties.
            return pwcCopyId;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="checkForSlash">if set to <c>true</c> [check for slash].</param>
        /// <returns>concatenated path string</returns>
        private string GetPath(string path, bool checkForSlash)
        {
            // In a multitenant deployment every path is taken relative to the generated documents
            // folder under the output folder.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                string baseFolder = FileAccessor.GetOutputFolder + @"Generated Documents\";
                string combinedPath = baseFolder + path;
                // GetFullPath resolves '..' segments, so 'a\..\..\x' ends outside the base folder
                // and is rejected with the wrong-location error, while 'sub\x.pdf' stays inside.
                if (!Path.GetFullPath(combinedPath).StartsWith(Path.GetFullPath(baseFolder), StringComparison.OrdinalIgnoreCase))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationGetDocumentLocationWrong, null);
                }

                // checkForSlash adds a trailing backslash for folder paths, because callers append
                // file names directly.
                if (checkForSlash && !combinedPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                {
                    combinedPath = combinedPath + "\\";
                }

                return combinedPath;
            }
            else
            {
                // Outside multitenant deployments the path is used as given, gaining a trailing
                // backslash only when checkForSlash is set.
                if (checkForSlash)
                {
                    if (!path.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        return path = path + "\\";
                    }

                    return path;
                }

                return path;
            }
        }

        /// <summary>
        /// Determines whether the name is a single file name without folder parts.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns><c>true</c> if the name has no folder parts</returns>
        private static bool IsPlainFileName(string name)
        {
            // Path.GetFileName drops everything up to the last separator, so 'x.pdf' passes while
            // 'a\x.pdf' and '..' fail, as do null and empty names.
            return !string.IsNullOrEmpty(name) && name != "." && name != ".." &&
                string.Equals(name, Path.GetFileName(name), StringComparison.Ordinal);
        }

        /// <summary>
        /// Validates the session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>session object</returns>
        private Session ValidateSession(string sessionId)
        {
            Session session = null;
            // A user service channel factory is created for each call and disposed after the
            // session is validated with the internal logon protocol.
            using (CoreServiceChannelFactory<IUserService> userServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                session = userServiceChannelFactory.CreateChannel().ValidateSession(
                    sessionId, false, AclType.None, 0, LogOnProtocol.Internal, false);
            }

            // The session the user service returned is passed back to the caller.
            return session;
        }

        /// <summary>
        /// Processes the old cmis fields.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="cmisQuery">The cmis query.</param>
        /// <returns>type of query strings</returns>
        private string ProcessOldCmisFields(IntegrationDataCollection fields, string cmisQuery)
        {
            StringBuilder dataType = new StringBuilder();
            // cmisQuery is a composite format string whose {0}, {1} and so on match the fields by
            // position; each field adds exactly one entry to dataValues so the indexes stay
            // aligned.
            if ((fields != null) && (fields.Count() > 0))
            {
                List<string> dataValues = new List<string>();

                foreach (IntegrationData inputId in fields)
                {
                    // Only fields whose Type is 'datetime', ignoring case, get date handling, and
                    // their Value must parse with the invariant culture.
                    if (inputId.Type.Equals("datetime", StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime tempDateTime = DateTime.Parse(inputId.Value.ToString(), CultureInfo.InvariantCulture);
                        StringBuilder tempString = new StringBuilder(inputId.Name).Append(" ").Append("=");

                        // The check looks for 'Name =' with exactly one space; when found, that
                        // equality is replaced by a range around the date.
                        if (cmisQuery.Contains(tempString.ToString()))
                        {
                            // Replace Equal filter with Between query
                            DateTime yesterday = tempDateTime.AddDays(-1);
                            DateTime tommorrow = tempDateTime.AddDays(1);

                            int index = cmisQuery.IndexOf(tempString.ToString(), StringComparison.OrdinalIgnoreCase);

                            // The placeholder index is the single character two places past 'Name
                            // =': for 'Name = {0}' it is '0', so tempString becomes 'Name = {0}'
                            // and is replaced whole.
                            string symbol = cmisQuery.Substring(index + tempString.ToString().Length + 2, 1);
                            tempString.Append(" {").Append(symbol).Append("}");

                            // The replacement reads (Name > 'D-1') AND (Name < 'D+1') with both
                            // dates in yyyy-MM-dd and a trailing space.
                            StringBuilder replaceString = new StringBuilder("(").Append(inputId.Name).Append(" > '");
                            replaceString.Append(yesterday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("') AND (");
                            replaceString.Append(inputId.Name).Append(" < '");
                            replaceString.Append(tommorrow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("') ");

                            cmisQuery = cmisQuery.Replace(tempString.ToString(), replaceString.ToString());

                            // An unquoted date is still added so the argument count keeps matching
                            // the placeholders, although the replaced placeholder no longer refers
                            // to it.
                            dataType = new StringBuilder();
                            dataType.Append(tempDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                            dataValues.Add(dataType.ToString());
                        }
                        else
                        {
                            // Without such an equality the date is inserted as a quoted yyyy-MM-dd
                            // literal, dropping the time.
                            dataType = new StringBuilder();
                            dataType.Append("'");
                            dataType.Append(tempDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("'");
                            dataValues.Add(dataType.ToString());
                        }
                    }
                    else
                    {
                        // Other values are inserted with ToString and no quoting, so the query
                        // text must provide any quotes they need.
                        dataValues.Add(inputId.Value.ToString());
                    }
                }

                // string.Format uses the invariant culture; a placeholder index at or beyond the
                // number of fields throws FormatException.
                cmisQuery = string.Format(CultureInfo.InvariantCulture, cmisQuery, dataValues.ToArray());
            }

            return cmisQuery;
        }

        /// <summary>
        /// Substitutes the equal to operator for date.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dateStringToSearch">The date string to search.</param>
        /// <returns>Substituted operators</returns>
        private string SubstituteEqualToOperatorForDate(string fieldId, string cmisQuery, System.DateTime dt, string dateStringToSearch)
        {
            // Builds ((field > 'D-1') AND (field < 'D+1')) with a trailing space, one more pair of
            // parentheses than the legacy form, and replaces every occurrence of the matched text
            // in the query.
            DateTime yesterday = dt.AddDays(-1);
            DateTime tommorrow = dt.AddDays(1);

            StringBuilder replaceString = new StringBuilder("((").Append(fieldId).Append(" > '");
            replaceString.Append(yesterday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("') AND (");
            replaceString.Append(fieldId).Append(" < '");
            replaceString.Append(tommorrow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("')) ");

            cmisQuery = cmisQuery.Replace(dateStringToSearch, replaceString.ToString());

            return cmisQuery;
        }

        /// <summary>
        /// Converts the date to C mis format.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns>CmisFormat</returns>
        private string ConvertDateToCMisFormat(System.DateTime dt)
        {
            // Gives the date part only, single-quoted: a DateTime on day D at any time becomes 'D'
            // in yyyy-MM-dd.
            StringBuilder dataType = new StringBuilder();
            dataType.Append("'");
            dataType.Append(dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("'");

            return dataType.ToString();
        }

        /// <summary>
        /// Validates the CMIS URL for whitelist validation.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        private void ValidateCmisUrlForWhitelistValidation(IntegrationSite integrationSite)
        {
            // The site is checked for null before any of its settings are read.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            // Only sites whose add-in id equals this fixed value are checked; sites of any other
            // add-in pass without URL checks.
            if (integrationSite.Identity != null && integrationSite.Identity.AddInId != null &&
                integrationSite.Identity.AddInId.Id == "C4D19F8FADF94857BE17748E04745A2D")
            {
                // For that add-in the settings at positions 3 to 7 are each checked against the
                // whitelist when non-empty, so its settings list must hold at least eight entries.
                if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[3].Value))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[3].Value);
                }

                if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[4].Value))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[4].Value);
                }

                if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[5].Value))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[5].Value);
                }

                if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[6].Value))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[6].Value);
                }

                if (!string.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[7].Value))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[7].Value);
                }
            }
        }
    }
}
