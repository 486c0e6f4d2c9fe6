using Agility.Sdk.Model;
using Agility.Sdk.Model.Document;
using DalsaTix.Common.Utilities;
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    /// <summary>
    ///     Wrapper class for DocumentGenerationService
    /// </summary>
    public class DocumentGenerationService
    {
        /// <summary>
        /// Shared by every call on this instance; it stays null when the parameterless constructor
        /// is used.
        /// </summary>
        private Binding binding;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DocumentGenerationService" /> class.
        /// </summary>
        public DocumentGenerationService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DocumentGenerationService" /> class.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public DocumentGenerationService(Binding binding)
        {
            // Protocol setup runs on both constructor paths so every document call gets the same
            // transport settings.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        ///     Creates the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="templatePath">The template path.</param>
        /// <param name="outFilePath">The out file path.</param>
        /// <param name="outFileName">Name of the out file.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="docFields">The document fields.</param>
        /// <param name="documentType">Type of the document.</param>
        [SecuritySafeCritical]
        public string CreateDocument(string sessionId, string templatePath, string outFilePath, string outFileName, bool overwrite, DocumentFieldCollection docFields, short documentType)
        {
            try
            {
                // The elevated assert is held only for the duration of this remote call.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDocumentGenerationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // Paths, the overwrite flag and the document type are relayed untouched; the
                    // service acts on them and returns the resulting string.
                    return service.CreateDocument(sessionId, templatePath, outFilePath, outFileName,
                        overwrite, docFields, documentType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the document placeholders list.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="template">The template.</param>
        [SecuritySafeCritical]
        public DocumentFieldCollection GetDocumentPlaceholdersList(string sessionId, DocumentTemplateInfo template)
        {
            try
            {
                // Each call builds and disposes its own factory, so no connection is reused
                // between calls.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDocumentGenerationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetDocumentPlaceholdersList(sessionId, template);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Creates the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="createDocumentInfo">The create document information.</param>
        [SecuritySafeCritical]
        public CreateDocumentResult CreateDocument2(string sessionId, CreateDocumentInfo createDocumentInfo)
        {
            try
            {
                // The "2" and "3" variants take a single info object in place of separate
                // arguments and return a result object.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDocumentGenerationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.CreateDocument2(sessionId, createDocumentInfo);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Creates the document.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="createDocumentInfo">The create document information.</param>
        [SecuritySafeCritical]
        public CreateDocumentResult CreateDocument3(string sessionId, CreateDocumentInfo2 createDocumentInfo)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDocumentGenerationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.CreateDocument3(sessionId, createDocumentInfo);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the document placeholders list.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTemplateInfo">The document template information.</param>
        [SecuritySafeCritical]
        public DocumentFieldCollection GetDocumentPlaceholdersList2(string sessionId, DocumentTemplateInfo2 documentTemplateInfo)
        {
            try
            {
                // RevertAssert in the finally balances this assert even when the service faults.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDocumentGenerationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetDocumentPlaceholdersList2(sessionId, documentTemplateInfo);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
