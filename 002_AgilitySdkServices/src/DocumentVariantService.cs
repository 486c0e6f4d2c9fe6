/*
 * Exposes document type variants and their activity variants as a WCF service that passes each
 * call on to a core document type variant service. Every public method takes the same path: check
 * its arguments, build a channel factory for the core service, convert the SDK model arguments to
 * core model objects, call the matching core operation, and copy any core result into an SDK
 * object created at the start of the method. Any exception, including one from an argument check,
 * is caught and handed to ExceptionHandler.ProcessExceptionAsFault, and the object it returns is
 * thrown instead. No state is kept between calls: each call builds and disposes its own factory,
 * so the methods can be called in any order.
 */
namespace Agility.Sdk.Services
{
    using System;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Variant;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Resources;

    /// <summary>
    /// Represents the document variant service.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DocumentVariantService : DefaultSdkServiceBehavior, IDocumentVariantService
    {
        /// <summary>
        /// Saves the document type variant
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <param name="options">The save options.</param>
        /// <returns>The id of the saved document type variant</returns>
        public VariantIdentity SaveDocumentTypeVariant(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentVariantOptions options)
        {
            // Created before the try so there is an object to fill. ConvertFromCoreModel is called
            // on this instance and its return value is ignored, so the result reaches the caller
            // through this object. It is returned only when no exception escapes.
            VariantIdentity results = new VariantIdentity();

            // The try covers the argument checks as well as the remote call. If a check throws,
            // that exception also goes through ProcessExceptionAsFault, so callers see the same
            // kind of fault for bad input as for a failed core call.
            try
            {
                // Only the object arguments are checked. sessionId is not checked anywhere in this
                // class and is passed to the core service exactly as given.
                ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);
                ArgumentValidator.ValidateForNotNull("options", options);
                
                // A new factory is built on every call, and the using block disposes it when the
                // block ends, also when the core call throws. The channel from CreateChannel is
                // held only in a local variable and is not kept after the method ends.
                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    // Both conversions run before the remote call, so if either conversion throws,
                    // the core service is never contacted.
                    var convertedDocumentTypeVariant = documentTypeVariant.ConvertToCoreModel();
                    var convertedOptions = options.ConvertToCoreModel();
                    // The core service gets the converted variant and options. The identity it
                    // returns is copied into results on the next line.
                    var result = client.SaveDocumentTypeVariant(sessionId, convertedDocumentTypeVariant, convertedOptions);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                // The second argument is true in every method of this class. The method throws
                // whatever ProcessExceptionAsFault returns, so that handler, not the original
                // exception, decides what the caller receives.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Gets the document type variant
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The Identity of the document type variant</param>
        /// <returns>The document type variant</returns>
        public DocumentTypeVariant GetDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            // A new SDK DocumentTypeVariant is filled from the core result, so the caller receives
            // the SDK model and not the core object.
            DocumentTypeVariant results = new DocumentTypeVariant();

            try
            {
                // Only the identity is checked for null. Unlike the lock methods further down, its
                // Id is not checked for being empty before the core call.
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedVariantIdentity = variantIdentity.ConvertToCoreModel();
                    // The core lookup gets only the converted identity and the session. Any
                    // handling of an identity that matches nothing is left to the core call and to
                    // ConvertFromCoreModel.
                    var result = client.GetDocumentTypeVariant(sessionId, convertedVariantIdentity);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Gets all the variants of a document type
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Variant Summary</returns>
        public VariantSummaryCollection GetDocumentTypeVariants(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // The SDK collection is filled from the core result in place. Its contents, including
            // the case where the document type has no variants, depend on what the core service
            // returns.
            VariantSummaryCollection results = new VariantSummaryCollection();

            try
            {
                // The document type identity must not be null. The variants are listed per
                // document type, not per variant.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentTypeIdentity = documentTypeIdentity.ConvertToCoreModel();
                    var result = client.GetDocumentTypeVariants(sessionId, convertedDocumentTypeIdentity);
                    // Converts the core summary collection into the SDK collection created at the
                    // start of the method.
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Copies the activity variant
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        /// <returns>The document type activity variant</returns>
        public DocumentTypeActivityVariant CopyActivityVariant(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            // Receives the copy made by the core service, returned as a full activity variant and
            // not only as an identity.
            DocumentTypeActivityVariant results = new DocumentTypeActivityVariant();

            try
            {

                // Both identities are required, and the checks run in parameter order. If both are
                // null, the documentVariantIdentity check is the one that fails.
                ArgumentValidator.ValidateForNotNull("documentVariantIdentity", documentVariantIdentity);
                ArgumentValidator.ValidateForNotNull("activityVariantIdentity", activityVariantIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = documentVariantIdentity.ConvertToCoreModel();
                    var convertedActivityVariantIdentity = activityVariantIdentity.ConvertToCoreModel();
                    // Both converted identities are passed in the same order as the parameters.
                    // The core service makes the copy, and this method only converts its result.
                    var result = client.CopyActivityVariant(sessionId, convertedDocumentVariantIdentity, convertedActivityVariantIdentity);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Adds a new activity variant
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="activityVariant">The document type activity variant.</param>
        /// <returns>the activity variant identity</returns>
        public ActivityVariantIdentity AddActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant)
        {
            // Only the identity of the new activity variant is returned to the caller, not the
            // stored variant itself.
            ActivityVariantIdentity results = new ActivityVariantIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("activityVariant", activityVariant);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedActivityVariant = activityVariant.ConvertToCoreModel();
                    // The SDK add operation calls the core AddActivityVariantUsingActivityVariant
                    // operation, which takes the whole converted activity variant.
                    var result = client.AddActivityVariantUsingActivityVariant(sessionId, convertedActivityVariant);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Updates the activity variant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="activityVariant">The document type activity variant.</param>
        public void UpdateActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant)
        {
            try
            {
                // The whole activity variant is required because the core update takes the full
                // converted object, not an identity plus changes.
                ArgumentValidator.ValidateForNotNull("activityVariant", activityVariant);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedActivityVariant = activityVariant.ConvertToCoreModel();
                    // No result is returned, so the caller can only tell that the update succeeded
                    // because no fault was thrown.
                    client.UpdateActivityVariantUsingActivityVariant(sessionId, convertedActivityVariant);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the activity variant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        public void DeleteActivityVariant(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            try
            {
                // An activity variant is deleted by naming both the document variant identity and
                // the activity variant identity, and both must be non-null.
                ArgumentValidator.ValidateForNotNull("documentVariantIdentity", documentVariantIdentity);
                ArgumentValidator.ValidateForNotNull("activityVariantIdentity", activityVariantIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = documentVariantIdentity.ConvertToCoreModel();
                    var convertedActivityVariantIdentity = activityVariantIdentity.ConvertToCoreModel();
                    // Calls the core identity-based delete. As with the update, success is shown
                    // only by the absence of a thrown fault.
                    client.DeleteActivityVariantUsingIdentity(sessionId, convertedDocumentVariantIdentity, convertedActivityVariantIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the activity variant summary collection from a document type variant identity
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The document variant identity.</param>
        /// <returns>ActivityVariantSummaryCollection</returns>
        public ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(string sessionId, VariantIdentity variantIdentity)
        {
            // The summary collection for one document type variant is filled here from the core
            // result and returned.
            ActivityVariantSummaryCollection results = new ActivityVariantSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = variantIdentity.ConvertToCoreModel();
                    // The document variant identity is the only key sent to the core service to
                    // list its activity variants.
                    var result = client.GetActivityVariantSummaryCollection(sessionId, convertedDocumentVariantIdentity);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Deletes the document type variant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The document variant identity.</param>
        public void DeleteDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                // Only the identity is null-checked. An empty Id is not rejected here, unlike in
                // the lock methods.
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = variantIdentity.ConvertToCoreModel();
                    // The third argument is always false here, so callers of this SDK method
                    // cannot choose its value.
                    client.DeleteDocumentTypeVariantUsingIdentity(sessionId, convertedDocumentVariantIdentity, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Copies the document type variant.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The document variant identity.</param>
        /// <returns>The document type variant</returns>
        public DocumentTypeVariant CopyDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            // The copy comes back as a full DocumentTypeVariant. The caller gets the new variant
            // from this single call without a separate GetDocumentTypeVariant.
            DocumentTypeVariant results = new DocumentTypeVariant();

            try
            {
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = variantIdentity.ConvertToCoreModel();
                    // The core service makes the copy from the identity alone. No variant content
                    // is sent from this side.
                    var result = client.CopyDocumentTypeVariant(sessionId, convertedDocumentVariantIdentity);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Locks document type variant
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The document variant identity.</param>
        public void LockDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                // The lock, unlock and lock-check methods are the only ones here that also require
                // a non-empty Id. The null check must come first, because the next line reads
                // variantIdentity.Id, which would throw a NullReferenceException on a null
                // identity.
                ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("VariantIdentity Id", variantIdentity.Id);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = variantIdentity.ConvertToCoreModel();
                    // No result is returned. If the lock cannot be taken, the caller learns it
                    // only through a thrown fault.
                    client.LockVariant(sessionId, convertedDocumentVariantIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlocks document type variant
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The document variant identity.</param>
        /// <param name="force">if set to <c>true</c> variant will be unlocked even if it is used by another user.</param>
        public void UnlockDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity, bool force)
        {
            try
            {
                // Same two-step check as LockDocumentTypeVariant: the identity must not be null,
                // and then its Id must not be null or empty.
                ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("VariantIdentity Id", variantIdentity.Id);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = variantIdentity.ConvertToCoreModel();
                    // The force flag is passed to the core UnlockVariant unchanged. This layer
                    // adds no rule of its own about who may unlock.
                    client.UnlockVariant(sessionId, convertedDocumentVariantIdentity, force);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Checks to see if document type variant is locked.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variantIdentity">The document variant identity.</param>
        /// <returns>returns the resource identity</returns>
        public ResourceIdentity IsDocumentTypeVariantLocked(string sessionId, VariantIdentity variantIdentity)
        {
            // The lock state is returned as a ResourceIdentity and not as a bool. Its contents are
            // whatever the core IsVariantLocked result converts to.
            ResourceIdentity results = new ResourceIdentity();

            try
            {
                // Uses the same null and empty-Id checks as the other lock methods, so all three
                // reject the same inputs before any channel is opened.
                ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("VariantIdentity Id", variantIdentity.Id);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariantIdentity = variantIdentity.ConvertToCoreModel();
                    var result = client.IsVariantLocked(sessionId, convertedDocumentVariantIdentity);
                    results.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return results;
        }

        /// <summary>
        /// Saves the variant to document types.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <param name="childDocumentTypes">The child document types.</param>
        public void SaveVariantToDocumentTypes(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentTypeIdentityCollection childDocumentTypes)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);
                // Both the variant and the target collection must be non-null. An empty
                // childDocumentTypes passes this check.
                ArgumentValidator.ValidateForNotNull("childDocumentTypes", childDocumentTypes);

                using (var documentTypeVariantServiceClient = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreDocumentTypeVariantServiceChannelFactory())
                {
                    var client = documentTypeVariantServiceClient.CreateChannel();
                    var convertedDocumentVariant = documentTypeVariant.ConvertToCoreModel();
                    // The core collection is created empty, and ConvertCollectionToCoreModel fills
                    // it from childDocumentTypes, so it must exist before that call. An empty SDK
                    // collection leaves it empty, and it is sent to the core service empty.
                    var convertedDocumentTypeIdentities = new DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection();
                    childDocumentTypes.ConvertCollectionToCoreModel(convertedDocumentTypeIdentities);
                    // The converted variant and all target document type identities go to the core
                    // service in one call, and no result is returned.
                    client.SaveVariantToDocumentTypes(sessionId, convertedDocumentVariant, convertedDocumentTypeIdentities);
                }
            }
            catch (Exception ex)
            {
                // Same fault processing as the other methods, so errors from converting the
                // collection are reported in the same way as core errors.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
