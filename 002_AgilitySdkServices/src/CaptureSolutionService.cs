namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Assets;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.CaptureSolutions;
    using Agility.Sdk.Model.CaptureSolutions.Classification;
    using Agility.Sdk.Model.CaptureSolutions.Extraction;
    using Agility.Sdk.Model.CaptureSolutions.Validation;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Server;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Factories;
    using CoreModels = DalsaTix.Core.Model.CaptureSolutions;
    using CoreServicesCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;
    using DocumentType = Agility.Sdk.Model.CaptureSolutions.DocumentType;
    using DocumentTypeCollection = Agility.Sdk.Model.CaptureSolutions.DocumentTypeCollection;

    /// <summary>
    /// Capture solution service implementation.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class CaptureSolutionService : DefaultSdkServiceBehavior, ICaptureSolutionService
    {
        #region ServiceMethods

        /// <summary>
        /// Returns a capture solution with underlying document types for specified identity type
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="identity">Unique id of the capture solution to be returned</param>
        /// <returns>Capture solution instance with underlying document types</returns>
        /// 
        public CaptureSolution GetCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            // The result is created before the try block, so it is returned only after the core
            // model has been converted into it.
            CaptureSolution captureSolution = new CaptureSolution();
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;

            try
            {
                // Both checks run inside the try block, so a null identity or an empty Id reaches
                // the caller as a fault, not as an argument exception.
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);
                // Each call opens its own channel factory and disposes it when the call ends, so
                // no channel or factory is shared between requests or threads.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The identity is converted inside the using block, after validation, so
                    // conversion never sees a null identity.
                    coreCaptureSolutionIdentity = identity.ConvertToCoreModel();

                    // The last argument is always false from this public entry point; the core
                    // service is asked without the option that flag controls.
                    var coreCaptureSolution = channel.GetCaptureSolution(sessionId, coreCaptureSolutionIdentity,false);
                    captureSolution.ConvertFromCoreModel(coreCaptureSolution);
                }
            }
            catch (Exception exception)
            {
                // Every failure, including a failed argument check, leaves through this call as a
                // service fault, so callers never receive a raw exception. The second argument is
                // passed as true in every method of this service.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureSolution;
        }

        /// <summary>
        /// Returns a list of capture solutions with underlying document types for specified filter
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureSolutionFilter">Captue solution filter</param>
        /// <returns>CaptureSolutionSummary Collection</returns>
        /// 
        public CaptureSolutionSummaryCollection GetCaptureSolutions(string sessionId, CaptureSolutionFilter captureSolutionFilter)
        {
            CaptureSolutionSummaryCollection captureSolutionSummaryCollection = new CaptureSolutionSummaryCollection();

            CoreModels.CaptureSolutionFilter coreCaptureSolutionFilter = null;

            try
            {
                // Only the filter itself must be non-null; its fields are passed through as they
                // are, so an empty filter is left to the core service to interpret.
                ArgumentValidator.ValidateForNotNull("captureSolutionFilter", captureSolutionFilter);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The converted filter is kept in a variable declared outside the try block,
                    // but nothing reads it after the call.
                    coreCaptureSolutionFilter = captureSolutionFilter.ConvertToCoreModel();

                    var coreCaptureSolutionSummaryCollection = channel.GetCaptureSolutions(sessionId, coreCaptureSolutionFilter);
                    captureSolutionSummaryCollection.ConvertFromCoreModel(coreCaptureSolutionSummaryCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureSolutionSummaryCollection;
        }

        /// <summary>
        /// Validates capture solution name.
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureSolutionName">Capture solution name</param>
        /// <param name="captureSolutionId">Capture solution unique id</param>
        /// <param name="classificationGroupIdentity">The classification group id</param>
        /// <returns>Result of the validation</returns>
        /// 
        public CaptureSolutionValidationResult ValidateCaptureSolutionName(
            string sessionId,
            string captureSolutionName,
            string captureSolutionId,
            ClassificationGroupIdentity classificationGroupIdentity)
        {
            var result = new CaptureSolutionValidationResult();
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreClassificationGroupIdentity = null;

            try
            {
                // Only null is rejected here; an empty name still goes to the core service, which
                // decides whether it is valid.
                ArgumentValidator.ValidateForNotNull("captureSolutionName", captureSolutionName);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();

                    // The classification group identity is not checked for null before conversion,
                    // so a null group depends on how the conversion helper handles it.
                    coreClassificationGroupIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    // The solution id may be null or empty; it is forwarded as given.
                    var validateCaptureSolutionNameResult = channel.ValidateCaptureSolutionName(sessionId, captureSolutionName, captureSolutionId, coreClassificationGroupIdentity);
                    result.ConvertFromCoreModel(validateCaptureSolutionNameResult);
                    // Returning inside the using block still disposes the channel factory before
                    // the result reaches the caller.
                    return result;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Saves the latest changes of a capture solution.
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureSolution">Capture solution data</param>
        /// <returns>CaptureSolutionSummary with created Id</returns>
        /// 
        public CaptureSolutionSummary SaveCaptureSolution(
            string sessionId,
            CaptureSolution captureSolution)
        {
            CoreModels.CaptureSolution coreCaptureSolution = null;
            CaptureSolutionSummary captureSolutionSummary = new CaptureSolutionSummary();

            try
            {
                // Saving requires a named solution: a null solution or an empty or null name
                // becomes a fault before any core call is made.
                ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolution Name", captureSolution.Name);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreCaptureSolution = captureSolution.ConvertToCoreModel();

                    // As with reads, this entry point always passes false as the final flag to the
                    // core save.
                    var captureSolutionSummaryResult = channel.SaveCaptureSolution(sessionId, coreCaptureSolution,false);
                    // The returned summary carries the id the core service assigned, which is how
                    // a caller learns the id of a newly created solution.
                    captureSolutionSummary.ConvertFromCoreModel(captureSolutionSummaryResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureSolutionSummary;
        }

        /// <summary>
        /// Create export solution zip
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="folderId">The folder Id.</param>
        /// <returns>An identity of the task asset.</returns>
        /// 
        public AssetIdentity CreateExportZip(
            string sessionId,
            string folderId)
        {
            var assetIdentity = new AssetIdentity();

            try
            {
                // An empty folder id is rejected here rather than forwarded, since the export is
                // built from that folder.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The export runs as a task on the core side; only the identity of the
                    // resulting asset comes back, not the zip content.
                    var coreAssetIdentity = channel.CreateExportZip(sessionId, folderId);
                    assetIdentity.ConvertFromCoreModel(coreAssetIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return assetIdentity;
        }

        /// <summary>
        /// Create export solution zip
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="exportZipInput">The ExportZip Input.</param>
        /// <returns>An identity of the task asset.</returns>
        /// 
        public AssetIdentity CreateExportZip2(
            string sessionId,
            ExportZipInput exportZipInput)
        {
            var assetIdentity = new AssetIdentity();
            CoreModels.ExportZipInput coreExportZipInput = null;

            try
            {
                // The input object is checked first so that reading its FolderId on the next line
                // cannot throw a null reference.
                ArgumentValidator.ValidateForNotNull("exportZipInput", exportZipInput);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", exportZipInput.FolderId);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreExportZipInput = exportZipInput.ConvertToCoreModel();
                    // This variant takes a structured input instead of a bare folder id, and it
                    // also returns only the identity of the task asset.
                    var coreAssetIdentity = channel.CreateExportZip2(sessionId, coreExportZipInput);
                    assetIdentity.ConvertFromCoreModel(coreAssetIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return assetIdentity;
        }

        /// <summary>
		/// Publish Capture Solution.
		/// </summary>
		/// <param name="sessionId">Unique id of a session which may include the process id</param>
		/// <param name="captureSolutionIdentity">Capture solution identity</param>
		/// <param name="captureSolution">Capture solution to be published</param>
		/// <returns>Capture solution publish result.</returns>
		/// 
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "ok")]
        public CaptureSolutionPublishResult PublishCaptureSolution(
            string sessionId,
            CaptureSolutionIdentity captureSolutionIdentity,
            CaptureSolution captureSolution)
        {
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;
            CoreModels.CaptureSolution coreCaptureSolution = null;
            var toReturn = new CaptureSolutionPublishResult();

            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // Publishing checks neither argument; a null identity or a null solution is
                    // passed to the core service as null, and the core service decides which one
                    // it needs.
                    if (captureSolutionIdentity != null)
                    {
                        coreCaptureSolutionIdentity = captureSolutionIdentity.ConvertToCoreModel();
                    }

                    // Only a non-null solution is converted, so converting never runs on null; the
                    // core call gets null when no solution was supplied.
                    if (captureSolution != null)
                    {
                        coreCaptureSolution = captureSolution.ConvertToCoreModel();
                    }

                    // Both core arguments may be null at this point.
                    var result = channel.PublishCaptureSolution(sessionId, coreCaptureSolutionIdentity, coreCaptureSolution);
                    toReturn.ConvertFromCoreModel(result);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return toReturn;
        }

        /// <summary>
		/// Deletes specific capture solution or capture solution.
		/// </summary>
		/// <param name="sessionId">Unique id of a session which may include the process id</param>
		/// <param name="captureSolutionIdentity">Capture solution identity</param>
		/// <param name="deleteAllVersions">Flag that determines if all version should be deleted</param>
		/// 
		public void DeleteCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions)
        {
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;

            try
            {
                // Deleting needs a non-empty identity Id, unlike locking, which checks only that
                // the identity is not null.
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionIdentity Id", captureSolutionIdentity.Id);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreCaptureSolutionIdentity = captureSolutionIdentity.ConvertToCoreModel();

                    // The final argument is always true from this entry point, and
                    // deleteAllVersions is passed through unchanged.
                    channel.DeleteCaptureSolution(sessionId, coreCaptureSolutionIdentity, deleteAllVersions,true);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
		/// Lock a capture solution.
		/// </summary>
		/// <param name="sessionId">Unique id of a session which may include the process id</param>
		/// <param name="identity">Capture solution identity</param>
		/// 
		public void LockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;

            try
            {
                // Only the identity object is checked; an empty Id is left to the core lock
                // operation to reject.
                ArgumentValidator.ValidateForNotNull("identity", identity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreCaptureSolutionIdentity = identity.ConvertToCoreModel();

                    channel.LockCaptureSolution(sessionId, coreCaptureSolutionIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
		/// Unlock a capture solution.
		/// </summary>
		/// <param name="sessionId">Unique id of a session which may include the process id</param>
		/// <param name="identity">Capture solution identity</param>
		/// 
		public void UnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;

            try
            {
                // Unlock applies the same null-only check as lock.
                ArgumentValidator.ValidateForNotNull("identity", identity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreCaptureSolutionIdentity = identity.ConvertToCoreModel();

                    channel.UnlockCaptureSolution(sessionId, coreCaptureSolutionIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        ///  Forced Unlock a capture solution.
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="identity">Capture solution identity</param>
        ///
        public void ForceUnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
        {
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;

            try
            {
                // This method checks the same thing as the normal unlock, but it calls a separate
                // core operation for the forced release.
                ArgumentValidator.ValidateForNotNull("identity", identity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreCaptureSolutionIdentity = identity.ConvertToCoreModel();

                    channel.ForceUnlockCaptureSolution(sessionId, coreCaptureSolutionIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
		/// Gets a collection of supported barcode types
		/// </summary>
		/// <param name="sessionId">Unique id of a session which may include the process id</param>
		/// <returns>StringCollection</returns>
		/// 
		public StringCollection GetBarcodeTypes(string sessionId)
        {
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The core result is copied into a new public StringCollection, so the
                    // returned type is the public model type and not the core array.
                    var barcodeTypesResult = channel.GetBarcodeTypes(sessionId);
                    var result = new StringCollection();
                    // AddRange is handed the core result directly; a null result depends on how
                    // AddRange handles it.
                    result.AddRange(barcodeTypesResult);
                    return result;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
		/// Gets a collection of supported recognition languages
		/// </summary>
		/// <returns>StringCollection</returns>
		/// 
		public StringCollection GetRecognitionLanguages(string sessionId)
        {
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The session id is not checked here; any session problem surfaces as a fault
                    // from the core call.
                    var result = channel.GetRecognitionLanguages(sessionId);
                    var recognitionLanguages = new StringCollection();
                    // The languages are copied into a new public collection in the order the core
                    // service returns them.
                    recognitionLanguages.AddRange(result);
                    return recognitionLanguages;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Analyze the documents specified with the underlying classification training documents
        /// Generally text extraction & document classification services are invoked 
        /// This is helper method to analyze an capture solution prior to save and/or publish
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureSolution">Capture solution</param>
        /// <returns>Classification Trainint Result Collection</returns>
        /// 
        public ClassificationTrainingResultCollection AnalyzeClassificationTraining(
            string sessionId,
            CaptureSolution captureSolution)
        {
            try
            {
                // Analysis works on the solution object sent by the caller, not on a stored one,
                // so unsaved changes can be analysed before a save or publish.
                ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();

                    // The whole solution, with its training documents, is converted and sent in a
                    // single call.
                    var coreCaptureSolution = captureSolution.ConvertToCoreModel();
                    var result = channel.AnalyzeClassificationTraining(sessionId, coreCaptureSolution);
                    var toReturn = new ClassificationTrainingResultCollection();
                    toReturn.ConvertFromCoreModel(result);
                    return toReturn;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Returns  capture solution's underling artefacts i.e document types , test documents, training data
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureSolutionIdentity">Capture Solution Identity type</param>
        /// <returns>Capture Solution Configure artefacts</returns>
        /// 
        public CaptureSolutionArtefacts GetAssociatedArtefacts(
            string sessionId,
            CaptureSolutionIdentity captureSolutionIdentity)
        {
            CoreModels.CaptureSolutionArtefacts coreCaptureSolutionArtefacts = null;
            CoreModels.CaptureSolutionIdentity coreCaptureSolutionIdentity = null;

            var toReturn = new CaptureSolutionArtefacts();
            try
            {
                // The identity must not be null, but its Id is not checked here.
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    coreCaptureSolutionIdentity = captureSolutionIdentity.ConvertToCoreModel();

                    // This entry point always passes false as the third argument to the core call.
                    coreCaptureSolutionArtefacts = channel.GetAssociatedArtefacts(sessionId, coreCaptureSolutionIdentity,false);

                    toReturn.ConvertFromCoreModel(coreCaptureSolutionArtefacts);
                    return toReturn;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }


        /// <summary>
        /// Train and extract the capture solution
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureProjectId">The capture project Id.</param>
        /// <param name="documentTypes">Document types to be trained for extraction</param>
        /// <returns>Extraction Training Result Collection</returns>
        public ExtractionTrainingResultCollection TrainAndExtract(string sessionId, string captureProjectId, DocumentTypeCollection documentTypes)
        {
            try
            {
                // Only the collection must be non-null; an empty collection is forwarded and
                // yields whatever the core service returns for no document types.
                ArgumentValidator.ValidateForNotNull("documentTypes", documentTypes);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The converted items are copied into a new core collection because the core
                    // operation takes that collection type, not the conversion result.
                    var toTrain = new CoreModels.DocumentTypeCollection();
                    var documentTypesConverted = documentTypes.ConvertToCoreModel();
                    toTrain.AddRange(documentTypesConverted);

                    // The capture project id is not validated and is passed as given.
                    var toReturn = channel.TrainAndExtract(sessionId, captureProjectId, toTrain);

                    var result = new ExtractionTrainingResultCollection();
					result.ConvertFromCoreModel(toReturn);
                    return result;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Checks whether transformation service is available or not.
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <returns>True If transformation service is available</returns>
        public bool IsTransformationServerInstanceAvailable(string sessionId)
        {
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // The core service's answer is returned as is; if the check itself fails, it
                    // becomes a fault instead of false.
                    return channel.IsTransformationServerInstanceAvailable(sessionId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
        
        /// <summary>
        /// Returns a collection of predefined document types 
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <returns>Predefined Documents collection</returns>
        /// 
        public PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string sessionId)
        {
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    
                    // No input is needed other than the session id; the predefined types come
                    // entirely from the core service.
                    var toReturn = channel.GetPredefinedDocumentTypes(sessionId);

                    var result = new PredefinedDocumentTypeCollection();
                    result.ConvertFromCoreModel(toReturn);
                    return result;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Tests classification of specified documents with capture solution
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="captureSolution">Capture Solution to test</param>
        /// <param name="testDocuments">Test Documents to test Classification</param>
        /// <returns>Classification Test Collection</returns>
        /// 
        public ClassificationTestResultCollection TestClassification(
            string sessionId,
            CaptureSolution captureSolution,
            CaptureDocumentCollection testDocuments)
        {
            try
            {
                // Both the solution and the documents must be non-null; an empty document
                // collection is allowed through.
                ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
                ArgumentValidator.ValidateForNotNull("testDocuments", testDocuments);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    var coreCaptureSolution = captureSolution.ConvertToCoreModel();
                    var coreCaptureDocuments = testDocuments.ConvertToCoreModel();
                    // The converted documents are wrapped in a new core collection, which is the
                    // type the core test operation takes.
                    var coreTestDocuments = new CoreModels.CaptureDocumentCollection();
                    coreTestDocuments.AddRange(coreCaptureDocuments);
                    // The solution is sent as supplied by the caller, so classification can be
                    // tested without saving it first.
                    var result = channel.TestClassification(sessionId, coreCaptureSolution, coreTestDocuments);
                    var toReturn = new ClassificationTestResultCollection();
                    toReturn.ConvertFromCoreModel(result);
                    return toReturn;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Tests extraction on specified documents with given document type.
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="documentType">Document Type to test extraction</param>
        /// <param name="testDocuments">Test Documents to test extraction</param>
        /// <returns>Document Train and Extraction results</returns>
        /// 
        public DocumentTrainAndExtractResultCollection TestExtraction(
            string sessionId,
            DocumentType documentType,
            CaptureDocumentCollection testDocuments)
        {
            try
            {
                // Extraction testing needs a single document type and a non-null set of documents;
                // either null becomes a fault.
                ArgumentValidator.ValidateForNotNull("documentType", documentType);
                ArgumentValidator.ValidateForNotNull("testDocuments", testDocuments);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    var coreDocumentType = documentType.ConvertToCoreModel();
                    var coreCaptureDocuments = testDocuments.ConvertToCoreModel();
                    // The same wrapping as in classification tests is used, because the core call
                    // takes this collection type.
                    var coreTestDocuments = new CoreModels.CaptureDocumentCollection();
                    coreTestDocuments.AddRange(coreCaptureDocuments);
                    var result = channel.TestExtraction(sessionId, coreDocumentType, coreTestDocuments);
                    var toReturn = new DocumentTrainAndExtractResultCollection();
                    toReturn.ConvertFromCoreModel(result);
                    return toReturn;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets table data from a document.
        /// </summary>
        /// <param name="sessionId">Unique id of a session which may include the process id</param>
        /// <param name="documentId">Id of the document</param>
        /// <returns>Table data</returns>
        /// 
        public DocumentTrainAndExtractResult DetectTables(
            string sessionId,
            string documentId)
        {
            try
            {
                // Only null is rejected; an empty document id is forwarded to the core detection
                // call.
                ArgumentValidator.ValidateForNotNull("documentId", documentId);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureSolutionServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // Table detection returns the same result type as training and extraction,
                    // converted into its public form.
                    var tableResult = channel.DetectTables(sessionId, documentId);
                    var result = new DocumentTrainAndExtractResult();
                    result.ConvertFromCoreModel(tableResult);
                    return result;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        #endregion
    }
}
