namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Variant;
    using Agility.Sdk.Model.Resources;
    using DalsaTix.Integration.Common.ErrorHandling;
    
    /// <summary>
    /// Document Variant Service.
    /// </summary>
    [ServiceContract(Name = "IDocumentVariantService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDocumentVariantService
    {
        /// <summary>
        /// Saves the document type variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <param name="options">The options.</param>
        /// <returns>Document Variant Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantIdentity SaveDocumentTypeVariant(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentVariantOptions options);

        /// <summary>
        /// Gets the document type variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <returns>Document Variant</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeVariant GetDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the document type variants.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Variant Summary Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantSummaryCollection GetDocumentTypeVariants(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Copies the activity variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        /// <returns>The new document type activity variant</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeActivityVariant CopyActivityVariant(
            string sessionId, 
            VariantIdentity documentVariantIdentity, 
            ActivityVariantIdentity activityVariantIdentity);

        /// <summary>
        /// Adds the activity variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activityVariant">The activity variant.</param>
        /// <returns>Activity Variant Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityVariantIdentity AddActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant);

        /// <summary>
        /// Updates the activity variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activityVariant">The activity variant.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant);

        /// <summary>
        /// Deletes the activity variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteActivityVariant(
            string sessionId, 
            VariantIdentity documentVariantIdentity, 
            ActivityVariantIdentity activityVariantIdentity);

        /// <summary>
        /// Gets the activity variant summary collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <returns>Activity Variant Summary Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Deletes the document type variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Copies the document type variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity of the document variant to copy.</param>
        /// <returns>The new document type variant</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeVariant CopyDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Locks the document type variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Unlocks the document type variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity, bool force);

        /// <summary>
        /// This checks if the variant is locked.
        /// </summary>
        /// <param name="sessionId">The Session ID.</param>
        /// <param name="variantIdentity">The Variant Identity.</param>
        /// <returns>The identity of the lock owner.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsDocumentTypeVariantLocked(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Saves to a small list of document types
        /// </summary>
        /// <param name="sessionId">The Session ID.</param>
        /// <param name="documentTypeVariant">The variant</param>
        /// <param name="childDocumentTypes">The collection of document type ids</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveVariantToDocumentTypes(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentTypeIdentityCollection childDocumentTypes);
    }
}
