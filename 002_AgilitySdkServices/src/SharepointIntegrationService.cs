/*
 * Forwards SDK-level SharePoint requests to a core SharePoint integration service over a WCF
 * channel, translating between the SDK model and the core model in both directions. Each public
 * method follows the same path: validate its required reference arguments, create a channel
 * factory in a using block, open a channel, convert SDK arguments to core objects, make one call
 * on the channel, and return that call's result where there is one. No state is kept on the
 * instance between calls, because every call builds and disposes its own factory. Every exception,
 * including validation failures, is caught and rethrown as the object ProcessExceptionAsFault
 * returns. The numbered variants accept richer inputs: a SourceDocument instead of a file path, or
 * one input object that bundles all parameters.
 */
using System;
using System.Collections.Generic;

using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.SharePoint;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using System.ServiceModel.Activation;
using System.ServiceModel;
using Agility.Sdk.Model;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// SharePointIntegration Service exposes Sdk methods for performing sharepoint operations like 
    /// - AddItem
    /// - AddItem2
    /// - UploadDocument
    /// - UploadDocument2
    /// - CreateFolder
    /// - GetDocument
    /// - CreateSite
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SharepointIntegrationService : DefaultSdkServiceBehavior, ISharepointIntegrationService
    {
        #region // SharepointIntegrationService Methods      ...[SharepointIntegrationService Methods]
        /// <summary>
        /// Creates the requested sharepoint item within KTA system using the data from the associated files;
        /// this method references the target site via the integration site and the target list within that
        /// site via the integration eventCategory.
        /// </summary>
        public string AddItem
        (
            string sessionId,
            IntegrationSite integrationSite,
            IntegrationEventCategory integrationEventCategory,
            IntegrationDataCollection integrationDataCollection,
            string sourceDocFilePath,
            IntegrationEventCategoryCollection parentCategories,
            string relativePath,
            bool checkInDocument,
            bool declareAsRecord,
            bool isUniqueIdentifierMapped,
            bool online,
            bool overwrite
        )
        {
            // The value returned is whatever AddSharepointListItem gives back; the empty starting
            // value never reaches a caller on failure, because every failure path rethrows instead
            // of falling through to the return.
            string documentGuid = string.Empty; // initialize output
            Core.Integration.IntegrationSite kIntegrationSite = null;
            Core.Integration.IntegrationEventCategory kIntegrationEventCategory = null;
            // Both core collections are created before the try because
            // ConvertCollectionToCoreModel is given them as targets to fill rather than returning
            // new collections, so they must exist before conversion.
            Core.Integration.IntegrationDataCollection kIntegrationData = new Core.Integration.IntegrationDataCollection();
            Core.Integration.IntegrationEventCategoryCollection kParentCategories = new Core.Integration.IntegrationEventCategoryCollection();

            try
            {
                // All four object arguments are required here, including the data collection,
                // which AddItem2 treats as optional; sessionId, sourceDocFilePath and relativePath
                // are not checked and are forwarded exactly as given.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
                ArgumentValidator.ValidateForNotNull("integrationEventCategory", integrationEventCategory);
                ArgumentValidator.ValidateForNotNull("integrationDataCollection", integrationDataCollection);
                ArgumentValidator.ValidateForNotNull("parentCategories", parentCategories);

                // The factory is disposed when the using block ends, so the channel serves only
                // this one request; a new factory is built on every call.
                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    // Conversion runs inside the try, so a failure while converting any argument
                    // is turned into a fault by the same handler as a failure in the remote call.
                    kIntegrationSite = integrationSite.ConvertToCoreModel();
                    kIntegrationEventCategory = integrationEventCategory.ConvertToCoreModel();
                    integrationDataCollection.ConvertCollectionToCoreModel(kIntegrationData);
                    parentCategories.ConvertCollectionToCoreModel(kParentCategories);

                    // This path-based overload wraps the bare file path in a core SourceDocument
                    // with only Path set; every other SourceDocument property keeps its default
                    // value.
                    Core.Integration.SourceDocument sourceDocument = new Core.Integration.SourceDocument();
                    sourceDocument.Path = sourceDocFilePath;

                    // Arguments are positional and must stay in the order the core
                    // AddSharepointListItem expects; swapping two of the adjacent booleans would
                    // still compile but would change the behaviour silently.
                    documentGuid = clientChannel.AddSharepointListItem(sessionId, kIntegrationSite, kIntegrationEventCategory, kIntegrationData, sourceDocument,
                       kParentCategories, relativePath, checkInDocument, declareAsRecord, isUniqueIdentifierMapped, online, overwrite);
                }
            }
            catch (Exception ex)
            {
                // Callers receive the exception built by ProcessExceptionAsFault rather than the
                // original one, and ArgumentValidator failures raised above reach callers through
                // this same path.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGuid;
        }

        /// <summary>
        /// Creates the requested sharepoint item within KTA system using the data from the associated files;
        /// this method references the target site via the integration site and the target list within that
        /// site via the integration eventCategory.
        /// </summary>
        public string AddItem2
        (
            string sessionId,
            IntegrationSite integrationSite,
            IntegrationEventCategory integrationEventCategory,
            IntegrationDataCollection integrationDataCollection,
            SourceDocument sourceDocument,
            IntegrationEventCategoryCollection parentCategories,
            string relativePath,
            bool checkInDocument,
            bool declareAsRecord,
            bool isUniqueIdentifierMapped,
            bool online,
            bool overwrite
        )
        {
            string documentGuid = string.Empty; // initialize output
            Core.Integration.IntegrationSite kIntegrationSite = null;
            Core.Integration.IntegrationEventCategory kIntegrationEventCategory = null;
            // Unlike AddItem, the core data collection starts as null and is created only when the
            // caller supplies data, so the core service can receive null instead of an empty
            // collection.
            Core.Integration.IntegrationDataCollection kIntegrationData = null;
            Core.Integration.IntegrationEventCategoryCollection kParentCategories = new Core.Integration.IntegrationEventCategoryCollection();
            Core.Integration.SourceDocument kSourceDocument = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
                ArgumentValidator.ValidateForNotNull("integrationEventCategory", integrationEventCategory);
                ArgumentValidator.ValidateForNotNull("parentCategories", parentCategories);
                // The source document object replaces the file path used by AddItem and is
                // required; integrationDataCollection is deliberately left out of validation
                // because it may be null.
                ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kIntegrationSite = integrationSite.ConvertToCoreModel();
                    kSourceDocument = sourceDocument.ConvertToCoreModel();
                    kIntegrationEventCategory = integrationEventCategory.ConvertToCoreModel();
                    // When integrationDataCollection is null, kIntegrationData stays null and is
                    // passed as null; when it is non-null, even with zero entries, an empty core
                    // collection is created and filled, so the core service sees an empty
                    // collection instead.
                    if (integrationDataCollection != null)
                    {
                        kIntegrationData = new Core.Integration.IntegrationDataCollection();
                        integrationDataCollection.ConvertCollectionToCoreModel(kIntegrationData);
                    }

                    // parentCategories was validated above, so this conversion always runs and
                    // fills the core collection that was created at declaration.
                    parentCategories.ConvertCollectionToCoreModel(kParentCategories);

                    // Both AddItem and AddItem2 reach the same core AddSharepointListItem; the
                    // only differences are how the source document and the data collection are
                    // produced.
                    documentGuid = clientChannel.AddSharepointListItem(sessionId, kIntegrationSite, kIntegrationEventCategory, kIntegrationData, kSourceDocument,
                       kParentCategories, relativePath, checkInDocument, declareAsRecord, isUniqueIdentifierMapped, online, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGuid;
        }

        /// <summary>
        /// Creates the requested sharepoint item within KTA system using the data from the associated files;
        /// this method references the target site via the integration site and the target list within that
        /// site via the integration eventCategory.
        /// </summary>
        public string AddItem3
        (
            string sessionId,
            SharepointAddItemInput addItemInput
        )
        {
            // As in the other methods, this value is returned only after the core call succeeds.
            string documentGuid = string.Empty; // initialize output

            try
            {
                // Only the input object is checked here; any checks on its individual members are
                // left to its ConvertToCoreModel and to the core service.
                ArgumentValidator.ValidateForNotNull("addItemInput", addItemInput);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    // The whole input is converted in one step and sent to AddSharePointListItem2,
                    // a different core operation from the one used by AddItem and AddItem2.
                    documentGuid = clientChannel.AddSharePointListItem2(sessionId, addItemInput.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documentGuid;
        }

        /// <summary>
        /// Uploads a provided source document to SharePoint library
        /// </summary>
        public string UploadDocument
        (
            string sessionId,
            IntegrationSite integrationSite,
            string sourceDocFilePath,
            string targetDocUrl,
            string docContentType,
            bool declareAsRecord,
            bool isUniqueIdentifierMapped,
            bool online
        )
        {
            // Holds the string returned by UploadSharepointDocument; its meaning is defined by the
            // core service, and this method passes it through unchanged.
            string sharepointListItem = string.Empty; // initialize output
            Core.Integration.IntegrationSite kIntegrationSite = null;

            try
            {
                // Only the site is required; sourceDocFilePath, targetDocUrl and docContentType
                // are forwarded without checks.
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kIntegrationSite = integrationSite.ConvertToCoreModel();

                    // As in AddItem, the file path becomes a core SourceDocument with only Path
                    // set.
                    Core.Integration.SourceDocument sourceDocument = new Core.Integration.SourceDocument();
                    sourceDocument.Path = sourceDocFilePath;

                    // The three booleans are passed positionally in the order the core method
                    // expects: declareAsRecord, then isUniqueIdentifierMapped, then online.
                    sharepointListItem = clientChannel.UploadSharepointDocument(sessionId, kIntegrationSite, sourceDocument, targetDocUrl, docContentType, 
                        declareAsRecord, isUniqueIdentifierMapped, online);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sharepointListItem;
        }

        /// <summary>
        /// Uploads a provided source document to SharePoint library
        /// </summary>
        public string UploadDocument2
        (
            string sessionId,
            IntegrationSite integrationSite,
            SourceDocument sourceDocument,
            string targetDocUrl,
            string docContentType,
            bool declareAsRecord,
            bool isUniqueIdentifierMapped,
            bool online
        )
        {
            string sharepointListItem = string.Empty; // initialize output
            Core.Integration.IntegrationSite kIntegrationSite = null;
            Core.Integration.SourceDocument kSourceDocument = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
                // The SourceDocument object replaces the file path and is required, so a null
                // document fails validation before any channel is created.
                ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kIntegrationSite = integrationSite.ConvertToCoreModel();
                    // The caller's whole SourceDocument is converted, so any properties beyond
                    // Path reach the core service, unlike the path-only UploadDocument.
                    kSourceDocument = sourceDocument.ConvertToCoreModel();

                    // Uses the same core UploadSharepointDocument as UploadDocument; the two
                    // overloads differ only in how the core SourceDocument is built.
                    sharepointListItem = clientChannel.UploadSharepointDocument(sessionId, kIntegrationSite, kSourceDocument, targetDocUrl, docContentType,
                        declareAsRecord, isUniqueIdentifierMapped, online);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sharepointListItem;
        }

        /// <summary>
        /// Uploads a provided source document to SharePoint library
        /// </summary>
        public string UploadDocument3
        (
            string sessionId,
            SharepointUploadDocumentInput uploadDocumentInput
        )
        {
            string sharepointListItem = string.Empty; // initialize output

            try
            {
                // The bundled input object is the only argument checked; sessionId is forwarded
                // without checks, as it is in every other method.
                ArgumentValidator.ValidateForNotNull("uploadDocumentInput", uploadDocumentInput);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    // Sends the converted input to UploadSharePointDocument2, a separate core
                    // operation from UploadSharepointDocument.
                    sharepointListItem = clientChannel.UploadSharePointDocument2(sessionId, uploadDocumentInput.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sharepointListItem;
        }

        /// <summary>
        /// Creates the requested sharepoint folder within KTA system;
        /// this method references the target site via the integration site identity.
        /// </summary>
        public string CreateFolder
        (
            String sessionId,
            IntegrationSiteIdentity integrationSiteIdentity,
            String relativeFolderUrl,
            String folderName,
            Boolean isAlreadyExists,
            bool isUniqueIdentifierMapped
        )
        {
            // Holds the string returned by the core CreateFolder, which this method passes back
            // unchanged.
            string sharepointList = string.Empty; // initialize output
            Core.Integration.IntegrationSiteIdentity kintegrationSiteIdentity = null;

            try
            {
                // Only the site identity is required; relativeFolderUrl and folderName are
                // forwarded without checks.
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kintegrationSiteIdentity = integrationSiteIdentity.ConvertToCoreModel();

                    // isAlreadyExists and isUniqueIdentifierMapped are forwarded unchanged; how an
                    // existing folder is handled is decided by the core service.
                    sharepointList = clientChannel.CreateFolder(sessionId, kintegrationSiteIdentity, relativeFolderUrl, folderName, isAlreadyExists, isUniqueIdentifierMapped);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sharepointList;
        }

        /// <summary>
        /// Creates the requested sharepoint folder within KTA system;
        /// this method references the target site via the integration site identity.
        /// </summary>
        public string CreateFolder2
        (
            String sessionId,
            IntegrationSiteIdentity2 integrationSiteIdentity,
            String relativeFolderUrl,
            String folderName,
            Boolean isAlreadyExists,
            bool isUniqueIdentifierMapped
        )
        {
            string sharepointList = string.Empty; // initialize output
            // Although this overload accepts IntegrationSiteIdentity2, the converted value has the
            // same core IntegrationSiteIdentity type that CreateFolder uses.
            Core.Integration.IntegrationSiteIdentity kintegrationSiteIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    // Conversion from IntegrationSiteIdentity2 yields the core identity, so both
                    // folder overloads end in the same core CreateFolder call.
                    kintegrationSiteIdentity = integrationSiteIdentity.ConvertToCoreModel();

                    sharepointList = clientChannel.CreateFolder(sessionId, kintegrationSiteIdentity, relativeFolderUrl, folderName, isAlreadyExists, isUniqueIdentifierMapped);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sharepointList;
        }

        /// <summary>
        /// This method retrieves sharepoint document item through KTA and saves it to the requested path.
        /// </summary>
        public void GetDocument
        (
            String sessionId,
            IntegrationSite site,
            IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories,
            String relativePath,
            String documentName,
            String documentSavePath,
            Boolean checkout,
            String mappedGuid
        )
        {
            try
            {
                // The names given to the validator ("IntegrationSite", "IntegrationEventCategory")
                // are the ones a validation failure reports, not the parameter names site and
                // list.
                ArgumentValidator.ValidateForNotNull("IntegrationSite", site);
                ArgumentValidator.ValidateForNotNull("IntegrationEventCategory", list);
                ArgumentValidator.ValidateForNotNull("parentCategories", parentCategories);                

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    // The loose arguments are packed into an SDK GetDocumentInput holding the SDK
                    // objects themselves, then converted once, so this method reaches the same
                    // core SharePointGetDocument2 as GetDocument2.
                    GetDocumentInput getDocInput = new GetDocumentInput()
                    {
                        Site = site,
                        List = list,
                        ParentCategories = parentCategories,
                        RelativePath = relativePath,
                        DocumentName = documentName,
                        DocumentSavePath = documentSavePath,
                        Checkout = checkout,
                        MappedGuid = mappedGuid
                    }; 

                    // The core call returns a file path string, but this overload returns void, so
                    // that path is not passed back to the caller; GetDocument2 returns it.
                    clientChannel.SharePointGetDocument2(sessionId, getDocInput.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }            
        }
        /// <summary>
        /// This method retrieves sharepoint document item from KTA and returns it for client consumption.
        /// </summary>
        public string GetDocument2
        (
            String sessionId,
            GetDocumentInput getDocumentInput
        )
        {
            string sourceFilePath = string.Empty; // initialize output
            // The converted input has a type from the integration SharePoint model namespace
            // rather than the Core alias used elsewhere in this class, because that is the type
            // SharePointGetDocument2 takes.
            DalsaTix.Integration.Model.SharePoint.GetDocumentInput kgetDocInput = null;

            try
            {
                // Only the input object is required; checks on its members happen during
                // conversion or in the core service.
                ArgumentValidator.ValidateForNotNull("GetDocumentInput", getDocumentInput);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kgetDocInput = getDocumentInput.ConvertToCoreModel();

                    // The path the core service returns is handed back unchanged as this method's
                    // result.
                    sourceFilePath = clientChannel.SharePointGetDocument2(sessionId, kgetDocInput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sourceFilePath;
        }

        /// <summary>
        /// Creates a SharePoint site under the given integration site: only integrationSite is
        /// validated and converted, and every other argument goes unchanged to the core
        /// CreateSharePointSite2, whose string result is returned.
        /// </summary>
        public string CreateSite
        (
            String sessionId,
            IntegrationSite integrationSite,
            String webUrl,
            String title,
            String description,
            String template,
            Boolean useUniquePermissions,
            Boolean sharedNavigation,
            Boolean isAlreadyExists,
            bool isUniqueIdentifierMapped
        )
        {
            string site = string.Empty; // initialize output
            Core.Integration.IntegrationSite kintegrationSite = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kintegrationSite = integrationSite.ConvertToCoreModel();

                    // Ten arguments are passed positionally and must match the core signature's
                    // order; the four booleans in a row are the easiest to swap by mistake.
                    site = clientChannel.CreateSharePointSite2(sessionId, kintegrationSite, webUrl, title, description, template, useUniquePermissions, sharedNavigation, isAlreadyExists, isUniqueIdentifierMapped);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return site;
        }

        /// <summary>
        /// Removes a SharePoint item: the site and the list are validated and converted, and the
        /// item name, relativePath, mappedGuid and deleteFolder go to the core
        /// DeleteSharepointItem2, which returns nothing to this method.
        /// </summary>
        public void DeleteItem
        (
            string sessionId,
            IntegrationSite integrationSite,
            IntegrationEventCategory sharepointList,
            String itemName,
            IntegrationEventCategoryCollection parentCategories,
            String relativePath,
            String mappedGuid,
            Boolean deleteFolder
        )
        {
            Core.Integration.IntegrationSite kintegrationSite = null;
            Core.Integration.IntegrationEventCategory ksharepointList = null;

            try
            {
                // Both the site and the list are required; itemName, relativePath and mappedGuid
                // are forwarded as given, so null or empty values reach the core service.
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
                ArgumentValidator.ValidateForNotNull("sharepointList", sharepointList);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kintegrationSite = integrationSite.ConvertToCoreModel();
                    ksharepointList = sharepointList.ConvertToCoreModel();

                    clientChannel.DeleteSharepointItem2(sessionId, kintegrationSite, ksharepointList, itemName, relativePath, mappedGuid, deleteFolder);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Moves a SharePoint item by building an SDK SharepointMoveItemInput from the loose
        /// arguments and then following the same conversion and core MoveSharepointItem call as
        /// MoveItem2.
        /// </summary>
        public void MoveItem
        (
            String sessionId,
            IntegrationSite integrationSite,
            IntegrationDataCollection fields,
            IntegrationEventCategory integrationEventCategory,
            String relativePath,
            IntegrationEventCategoryCollection sourceCategories,
            IntegrationEventCategory targetIntegrationEventCategory,
            String targetRelativePath,
            IntegrationEventCategoryCollection targetCategories,
            String itemName,
            String mappedGuid,
            Boolean checkInDocument,
            Boolean declareAsRecord,
            Boolean overwrite
        )
        {
            try
            {
                // The source and target categories are required, but fields is not checked and is
                // assigned to Metadata exactly as given.
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
                ArgumentValidator.ValidateForNotNull("integrationEventCategory", integrationEventCategory);
                ArgumentValidator.ValidateForNotNull("targetIntegrationEventCategory", targetIntegrationEventCategory);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    // The site identity is rebuilt by copying Id, AddInId, Category and Location
                    // from integrationSite.Identity and taking Name from the site itself, so all
                    // five values must be readable on the supplied site.
                    SharepointMoveItemInput moveItemInput = new SharepointMoveItemInput()
                    {
                        IntegrationSiteIdentity = new IntegrationSiteIdentity2
                        {
                            Id = integrationSite.Identity.Id,
                            AddInId = integrationSite.Identity.AddInId,
                            Category = integrationSite.Identity.Category,
                            Location = integrationSite.Identity.Location,
                            Name = integrationSite.Name
                        },
                        Metadata = fields,
                        SourceEventCategory = integrationEventCategory,
                        SourceRelativePath = relativePath,
                        TargetEventCategory = targetIntegrationEventCategory,
                        TargetRelativePath = targetRelativePath,
                        DocumentName = itemName,
                        UniqueIdentifier = mappedGuid,
                        CheckInDocument = checkInDocument,
                        DeclareAsRecord = declareAsRecord,
                        Overwrite = overwrite
                    };

                    // The whole input is converted once and sent to MoveSharepointItem, the same
                    // core operation MoveItem2 uses.
                    clientChannel.MoveSharepointItem(sessionId, moveItemInput.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void MoveItem2
        (
            string sessionId,
            SharepointMoveItemInput moveItemInput
        )
        {
            try
            {
                // Only the bundled input is checked; its member values are left to conversion and
                // to the core service.
                ArgumentValidator.ValidateForNotNull("moveItemInput", moveItemInput);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    clientChannel.MoveSharepointItem(sessionId, moveItemInput.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method retrieves the web templates of the sharepoint site. It returns a data collection of web templates.
        /// </summary>
        public IntegrationTemplateDataCollection GetTemplates(string sessionId, IntegrationSiteSummary integrationSite)
        {            
            // The SDK result collection is created before the try, so a successful call whose core
            // result has no templates still returns an empty collection rather than null.
            Core.Integration.IntegrationSiteSummary kintegrationSite = null;
            IntegrationTemplateDataCollection templateDataCollection = new IntegrationTemplateDataCollection();         

            try
            {
                ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
                
                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();

                    kintegrationSite = integrationSite.ConvertToCoreModel();

                    // The core service returns its own collection type, which is copied into the
                    // SDK collection by the next step before being returned.
                    Core.Integration.IntegrationTemplateDataCollection kTemplateDataCollection = 
                        clientChannel.GetSharePointTemplates(sessionId, kintegrationSite);

                    // Now convert the Core template data collection to an Sdk one...
                    templateDataCollection.ConvertFromCoreModel(kTemplateDataCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return templateDataCollection;
        }
        /// <summary>
        /// Gets the retention labels available for SharePoint uploads
        /// </summary>
        public RetentionLabelCollection GetRetentionLabels(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
        {
            // Created up front and filled only from the core result, so a successful call with no
            // labels returns an empty collection.
            RetentionLabelCollection retentionLabels = new RetentionLabelCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

                using (Core.Factories.CoreServiceChannelFactory<Core.Interfaces.Services.ISharepointIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
                {
                    Core.Interfaces.Services.ISharepointIntegrationService clientChannel = channelFactory.CreateChannel();
                                        
                    // The identity is converted inline because the converted value is needed only
                    // as an argument to this one call.
                    Core.Integration.RetentionLabelCollection kRetentionLabels = clientChannel.GetRetentionLabels(sessionId, integrationSiteIdentity.ConvertToCoreModel());

                    // Copies the core labels into the SDK collection; this method returns only the
                    // SDK type and never the core collection.
                    retentionLabels.ConvertFromCoreModel(kRetentionLabels);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retentionLabels;
        }
        #endregion    // SharepointIntegrationService Methods
    }
}
