/*
 * Wraps the remote ITrimIntegrationService operations in local methods that each follow the same
 * steps: assert an unrestricted permission set, build a fresh channel factory from the stored
 * binding, open a channel, forward the arguments unchanged to the operation of the same name, and
 * return its result. The factory is disposed and the assertion reverted before the method ends,
 * whether the call succeeds or throws. The only state shared between calls is the binding chosen
 * at construction. Both constructors run the security-protocol setup first, so it has always run
 * before any method on an instance opens a channel.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Document;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.Trim;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Utilities;
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Holds no per-call state, so one instance can be reused for any number of calls; each call
    /// builds and disposes its own factory.
    /// </summary>
    public class TrimIntegrationService
    {
        /// <summary>
        /// Set only by the second constructor and never changed afterwards, so every call from one
        /// instance uses the same binding. With the parameterless constructor it stays null, and
        /// SdkServicesCommunicator alone decides how a null binding is handled.
        /// </summary>
        private Binding binding;

        public TrimIntegrationService()
        {
            // Called here rather than in each method, so it runs once per instance before the
            // first remote call.
            WcfUtilities.SetSecurityProtocol();
        }

        public TrimIntegrationService(Binding binding)
        {
            // Runs before the binding is stored, in the same order as the parameterless
            // constructor, so both paths prepare the process the same way.
            WcfUtilities.SetSecurityProtocol();
            // The reference is stored as passed, without a null check; a null argument behaves
            // like the parameterless constructor.
            this.binding = binding;
        }

        /// <summary>
        /// Create folder within the TRIM File plan
        /// </summary>
        /// <param name="relativePath">relative path to Proejct Folder</param>
        /// <param name="mainFolderTitle">Main Folder Title. Title of the folder in TRIM file plan, eg My Folder\200003, 200003 is a folder extension, Main Folder Title will be My Folder</param>
        /// <param name="folderTitle">create folder within the Main Folder. This is optional</param>
        [SecuritySafeCritical]
        public string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string mainFolderTitle, string folderTitle, string recordType, DocumentFieldCollection documentFields)
        {
            // The Assert sits inside the try so the finally block reverts it even if creating the
            // factory or calling the service throws.
            try
            {
                // Asserting the unrestricted set stops the code access security stack walk at this
                // frame. Permission demands made inside the WCF plumbing then succeed even when
                // callers further up the stack lack those permissions. The SecuritySafeCritical
                // attribute is what lets transparent callers reach this critical call.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A new factory is created for every call and disposed by the using block when the
                // call returns or throws, so no factory lives longer than one method call.
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The return expression is evaluated before the using block disposes the
                    // factory, so the service's result is already in hand when disposal happens.
                    // An exception from the service passes up to the caller unchanged, after
                    // disposal and the revert in the finally block.
                    return channelFactory.CreateChannel().CreateFolder(sessionId, integrationSiteIdentity, relativePath, mainFolderTitle, folderTitle, recordType, documentFields);
                }
            }
            finally
            {
                // Removes this frame's assertion on both the success path and the exception path,
                // so the elevated rights end with this call and do not carry over to code the
                // frame runs afterwards.
                CodeAccessPermission.RevertAssert();
            }
        }


        /// <summary>
        /// Create folder within the TRIM File plan with swimlanes
        /// </summary>
        [SecuritySafeCritical]
        public string CreateFolder2(string sessionId, AddTrimFolderInput folderInput)
        {
            // Uses the same assert, factory and revert sequence as CreateFolder. Only the shape of
            // the arguments differs: everything apart from the session id travels in one input
            // object.
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The folderInput object is forwarded as it is; this wrapper does no
                    // validation or defaulting of its contents.
                    return channelFactory.CreateChannel().CreateFolder2(sessionId, folderInput);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Validate a DataSetId against the given TRIM URL
        /// If raiseException is set to false, then we will not raise an exception if the data set id is invalid and return false
        /// Otherwise, we will raise an exception as determined by the value of raiseException.
        /// </summary>
        [SecuritySafeCritical]
        public bool ValidateDataSetId(string sessionId, string url, string dataSetId, bool raiseException)
        {
            // Both outcomes of the raiseException flag are produced by the remote service. This
            // wrapper only passes the flag through and lets any resulting exception propagate
            // after cleanup.
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // A false result or a thrown exception both come straight from the service;
                    // nothing here turns one into the other.
                    return channelFactory.CreateChannel().ValidateDataSetId(sessionId, url, dataSetId, raiseException);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get metadata fields
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationDataCollection GetMetadata(string sessionId, string url, string dataSetId)
        {
            try
            {
                // Each call asserts permissions again, because the assertion from a previous call
                // was reverted in that call's finally block.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetMetadata(sessionId, url, dataSetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get TRIM Documents
        /// </summary>
        [SecuritySafeCritical]
        public FilePlanCollection GetDocuments(string sessionId, string url, string classificationName, string folderPath, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo,
            DocumentFieldCollection searchCriteriaDocumentMetadata, string searchCriteriaTitle, string searchCriteriaDocumentType, string searchCriteriaAuthor, string searchCriteriaContent, string dataSetId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // The two DateTime bounds are value types, so they cannot be null; whatever values
                // the caller supplies are sent as is. This wrapper does not check that the from
                // date precedes the to date.
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetDocuments(sessionId, url, classificationName, folderPath, searchCriteriaDocumentAddedDateFrom, searchCriteriaDocumentAddedDateTo, searchCriteriaDocumentMetadata,
                        searchCriteriaTitle, searchCriteriaDocumentType, searchCriteriaAuthor, searchCriteriaContent, dataSetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get TRIM Documents using new search criteria
        /// </summary>
        [SecuritySafeCritical]
        public FilePlanCollection GetDocuments2(string sessionId, string url, string classificationName, string folderPath, bool useDateRange, DateTime searchCriteriaDocumentAddedDateFrom, DateTime searchCriteriaDocumentAddedDateTo,
            DocumentFieldCollection searchCriteriaDocumentMetadata, string searchCriteriaTitle, string searchCriteriaDocumentType, string searchCriteriaAuthor, string searchCriteriaContent, string dataSetId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The useDateRange flag is passed alongside the date bounds unchanged; how the
                    // service combines the flag with the two dates is decided remotely.
                    return channelFactory.CreateChannel().GetDocuments2(sessionId, url, classificationName, folderPath, useDateRange, searchCriteriaDocumentAddedDateFrom, searchCriteriaDocumentAddedDateTo, searchCriteriaDocumentMetadata,
                        searchCriteriaTitle, searchCriteriaDocumentType, searchCriteriaAuthor, searchCriteriaContent, dataSetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get the TRIM Folders
        /// </summary>
        [SecuritySafeCritical]
        public FolderPlanCollection GetFolders(string sessionId, string url, string filePlan, string dataSetId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The filePlan and dataSetId strings go to the service untouched, including
                    // null or empty values.
                    return channelFactory.CreateChannel().GetFolders(sessionId, url, filePlan, dataSetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds the documents to file
        /// </summary>
        /// <param name="recordType">Record type where the document will be filed.</param>
        /// <param name="documentFields">Documents metadata fields, this list if not empty will only save the metadata fields listed and will remove the other default metadata fields.</param>
        [SecuritySafeCritical]
        public string AddDocument(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string filePath, string documentTitle, bool declareAsRecord, string recordType, DocumentFieldCollection documentFields)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The documentFields collection is handed to the service as the caller built
                    // it, so the filtering rule in the parameter description is applied on the
                    // service side, not here.
                    return channelFactory.CreateChannel().AddDocument(sessionId, integrationSiteIdentity, relativePath, folderTitle, filePath, documentTitle, declareAsRecord, recordType, documentFields);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Add document to TRIM with swimlane
        /// </summary>
        [SecuritySafeCritical]
        public string AddDocument2(string sessionId, AddTrimDocumentInput documentInput)
        {
            try
            {
                // The two-argument variant follows the same permission and factory lifecycle as
                // AddDocument; the document details arrive bundled in documentInput.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().AddDocument2(sessionId, documentInput);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Check the document back in.
        /// </summary>
        [SecuritySafeCritical]
        public string CheckIn(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string filePath, string documentTitle, bool declareAsRecord, DocumentFieldCollection documentFields, string recNumber)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The record number identifying the document being checked in is the last
                    // argument and is forwarded alongside the other fields unchanged; the
                    // service's string result is returned directly.
                    return channelFactory.CreateChannel().CheckIn(sessionId, integrationSiteIdentity, relativePath, folderTitle, filePath, documentTitle, declareAsRecord, documentFields, recNumber);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Check Document back in with the swimlane
        /// </summary>
        [SecuritySafeCritical]
        public string CheckIn2(string sessionId, AddTrimDocumentInput documentInput)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // CheckIn2 takes the same AddTrimDocumentInput type as AddDocument2, so one
                    // input object shape serves both adding and checking in through these
                    // wrappers.
                    return channelFactory.CreateChannel().CheckIn2(sessionId, documentInput);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Fetches a single document by its integer identifier, using the same assert, per-call
        /// factory and revert pattern as the other methods.
        /// </summary>
        [SecuritySafeCritical]
        public TrimDocument GetDocument(string sessionId, string url, int uniqueIdentifier, string dataSetId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The uniqueIdentifier is sent as is; zero or negative values are not checked
                    // here and any rejection comes from the service.
                    return channelFactory.CreateChannel().GetDocument(sessionId, url, uniqueIdentifier, dataSetId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get the integration event categories.
        /// </summary>
        [SecuritySafeCritical]
        public IntegrationEventCategoryCollection GetRecordTypes(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // The collection the service returns is passed back to the caller unchanged.
                    return channelFactory.CreateChannel().GetRecordTypes(sessionId, siteIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Retrieve the documents from Trim
        /// </summary>
        [SecuritySafeCritical]
        public void CheckoutDocument(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativePath, string folderTitle, string documentTitle, string checkoutLocation, bool isCheckout, string recordNumber, string integrationSiteName = null)
        {
            try
            {
                // Unlike the other methods this one returns nothing, so its only observable
                // results are the remote operation's side effects or the exception it throws.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ITrimIntegrationService> channelFactory = SdkServicesCommunicator.CreateSdkTrimIntegrationServiceChannelFactory(binding))
                {
                    // When the caller omits integrationSiteName, the default null is what the
                    // service receives; the isCheckout flag is likewise forwarded without
                    // interpretation.
                    channelFactory.CreateChannel().CheckoutDocument(sessionId, integrationSiteIdentity, relativePath, folderTitle, documentTitle, checkoutLocation, isCheckout, recordNumber, integrationSiteName);
                }
            }
            finally
            {
                // Runs after the using block has disposed the factory, so cleanup always happens
                // in the same order: factory disposal first, then the permission revert.
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
