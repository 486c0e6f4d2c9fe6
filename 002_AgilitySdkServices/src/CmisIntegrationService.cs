/*
 * Exposes a WCF service that forwards document repository operations, such as adding, checking in,
 * fetching and searching documents, creating and listing folders and updating metadata, to a core
 * service with a matching contract. Every operation follows one path: check the required SDK
 * arguments, open a fresh channel factory and channel, convert each SDK model object to its core
 * counterpart, make one call on the core channel, and, where a collection comes back, copy or
 * convert it into SDK types. The class declares no fields, so per-call state lives only in locals,
 * and each factory is disposed when its call ends. Every exception raised along the way, whether
 * from validation, conversion or the remote call, goes to
 * ExceptionHandler.ProcessExceptionAsFault, and what it returns is thrown to the caller. The
 * variants whose names end in a number accept IntegrationSiteIdentity2 or a full SourceDocument
 * but reach the same core methods.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Rules;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Variables;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// SuppressMessageAttribute is conditional on the CODE_ANALYSIS symbol, so it is kept in the
    /// build only because that symbol is defined at the top of the file; here it silences the
    /// spelling rule for the Cmis identifier. The compatibility setting lets the WCF host run the
    /// service whether ASP.NET compatibility mode is on or off.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis",
        Justification = "Ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CmisIntegrationService : DefaultSdkServiceBehavior, ICmisIntegrationService
    {
        /// <summary>
        /// Sends updated field values for an existing document to the core service and returns the
        /// string the core call gives back, unchanged and possibly null. siteIdentity, list and
        /// fields must be non-null; documentId and documentType are forwarded untouched.
        /// </summary>
        public string UpdateMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string documentId, string documentType)
        {
            // This starting value is replaced by the core result on every path that reaches the
            // return, since the catch always throws.
            var result = string.Empty;
            // The core locals are declared outside the try but are assigned and read only inside
            // the using block.
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            // Validation sits inside the try, so a rejected argument is reported through the same
            // fault conversion as a failure of the remote call.
            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);

                // A new factory is created for each call and disposed when the block ends; the
                // core result is stored in a local before disposal, so returning it afterwards
                // needs no open channel.
                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    // Conversion happens after the channel exists but inside the using, so a
                    // conversion error still disposes the factory and is turned into a fault.
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    // The core collection is created empty and then filled by the conversion call
                    // that receives it.
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);

                    // One remote call per operation: the core method receives the converted site,
                    // list and fields plus the raw id and type strings.
                    result = channel.UpdateMetadata(sessionId, coreSiteIdentity, coreList, coreFields, documentId, documentType);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from validation or conversion, is handed to
                // ExceptionHandler with true as its second argument, and whatever that returns is
                // thrown, so this method never returns normally after a failure.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Same flow as UpdateMetadata, but it accepts IntegrationSiteIdentity2; its conversion
        /// yields the same core IntegrationSiteIdentity type, so both overloads reach the identical
        /// core UpdateMetadata call.
        /// </summary>
        public string UpdateMetadata2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string documentId, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    // Converting the IntegrationSiteIdentity2 is the only step that differs from
                    // UpdateMetadata.
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);

                    result = channel.UpdateMetadata(sessionId, coreSiteIdentity, coreList, coreFields, documentId, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Uploads a document identified by a file path. The path is wrapped in a new core
        /// SourceDocument with only Path set, so every other member of that object keeps its
        /// default. versioningState is passed as a raw short with no range check here.
        /// </summary>
        public string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string sourceDocFilePath, string relativePath,
            short versioningState, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);
                    // Only Path is copied; AddDocument2 and AddDocument3 instead convert a
                    // complete SDK SourceDocument.
                    var sourceDocument = new DalsaTix.Core.Model.Integration.SourceDocument();
                    sourceDocument.Path = sourceDocFilePath;

                    // relativePath, versioningState and documentType reach the core AddDocument
                    // exactly as supplied, and the returned string is passed back untouched.
                    result = channel.AddDocument(sessionId, coreSiteIdentity, coreList, coreFields, sourceDocument, relativePath,
                        versioningState, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Variant of AddDocument that takes a complete SDK SourceDocument, which therefore joins
        /// siteIdentity, list and fields as a required non-null argument.
        /// </summary>
        public string AddDocument2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath,
            short versioningState, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;
            DalsaTix.Core.Model.Integration.SourceDocument coreSourceDoc = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);
                // Checked here because ConvertToCoreModel is called on it further down.
                ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);
                    // The whole SDK source document is converted, where AddDocument builds a
                    // path-only object.
                    coreSourceDoc = sourceDocument.ConvertToCoreModel();

                    result = channel.AddDocument(sessionId, coreSiteIdentity, coreList, coreFields, coreSourceDoc, relativePath,
                        versioningState, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Identical to AddDocument2 except that it accepts IntegrationSiteIdentity2; both end in
        /// the same core AddDocument call with a core IntegrationSiteIdentity.
        /// </summary>
        public string AddDocument3(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath,
            short versioningState, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;
            DalsaTix.Core.Model.Integration.SourceDocument coreSourceDoc = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);
                ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    // Converting the IntegrationSiteIdentity2 produces the core
                    // IntegrationSiteIdentity that the core contract expects.
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);
                    coreSourceDoc = sourceDocument.ConvertToCoreModel();

                    result = channel.AddDocument(sessionId, coreSiteIdentity, coreList, coreFields, coreSourceDoc, relativePath,
                        versioningState, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Creates the repository folder described by folder on the given site and returns the core
        /// service's string result.
        /// </summary>
        public string CreateFolder(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationRepositoryFolder folder)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationRepositoryFolder coreFolder = null;

            try
            {
                // Only the site identity and the folder are converted and forwarded, and these are
                // the two arguments checked for null.
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("folder", folder);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    // An error raised by the folder conversion still disposes the factory and is
                    // reported as a fault, because it happens inside the using and the try.
                    coreFolder = folder.ConvertToCoreModel();

                    result = channel.CreateFolder(sessionId, coreSiteIdentity, coreFolder);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Same as CreateFolder, with an IntegrationSiteIdentity2 converted to the core site
        /// identity.
        /// </summary>
        public string CreateFolder2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationRepositoryFolder folder)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationRepositoryFolder coreFolder = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("folder", folder);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreFolder = folder.ConvertToCoreModel();

                    result = channel.CreateFolder(sessionId, coreSiteIdentity, coreFolder);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Asks the core service to fetch a document and returns its string result. relativePath,
        /// documentName, documentId, documentSavePath and checkout are forwarded unchanged, so
        /// which of them locate the document is left to the core service.
        /// </summary>
        public string GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentId,
            string documentSavePath, bool checkout)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;

            try
            {
                // Only siteIdentity and list are required, since no fields collection takes part
                // in a fetch.
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();

                    // checkout is passed straight through; this class keeps no record of
                    // checked-out documents, so a later CancelCheckout or check-in gets its
                    // pwcCopyId from the caller.
                    result = channel.GetDocument(sessionId, coreSiteIdentity, coreList, relativePath, documentName, documentId, documentSavePath, checkout);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// GetDocument for a caller holding an IntegrationSiteIdentity2; the core call and its
        /// argument order are the same.
        /// </summary>
        public string GetDocument2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentId,
            string documentSavePath, bool checkout)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();

                    result = channel.GetDocument(sessionId, coreSiteIdentity, coreList, relativePath, documentName, documentId, documentSavePath, checkout);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Cancels the checkout identified by pwcCopyId. It returns nothing, so success is
        /// signalled only by the absence of a thrown fault.
        /// </summary>
        public void CancelCheckout(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, string pwcCopyId)
        {
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();

                    // pwcCopyId goes to the core service unchecked; a null or empty value is not
                    // rejected here.
                    channel.CancelCheckout(sessionId, coreSiteIdentity, coreList, pwcCopyId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// CancelCheckout for an IntegrationSiteIdentity2 site; the same core CancelCheckout is
        /// called.
        /// </summary>
        public void CancelCheckout2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, string pwcCopyId)
        {
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();

                    channel.CancelCheckout(sessionId, coreSiteIdentity, coreList, pwcCopyId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Checks in the document identified by pwcCopyId, sending new field values, the file at
        /// sourceDocFilePath, a comment and the majorVersion flag, and returns the core service's
        /// string result.
        /// </summary>
        public string CheckinDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, string sourceDocFilePath, string checkinComment, bool majorVersion, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);
                    // As in AddDocument, only the path is set on the new core SourceDocument.
                    var sourceDocument = new DalsaTix.Core.Model.Integration.SourceDocument();
                    sourceDocument.Path = sourceDocFilePath;

                    // The SDK method is spelled CheckinDocument while the core contract method is
                    // CheckInDocument; the argument order here follows the core signature, with
                    // pwcCopyId ahead of the source document.
                    result = channel.CheckInDocument(sessionId, coreSiteIdentity, coreList, coreFields, pwcCopyId, sourceDocument,
                        checkinComment, majorVersion, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Check-in variant taking a full SDK SourceDocument, which becomes required alongside
        /// siteIdentity, list and fields.
        /// </summary>
        public string CheckinDocument2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkinComment, bool majorVersion, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);
                ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);
                    var coreSourceDoc = new DalsaTix.Core.Model.Integration.SourceDocument();
                    coreSourceDoc = sourceDocument.ConvertToCoreModel();

                    result = channel.CheckInDocument(sessionId, coreSiteIdentity, coreList, coreFields, pwcCopyId, coreSourceDoc,
                        checkinComment, majorVersion, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Same as CheckinDocument2, but for an IntegrationSiteIdentity2 site.
        /// </summary>
        public string CheckinDocument3(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkinComment, bool majorVersion, string documentType)
        {
            var result = string.Empty;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);
                ArgumentValidator.ValidateForNotNull("fields", fields);
                ArgumentValidator.ValidateForNotNull("sourceDocument", sourceDocument);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                    fields.ConvertCollectionToCoreModel(coreFields);
                    var coreSourceDoc = new DalsaTix.Core.Model.Integration.SourceDocument();
                    coreSourceDoc = sourceDocument.ConvertToCoreModel();

                    result = channel.CheckInDocument(sessionId, coreSiteIdentity, coreList, coreFields, pwcCopyId, coreSourceDoc,
                        checkinComment, majorVersion, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Searches by field values and a query string and returns the matches as an SDK
        /// StringCollection. fields is optional. The result is null when the core service returns
        /// null, and an empty collection when the core service returns an empty one.
        /// </summary>
        public StringCollection FindDocuments(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string query)
        {
            // Starts as null and stays null unless the core service returns a collection.
            StringCollection result = null;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Integration.IntegrationDataCollection coreFields = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    // Example: fields with zero entries leaves coreFields null, so the core
                    // service receives null rather than an empty collection; with two entries both
                    // are converted and sent.
                    if (fields != null && fields.Count > 0)
                    {
                        coreFields = new DalsaTix.Core.Model.Integration.IntegrationDataCollection();
                        fields.ConvertCollectionToCoreModel(coreFields);
                    }

                    // The rule argument is null here; this overload searches by fields, whereas
                    // FindDocuments3 and FindDocuments4 pass a rule and a null fields value.
                    var results = channel.FindDocuments(sessionId, coreSiteIdentity, coreList, coreFields, null, query);
                    // A null core result is kept as null instead of becoming an empty collection,
                    // so callers need a null check.
                    if (results != null)
                    {
                        // Entries are copied one by one in the core collection's enumeration
                        // order; a core result of two strings gives a returned collection holding
                        // those same two strings.
                        result = new StringCollection();
                        foreach (var res in results)
                            result.Add(res);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Returns the repository folders the core service reports for the given folder identity;
        /// getChildren is forwarded unchanged.
        /// </summary>
        public IntegrationRepositoryFolderCollection GetRepositoryFolders(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolderIdentity repositoryFolderIdentity, bool getChildren)
        {
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationRepositoryFolderIdentity coreFolderIdentity = null;
            // Created before the try, so a successful call returns this instance, filled by the
            // conversion after the core call.
            IntegrationRepositoryFolderCollection result = new IntegrationRepositoryFolderCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", siteIdentity);
                // Both identities are required, since each one is converted before the core call.
                ArgumentValidator.ValidateForNotNull("repositoryFolder", repositoryFolderIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICmisIntegrationService> client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICmisIntegrationService channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreFolderIdentity = repositoryFolderIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.IntegrationRepositoryFolderCollection repositoryFolders = channel.GetIntegrationRepositoryFolders(sessionId, coreSiteIdentity, coreFolderIdentity, getChildren);
                    // ConvertFromCoreModel fills the SDK collection created above from the core
                    // folder collection; its handling of a null core collection belongs to that
                    // method.
                    result.ConvertFromCoreModel(repositoryFolders);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Fetches the document data types for an integration event on a site and returns them
        /// converted into an SDK DocumentDataTypeCollection.
        /// </summary>
        public DocumentDataTypeCollection GetIntegrationMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventIdentity2 integrationEvent)
        {
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventIdentity2 coreIntegrationEvent = null;
            // Created up front and filled only after the core call succeeds; a failure throws, so
            // a partly filled collection is never returned.
            DocumentDataTypeCollection result = new DocumentDataTypeCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSite", siteIdentity);
                ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICmisIntegrationService> client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICmisIntegrationService channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    // The event identity is converted to the core IntegrationEventIdentity2 type
                    // that the core GetIntegrationMetadata takes.
                    coreIntegrationEvent = integrationEvent.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.DocumentDataTypeCollection documentDataTypes = channel.GetIntegrationMetadata(sessionId, coreSiteIdentity, coreIntegrationEvent);
                    result.ConvertFromCoreModel(documentDataTypes);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// Delegates to FindDocuments, so it shares that method's validation, optional-fields
        /// handling and null-result behaviour, and any fault comes from FindDocuments.
        /// </summary>
        public StringCollection FindDocuments2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields,
            string query, string documentType)
        {
            return this.FindDocuments(sessionId, siteIdentity, list, parentCategories, fields, query);
        }

        /// <summary>
        /// Searches by a rule instead of field values. When searchCriteria is given it is
        /// converted, and each core rule input whose Id matches the VarId of a supplied variable
        /// takes that variable's Value before the search; inputs with no matching variable keep the
        /// value the conversion gave them. Without searchCriteria the core search gets neither
        /// fields nor a rule, only the query.
        /// </summary>
        public StringCollection FindDocuments3(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
            IntegrationEventCategoryCollection parentCategories, Rule searchCriteria, VariableValue3Collection variables, string query, string documentType)
        {
            // Stays null when the core service returns null, as in FindDocuments.
            StringCollection result = null;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Rules.Rule coreRule = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    // The variables only matter when a rule exists, so the whole substitution is
                    // skipped for a null searchCriteria.
                    if (searchCriteria != null)
                    {
                        coreRule = searchCriteria.ConvertToCoreModel();

                        // This collection is filled only when the guard below passes; otherwise it
                        // stays empty.
                        var coreVariables = new DalsaTix.Core.Model.Variables.VariableValueCollection();
                        // Substitution runs only when at least one variable is supplied and the
                        // SDK rule has inputs; the loop then walks the inputs of the converted
                        // core rule, whose values are the ones sent.
                        if (variables != null && variables.Count > 0 && searchCriteria.RuleInputs != null)
                        {
                            variables.ConvertCollectionToCoreModel(coreVariables);
                            foreach (var ruleInput in coreRule.RuleInputs)
                            {
                                // Example: rule inputs with ids 5 and 7 and a single variable with
                                // VarId 7 and value X give input 7 the value X, while input 5
                                // keeps its converted value.
                                var variable = coreVariables.Find(x => x.VarId == ruleInput.Id);
                                if (variable != null)
                                    ruleInput.Value = variable.Value;
                            }
                        }
                    }

                    // fields is passed as null; the rule, with substituted values, and the query
                    // string are what the core search receives.
                    var results = channel.FindDocuments(sessionId, coreSiteIdentity, coreList, null, coreRule, query);
                    // As in FindDocuments, a null core result yields null and any other result is
                    // copied into a new StringCollection.
                    if (results != null)
                    {
                        result = new StringCollection();
                        foreach (var res in results)
                            result.Add(res);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }

        /// <summary>
        /// FindDocuments3 for an IntegrationSiteIdentity2 site, with the same rule conversion,
        /// variable substitution and result copying.
        /// </summary>
        public StringCollection FindDocuments4(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, Rule searchCriteria, VariableValue3Collection variables, string query, string documentType)
        {
            StringCollection result = null;
            DalsaTix.Core.Model.Integration.IntegrationSiteIdentity coreSiteIdentity = null;
            DalsaTix.Core.Model.Integration.IntegrationEventCategory coreList = null;
            DalsaTix.Core.Model.Rules.Rule coreRule = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                ArgumentValidator.ValidateForNotNull("list", list);

                using (var client = CoreServicesCommunicator.CreateCoreCmisIntegrationServiceChannelFactory())
                {
                    var channel = client.CreateChannel();
                    // The IntegrationSiteIdentity2 conversion is the only step that differs from
                    // FindDocuments3.
                    coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    coreList = list.ConvertToCoreModel();
                    if (searchCriteria != null)
                    {
                        coreRule = searchCriteria.ConvertToCoreModel();

                        var coreVariables = new DalsaTix.Core.Model.Variables.VariableValueCollection();
                        if (variables != null && variables.Count > 0 && searchCriteria.RuleInputs != null)
                        {
                            variables.ConvertCollectionToCoreModel(coreVariables);
                            foreach (var ruleInput in coreRule.RuleInputs)
                            {
                                // Same matching as FindDocuments3: a rule input takes the value of
                                // the variable whose VarId equals its Id.
                                var variable = coreVariables.Find(x => x.VarId == ruleInput.Id);
                                if (variable != null)
                                    ruleInput.Value = variable.Value;
                            }
                        }
                    }

                    // The core search again receives null fields, the converted rule or null, and
                    // the query string.
                    var results = channel.FindDocuments(sessionId, coreSiteIdentity, coreList, null, coreRule, query);
                    if (results != null)
                    {
                        result = new StringCollection();
                        foreach (var res in results)
                            result.Add(res);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return result;
        }
    }
}
