using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary for perfroming variant operations
    /// </summary>    
    public interface IDocumentTypeVariantRepository
    {
        /// <summary>
        /// Add DocumentTypeVariants to system 
        /// </summary>
        /// <param name="documentTypeVariants">collection of DocumentTypeVariants objects</param>
        /// <param name="lastModifiedResource">resource identity of the last modified resource resource identity of the lastmodified by user</param>
        /// <returns>collection of ProcessImportItemValidationData objects</returns>
        ProcessImportItemValidationData AddDocumentTypeVariants(DocumentTypeVariantCollection documentTypeVariants, ResourceIdentity lastModifiedResource);

        /// <summary>
        /// Locks a variant so no one else can use it until it is unlocked
        /// </summary>
        /// <param name="variantIdentity">Identity of variant</param>
        /// <param name="resourceIdentity">ResourceIdentity paramvalue</param>
        void LockVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Unlocks a variant so others may use it
        /// </summary>
        /// <param name="variantIdentity">Identity of variant</param>
        /// <param name="force">Whether to force the variant to be checked out</param>
        /// <param name="resourceIdentity">ResourceIdentity detail</param>
        void UnlockVariant(VariantIdentity variantIdentity, bool force, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Checks if the variant is locked or not
        /// </summary>
        /// <param name="variantIdentity">Identity of variant</param>
        /// <returns>Identity of the resource that locked the variant</returns>
        ResourceIdentity IsVariantLocked(VariantIdentity variantIdentity);

        /// <summary>
        /// Adds a DocumentTypeVariant to the system
        /// </summary>
        /// <param name="documentTypeVariant">DocumentTypeVariant object</param>
        /// <param name="isImport">true if the document is imported</param>
        /// <returns>Identity of DocumentTypeVariant</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        VariantIdentity SaveDocumentTypeVariant(DocumentTypeVariant documentTypeVariant, bool isImport = false);

        /// <summary>
        /// Gets a specific DocumentTypeVariant from the system
        /// </summary>
        /// <param name="variantIdentity">DocumentTypeVariant Identity object</param>
        /// <returns>DocumentType object</returns>
        DocumentTypeVariant GetDocumentTypeVariant(VariantIdentity variantIdentity);

        /// <summary>
        ///  Gets the latest active DocumentTypeVariant
        /// </summary>
        /// <param name="variantName">variant name</param>
        /// <param name="documentTypeId">document id</param>
        /// <returns>latest active document type variant</returns>
        DocumentTypeVariant GetLatestActiveDocumentTypeVariant(string variantName, string documentTypeId);

        /// <summary>
        ///  Gets the latest DocumentTypeVariant identity
        /// </summary>
        /// <param name="documentTypeId">document id</param>
        /// <param name="documentTypeVersion">document version</param>
        /// <param name="variantName">variant name</param>
        /// <returns>latest document type variant identity</returns>
        VariantIdentity GetLatestDocumentTypeVariantIdentity(string variantName, string documentTypeId, double documentTypeVersion);

       /// <summary>
        /// Gets the latest Active and above DocumentTypeVariants of a given DocumentTypeVariant Id.
        /// </summary>
        /// <param name="documentTypeId">DocumentType Id</param>
        /// <returns>latest DocumentTypeVariants</returns>
        DocumentTypeVariantCollection GetLatestActiveAndAboveDocumentTypeVariants(string documentTypeId);

        /// <summary>
        ///  Gets the latest DocumentTypeActivityVariant
        /// </summary>
        /// <param name="variantIdentity">variant identity</param>
        /// <returns>latest document type activity variant collection</returns>
        DocumentTypeActivityVariantCollection GetLatestDocumentTypeActivityVariants(VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the latest Active DocumentTypeVariants for a given DocumentTypeVariant Id.
        /// If the latest version of DocumentTypeVariants is in Inprogress/Pendingdelete/Savedasnewversion state it returns NULL
        /// </summary>
        /// <param name="variantNames">DocumentTypeVariant Names</param>
        /// <param name="documentTypeIdentity">DocumentTypeVariant Id</param>
        /// <returns>Collection of DocumentTypes</returns>
        DocumentTypeVariantCollection GetNamedLatestActiveDocVariants(ICollection<string> variantNames, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Gets all the DocumentTypeVariants of a given documentTypeVariantversion and Id
        /// </summary>
        /// <param name="documentTypeId">DocumentTypeVariant Id</param>
        /// <returns>latest DocumentTypeVariants</returns>
        DocumentTypeVariantCollection GetLatestDocumentTypeVariants(string documentTypeId);

        /// <summary>
        /// Gets the latest DocumentTypeVariantSummaries based on the specified conditions
        /// </summary>
        /// <param name="documentTypeIdentity"> Document Type Id </param>
        /// <returns>Collection of DocumentTypeVariant Summary</returns>
        VariantSummaryCollection GetLatestDocumentTypeVariantSummaries(DocumentTypeIdentity documentTypeIdentity);     

        /// <summary>
        /// Search for Document Variants
        /// </summary>
        /// <param name="documentGroupFilter">document group filter</param>
        /// <returns>Returns Result Collection for the search paramters</returns>
        SearchArtifactsResultCollection SearchDocumentVariants(DocumentGroupFilter documentGroupFilter);

        /// <summary>
        /// Search for Document Types
        /// </summary>
        /// <param name="documentGroupFilter">document group filter</param>
        /// <returns>Returns Result Collection for the search paramters</returns>
        SearchArtifactsResultCollection SearchDocumentTypes(DocumentGroupFilter documentGroupFilter);

        /// <summary>
        /// Searches the data activity variant
        /// </summary>
        /// <param name="documentGroupFilter">document group filter</param>
        /// <returns>Activity variants identities</returns>
        SearchArtifactsResultCollection SearchActivityVariants(DocumentGroupFilter documentGroupFilter);

        /// <summary>
        /// Gets all the DocumentTypeVariant Summaries for a given DocumentType identity
        /// </summary>
        /// <param name="documentTypeIdentity">DocumentTypeVariant Identity</param>
        /// <returns>Collection of DocumentTypeVariant Summary</returns>
        VariantSummaryCollection GetAllDocumentTypeVariantSummariesForVersion(DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Copys the specified DocumentTypeActivityVariant in a DocumentTypeVariant into a new DocumentTypeActivityVariant in the same DocumentTypeVariant.
        /// </summary>
        /// <param name="documentVariantIdentity">DocumentTypeVariant identity</param>
        /// <param name="activityVariantIdentity">DocumentTypeActivityVariant identity to copy</param>
        /// <returns>Copy of the specified DocumentTypeActivityVariant</returns>
        DocumentTypeActivityVariant CopyActivityVariant(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity);

        /// <summary>
        /// Adds the specified DocumentTypeActivityVariant to an existing DocumentTypeVariant.
        /// </summary>
        /// <param name="activityVariant">DocumentTypeActivityVariant to add.  The specified variant DocumentTypeVariant must already exist.</param>
        /// <returns>Identity of the DocumentTypeActivityVariant</returns>
        ActivityVariantIdentity AddActivityVariant(DocumentTypeActivityVariant activityVariant);

        /// <summary>
        /// Updates a specific DocumentTypeActivityVariant in an existing DocumentTypeVariant.
        /// </summary>
        /// <param name="activityVariant">DocumentTypeActivityVariant containing data to update.  If the variant does not exist, an exception will be thrown.</param>
        void UpdateActivityVariant(DocumentTypeActivityVariant activityVariant);

        /// <summary>
        /// Deletes the specified DocumentTypeActivityVariant from an existing DocumentTypeVariant.
        /// </summary>
        /// <param name="documentVariantIdentity">The DocumentTypeVariant identity</param>
        /// <param name="activityVariantIdentity">The DocumentTypeActivityVariant identity</param>
        void DeleteActivityVariant(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity);

        /// <summary>
        /// Retrieves the ActivityVariant summary collection for a given document variant. If the 
        /// document variant does not exist, null will be returned
        /// </summary>
        /// <param name="variantIdentity">Document variant identity</param>
        /// <returns>Activity variant summary collection</returns>
        ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(VariantIdentity variantIdentity);

        /// <summary>
        /// Deletes a specified DocumentTypeVariant from the system
        /// </summary>
        /// <param name="variantIdentity">DocumentTypeVariant identity</param>
        /// <param name="deleteSpecificVersion">True if specific version needs to be deleted</param>
        void DeleteDocumentTypeVariant(VariantIdentity variantIdentity, bool deleteSpecificVersion);

        /// <summary>
        /// Copies a specified DocumentTypeVariant to a new identity in the database.
        /// </summary>
        /// <param name="variantIdentity">DocumentTypeVariant identity</param>
        /// <param name="resource">Resource identity</param>
        /// <returns>Copy of DocumentTypeVariant</returns>
        DocumentTypeVariant CopyDocumentTypeVariant(VariantIdentity variantIdentity, ResourceIdentity resource);

        /// <summary>
        /// Gets all the latest identity of document variants in the system.
        /// </summary>
        /// <returns>Document variant collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Naming is correct")]
        VariantSummaryCollection GetAllDocumentTypeVariants();

        /// <summary>
        /// Gets the maximum version of a Document Type Variant
        /// </summary>
        /// <param name="identity">The variant identity</param>
        /// <returns>Maximum version of the document type variant</returns>
        double GetMaximumVariantVersion(VariantIdentity identity);

        /// <summary>
        /// Get the document data with the appropriate control for a given variant name
        /// </summary>
        /// <param name="docTypeId">The documentname</param>
        /// <param name="documentVariantName">The variant name</param>
        /// <param name="variantVersion">Version of the Variant</param>
        /// <returns>Id's of all the fields that should be displayed</returns>
        VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string docTypeId, string documentVariantName, double variantVersion);

        /// <summary>
        /// Gets the list of datavariants that needs to be deleted
        /// </summary>
        /// <param name="numberToRetain">number of versions that needs to be retained</param>
        /// <returns>Collection of DocumentTypeVariantIdentity</returns>
        VariantIdentityCollection GetDocumentVariantsToDelete(short numberToRetain);

        /// <summary>
        /// Gets the unreferenced document variants for a given uniqueId(Used in purging)
        /// </summary>
        /// <param name="uniqueId">UniqueId of a document variant</param>
        /// <returns>DocumentTypeVariantIdentity</returns>
        VariantIdentity GetDocumentVariantToDelete(string uniqueId);
    }
}
