/*
 * Exposes content-repository operations as a WCF service: listing views, drawers, folder types,
 * document types, capture profiles and search fields; fetching, adding, updating, checking in and
 * out, and deleting documents; and creating folders. Almost every public operation follows the
 * same sequence: validate the arguments, validate the session through a user-service channel, then
 * resolve the full IntegrationSite by name through an integration-service channel. It then creates
 * a new PerceptiveContentIntegrationProxy for that call and forwards the work to it. The class
 * keeps no fields, so calls share no state, and each helper opens and disposes its own channel
 * factory. Most failures are rethrown as faults through ExceptionHandler.ProcessExceptionAsFault.
 * Defining CODE_ANALYSIS keeps the SuppressMessage attributes below in the compiled metadata,
 * since that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Integration.PerceptiveContent;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using FolderTypeIdentityCollection = DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentityCollection;
using DocumentTypeIdentityCollection = DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentityCollection;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
    using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
    #region INTEGRATION SERVICE

    /// <summary>
    /// See the <see cref="IPerceptiveContentIntegrationService"/> interface for starter help.
    /// </summary>
    /// <example>
    /// <xi:include href="examples.xml" xmlns:xi="http://www.w3.org/2001/XInclude" xpointer="CreateIntegrationService" />
    /// </example>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PerceptiveContentIntegrationService : DefaultServiceBehavior, IPerceptiveContentIntegrationService
    {
        #region IPerceptiveContentIntegrationService Members

        /// <summary>
        /// Returns the list of views on Perceptive content
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSite">The site</param>
        /// <returns></returns>
        public ViewIdentityCollection GetViewsUsingSite(string sessionId, IntegrationSite integrationSite)
        {
            // This validation sits before the try block, so anything it throws reaches the caller
            // directly rather than being converted by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            // The empty collection is always replaced by the proxy's result, because every failure
            // inside the try block ends in a throw rather than falling through to the return.
            var valueToReturn = new ViewIdentityCollection();
            try
            {
                // The Session returned by ValidateSession is not used here. The call is made only
                // so that session checking happens before the repository is contacted.
                this.ValidateSession(sessionId);
                // Unlike the other operations, this one takes a complete IntegrationSite from the
                // caller and skips the name lookup, so the caller is responsible for the site's
                // connection details.
                valueToReturn = new PerceptiveContentIntegrationProxy().GetViews(integrationSite);
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try block is converted, including those from
                // session validation and from the proxy, so callers see only the processed form.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// Returns the list of views on Perceptive content
        /// </summary>
        /// <param name="siteIdentity">The identity of the site</param>
        /// <returns></returns>
        public ViewIdentityCollection GetViews(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            var valueToReturn = new ViewIdentityCollection();
            try
            {
                this.ValidateSession(sessionId);

                // Only the site's Name matters for the lookup: the helper replaces whatever
                // AddInId the caller supplied with a fixed add-in id.
                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteIdentity);
                valueToReturn = new PerceptiveContentIntegrationProxy().GetViews(integrationSite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// Returns the document viewer url settings of Perceptive content
        /// </summary>
        /// <param name="siteIdentity">The identity of the site</param>
        /// <returns></returns>
        public DocumentViewerUrlSettings GetDocumentViewerUrlSettings(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            var valueToReturn = new DocumentViewerUrlSettings();
            try
            {
                this.ValidateSession(sessionId);

                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteIdentity);
                // Follows the same lookup-then-proxy sequence as GetViews; no null check is made
                // on the resolved site before it is handed to the proxy.
                valueToReturn = new PerceptiveContentIntegrationProxy().GetDocumentViewerUrlSettings(integrationSite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// Gets a document and saves it either as a disk file or as a capture document.
        /// </summary>
        /// <param name="siteIdentity"></param>
        /// <param name="documentId"></param>
        /// <param name="getDocumentDestinationInfo"></param>
        /// <returns>The identity of the saved capture document, if any.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Review later")]
        public GetDocumentResult GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, string documentId, GetDocumentDestinationInfo getDocumentDestinationInfo)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("documentDestinationInfo", getDocumentDestinationInfo);

            var valueToReturn = new GetDocumentResult();
            try
            {
                this.ValidateSession(sessionId);

                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteIdentity);

                PerceptiveContentIntegrationProxy integrationService = new PerceptiveContentIntegrationProxy();
                // The proxy returns the page data of the requested document; a null result or
                // empty Data skips all saving below, but the checkout step still runs and an empty
                // GetDocumentResult is returned.
                PerceptivePageData file = integrationService.GetDocument(integrationSite, documentId);

                if (file != null && file.Data != null && file.Data.Length > 0)
                {
                    // A null, empty or whitespace-only TargetFileName falls back to the
                    // repository's own file name; the repository's Extension is always appended
                    // after a dot, so TargetFileName should not carry one.
                    string storableFileName = !string.IsNullOrWhiteSpace(getDocumentDestinationInfo.TargetFileName) ? getDocumentDestinationInfo.TargetFileName : file.FileName;
                    //Save as disk file
                    if (getDocumentDestinationInfo.DocumentSaveLocationType == (short)DocumentLocation.File)
                    {
                        // With checkForSlash true, a non-multitenant path gets a trailing
                        // backslash; in a multitenant deployment the target is forced under the
                        // tenant's generated-documents output folder.
                        string path = this.GetPath(getDocumentDestinationInfo.TargetFilePath, true);
                        // Only a rooted path is accepted; a missing directory is created, while a
                        // relative path is rejected with the directory-not-found user error.
                        if (Path.IsPathRooted(path))
                        {
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(
                                                                        ErrorCode.CaptureDocumentsLocationhelperDirectoryNotFound,
                                                                        null);
                        }

                        // The stored file name is joined to the folder here, so a TargetFileName
                        // containing parent-directory segments, for example "..\..\report", would
                        // point outside the chosen folder.
                        string storageFilePath = path + @"\" + storableFileName + "." + file.Extension;
                        // This check resolves both paths in full and rejects any file name that
                        // escapes the target folder, such as the "..\..\report" case, with the
                        // same user error as a bad directory.
                        if (!IsPathInsideFolder(storageFilePath, path))
                        {
                            throw ExceptionHandler.CreateUserException(
                                                                        ErrorCode.CaptureDocumentsLocationhelperDirectoryNotFound,
                                                                        null);
                        }

                        // An existing file is replaced only when Overwrite is explicitly true;
                        // otherwise the call fails with the overwrite-not-allowed user error and
                        // nothing is written.
                        if (!File.Exists(storageFilePath) || (File.Exists(storageFilePath) && getDocumentDestinationInfo.Overwrite == true))
                        {
                            File.WriteAllBytes(storageFilePath, file.Data);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(
                                                                        ErrorCode.CaptureDocumentsLocationhelperDocumentOverwriteNotAllowed,
                                                                        null);
                        }
                    }
                    else
                    {
                        // The bytes become a new capture document in the given FolderId, and only
                        // this branch fills DocumentData; a disk save leaves the result's
                        // DocumentData unset.
                        CaptureObject captureObject = this.SaveDocument(sessionId, file, getDocumentDestinationInfo.FolderId);
                        valueToReturn.DocumentData = new DocumentIdentity();
                        valueToReturn.DocumentData.DocumentId = captureObject.DocumentId;
                        valueToReturn.DocumentData.FolderId = captureObject.FolderId;

                    }
                }

                // Checkout runs after the save and whether or not any data came back; if saving
                // throws, the document is not checked out.
                if (getDocumentDestinationInfo.Checkout == true)
                {
                    integrationService.CheckoutDocument(integrationSite, documentId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// this method will undo the check out of a perceptive content document
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="siteIdentity"></param>
        /// <param name="cancelCheckoutDocumentInput"></param>
        /// <param name="suspendJobOnError"></param>
        /// <returns></returns>
        public CancelCheckoutDocumentResult UndoCheckoutDocument(string sessionId, IntegrationSiteIdentity siteIdentity, CancelCheckoutDocumentInput cancelCheckoutDocumentInput, bool suspendJobOnError)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("cancelCheckoutDocumentInput", cancelCheckoutDocumentInput);

            var valueToReturn = new CancelCheckoutDocumentResult();
            try
            {
                this.ValidateSession(sessionId);

                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteIdentity);

                var service = new PerceptiveContentIntegrationProxy();
                // Only DocumentId is read from the input object; the rest of
                // CancelCheckoutDocumentInput is not used here.
                service.UndoCheckoutDocument(integrationSite, cancelCheckoutDocumentInput.DocumentId);
            }
            catch (CallFailedException ex)
            {
                // CallFailedException must be caught before the general Exception clause. When
                // suspendJobOnError is false the failure is reported in ErrorCode and ErrorMessage
                // instead of a fault, so callers must inspect the result.
                if (suspendJobOnError == false)
                {
                    valueToReturn.ErrorCode = ex.ErrorCode;
                    valueToReturn.ErrorMessage = ex.Message;
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            catch (Exception ex)
            {
                // Failures that are not CallFailedException always become faults, whatever
                // suspendJobOnError says.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// Creates a folder with its custom properties.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="integrationSiteIdentity">Identity of the site</param>
        /// <param name="input">Folder name, parent id, folder type id and custom properties</param>
        /// <param name="suspendJobOnError">Whether errors are raised</param>
        public CreateFolderResult CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, CreateFolderInput input, bool suspendJobOnError)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            ArgumentValidator.ValidateForNotNull("input", input);

            // Session validation and the site lookup here run before the try block, so anything
            // they throw reaches the caller without passing through ProcessExceptionAsFault.
            this.ValidateSession(sessionId);
            var valueToReturn = new CreateFolderResult();
            IntegrationSite integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);

            try
            {
                this.ValidateSession(sessionId);

                PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();

                // Create/Set folder properties
                PerceptiveFolder folder = new PerceptiveFolder();
                folder.Name = input.FolderName;
                folder.ParentId = input.ParentId;
                folder.TypeId = input.FolderTypeId;
                folder.CustomProperties = new List<FolderPropertyInstance>();
                // One FolderPropertyInstance serves as the converter for every entry, and the list
                // receives whatever it returns for each item; a null CustomProperties makes the
                // foreach throw, which is then converted to a fault.
                var folderPropertyIntegration = new FolderPropertyInstance();
                foreach (IntegrationData integrationData in input.CustomProperties)
                {
                    folder.CustomProperties.Add(folderPropertyIntegration.ConvertIntegrationDataToFolderProperty(integrationData));
                }

                // suspendJobOnError is forwarded, so the proxy decides whether a failed creation
                // is raised or recorded in the CreateFolderResult.
                valueToReturn = service.CreateFolder(integrationSite, folder, suspendJobOnError);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// Returns a list of folder types.
        /// </summary>
        /// <param name="sessionId">A valid sesison.</param>
        /// <param name="integrationSiteIdentity">The identity of the site.</param>
        /// <returns>A list of folder types</returns>
        public FolderTypeIdentityCollection GetFolderTypes(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                // Here validation sits inside the try block, so unlike GetViews a null site
                // identity is also turned into a fault.
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                this.ValidateSession(sessionId);
                FolderTypeIdentityCollection valueToReturn = new FolderTypeIdentityCollection();

                var integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                // When no site is found under that name, the empty collection is returned instead
                // of an error.
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    valueToReturn = service.GetFolderTypes(integrationSite);
                }

                return valueToReturn;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a list of drawers.
        /// </summary>
        /// <param name="sessionId">A valid sesison.</param>
        /// <param name="integrationSiteIdentity">The identity of the site.</param>
        /// <returns>A list of drawers</returns>
        public DrawerCollection GetDrawers(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                this.ValidateSession(sessionId);
                DrawerCollection valueToReturn = new DrawerCollection();

                var integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                // Same pattern as GetFolderTypes: an unknown site name yields an empty
                // DrawerCollection.
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    valueToReturn = service.GetDrawers(integrationSite);
                }

                return valueToReturn;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// It returns the customproperties for folder type.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="folderTypeId">folder type id</param>
        /// <param name="integrationSiteIdentity">Identity of the site.</param>
        /// <returns>list of custom properties fro folder type.</returns>
        public IntegrationDataCollection GetCustomPropertiesForFolderType(string sessionId, string folderTypeId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                // Both checks run inside the try block, so an empty folderTypeId is reported as a
                // fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                this.ValidateSession(sessionId);

                IntegrationDataCollection valueToReturn = new IntegrationDataCollection();
                var integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    // Note the argument order of this proxy method, which takes the type id before
                    // the site, unlike the document-type variant.
                    valueToReturn = service.GetCustomPropertiesForFolderType(folderTypeId, integrationSite);
                }
                return valueToReturn;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a list of document types.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="integrationSiteIdentity">The id of the site.</param>
        /// <returns>A list of document types</returns>
        public DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            // Validation is outside the try block here, so a null identity is not passed through
            // ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

            DocumentTypeIdentityCollection valueToReturn = new DocumentTypeIdentityCollection();
            try
            {
                this.ValidateSession(sessionId);

                var integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                // An unknown site name leaves the empty DocumentTypeIdentityCollection as the
                // result.
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    valueToReturn = service.GetDocumentTypes(integrationSite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return valueToReturn;
        }

        /// <summary>
        /// It returns the customproperties for document type.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="integrationSiteIdentity">Identity of the site.</param>
        /// <param name="documentTypeId">document type id</param>
        /// <returns>list of custom properties for document type.</returns>
        public IntegrationDataCollection GetCustomPropertiesForDocumentType(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string documentTypeId)
        {
            // This check validates documentTypeId, although the name passed for the message is
            // folderTypeId.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", documentTypeId);
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

            IntegrationDataCollection valueToReturn = new IntegrationDataCollection();
            try
            {
                this.ValidateSession(sessionId);

                var integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                // An unknown site name returns the empty collection rather than failing.
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    valueToReturn = service.GetCustomPropertiesForDocumentType(integrationSite, documentTypeId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        /// <summary>
        /// Returns the standard document keys.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="integrationSiteIdentity"></param>
        /// <returns></returns>
        public StringCollection GetDocumentStandardKeys(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                this.ValidateSession(sessionId);

                // The keys are a fixed list of five names built locally; the site identity is only
                // null-checked and never resolved, so no repository call is made.
                var valueToReturn = new StringCollection();
                valueToReturn.Add("Field1");
                valueToReturn.Add("Field2");
                valueToReturn.Add("Field3");
                valueToReturn.Add("Field4");
                valueToReturn.Add("Field5");

                return valueToReturn;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a list of capture profiles.
        /// </summary>
        /// <param name="integrationSiteIdentity">The identity of the site.</param>
        /// <returns>A list of capture profiles</returns>
        public CaptureProfileIdentityCollection GetCaptureProfiles(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            CaptureProfileIdentityCollection valueToReturn = new CaptureProfileIdentityCollection();

            try
            {
                this.ValidateSession(sessionId);

                IntegrationSite integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                // An unknown site name returns an empty CaptureProfileIdentityCollection.
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    valueToReturn = service.GetCaptureProfiles(integrationSite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return valueToReturn;
        }

        /// <summary>
        /// Returns the settings of one capture profile as IntegrationData items; both arguments are
        /// checked outside the try block, and an unknown site name yields an empty collection.
        /// </summary>
        public IntegrationDataCollection GetCaptureProfile(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string captureProfileId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("captureProfileId", captureProfileId);
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            IntegrationDataCollection valueToReturn = new IntegrationDataCollection();

            try
            {
                this.ValidateSession(sessionId);

                IntegrationSite integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                if (integrationSite != null)
                {
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    valueToReturn = service.GetCaptureProfile(integrationSite, captureProfileId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return valueToReturn;
        }

        /// <summary>
        /// Adds a document with or without custom properties.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="siteIdentity">Site identity</param>
        /// <param name="addDocumentInput">Add document input</param>
        /// <returns>The result of the added document.</returns>
        public AddDocumentResult AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, AddDocumentInput addDocumentInput)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("addDocumentInput", addDocumentInput);

            var valueToReturn = new AddDocumentResult();
            try
            {
                this.ValidateSession(sessionId);

                string fileName = string.Empty;
                // The source bytes are read before the site is resolved. A Path source takes
                // precedence over a DocumentId source, and if neither is set the data is null and
                // fileName is empty when passed on.
                byte[] sourceDocumentData = this.GetSourceDocumentData(sessionId, addDocumentInput.SourceDocument, out fileName);
                IntegrationSite integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, siteIdentity);

                PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                // The proxy receives the whole input together with the bytes and the resolved file
                // name, and its result is returned unchanged.
                valueToReturn = service.AddDocument(integrationSite, addDocumentInput, sourceDocumentData, fileName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return valueToReturn;
        }

        /// <summary>
        /// Replaces a document's content and properties through the proxy; unlike AddDocument, the
        /// site is resolved before the source bytes are read, and nothing is returned.
        /// </summary>
        public void UpdateDocument(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, UpdateDocumentInput documentInput)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
            ArgumentValidator.ValidateForNotNull("documentInput", documentInput);

            try
            {
                this.ValidateSession(sessionId);

                var integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, integrationSiteIdentity);
                string fileName = string.Empty;
                // The same source rules as AddDocument apply: a file path is read from disk,
                // otherwise a capture document id is fetched through the data layer.
                byte[] sourceDocumentData = this.GetSourceDocumentData(sessionId, documentInput.SourceDocument, out fileName);

                PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();

                service.UpdateDocument(integrationSite, documentInput, sourceDocumentData, fileName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method returns the list of search fields for document seatch: the standard search fields and the
        /// custom properties of the document type.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="siteId"></param>
        /// <param name="documentTypeId"></param>
        /// <returns></returns>
        public IntegrationDataCollection GetSearchFields(string sessionId, IntegrationSiteIdentity siteId, string documentTypeId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("siteId", siteId);
                this.ValidateSession(sessionId);

                IntegrationDataCollection valueToReturn = new IntegrationDataCollection();
                IntegrationSite integrationSite = this.GetIntegrationSiteUsingNameAndAddIn(sessionId, siteId);
                if (integrationSite != null)
                {
                    // The thirteen standard search fields always come first, followed by the
                    // custom properties of the document type.
                    valueToReturn.AddRange(this.GetNonCustomDocumentSearchFields());

                    // Only add search fields that are not of type image
                    var customGetConfigeurableDataResult = new PerceptiveContentIntegrationProxy().GetCustomProperties(integrationSite, documentTypeId);
                    if (customGetConfigeurableDataResult != null && customGetConfigeurableDataResult.Count > 0)
                    {
                        foreach (var idata in customGetConfigeurableDataResult)
                        {
                            // Image-typed custom properties are left out of the search fields.
                            if (idata.Type != PerceptivePropertyType.Image.ToString())
                            {
                                // The property names returned by Perceptive content may have white spaces. We replace them
                                // by a substitute to prevent system malfunction
                                string tempidataName = idata.Name.Replace(" ", "Ð¶Œ");
                                // This is not a format string, so the double braces stay literal:
                                // "Invoice Number" gives perceptivecontent:{{ followed by the
                                // substituted name and }}.
                                idata.RuntimeName = "perceptivecontent:{{" + tempidataName + "}}";
                                valueToReturn.Add(idata);
                            }
                        }
                    }
                }

                return valueToReturn;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Finds a collection of documents based on the search fields. This method does not check for design time parameters. They must be enforced by 
        /// the client calling this method.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="siteId"></param>
        /// <param name="findDocumentsInput"></param>
        /// <returns></returns>
        public FindDocumentsOutput FindDocuments(string sessionId, IntegrationSiteIdentity siteId, FindDocumentsInput findDocumentsInput)
        {
            ArgumentValidator.ValidateForNotNull("siteId", siteId);
            ArgumentValidator.ValidateForNotNull("findDocumentsInput", findDocumentsInput);
            // Validation and session checking run outside the try block, and the try block catches
            // only CallFailedException, so any other exception propagates as raised.
            this.ValidateSession(sessionId);

            // Null is returned when the site is unknown or when the proxy returns no id
            // collection, so callers must handle a null output.
            FindDocumentsOutput valueToReturn = null;
            string perceptiveContentQuery = string.Empty;
            try
            {
                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteId);
                if (integrationSite != null)
                {
                    // The translated query is stored in a variable declared outside the try block
                    // so that the catch clause can report it next to the original query.
                    perceptiveContentQuery = GetPerceptiveContentQuery(findDocumentsInput);
                    PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();
                    string viewId = string.Empty;
                    // A missing view identity or a blank view id is sent as an empty string.
                    if (findDocumentsInput.ViewIdentity != null && !string.IsNullOrWhiteSpace(findDocumentsInput.ViewIdentity.Id))
                    {
                        viewId = findDocumentsInput.ViewIdentity.Id;
                    }
                    StringCollection documentIds = service.FindDocuments(integrationSite, viewId, perceptiveContentQuery);
                    if (documentIds != null)
                    {
                        valueToReturn = new FindDocumentsOutput();
                        valueToReturn.DocumentIds = documentIds;
                        valueToReturn.NumberOfDocuments = documentIds.Count;
                    }
                }
            }
            catch (CallFailedException ex)
            {
                // A repository call failure is reported as an invalid-query user error carrying
                // the failure message, the caller's query and the translated query, which helps
                // when a placeholder substitution went wrong.
                throw ExceptionHandler.CreateUserException(ErrorCode.IntegrationExceptionPerceptiveContentInvalidQuery, null, ex.Message, findDocumentsInput.Query, perceptiveContentQuery);
            }

            return valueToReturn;
        }

        /// <summary>
        /// This attribute survives into the compiled metadata only because CODE_ANALYSIS is defined
        /// at the top of the file.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Review later")]
        public void CheckinDocument(string sessionId, IntegrationSiteIdentity siteID, CheckinDocumentInput checkinDocumentInput)
        {
            ArgumentValidator.ValidateForNotNull("siteID", siteID);
            ArgumentValidator.ValidateForNotNull("checkinDocumentInput", checkinDocumentInput);

            try
            {
                this.ValidateSession(sessionId);

                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteID);

                PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();

                // The whole CheckinDocumentInput goes to the proxy without any local reading of
                // its members.
                service.CheckinDocument(integrationSite, checkinDocumentInput);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a document.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="siteId">Site id</param>
        /// <param name="documentId">Document id</param>
        /// <returns>The error code and message if the deletion failed and the job is not suspended.</returns>
        public DeleteDocumentResult DeleteDocument(string sessionId, IntegrationSiteIdentity siteId, string documentId, bool suspendJobOnError)
        {
            ArgumentValidator.ValidateForNotNull("siteId", siteId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            var valueToReturn = new DeleteDocumentResult();

            try
            {
                this.ValidateSession(sessionId);
                IntegrationSite integrationSite = GetIntegrationSiteUsingNameAndAddIn(sessionId, siteId);

                PerceptiveContentIntegrationProxy service = new PerceptiveContentIntegrationProxy();

                service.DeleteDocument(integrationSite, documentId);
            }
            catch (CallFailedException ex)
            {
                // As with UndoCheckoutDocument, suspendJobOnError false turns a repository failure
                // into ErrorCode and ErrorMessage on the result, and true turns it into a fault.
                if (!suspendJobOnError)
                {
                    valueToReturn.ErrorCode = ex.ErrorCode;
                    valueToReturn.ErrorMessage = ex.Message;
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return valueToReturn;
        }

        #region Private Methods

        /// <summary>
        /// Reads the bytes to upload and their file name from either a file path or a capture
        /// document id. sourceDocument must not be null, and when neither member is set it returns
        /// null with an empty file name.
        /// </summary>
        private byte[] GetSourceDocumentData(string sessionId, SourceDocument sourceDocument, out string fileName)
        {
            byte[] data = null;
            fileName = string.Empty;
            if (!string.IsNullOrEmpty(sourceDocument.Path))
            {
                // With checkForSlash false, no trailing backslash is added; in a multitenant
                // deployment the path is taken relative to the tenant's output folder and must
                // stay inside it.
                string sourcePath = this.GetPath(sourceDocument.Path, false);

                // A relative source path is rejected with the export-folder-not-found user error.
                if (Path.IsPathRooted(sourcePath))
                {
                    FileInfo docsource = new FileInfo(sourcePath);
                    fileName = docsource.Name;
                    // FileShare.ReadWrite lets the file be opened even while another process holds
                    // it open for reading or writing.
                    using (FileStream fs = docsource.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The buffer is sized from the stream length at the moment the file is
                        // opened.
                        data = new byte[fs.Length];
                        fs.Read(data, 0, data.Length);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ExportLibExportFilesFolderNotFound, null);
                }
            }
            else if (!string.IsNullOrEmpty(sourceDocument.DocumentId))
            {
                // A capture document source has its bytes fetched from the capture document
                // service, with its stored file name where one exists.
                data = this.GetDocumentFromDataLayer(sessionId, sourceDocument, out fileName);
            }

            return data;
        }

        /// <summary>
        /// Fetches a capture document's file bytes and resolves its file name. It uses the stored
        /// FileName field when present, otherwise the DocumentId alone when FileType is None,
        /// otherwise the DocumentId, a dot and the enum member name as written.
        /// </summary>
        private byte[] GetDocumentFromDataLayer(string sessionId, SourceDocument sourceDocument, out string fileName)
        {
            // The channel is created from a factory that is disposed when this block ends, so
            // every use of the channel must stay inside the block.
            using (CoreServiceChannelFactory<ICaptureDocumentService> documentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService captureDocumentServiceChannel = documentServiceChannelFactory.CreateChannel();

                // filename protecting..
                fileName = string.Empty;
                CaptureObject docObject = new CaptureObject();
                docObject.DocumentId = sourceDocument.DocumentId;
                RuntimeFieldIdentity filenameId = new RuntimeFieldIdentity(CaptureConfigurationConstants.FileName.Key);
                // The CaptureObject carries only the DocumentId, which is enough to look up the
                // file-name field value.
                DocumentFieldValue fileNameValue = captureDocumentServiceChannel.GetDocumentFieldValue(sessionId, null, docObject, filenameId, null, false);
                if (fileNameValue != null && fileNameValue.Value != null)
                {
                    fileName = fileNameValue.Value.ToString();
                }
                else if (sourceDocument.FileType == (short)DocumentFileType.None)
                {
                    fileName = sourceDocument.DocumentId;
                }
                else
                {
                    fileName = sourceDocument.DocumentId + "." + ((DocumentFileType)sourceDocument.FileType).ToString();
                }

                // format..
                DocumentFileOptions options = new DocumentFileOptions { FileType = string.Empty };
                // FileType stays an empty string for None; any other value is sent as the enum
                // member's name.
                if (sourceDocument.FileType != (short)DocumentFileType.None)
                {
                    options.FileType = ((DocumentFileType)sourceDocument.FileType).ToString();
                }

                // pull data..
                using (Stream fileStream = captureDocumentServiceChannel.GetDocumentFile(sessionId, null, sourceDocument.DocumentId, options))
                {
                    byte[] theData = null;
                    // A null stream from the service makes the method return null data, which the
                    // callers pass on as it is.
                    if (fileStream != null)
                    {
                        try
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // The whole stream is copied into memory, so the resulting array
                                // holds the complete file regardless of its length.
                                fileStream.CopyTo(ms);
                                theData = ms.ToArray();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors while copying are converted to a fault here, before they
                            // reach the calling operation's own catch block.
                            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                        }
                    }

                    return theData;
                }
            }
        }

        /// <summary>
        /// Validates the session of a logged-in user.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>Returns the session of a logged-in user.</returns>
        private Session ValidateSession(string sessionId)
        {
            // A new user-service channel factory is opened and disposed on every call. The fixed
            // arguments ask for read permission over all ACL types under the integration logon
            // protocol.
            using (CoreServiceChannelFactory<IUserService> userServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                IUserService userServiceChannel = userServiceChannelFactory.CreateChannel();
                return userServiceChannel.ValidateSession(sessionId, false, AclType.All, PermissionType.Read, LogOnProtocol.Integration, false);
            }
        }

        /// <summary>
        /// Creates a capture document from downloaded page bytes. Only FolderId is set on the new
        /// object, the runtime field collections are left empty, and the MIME type is derived from
        /// the page's extension.
        /// </summary>
        private CaptureObject SaveDocument(string sessionId, PerceptivePageData pageData, string folderId)
        {
            var runtimeFields = new RuntimeFieldCollection();
            var hiddenRuntimeFields = new RuntimeFieldCollection();
            var captureDocumentProcessor = new CaptureDocumentProcessor();

            string mime = Galtarix.CEBPM.ThinClient.DocumentServices.Utils.ToMimeType(pageData.Extension);

            CaptureObject documentData = new CaptureObject();
            documentData.FolderId = folderId;

            // The document is created from the in-memory byte array with the create-document
            // activity type, and the returned CaptureObject supplies the ids that GetDocument
            // reports.
            return captureDocumentProcessor.CreateDocumentUsingStream(sessionId, null, documentData, runtimeFields, hiddenRuntimeFields, pageData.Data, 0, null, mime, null, ActivityType.CreateDoc);
        }

        /// <summary>
        /// Returns the integration site information using the name and the add-in id.
        /// </summary>
        private IntegrationSite GetIntegrationSiteUsingNameAndAddIn(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            // Resolves the full site by name through the integration service. The caller's AddInId
            // is discarded in favour of a fixed add-in id, and the result may be null, which only
            // some operations check.
            IntegrationSite integrationSite = null;
            using (CoreServiceChannelFactory<IIntegrationService> integrationServiceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                // Only Name is copied from the caller's identity; the AddInId string is a fixed
                // value used for every lookup.
                IntegrationSiteIdentity identity = new IntegrationSiteIdentity { Name = siteIdentity.Name, AddInId = new IntegrationAddInIdentity { Id = "332AD071B0F9408F895ACB3EE8076701" } };
                IIntegrationService siteServiceChannel = integrationServiceChannelFactory.CreateChannel();
                integrationSite = siteServiceChannel.GetIntegrationSite(sessionId, identity, false);
            }
            return integrationSite;
        }

        /// <summary>
        /// Maps a caller-supplied path to the path actually used. In multitenant mode it is joined
        /// under the output folder's Generated Documents subfolder and must stay inside it;
        /// otherwise it is returned as given, with a trailing backslash when checkForSlash is true.
        /// </summary>
        private string GetPath(string path, bool checkForSlash)
        {
            if (ApplicationSettings.IsMultitenantDeployment == true)
            {
                string outputFolder = FileAccessor.GetOutputFolder + "Generated Documents" + "\\";
                string tenantPath = outputFolder + path;
                // This check rejects tenant paths that climb out of the output folder, for example
                // through parent-directory segments, by throwing UnauthorizedAccessException;
                // checkForSlash is ignored in this branch.
                if (!IsPathInsideFolder(tenantPath, outputFolder))
                {
                    throw new UnauthorizedAccessException("The path does not lie within the output folder.");
                }
                return tenantPath;
            }

            if (checkForSlash == true)
            {
                // Example: "C:\Out" becomes "C:\Out\", while "C:\Out\" is returned unchanged.
                if (!path.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    return path = path + "\\";
                }
                return path;
            }
            return path;
        }

        /// <summary>
        /// Both paths are resolved with Path.GetFullPath, so relative parts and parent-directory
        /// segments are collapsed, and relative inputs are resolved against the current directory,
        /// before the prefix is compared case-insensitively.
        /// </summary>
        private static bool IsPathInsideFolder(string candidatePath, string folderPath)
        {
            string folder = Path.GetFullPath(folderPath);
            // The trailing separator keeps sibling folders from matching. With folder "C:\Out",
            // the candidate "C:\Output\a.pdf" fails against "C:\Out\", and "C:\Out\..\Other\a.pdf"
            // resolves to "C:\Other\a.pdf" and fails too.
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(candidatePath).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Return the list of document search fields which are not custom.
        /// </summary>
        /// <returns></returns>
        private IntegrationDataCollection GetNonCustomDocumentSearchFields()
        {
            // Builds the thirteen built-in search fields in a fixed order, which is the order
            // GetSearchFields returns them in. One is a date range, one a single date, and the
            // other eleven are text.
            IntegrationDataCollection returnValue = new IntegrationDataCollection();
            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.CreationDateRangeSearchFieldId,
                Name = PerceptiveContentConstants.CreationDateRangeSearchFieldText,
                Type = PerceptivePropertyType.DateRange.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.CreationDateSearchFieldId,
                Name = PerceptiveContentConstants.CreationDateSearchFieldText,
                Type = PerceptivePropertyType.DateTime.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.DocumentIdSearchFieldId,
                Name = PerceptiveContentConstants.DocumentIdSearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.DocumentNameSearchFieldId,
                Name = PerceptiveContentConstants.DocumentNameSearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.DocumentTypeSearchFieldId,
                Name = PerceptiveContentConstants.DocumentTypeSearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.DrawerSearchFieldId,
                Name = PerceptiveContentConstants.DrawerSearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.Field1SearchFieldId,
                Name = PerceptiveContentConstants.Field1SearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.Field2SearchFieldId,
                Name = PerceptiveContentConstants.Field2SearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.Field3SearchFieldId,
                Name = PerceptiveContentConstants.Field3SearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.Field4SearchFieldId,
                Name = PerceptiveContentConstants.Field4SearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.Field5SearchFieldId,
                Name = PerceptiveContentConstants.Field5SearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.FolderIdWhereTheDocumentIsInSearchFieldId,
                Name = PerceptiveContentConstants.FolderIdWhereTheDocumentIsInSearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            returnValue.Add(new IntegrationData
            {
                RuntimeName = PerceptiveContentConstants.UserWhoCapturedDocumentSearchFieldId,
                Name = PerceptiveContentConstants.UserWhoCapturedDocumentSearchFieldText,
                Type = PerceptivePropertyType.Text.ToString()
            });

            return returnValue;
        }

        /// <summary>
        /// Turns the caller's query, a composite format string, into the repository query by
        /// filling its numbered placeholders with the field values in the order of Fields. A null
        /// input or a blank query produces an empty string.
        /// </summary>
        private string GetPerceptiveContentQuery(FindDocumentsInput findDocumentsInput)
        {
            string query = string.Empty;
            if ((findDocumentsInput != null) && (!string.IsNullOrWhiteSpace(findDocumentsInput.Query)))
            {
                // This call runs on the input object before Query and Fields are read, so anything
                // it changes in them is what the query is built from.
                findDocumentsInput.ViewParametersToPerceptiveContentModel();

                StringBuilder buffer = new StringBuilder();
                query = findDocumentsInput.Query;

                if ((findDocumentsInput.Fields != null) && (findDocumentsInput.Fields.Count > 0))
                {
                    List<string> fieldValues = new List<string>();
                    foreach (IntegrationData integrationData in findDocumentsInput.Fields)
                    {
                        // Date-time fields are matched case-insensitively on their type name and
                        // are reformatted as four-digit year, month and day; every other type
                        // keeps its value's ToString form.
                        if (integrationData.Value != null && integrationData.Type.Equals(PerceptivePropertyType.DateTime.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            // Perceptive server can parse only ISO 
                            DateTime tempDate = DateTime.Parse(((integrationData.Value.ToString()).Replace("\"", string.Empty)), CultureInfo.CurrentCulture);
                            buffer = new StringBuilder();
                            buffer.Append(tempDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

                            fieldValues.Add(buffer.ToString());
                        }
                        else
                        {
                            if (integrationData.Value != null)
                            {
                                fieldValues.Add(integrationData.Value.ToString());
                            }
                            else
                            {
                                // A null value keeps its slot so later placeholders stay aligned;
                                // string.Format renders a null argument as an empty string.
                                fieldValues.Add(null);
                            }
                        }
                    }
                    // Example: query "x={0};y={1}" with values A and B gives "x=A;y=B". A
                    // placeholder index beyond the number of fields makes string.Format throw
                    // FormatException.
                    query = string.Format(CultureInfo.InvariantCulture, query, fieldValues.ToArray());
                }
            }

            // Every double quote is removed from the final query, including quotes that came from
            // field values and quotes written in the original query text.
            query = query.Replace("\"", string.Empty);
            return query;
        }
        #endregion
        #endregion
    }
    #endregion
}
