#define CODE_ANALYSIS

namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model.Document;
    using Agility.Sdk.Model.Interfaces.Services;

    /// <summary>
    /// Each call creates and disposes its own factory for the core server service. Any failure is
    /// returned to the client as a fault.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DocumentGenerationService : DefaultSdkServiceBehavior, IDocumentGenerationService
    {
        #region IDocumentGenerationService Members

        /// <summary>
        /// Create a new document
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="templatePath">Full path to the location of the template for this document</param>
        /// <param name="outFilePath">The file path specifies where the SDK will save this document</param>
        /// <param name="outFileName">The file name specifies the name of the document that will be saved as</param>
        /// <param name="overwrite">Flag that indicates whether to overwite the outFilePath/outFilename if it already exists in this location</param>
        /// <param name="docFields">The fields that contain the data that are to be inserted into the placeholders in the template</param>
        /// <param name="documentType">DOcumentTypeId that is obtained from the DocumentType object</param>
        /// <returns>
        /// The DocumentPath
        /// </returns>
        public string CreateDocument(string sessionId, string templatePath, string outFilePath, string outFileName, bool overwrite, DocumentFieldCollection docFields, short documentType)
        {
            // Because the return statement sits inside the using block, the factory is disposed
            // after the core call completes, whether it succeeds or fails.
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService channel = channelFactory.CreateChannel();
                    // The core field collection is always created, so the core service receives an
                    // empty collection rather than null when the caller sends no fields.
                    DalsaTix.Core.Model.Integration.DocumentFieldCollection coreDocFields = new DalsaTix.Core.Model.Integration.DocumentFieldCollection();
                    // A null field collection is allowed and means the template has no fields to
                    // fill in.
                    if (docFields != null)
                    {
                        foreach (DocumentField docField in docFields)
                        {
                            coreDocFields.Add(docField.ConvertToCoreModel());
                        }
                    }

                    // The document path is returned directly from the core service, with no
                    // conversion in this layer.
                    return channel.CreateDocument(sessionId, templatePath, outFilePath, outFileName, overwrite, coreDocFields, documentType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Create a new document
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="createDocumentInfo">To get values for creating a document</param>
        /// <returns>Create document result</returns>
        public CreateDocumentResult CreateDocument2(string sessionId, CreateDocumentInfo createDocumentInfo)
        {
            // The result object is created before the call, so an empty result is returned if the
            // core service returns null.
            CreateDocumentResult createDocumentResults = new CreateDocumentResult();
            try
            {
                // A null request is rejected as a fault before any channel is opened.
                ArgumentValidator.ValidateForNotNull("createDocumentInfo", createDocumentInfo);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Document.CreateDocumentInfo coreCreateDocumentInfo = createDocumentInfo.ConvertToCoreModel();
                    DalsaTix.Core.Model.Document.CreateDocumentResult createDocumentRes = channel.CreateDocument2(sessionId, coreCreateDocumentInfo);
                    // If the core service returns null, the client receives a default result
                    // instead of null.
                    if (createDocumentRes != null)
                    {
                        createDocumentResults.ConvertFromCoreModel(createDocumentRes);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return createDocumentResults;
        }

        /// <summary>
        /// Returns the list of the DocumentPlaceholders in a document template
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="template">Template containing the placeholders</param>
        /// <returns>Template placeholders</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "Hence no changes required.")]
        public DocumentFieldCollection GetDocumentPlaceholdersList(string sessionId, DocumentTemplateInfo template)
        {
            // The collection is created up front so that a successful call returns a collection
            // object.
            DocumentFieldCollection docFields = new DocumentFieldCollection();
            try
            {
                // A null template reaches the client as a fault, and no channel is opened.
                ArgumentValidator.ValidateForNotNull("template", template);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Document.DocumentTemplateInfo coreTemplate = template.ConvertToCoreModel();
                    // This tells the core service not to load the template from its store, so the
                    // template as passed in by the caller is the one examined.
                    // GetDocumentPlaceholdersList2 does not set this flag.
                    coreTemplate.LoadFromStore = false;
                    DalsaTix.Core.Model.Integration.DocumentFieldCollection documentFieldCol = channel.GetPlaceholdersList(sessionId, coreTemplate);
                    docFields.ConvertFromCoreModel(documentFieldCol);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return docFields;
        }
        /// <summary>
        /// Create a new document
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="createDocumentInfo">To get values for creating a document</param>
        /// <returns>Create document result</returns>
        public CreateDocumentResult CreateDocument3(string sessionId, CreateDocumentInfo2 createDocumentInfo)
        {
            // CreateDocumentInfo2 is converted to the same core request type as CreateDocument2
            // uses, and the same core operation is called.
            CreateDocumentResult createDocumentResults = new CreateDocumentResult();
            try
            {
                // A null request is rejected as a fault before any channel is opened.
                ArgumentValidator.ValidateForNotNull("createDocumentInfo", createDocumentInfo);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Document.CreateDocumentInfo coreCreateDocumentInfo = createDocumentInfo.ConvertToCoreModel();
                    // This calls the core CreateDocument2 operation. There is no separate core
                    // operation for version 3.
                    DalsaTix.Core.Model.Document.CreateDocumentResult createDocumentRes = channel.CreateDocument2(sessionId, coreCreateDocumentInfo);
                    // If the core service returns null, the client receives a default result
                    // instead of null.
                    if (createDocumentRes != null)
                    {
                        createDocumentResults.ConvertFromCoreModel(createDocumentRes);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return createDocumentResults;
        }
        /// <summary>
        /// Returns the list of the DocumentPlaceholders in a document template
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="documentTemplateInfo">DocumentTemplateInfo2 containing the placeholders</param>
        /// <returns>Template placeholders</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "Hence no changes required.")]
        public DocumentFieldCollection GetDocumentPlaceholdersList2(string sessionId, DocumentTemplateInfo2 documentTemplateInfo)
        {
            DocumentFieldCollection docFields = new DocumentFieldCollection();
            try
            {
                // The validation reports the argument as "template" even though the parameter is
                // named differently.
                ArgumentValidator.ValidateForNotNull("template", documentTemplateInfo);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService channel = channelFactory.CreateChannel();
                    // LoadFromStore is left as set by the conversion, unlike
                    // GetDocumentPlaceholdersList, which forces it to false.
                    DalsaTix.Core.Model.Document.DocumentTemplateInfo coreTemplate = documentTemplateInfo.ConvertToCoreModel();
                    DalsaTix.Core.Model.Integration.DocumentFieldCollection documentFieldCol = channel.GetPlaceholdersList(sessionId, coreTemplate);
                    docFields.ConvertFromCoreModel(documentFieldCol);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return docFields;
        }
        #endregion
    }
}
