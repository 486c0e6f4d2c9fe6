#define CODE_ANALYSIS

using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.PerceptiveContent;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;
using CoreServicesCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;
using IntegrationSiteIdentity = DalsaTix.Core.Model.Integration.IntegrationSiteIdentity;
using IntegrationDataCollection = Agility.Sdk.Model.Integration.IntegrationDataCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents the WCF service to invoke the operations from PerceptiveContent Integration.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PerceptiveContentIntegrationService : DefaultSdkServiceBehavior, IPerceptiveContentIntegrationService
    {
        /// <summary>
        /// <para>
        /// This method retrieves a collection of view identities in an Integration Site.
        /// </para>
        /// <para>
        /// Integration site identity details are passed in the <paramref name="integrationSite"/> parameter.
        /// </para>
        /// <para>
        /// This method requires valid session. Appropriate errors are thrown if invalid session ID is passed.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="integrationSite">Identity of the integration site in format siteName:edition.</param>
        /// <returns>A collection of <see cref="ViewIdentity" /> objects that represent the view information.</returns>
        public ViewIdentityCollection GetViewsUsingSite(string sessionId, IntegrationSite integrationSite)
        {
            // An empty collection is created up front so that the method returns an instance
            // rather than null, provided the core call does not throw.
            ViewIdentityCollection returnValue = new ViewIdentityCollection();

            try
            {
                // Validation sits inside the try so that argument errors are also turned into a
                // fault by ExceptionHandler, like core-service errors. Moving it above the try
                // would let raw exceptions reach the WCF client. The sessionId is forwarded
                // unchanged and is not checked here.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                // A new channel factory is opened for each request and disposed when the using
                // block ends. The core call and the mapping of its result both stay inside the
                // block so they finish before the factory is released.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    // The SDK site is converted to the core model type because the core contract
                    // accepts only core types. The SDK and core types share names but live in
                    // different namespaces.
                    DalsaTix.Core.Model.Integration.PerceptiveContent.ViewIdentityCollection innerCollection = channelFactory.CreateChannel().GetViewsUsingSite(sessionId, integrationSite.ConvertToCoreModel());

                    // map collection of core model with SDK
                    returnValue.ConvertFromCoreModel(innerCollection);
                }
            }
            catch (Exception ex)
            {
                // Every exception, including validation failures, leaves this method as a fault.
                // Nothing is swallowed, so on error the caller never receives a partially filled
                // collection.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>
        /// This Method create a new folder instance in an integration site.
        /// </para>
        /// <para>
        /// Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.
        /// </para>
        /// <para>
        /// The folder name is provided in the Name property of <paramref name="input"/> paramter.
        /// </para>
        /// <para>
        /// FolderTypeId and properties to be updated with mapping if any are also passed in the <paramref name="input"/> paramter.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">site identity.</param>
        /// <param name="input">Folder input.</param>
        /// <param name="suspendJobOnError">When set to <c>true</c> suspend task in Taskmaster service.</param>
        /// <returns>Unique Folder ID of newly created Folder.</returns>
        public CreateFolderResult CreateFolder(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, CreateFolderInput input, bool suspendJobOnError)
        {
            CreateFolderResult returnValue = new CreateFolderResult();

            try
            {
                // Both arguments are checked before any channel is opened, so a null input never
                // causes a core-service round trip.
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("input", input);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    // The suspendJobOnError flag is passed to the core service unchanged. This
                    // layer does not act on it.
                    DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderResult coreResult = innerClient.CreateFolder(sessionId, identity, input.ConvertToCoreModel(), suspendJobOnError);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>
        /// This method get an array of Folder Type IDs existing in the PerceptiveContent Drawer.
        /// </para>
        /// <para>
        /// Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">site identity.</param>
        /// <returns>An array of <see cref="FolderTypeIdentity" /> objects that identify the folder types in the ECM system.</returns>
        public FolderTypeIdentityCollection GetFolderTypes(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity)
        {
            // If the core call succeeds, the caller always receives a collection instance, even
            // when no folder types exist.
            var returnValue = new FolderTypeIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentityCollection coreResult = innerClient.GetFolderTypes(sessionId, identity);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>
        /// This Method gets an array of drawers defined in the PerceptiveContent API.
        /// </para>
        /// <para>
        /// Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.
        /// </para>
        /// <para>Each drawer in the returned array contains an id and name that can be used to define further operations.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">site identity.</param>
        /// <returns>An Array of <see cref="Drawer" /> containing drawer identity information.</returns>
        public DrawerCollection GetDrawers(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity)
        {
            var returnValue = new DrawerCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.DrawerCollection coreResult = innerClient.GetDrawers(sessionId, identity);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }

        /// <summary>
        /// <para>
        /// This Method gets available properties for a given Folder type.
        /// </para>
        /// <para>
        /// Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.
        /// </para>
        /// <para>The list of properties can be directly supplied as Properties to the input for Create Folder operation.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="folderTypeId">Folder Type ID.</param>
        /// <param name="integrationSiteIdentity">site identity.</param>
        /// <returns>An Array of <see cref="IntegrationData"/> containing custom property information.</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public IntegrationDataCollection GetCustomPropertiesForFolderType(string sessionId, string folderTypeId, IntegrationSiteIdentity2 integrationSiteIdentity)
        {
            var returnValue = new IntegrationDataCollection();

            try
            {
                // The folder type id must be non-empty, not just non-null. It is checked before
                // the site identity, so an empty id is reported first when both are invalid.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(folderTypeId), folderTypeId);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.IntegrationDataCollection coreResult = innerClient.GetCustomPropertiesForFolderType(sessionId, folderTypeId, identity);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>
        /// This method updates/overrides indexes (properties) of an existing file (document) in in Perceptive Content.
        /// </para>
        /// <para>
        /// Folder ID of the folder to which the file belongs is passed in the <paramref name="documentInput"/> paramter.
        /// </para>
        /// <para>
        /// Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="integrationSiteIdentity">site identity.</param>
        /// <param name="documentInput">Input container for update document.</param>
        public void UpdateDocument(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, UpdateDocumentInput documentInput)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("documentInput", documentInput);
                // The document id inside the input is checked only after the input itself has been
                // confirmed non-null. Reordering these two checks would raise a
                // NullReferenceException instead of a validation fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("PerceptiveContentDocumentId", documentInput.PerceptiveContentDocumentId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();

                    // This operation returns nothing, so success is signalled only by the absence
                    // of a fault.
                    innerClient.UpdateDocument(sessionId, identity, documentInput.ConvertToCoreModel());

                }
            }

            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// <para>This method gets a document from the PerceptiveContent system.</para>
        /// <para>
        /// Site identity is passed in <paramref name="siteIdentity"/> paramter.
        /// </para>
        /// <para>PerceptiveContent Document ID is passed in <paramref name="documentId"/> paramter.
        /// </para>
        /// <para>
        /// Information about where you want to place the document after fetch is passed in the <paramref name="getDocumentDestinationInfo"/>.
        /// </para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">Integration site identity details.</param>
        /// <param name="documentId">The PerceptiveContent Document ID.</param>
        /// <param name="getDocumentDestinationInfo">Information destination document parameters.</param>
        /// <returns>Result object for GetDocument method.</returns>
        public GetDocumentResult GetDocument(string sessionId, IntegrationSiteIdentity2 siteIdentity, string documentId, GetDocumentDestinationInfo getDocumentDestinationInfo)
        {
            GetDocumentResult returnValue = new GetDocumentResult();

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // The document id must be non-empty. The destination info must also be present,
                // because it is converted to the core model below.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("getDocumentDestinationInfo", getDocumentDestinationInfo);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentResult coreResult = channelFactory.CreateChannel().GetDocument(sessionId, siteIdentity.ConvertToCoreModel(), documentId, getDocumentDestinationInfo.ConvertToCoreModel());
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This Method fetches a document from PerceptiveContent ECM System.</para>
        /// <para>Site identity is passed in <paramref name="siteIdentity"/> paramter.</para>
        /// <para>Information related to Cancel Checkout like: the Document Id to cancel checkout in PerceptiveContent ECM System and the other inputs required to check in the document back into PerceptiveContent.</para>
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">Site identity.</param>
        /// <param name="cancelCheckoutDocumentInput">Information required to Check in back a document to PerceptiveContent.</param>
        /// <param name="suspendJobOnError">When set to <c>true</c> suspend task in Taskmaster service.</param>
        /// <returns>An <see cref="CancelCheckoutDocumentResult"/> which represents the result of the <see cref="UndoCheckoutDocument"/> call.</returns>
        public CancelCheckoutDocumentResult UndoCheckoutDocument(string sessionId, IntegrationSiteIdentity2 siteIdentity, CancelCheckoutDocumentInput cancelCheckoutDocumentInput, bool suspendJobOnError)
        {
            // The identity is declared outside the try, but it is only assigned and used inside
            // the using block.
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity identity = null;
            CancelCheckoutDocumentResult returnValue = new CancelCheckoutDocumentResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("cancelCheckoutDocumentInput", cancelCheckoutDocumentInput);
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    // The site identity is converted after the channel has been created. A
                    // conversion failure is still caught and returned as a fault.
                    identity = siteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentResult coreResult = innerClient.UndoCheckoutDocument(sessionId, identity, cancelCheckoutDocumentInput.ConvertToCoreModel(), suspendJobOnError);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method gets an array of Document Type IDs existing in the PerceptiveContent Drawer.</para>
        /// <para>Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">Site identity.</param>
        /// <returns>An <see cref="DocumentTypeIdentityCollection"/> which shows the list of all document types having a Type ID.</returns>
        public DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity)
        {
            var returnValue = new DocumentTypeIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentityCollection coreResult = innerClient.GetDocumentTypes(sessionId, identity);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method gets available properties for a given document type.</para>
        /// <para>Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.</para>
        /// <para>PerceptiveContent Document Type ID is passed in <paramref name="documentTypeId"/> paramter.</para>
        /// <para>The list of properties can be supplied as indexes to the PerceptiveContent file (document).</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">site identity.</param>
        /// <param name="documentTypeId">PerceptiveContent Document Type ID.</param>
        /// <returns>The list of properties as <see cref="IntegrationDataCollection"/>.</returns>
        public IntegrationDataCollection GetCustomPropertiesForDocumentType(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string documentTypeId)
        {
            var returnValue = new IntegrationDataCollection();

            try
            {
                // The document type id must be non-empty. It is validated before the site
                // identity, so an empty id is the error reported first.
                ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(documentTypeId), documentTypeId);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.IntegrationDataCollection coreResult = innerClient.GetCustomPropertiesForDocumentType(sessionId, identity, documentTypeId);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }

        /// <summary>
        /// <para>This method gets an array of CaptureProfileIdentity containing Capture Profiles updated with PerceptiveContent API.</para>
        /// <para>Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">Site identity.</param>
        /// <returns>The result to the call, the list of Capture Profile available.</returns>
        public CaptureProfileIdentityCollection GetCaptureProfiles(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity)
        {
            CaptureProfileIdentityCollection returnValue = new CaptureProfileIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Integration.PerceptiveContent.CaptureProfileIdentityCollection coreResult = innerClient.GetCaptureProfiles(sessionId, identity);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets custom properties of a capture profile.
        /// <para>This method gets an array of custom indexed properties for a given Capture Profile.</para>
        /// <para>Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.</para>
        /// <para>PerceptiveContent Capture Profile ID is passed in <paramref name="captureProfileId"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">Integration Site Identity.</param>
        /// <param name="captureProfileId">Capture Profile Id.</param>
        /// <returns>Custom indexed properties for a given Capture Profile as <see cref="IntegrationDataCollection"/>.</returns>
        public IntegrationDataCollection GetCaptureProfile(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string captureProfileId)
        {
            IntegrationDataCollection returnValue = new IntegrationDataCollection();

            try
            {
                // Only the site identity is checked here. The captureProfileId is passed to the
                // core service as received.
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Integration.IntegrationDataCollection coreResult = innerClient.GetCaptureProfile(sessionId, identity, captureProfileId);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method gets all standard document keys available in PerceptiveContent API.</para>
        /// <para>Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="integrationSiteIdentity">Site identity.</param>
        /// <returns>Array of <see cref="StringCollection"/> containing Field names.</returns>
        public StringCollection GetDocumentProperties(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity)
        {
            var returnValue = new StringCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    // The core operation is named GetDocumentStandardKeys, even though this SDK
                    // method is named GetDocumentProperties.
                    DalsaTix.Core.Model.StringCollection coreResult = innerClient.GetDocumentStandardKeys(sessionId, identity);
                    // When the core service returns null, the caller gets an empty collection
                    // rather than null. Items are copied one at a time because the core and SDK
                    // StringCollection are different types.
                    if (coreResult != null)
                    {
                        foreach (var item in coreResult)
                        {
                            returnValue.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method adds a document to the PerceptiveContent ECM system.</para>
        /// <para>Site identity is passed in <paramref name="integrationSiteIdentity"/> paramter.</para>
        /// <para>The details of the file along with the Document Profile are passed in the <paramref name="addDocumentInput"/>.</para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="integrationSiteIdentity">Site identity details.</param>
        /// <param name="addDocumentInput">AddDocumentInput object.</param>
        /// <returns>An object that represents the result of the <see cref="AddDocument" /> operation.</returns>
        public AddDocumentResult AddDocument(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, AddDocumentInput addDocumentInput)
        {
            AddDocumentResult returnValue = new AddDocumentResult();
            try
            {
                // The name "siteIdentity" is reported in the validation fault, even though the
                // parameter is named integrationSiteIdentity.
                ArgumentValidator.ValidateForNotNull("siteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("addDocumentInput", addDocumentInput);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = integrationSiteIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentResult coreResult = innerClient.AddDocument(sessionId, identity, addDocumentInput.ConvertToCoreModel());
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method gets an array of document search fields associated with Document type ID in the PerceptiveContent Drawer.
        /// </para>
        /// <para>Site identity is passed in <paramref name="siteId"/> paramter.</para>
        /// <para>The ID of the document type for which to get the search fields is passed in <paramref name="documentTypeId"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteId">Site identity.</param>
        /// <param name="documentTypeId">Document Type ID.</param>
        /// <returns>List of DocumentType specific search fields as <see cref="IntegrationDataCollection" />.</returns>
        public IntegrationDataCollection GetSearchFields(string sessionId, IntegrationSiteIdentity2 siteId, string documentTypeId)
        {
            var returnValue = new IntegrationDataCollection();
            try
            {
                // Only the site identity is checked. The documentTypeId is forwarded to the core
                // service as received.
                ArgumentValidator.ValidateForNotNull("siteId", siteId);


                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = siteId.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.IntegrationDataCollection coreResult = innerClient.GetSearchFields(sessionId, identity, documentTypeId);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>
        /// This method finds documents in the PerceptiveContent ECM system.
        /// </para>
        /// <para>
        /// PerceptiveContent Document Type ID, and, optionally, a list of search fields are specified in the <paramref name="findDocumentsInput"/> parameter.
        /// </para>
        /// <para>Site identity is passed in <paramref name="siteId"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteId">Site identity.</param>
        /// <param name="findDocumentsInput">Input parameter for FindDocuments method.</param>
        /// <returns>An object that contains the results of the <see cref="FindDocuments"/> call.</returns>
        public FindDocumentsOutput FindDocuments(string sessionId, IntegrationSiteIdentity2 siteId, FindDocumentsInput findDocumentsInput)
        {
            // Unlike the other methods, this one starts from null. If the core service returns
            // null, FindDocuments returns null rather than an empty output.
            FindDocumentsOutput returnValue = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteId", siteId);
                ArgumentValidator.ValidateForNotNull("findDocumentsInput", findDocumentsInput);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = siteId.ConvertToCoreModel();

                    // The input is converted into a local variable before the call so the
                    // core-model conversion happens once, ahead of the service request.
                    DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsInput findDocumentsInputToCore = findDocumentsInput.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.FindDocumentsOutput coreResult = innerClient.FindDocuments(sessionId, identity, findDocumentsInputToCore);

                    // An output object is created only when the core service returns a result.
                    // Callers must therefore handle a null result.
                    if (coreResult != null)
                    {
                        returnValue = new FindDocumentsOutput();
                        returnValue.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method gets domains and components for HTTP connection for viewing documents in PerceptiveContent.</para>
        /// <para>Site identity is passed in <paramref name="siteIdentity"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">Site integration name.</param>
        /// <returns>Domains and components for HTTP connection for viewing documents in PerceptiveContent.</returns>
        public DocumentViewerUrlSettings GetDocumentViewerUrlSettings(string sessionId, IntegrationSiteIdentity2 siteIdentity)
        {
            DocumentViewerUrlSettings returnValue = new DocumentViewerUrlSettings();
            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    // Settings are fetched on a channel that is created and used in a single
                    // expression. The channel is not kept beyond this call.
                    DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentViewerUrlSettings coreResult = channelFactory.CreateChannel().GetDocumentViewerUrlSettings(sessionId, siteIdentity.ConvertToCoreModel());
                    returnValue.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// <para>This method checks back a document with changes in PerceptiveContent.</para>
        /// <para>Site identity is passed in <paramref name="siteID"/> paramter.</para>
        /// <para>The details of the file, PerceptiveContent Document ID, and Document Profile are
        /// contained in the <paramref name="checkinDocumentInput"/>.</para>
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="siteID">Site identity.</param>
        /// <param name="checkinDocumentInput">Checkin Document Input Object.</param>
        public void CheckinDocument(string sessionId, IntegrationSiteIdentity2 siteID, CheckinDocumentInput checkinDocumentInput)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("siteID", siteID);
                ArgumentValidator.ValidateForNotNull("checkinDocumentInput", checkinDocumentInput);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    // Check-in returns no result. Any failure in the core service surfaces only as
                    // a fault from the catch below.
                    channelFactory.CreateChannel().CheckinDocument(sessionId, siteID.ConvertToCoreModel(), checkinDocumentInput.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// <para>This method delete a document from PerceptiveContent ECM system.</para>
        /// <para>Site identity is passed in <paramref name="siteId"/> paramter.</para>
        /// <para>PerceptiveContent Document ID is passed in <paramref name="documentId"/> paramter.</para>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteId">Identity of the integration site.</param>
        /// <param name="documentId">The PerceptiveContent Document ID.</param>
        /// <param name="suspendJobOnError">When set to <c>true</c> suspend task in Taskmaster service.</param>
        /// <returns>DeleteDocumentResult as an output of Delete Document call.</returns>
        public DeleteDocumentResult DeleteDocument(string sessionId, IntegrationSiteIdentity2 siteId, string documentId, bool suspendJobOnError)
        {
            DeleteDocumentResult returnValue = new DeleteDocumentResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("siteId", siteId);
                // The document id must be non-empty before a delete request is sent to the core
                // service.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService> channelFactory = CoreServicesCommunicator.CreateCorePerceptiveContentIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IPerceptiveContentIntegrationService innerClient = channelFactory.CreateChannel();
                    IntegrationSiteIdentity identity = siteId.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.PerceptiveContent.DeleteDocumentResult coreResult = null;

                    coreResult = innerClient.DeleteDocument(sessionId, identity, documentId, suspendJobOnError);
                    returnValue.ConvertFromCoreModel(coreResult);
                }
                // The result is returned from inside the try. The catch always rethrows, so no
                // path reaches the end of the method without returning or throwing.
                return returnValue;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
