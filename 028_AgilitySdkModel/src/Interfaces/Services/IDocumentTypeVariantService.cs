namespace Agility.Sdk.Model.Interfaces.Services
{
    using System;
    using System.ServiceModel;

    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Variant;
    using Agility.Sdk.Model.Resources;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Defines the service contract for document variant services.
    /// </summary>
    [ServiceContract(Name = "IDocumentTypeVariantService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDocumentTypeVariantService
    {
        /// <summary>
        /// Retrieves details of an existing document variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <returns>Returns the document variant with the specified name.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentVariantInfo GetDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName);

        /// <summary>
        /// Adds the a new document type variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">Document Type ID.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="description">The description.</param>
        /// <param name="validFrom">The date from which the variant becomes valid.</param>
        /// <param name="variantFields">The variant fields.</param>
        /// <returns>Variant Identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantIdentity AddDocumentTypeVariant(string sessionId, 
            string documentTypeId, 
            string documentVariantName, 
            string description, 
            DateTime? validFrom, 
            VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// Deletes the document type variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">Document type id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="version">The version.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, double version);

        /// <summary>
        /// Updates the document type variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">Document Type Id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="newDocumentVariantName">New name of the document variant (if null, we ignore it).</param>
        /// <param name="description">The description.</param>
        /// <param name="validFrom">The date from which the variant becomes valid.</param>
        /// <param name="variantFields">The variant fields.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentTypeVariant(
                    string sessionId, 
                    string documentTypeId, 
                    string documentVariantName, 
                    string newDocumentVariantName,
                    string description, 
                    DateTime? validFrom, 
                    VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// Retrieves details of an existing activity variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="activityVariantName">Name of the activity variant.</param>
        /// <returns>Returns the details of the specified activity variant.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityVariantInfo GetActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName);

        /// <summary>
        /// Adds the a new activity variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">The document type id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="activityVariantName">Name of the activity variant.</param>
        /// <param name="variantFields">The variant fields.</param>
        /// <returns>Activity Variant Identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityVariantIdentity AddActivityVariant(string sessionId, 
            string documentTypeId, 
            string documentVariantName, 
            string activityVariantName, 
            VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// Deletes the activity variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">Document type id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="activityVariantName">Name of the activity variant.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName);

        /// <summary>
        /// Updates the activity type variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="documentTypeId">Document Type Id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="activityVariantName">Name of the activity variant.</param>
        /// <param name="newActivityVariantName">New name of the activity variant (if null, we ignore it).</param>
        /// <param name="variantFields">The variant fields.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityVariant(
            string sessionId,
            string documentTypeId,
            string documentVariantName,
            string activityVariantName,
            string newActivityVariantName,
            VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// Gets the visible document type fields for a variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="docTypeId">The document type id.</param>
        /// <param name="documentVariantName">The document variant name.</param>
        /// <param name="variantVersion">The variant version.</param>
        /// <returns>The document type field list</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string sessionId, string docTypeId, string documentVariantName, double variantVersion);

        /// <summary>
        /// Gets the document type fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="docTypeId">The document type id.</param>
        /// <returns>The document type field list</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantFieldIdentityCollection GetDocumentTypeFields(string sessionId, string docTypeId);
    }
}
