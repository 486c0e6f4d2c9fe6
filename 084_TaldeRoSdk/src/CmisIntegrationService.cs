/*
 * Forwards document repository operations to a remote service reached through the CMIS integration
 * channel factory, with one channel built per call. These operations include updating metadata,
 * adding, fetching and checking in documents, cancelling checkouts, searching, and listing or
 * creating folders. Every method asserts unrestricted permissions, builds a factory from the
 * stored binding, and invokes the remote operation of the same name with its arguments unchanged,
 * returning its result. It then disposes the factory and reverts the assertion in finally.
 * Numbered variants differ in parameter types, such as IntegrationSiteIdentity2 or SourceDocument,
 * and each reaches its own remote operation. The pwcCopyId taken by the cancel and check-in
 * methods is neither produced nor stored here, so callers carry it between calls.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Server;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using System.Data;
using System.Security;
using System.Security.Permissions;

namespace TaldeRo.Sdk
{
    public class CmisIntegrationService
    {
        /// <summary>
        /// Stays null after the parameterless constructor. Every method passes it, unchecked, to
        /// the factory method.
        /// </summary>
        private Binding binding;

        public CmisIntegrationService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        public CmisIntegrationService(Binding binding)
        {
            // Performs the same setup as the parameterless constructor, and does it before the
            // binding is stored.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Like every method here, it carries this attribute because it asserts permissions
        /// internally while remaining callable from transparent code.
        /// </summary>
        [SecuritySafeCritical]
        public string UpdateMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string documentId, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            // The assertion covers creating the factory, the channel and the remote call, all of
            // which happen inside the try below.
            permSet.Assert();
            try
            {
                // The factory built here is disposed when the block exits, whether the remote call
                // returns or throws.
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // The site, list, parent categories and field values are passed through
                    // untouched. The string result is whatever the remote UpdateMetadata returns.
                    return svc.CreateChannel().UpdateMetadata(sessionId, siteIdentity, list, parentCategories, fields, documentId, documentType);
                }
            }
            finally
            {
                // Reverting in finally ends the unrestricted assertion even when the remote call
                // throws.
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string UpdateMetadata2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string documentId, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Matches UpdateMetadata except that the site is an IntegrationSiteIdentity2,
                    // which selects the separate remote UpdateMetadata2 operation.
                    return svc.CreateChannel().UpdateMetadata2(sessionId, siteIdentity, list, parentCategories, fields, documentId, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string AddDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string sourceDocFilePath, string relativePath, short versioningState, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // The document is named by sourceDocFilePath, a string passed through as is;
                    // this method does not open or read the file itself. The versioningState and
                    // relativePath values are forwarded without checks.
                    return svc.CreateChannel().AddDocument(sessionId, siteIdentity, list, parentCategories, fields, sourceDocFilePath, relativePath, versioningState, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string AddDocument2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, short versioningState, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Matches AddDocument, but the content is described by a SourceDocument object
                    // instead of a file path string.
                    return svc.CreateChannel().AddDocument2(sessionId, siteIdentity, list, parentCategories, fields, sourceDocument, relativePath, versioningState, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string AddDocument3(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, SourceDocument sourceDocument, string relativePath, short versioningState, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Combines both changes, using IntegrationSiteIdentity2 for the site and a
                    // SourceDocument for the content, and sends them to the remote AddDocument3.
                    return svc.CreateChannel().AddDocument3(sessionId, siteIdentity, list, parentCategories, fields, sourceDocument, relativePath, versioningState, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string CreateFolder(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationRepositoryFolder folder)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Sends the IntegrationRepositoryFolder together with the site, list and
                    // parent categories. The returned string comes from the remote call unchanged.
                    return svc.CreateChannel().CreateFolder(sessionId, siteIdentity, list, parentCategories, folder);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string CreateFolder2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationRepositoryFolder folder)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // The IntegrationSiteIdentity2 counterpart of CreateFolder, calling the remote
                    // CreateFolder2.
                    return svc.CreateChannel().CreateFolder2(sessionId, siteIdentity, list, parentCategories, folder);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string GetDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentId, string documentSavePath, bool checkout)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // This method writes no file itself. The documentSavePath and the checkout
                    // flag go to the remote GetDocument, and its string result is returned
                    // unchanged.
                    return svc.CreateChannel().GetDocument(sessionId, siteIdentity, list, parentCategories, relativePath, documentName, documentId, documentSavePath, checkout);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string GetDocument2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentId, string documentSavePath, bool checkout)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // The IntegrationSiteIdentity2 counterpart of GetDocument, taking the same
                    // name, id, save path and checkout arguments in the same order.
                    return svc.CreateChannel().GetDocument2(sessionId, siteIdentity, list, parentCategories, relativePath, documentName, documentId, documentSavePath, checkout);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void CancelCheckout(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string pwcCopyId)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Takes a pwcCopyId the caller kept from elsewhere. This class holds no copy
                    // ids, so whatever value is supplied goes to the remote operation unchanged.
                    svc.CreateChannel().CancelCheckout(sessionId, siteIdentity, list, parentCategories, pwcCopyId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public void CancelCheckout2(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string pwcCopyId)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // The IntegrationSiteIdentity2 counterpart of CancelCheckout. As a void call,
                    // failure shows up only as an exception.
                    svc.CreateChannel().CancelCheckout2(sessionId, siteIdentity, list, parentCategories, pwcCopyId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string CheckinDocument(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, string sourceDocFilePath, string checkinComment, bool majorVersion, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Sends pwcCopyId, the content path, checkinComment and the majorVersion flag
                    // along with the field values. All ten arguments are passed in their declared
                    // order.
                    return svc.CreateChannel().CheckinDocument(sessionId, siteIdentity, list, parentCategories, fields, pwcCopyId, sourceDocFilePath, checkinComment, majorVersion, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string CheckinDocument2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkinComment, bool majorVersion, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Matches CheckinDocument, with the content given as a SourceDocument rather
                    // than a path string.
                    return svc.CreateChannel().CheckinDocument2(sessionId, siteIdentity, list, parentCategories, fields, pwcCopyId, sourceDocument, checkinComment, majorVersion, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public string CheckinDocument3(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string pwcCopyId, SourceDocument sourceDocument, string checkinComment, bool majorVersion, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Takes both IntegrationSiteIdentity2 and SourceDocument, in the same way
                    // AddDocument3 pairs the newer site identity with SourceDocument content.
                    return svc.CreateChannel().CheckinDocument3(sessionId, siteIdentity, list, parentCategories, fields, pwcCopyId, sourceDocument, checkinComment, majorVersion, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public StringCollection FindDocuments(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string query)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // The query string and field values go to the remote FindDocuments, and the
                    // result is a StringCollection. This method neither parses nor validates the
                    // query.
                    return svc.CreateChannel().FindDocuments(sessionId, siteIdentity, list, parentCategories, fields, query);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public IntegrationRepositoryFolderCollection GetRepositoryFolders(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationRepositoryFolderIdentity repositoryFolderIdentity, bool getChildren)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Unlike most methods here, this takes no list or parent categories. The
                    // folder identity and the getChildren flag are forwarded with the site.
                    return svc.CreateChannel().GetRepositoryFolders(sessionId, siteIdentity, repositoryFolderIdentity, getChildren);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public DocumentDataTypeCollection GetIntegrationMetadata(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventIdentity2 integrationEvent)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Takes an IntegrationEventIdentity2 instead of list and category arguments,
                    // and returns the DocumentDataTypeCollection from the remote call.
                    return svc.CreateChannel().GetIntegrationMetadata(sessionId, siteIdentity, integrationEvent);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public StringCollection FindDocuments2(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
        IntegrationEventCategoryCollection parentCategories, IntegrationDataCollection fields, string query, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Takes the FindDocuments arguments plus documentType, and sends them to the
                    // remote FindDocuments2.
                    return svc.CreateChannel().FindDocuments2(sessionId, siteIdentity, list, parentCategories, fields, query, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public StringCollection FindDocuments3(string sessionId, IntegrationSiteIdentity siteIdentity, IntegrationEventCategory list,
        IntegrationEventCategoryCollection parentCategories, Agility.Sdk.Model.Rules.Rule searchCriteria, Agility.Sdk.Model.Variables.VariableValue3Collection variables, string query, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Replaces the field values of FindDocuments2 with a Rule as search criteria
                    // and a VariableValue3Collection. Both are forwarded without being evaluated
                    // here.
                    return svc.CreateChannel().FindDocuments3(sessionId, siteIdentity, list, parentCategories, searchCriteria, variables, query, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public StringCollection FindDocuments4(string sessionId, IntegrationSiteIdentity2 siteIdentity, IntegrationEventCategory list,
        IntegrationEventCategoryCollection parentCategories, Agility.Sdk.Model.Rules.Rule searchCriteria, Agility.Sdk.Model.Variables.VariableValue3Collection variables, string query, string documentType)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = SdkServicesCommunicator.CreateSdkCmisIntegrationServiceChannelFactory(binding))
                {
                    // Takes the FindDocuments3 arguments with an IntegrationSiteIdentity2 site and
                    // calls the remote FindDocuments4, using the same assert, call and revert
                    // sequence as the other methods.
                    return svc.CreateChannel().FindDocuments4(sessionId, siteIdentity, list, parentCategories, searchCriteria, variables, query, documentType);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
