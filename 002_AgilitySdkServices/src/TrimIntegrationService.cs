/*
 * Exposes folder, document, metadata, record-type and check-in/check-out operations as a WCF
 * service that forwards each request to a core trim integration service. Each public method checks
 * its required arguments, obtains a channel factory from CoreServicesCommunicator inside a using
 * block, opens a channel, converts SDK model objects to core models, makes one remote call and
 * converts any result back to SDK types. The flat-parameter methods CreateFolder, AddDocument,
 * CheckIn and GetDocuments only build an input object or fill in a default and delegate to their
 * "2" counterparts, which do the validation and the call. The class holds no fields, so calls
 * share no state and need no set order. Every exception raised by validation, conversion or the
 * remote call is passed to ExceptionHandler.ProcessExceptionAsFault, and the object it returns is
 * what the caller sees thrown.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Document;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.Trim;
using Agility.Sdk.Model.Interfaces.Services;
using System;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The service may be hosted with or without ASP.NET compatibility mode, since the requirement
    /// mode is Allowed rather than Required.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class TrimIntegrationService : DefaultSdkServiceBehavior, ITrimIntegrationService
    {
        #region ITrimIntegrationService Members

        /// <summary>
        /// the create folder function.
        /// </summary>
        /// <returns>created document folder id.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string mainFolderTitle, string folderTitle, string recordType, DocumentFieldCollection documentFields)
        {
            // IgnoreMetadataUpdateFailures is fixed to false, so callers of this overload cannot
            // opt in to ignoring metadata update failures; they must build an AddTrimFolderInput
            // themselves and call CreateFolder2 to set it.
            var folderInput = new AddTrimFolderInput
            {
                IntegrationSiteIdentity = integrationSiteIdentity,
                RelativePath = relativePath,
                MainFolderTitle = mainFolderTitle,
                FolderTitle = folderTitle,
                RecordType = recordType,
                DocumentFields = documentFields,
                IgnoreMetadataUpdateFailures = false
            };

            // No checks happen here; a null identity or empty folder title is caught by
            // CreateFolder2 and surfaces through its fault handling.
            return CreateFolder2(sessionId, folderInput);
        }

        /// <summary>
        /// the create folder function.
        /// </summary>
        /// <returns>created folder id.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public string CreateFolder2(string sessionId, AddTrimFolderInput folderInput)
        {
            try
            {
                // The checks run in dependency order: folderInput before its
                // IntegrationSiteIdentity is read, and the identity before its Id is read, so each
                // later check can dereference what an earlier one verified.
                ArgumentValidator.ValidateForNotNull("folderInput", folderInput);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", folderInput.IntegrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", folderInput.IntegrationSiteIdentity.Id);
                // Only the site identity, its Id and FolderTitle are required; RelativePath,
                // MainFolderTitle, RecordType and DocumentFields pass through to the core call
                // unchecked and may be null or empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTitle", folderInput.FolderTitle);
                // Disposing the factory when the block ends closes it after each call, even when
                // the remote call throws.
                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    // Conversion runs inside the try, so a failure while mapping to the core model
                    // is turned into a fault the same way as a remote error.
                    var coreInput = folderInput.ConvertToCoreModel();
                    // The core call takes the converted fields one by one rather than the input
                    // object, so a new property on AddTrimFolderInput reaches the core only if it
                    // is also added to this argument list.
                    return channel.CreateFolder(sessionId, coreInput.IntegrationSiteIdentity, coreInput.RelativePath, coreInput.MainFolderTitle, coreInput.FolderTitle, coreInput.RecordType,
                        coreInput.DocumentFields, coreInput.IgnoreMetadataUpdateFailures);
                }
            }
            catch (Exception e)
            {
                // The second argument is always true in this class; whatever
                // ProcessExceptionAsFault returns is thrown in place of the original exception.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// the validate data set Id function.
        /// </summary>
        /// <returns>true if the dataSetId was validated; otherwise false.</returns>
        /// <exception cref="SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTixException]]">Main method exception.</exception>
        public bool ValidateDataSetId(string sessionId, string url, string dataSetId, bool raiseException)
        {
            // Neither sessionId nor raiseException is checked or interpreted here; both go to the
            // core unchanged, and the returned flag is the core's answer as is.
            try
            {
                // url and dataSetId must be non-empty; validation happens inside the try so its
                // errors are also converted to faults.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    return channel.ValidateDataSetId(sessionId, url, dataSetId, raiseException);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// the get metadata function.
        /// </summary>
        /// <returns>TrimIntegrationData- collection if Metadata item returned.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public IntegrationDataCollection GetMetadata(string sessionId, string url, string dataSetId)
        {
            // The result object is created before the try, but it is only returned when the whole
            // try succeeds; on any failure the method throws instead of returning a partly filled
            // collection.
            var result = new IntegrationDataCollection();

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    // The core metadata is copied into the SDK collection created above instead of
                    // being returned directly, keeping core model types out of the service
                    // contract.
                    result.ConvertFromCoreModel(channel.GetMetadata(sessionId, url, dataSetId));
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// the getDocuments function.
        /// </summary>
        /// <returns>FilePlanCollection.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>

        public FilePlanCollection GetDocuments(string sessionId, string url, string classificationName,
            string folderPath, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo,
            DocumentFieldCollection searchCriteriaDocumentMetadata, string searchCriteriaTitle, string searchCriteriaDocumentType,
            string searchCriteriaAuthor, string searchCriteriaContent, string dataSetId)
        {
            // The legacy overload always passes true for useDateRange, so its callers always send
            // the date bounds; GetDocuments2 must be called with false to search without them.
            return GetDocuments2(sessionId, url, classificationName, folderPath, true, searchCriteriaDocumentAddedDateFrom,
                                                            searchCriteriaDocumentAddedDateTo, searchCriteriaDocumentMetadata, searchCriteriaTitle,
                                                            searchCriteriaDocumentType, searchCriteriaAuthor, searchCriteriaContent, dataSetId);
        }

        /// <summary>
        /// Only url and classificationName are required; folderPath, dataSetId and every search
        /// criterion are forwarded as given, and the two DateTime bounds are always sent even when
        /// useDateRange is false.
        /// </summary>
        public FilePlanCollection GetDocuments2(string sessionId, string url, string classificationName,
           string folderPath, bool useDateRange, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo,
           DocumentFieldCollection searchCriteriaDocumentMetadata, string searchCriteriaTitle, string searchCriteriaDocumentType,
           string searchCriteriaAuthor, string searchCriteriaContent, string dataSetId)
        {
            var result = new FilePlanCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationName", classificationName);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();

                    // An empty core collection is sent when no metadata criteria are given, so the
                    // core call receives an empty collection rather than null in that case.
                    var metadataList = new DalsaTix.Core.Model.Integration.DocumentFieldCollection();
                    if (searchCriteriaDocumentMetadata != null)
                    {
                        // The SDK fields are converted into the core collection created above,
                        // filling it in place.
                        searchCriteriaDocumentMetadata.ConvertCollectionToCoreModel(metadataList);
                    }

                    // The core result is mapped into the FilePlanCollection created before the
                    // try; as in GetMetadata, the collection is returned only if the call
                    // completes without an exception.
                    result.ConvertFromCoreModel(channel.GetDocuments(sessionId, url, classificationName,
                                 folderPath, useDateRange,
                                 searchCriteriaDocumentAddedDateFrom, searchCriteriaDocumentAddedDateTo,
                                 metadataList, searchCriteriaTitle, searchCriteriaDocumentType,
                                 searchCriteriaAuthor, searchCriteriaContent, dataSetId));
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// the getFolders function.
        /// </summary>
        /// <returns>FolderPlanCollection.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "required")]
        public FolderPlanCollection GetFolders(string sessionId, string url, string filePlan, string dataSetId)
        {
            // url and filePlan must be non-empty; dataSetId is forwarded without a check, unlike
            // GetMetadata and GetDocument.
            var result = new FolderPlanCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationName", filePlan);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    // Folders come back as a core model and are copied into the SDK
                    // FolderPlanCollection that the method returns.
                    result.ConvertFromCoreModel(channel.GetFolders(sessionId, url, filePlan, dataSetId));
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// the add document function.
        /// </summary>
        /// <returns>newly created TrimRecord number.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public string AddDocument(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string filePath, string documentTitle, bool declareAsRecord,
            string recordType, DocumentFieldCollection documentFields)
        {
            // RecordNumber is left unset and IgnoreMetadataUpdateFailures is fixed to false;
            // AddDocument2 must be called directly to control either.
            var documentInput = new AddTrimDocumentInput
            {
                IntegrationSiteIdentity = integrationSiteIdentity,
                RelativePath = relativePath,
                FolderTitle = folderTitle,
                FilePath = filePath,
                DocumentTitle = documentTitle,
                DeclareAsRecord = declareAsRecord,
                RecordType = recordType,
                DocumentFields = documentFields,
                IgnoreMetadataUpdateFailures = false
            };

            return AddDocument2(sessionId, documentInput);
        }

        /// <summary>
        /// the add document function.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="documentInput"></param>
        /// <returns>newly created TrimRecord number.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public string AddDocument2(string sessionId, AddTrimDocumentInput documentInput)
        {
            try
            {
                // As in CreateFolder2, the input is checked before its identity and the identity
                // before its Id; here FilePath is the required string and DocumentTitle,
                // FolderTitle and RecordType are optional.
                ArgumentValidator.ValidateForNotNull("documentInput", documentInput);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", documentInput.IntegrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", documentInput.IntegrationSiteIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("filePath", documentInput.FilePath);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    var coreInput = documentInput.ConvertToCoreModel();

                    // The returned string is the core's answer as is; the converted RecordNumber
                    // is not part of this call, so any value set on the input has no effect when
                    // adding.
                    return channel.AddDocument(sessionId, coreInput.IntegrationSiteIdentity, coreInput.RelativePath, coreInput.FolderTitle, coreInput.FilePath, coreInput.DocumentTitle, coreInput.DeclareAsRecord,
                        coreInput.RecordType, coreInput.DocumentFields, coreInput.IgnoreMetadataUpdateFailures);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// the check in function.
        /// </summary>
        /// <returns>newly created TrimRecord number.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public string CheckIn(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string filePath, string documentTitle, bool declareAsRecord,
            DocumentFieldCollection documentFields, string recNumber)
        {
            // Unlike AddDocument, RecordType is not set and RecordNumber is taken from recNumber;
            // IgnoreMetadataUpdateFailures is again fixed to false.
            var documentInput = new AddTrimDocumentInput
            {
                IntegrationSiteIdentity = integrationSiteIdentity,
                RelativePath = relativePath,
                FolderTitle = folderTitle,
                FilePath = filePath,
                DocumentTitle = documentTitle,
                DeclareAsRecord = declareAsRecord,
                DocumentFields = documentFields,
                RecordNumber = recNumber,
                IgnoreMetadataUpdateFailures = false
            };

            return CheckIn2(sessionId, documentInput);
        }

        /// <summary>
        /// the check in function.
        /// </summary>
        /// <returns>newly created TrimRecord number.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public string CheckIn2(string sessionId, AddTrimDocumentInput documentInput)
        {
            try
            {
                // The same checks as AddDocument2 apply; RecordNumber is not checked, so an empty
                // or null record number reaches the core unchanged.
                ArgumentValidator.ValidateForNotNull("documentInput", documentInput);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", documentInput.IntegrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", documentInput.IntegrationSiteIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("filePath", documentInput.FilePath);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    var coreInput = documentInput.ConvertToCoreModel();

                    // A literal true fills the core parameter between DocumentFields and
                    // RecordNumber, so callers of either CheckIn overload cannot change it; the
                    // input's RecordType is not sent on check-in.
                    return channel.CheckIn(sessionId, coreInput.IntegrationSiteIdentity, coreInput.RelativePath, coreInput.FolderTitle, coreInput.FilePath, coreInput.DocumentTitle, coreInput.DeclareAsRecord,
                        coreInput.DocumentFields, true, coreInput.RecordNumber, coreInput.IgnoreMetadataUpdateFailures);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// the GetDocument function.
        /// </summary>
        /// <returns>TrimDocument.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public TrimDocument GetDocument(string sessionId, string url, int uniqueIdentifier, string dataSetId)
        {
            // Stays null when the core returns no document, so callers must handle a null result;
            // uniqueIdentifier is an int passed through without any range check.
            TrimDocument coldFides = null;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dataSetId", dataSetId);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    var document = channel.GetDocument(sessionId, url, uniqueIdentifier, dataSetId);
                    // Conversion runs only for a non-null core document, so a missing document
                    // yields null rather than an empty TrimDocument.
                    if (document != null)
                    {
                        coldFides = new TrimDocument();
                        coldFides.ConvertFromCoreModel(document);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return coldFides;
        }

        /// <summary>
        /// the GetRecordTypes function. 
        /// </summary>
        /// <returns>IntegrationEventCategoryCollection.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public IntegrationEventCategoryCollection GetRecordTypes(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            // Unlike GetDocument, this method never returns null: a null answer from the core
            // leaves this empty collection as the result.
            var result = new IntegrationEventCategoryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // The identity is checked before its Id is read; the identity is then converted to
                // the core model for the call.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteIdentity.Id);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    var recordTypes = channel.GetRecordTypes(sessionId, siteIdentity.ConvertToCoreModel());

                    if (recordTypes != null)
                    {
                        result.ConvertFromCoreModel(recordTypes);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return result;
        }

        /// <summary>
        /// This suppression covers the optional integrationSiteName parameter, which has a default
        /// of null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is safe as it will never be called from WCF")]
        /// <summary>
        /// the checkout document function.
        /// </summary>
        /// <exception cref="DalsaTix.Common.Exceptions.SecurityException">User has no rights to call the method.</exception>
        /// <exception cref="ExceptionList`1[[DalsaTix.Common.Exceptions.DalsaTixException]]">Main method exception.</exception>
        public void CheckoutDocument(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string documentTitle, string checkoutLocation, bool isCheckout, string recordNumber,
            string integrationSiteName = null)
        {
            try
            {
                // The site identity with a non-empty Id and a non-empty checkoutLocation are
                // required; relativePath, folderTitle, documentTitle and recordNumber are optional
                // here.
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("IntegrationSiteId", integrationSiteIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("checkoutLocation", checkoutLocation);

                using (var proxy = CoreServicesCommunicator.CreateCoreTrimIntegrationServiceChannelFactory())
                {
                    var channel = proxy.CreateChannel();
                    var coreIdentity = integrationSiteIdentity.ConvertToCoreModel();
                    // Name on the converted identity is always overwritten with
                    // integrationSiteName, so whatever the conversion produced is replaced, and it
                    // becomes null when the optional argument is omitted.
                    coreIdentity.Name = integrationSiteName;
                    // isCheckout is passed straight to the same core operation; the method returns
                    // nothing, so failure is reported only through the fault thrown below.
                    channel.CheckoutDocumentFromTrim(sessionId, coreIdentity, relativePath, folderTitle, documentTitle, checkoutLocation, isCheckout, recordNumber);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion
    }
}
