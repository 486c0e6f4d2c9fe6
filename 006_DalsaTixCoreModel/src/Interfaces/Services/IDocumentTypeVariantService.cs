using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Resources;
using System.ServiceModel;


namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Exposes service actions on document type variant operations.
    /// </summary>
    [ServiceContract]
    public interface IDocumentTypeVariantService
    {
        /// <summary>
        /// Gets a document type variant for the given document variant identity.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">document type id</param>
        /// <param name="documentVariantName">document variant name</param>
        /// <returns>document type variant for the provided identity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentVariantInfo GetDocTypeVariant(string sessionId, string documentTypeId, string documentVariantName);

        /// <summary>
        /// Saves the given document type variant in to the database. 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeVariant">document type detail</param>
        /// <param name="options">The document variant save options.</param>
        /// <returns>returns the saved document variant identity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariantIdentity SaveDocumentTypeVariant(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentVariantOptions options);

        /// <summary>
        /// Add document variant for the given identity. It also validates the collection of variant fields, when a new 
        /// document type is added by copying.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">The document type id of the variant</param>
        /// <param name="documentVariantName">The document variant name</param>
        /// <param name="description">Description</param>
        /// <param name="validFrom">Date value from which the variant is valid</param>
        /// <param name="variantFields">list of variant fields</param>
        /// <returns>variant identity for the newly created variant.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariantIdentity AddDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName,
            string description, DateTime? validFrom, VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// Deletes document variant for the given identity. Deletes for the specific version if provided, else 
        /// tries to delete the latest variant.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">document type id</param>
        /// <param name="documentVariantName">document type variant name</param>
        /// <param name="version">document variant version</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, double version);

        /// <summary>
        /// Updates document variant information.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">document type id</param>
        /// <param name="documentVariantName">document variant name</param>
        /// <param name="newDocumentVariantName">new document variant name</param>
        /// <param name="description">description</param>
        /// <param name="validFrom">date validity of variant</param>
        /// <param name="variantFields">list of variant fields</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName,
            string newDocumentVariantName, string description, DateTime? validFrom, VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// This is used to get a document variant using document name, document version and document activity name 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="documentVariantName">The document variant name</param>
        /// <param name="activityVariantName">The name of activity variant</param>
        /// <returns>A document variant</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ActivityVariantInfo GetActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName);

        /// <summary>
        /// This is used to add a document variant for an activity
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="documentVariantName">The document variant name</param>
        /// <param name="activityVariantName">The activity variant name</param>
        /// <param name="variantFields">List of document variant fields</param>
        /// <returns>The identity of the newly added variant.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ActivityVariantIdentity AddActivityVariant(string sessionId, string documentTypeId, string documentVariantName,
            string activityVariantName, VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// This is used to delete an activity variant
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="documentVariantName">The document variant name</param>
        /// <param name="activityVariantName">The activity variant name</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName);

        /// <summary>
        /// This is used to update an activity variant
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="documentVariantName">The document variant name</param>
        /// <param name="activityVariantName">The activity variant name</param>
        /// <param name="newActivityVariantName">The new activity variant name</param>
        /// <param name="variantFields">List of document variant fields</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName, string newActivityVariantName, VariantFieldSummaryCollection variantFields);

        /// <summary>
        /// Gets the document type variant for the given identity
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">The variant identity</param>
        /// <returns>The document type variant</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentTypeVariant GetDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the document type variant ids for the given document type
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeIdentity">Document type identity</param>
        /// <returns>document variant summary for the document type</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariantSummaryCollection GetDocumentTypeVariants(string sessionId,
            DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Copy an existing activity variant
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentVariantIdentity">Identity for the document variant to which the activity variant belongs</param>
        /// <param name="activityVariantIdentity">Identity for the activity variant to be copied</param>
        /// <returns>The copy of the document variant</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentTypeActivityVariant CopyActivityVariant(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity);

        /// <summary>
        /// Add activity variant to a Document variant using the parameters provided in the DocumentTypeActivityVariant.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="activityVariant">The activity variant containing the default properties of the document variant to be added and also the copy of the activity variant to be added.</param>
        /// <returns>Returns the details of the added activity variant</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ActivityVariantIdentity AddActivityVariantUsingActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant);

        /// <summary>
        /// Update activity variant using the parameters provided in the DocumentTypeActivityVariant.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="activityVariant">The activity variant containing the default properties of the document variant to be added and also the copy of the activity variant to be updated.</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateActivityVariantUsingActivityVariant(string sessionId, DocumentTypeActivityVariant activityVariant);

        /// <summary>
        /// This is used to delete an activity variant using document variant identity and activity variant identity
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentVariantIdentity">Identity for the document variant to which the activity variant belongs</param>
        /// <param name="activityVariantIdentity">Identity for the activity variant to be deleted</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteActivityVariantUsingIdentity(string sessionId, VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity);

        /// <summary>
        /// Gets all activity variants for a given document variant
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">Identity for the document variant</param>
        /// <returns>The collection of activity variants</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Deletes the given variant details.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">Identity for the document variant to delete</param>
        /// <param name="isRetention">The retention variant uncheck status.</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default parameter is required")]
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteDocumentTypeVariantUsingIdentity(string sessionId, VariantIdentity variantIdentity, bool isRetention = false);

        /// <summary>
        /// Copies document type variant.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">identity of variant to copy.</param>
        /// <returns>Copied document type variant id.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentTypeVariant CopyDocumentTypeVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets Latest active document type variant.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantName">Variant name.</param>
        /// <param name="documentTypeId">docType identity.</param>        
        /// <returns>Latest active document type variant.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DocumentTypeVariant GetLatestActiveDocumentTypeVariant(string sessionId, string variantName, string documentTypeId);

        /// <summary>
        /// This will return the specified docType names active variants.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantNames">Names of the variants.</param>
        /// <param name="docTypeIdentities">Identities of the document types.</param>
        /// <returns>Latest active document type variants.</returns>
        DocumentTypeVariantCollection GetNamedLatestActiveDocVariants(string sessionId, System.Collections.Generic.ICollection<string> variantNames, DocumentTypeIdentityCollection docTypeIdentities);

        /// <summary>
        /// Locks the Given Document Type Variant. 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">Identity for the document variant to lock</param>		
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void LockVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Unlocks the Given Document Type Variant.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">Identity for the document variant to unlock</param>
        /// <param name="force">If true, lock is ignored and released, irrespective of who took the lock</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UnlockVariant(string sessionId, VariantIdentity variantIdentity, bool force);

        /// <summary>
        /// Gets the identity details of the document variant which has locked this Document Type Variant. If no one has
        /// taken a lock, returns the information with null values.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="variantIdentity">Identity for the document variant</param>
        /// <returns>Identity of resource that locked the variant.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ResourceIdentity IsVariantLocked(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the visible DocType fields based on the active field properties configured.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="docTypeId">The active doctype id.</param>
        /// <param name="documentVariantName">The document variant name.</param>
        /// <param name="variantVersion">The document variant version.</param>
        /// <returns>DocumentTypeField collection</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string sessionId, string docTypeId, string documentVariantName, double variantVersion);

        /// <summary>
        /// Gets the fields of the given document type.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="docTypeId">The doctype id.</param>
        /// <returns>DocumentTypeField collection</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariantFieldIdentityCollection GetDocumentTypeFields(string sessionId, string docTypeId);

        /// <summary>
        /// Saves the given document type variant to the provided child document types.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="documentTypeVariant">The document type variant to save.</param>
        /// <param name="childDocumentTypes">The child document types to save the variant to.</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void SaveVariantToDocumentTypes(string sessionId, DocumentTypeVariant documentTypeVariant, DocumentTypeIdentityCollection childDocumentTypes);

        /// <summary>
        /// Gets the document variant identity based on the provided unique id.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="uniqueId">The unique id of the document variant.</param>
        /// <returns>Document variant identity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariantIdentity GetDocumentVariantToDelete(string sessionId, string uniqueId);
    }
}
