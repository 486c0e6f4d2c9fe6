namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Specialized;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Capture;
    public interface ICaptureSolutionRepository
    {
        /// <summary>
        /// Retrieves a capture solution summary collection based on the capture solution filter
        /// </summary>
        /// <param name="captureSolutionFilter">The filter.</param>
        /// <param name="resourceIdentity">The resource identity - the user under whose authentication this call is being made.</param>
        /// <returns>CaptureSolutionSummaryCollection object</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        CaptureSolutionSummaryCollection GetCaptureSolutions(CaptureSolutionFilter captureSolutionFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Retrieves a CaptureSolutionSummary based on the CaptureSolutionIdentity
        /// </summary>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity object</param>
        /// <returns>CaptureSolutionSummary object</returns>
        CaptureSolutionSummary GetCaptureSolutionSummary(CaptureSolutionIdentity captureSolutionIdentity);

        /// <summary>
        /// Retrieves the capture solution image identity for a given process identity
        /// </summary>
        /// <param name="processIdentity">process identity</param>
        /// <returns>AssetIdentity object</returns>
        AssetIdentity GetCaptureSolutionImage(ProcessIdentity processIdentity);

        /// <summary>
        /// Retrieves the capture solution domain model
        /// </summary>
        /// <param name="identity">CaptureSolutionIdentity object</param>
        /// <param name="resourceIdentity">Resource identity of the user performing read operation (optional)</param>
        /// <returns>CaptureSolution object</returns>
        CaptureSolution GetCaptureSolution(CaptureSolutionIdentity identity, ResourceIdentity resourceIdentity);
        
        /// <summary>
        /// Save the capture solution onto the database.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object</param>
        /// <param name="captureSolution">CaptureSolution object to be saved</param>
        /// <returns>CaptureSolutionIdentity object</returns>
        CaptureSolutionIdentity SaveCaptureSolution(ResourceIdentity resourceIdentity, CaptureSolution captureSolution);

        /// <summary>
        /// Checkin the Process user interface onto the database.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object</param>
        /// <param name="captureSolution">CaptureSolution object to be published</param>
        void PublishCaptureSolution(ResourceIdentity resourceIdentity, CaptureSolution captureSolution);
        
        /// <summary>
        /// Deletes a capture solution from the database.
        /// </summary>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity object</param>
        /// <param name="deleteAllVersions">If true, all versions of the object are to be deleted.</param>
        void DeleteCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions);

        /// <summary>
        /// Lock the capture solution so that the user can do modifications.
        /// </summary>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity object</param>
        /// <param name="resourceIdentity">User requesting for lock</param>
        void LockCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Unlock the capture solution so that others can do modifications.
        /// </summary>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity object</param>
        /// <param name="resourceIdentity">User requesting for unlock</param>
        void UnlockCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Forceful unlock of the capture solution allowing others to do modifications.
        /// </summary>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity object</param>
        void ForceUnlockCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity);

        /// <summary>
        /// Get any artefacts that depend on this capture solution
        /// </summary>
        /// <param name="captureSolutionIdentity">CaptureSolutionIdentity object</param>
        /// <param name="allVersions">do we fetch for all versions of the SP</param>
        /// <returns>CaptureSolutionArtefacts object. </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        CaptureSolutionArtefacts GetAssociatedArtefacts(CaptureSolutionIdentity captureSolutionIdentity, bool allVersions);

        /// <summary>
        /// Checks in the database if there is no object exists for the given name and is not present in the given Id
        /// </summary>
        /// <param name="captureSolutionId">CaptureSolution Id.</param>
        /// <param name="captureSolutionName">CaptureSolution name.</param>
        void CheckIsNameInUseForAnotherCaptureSolution(string captureSolutionId, string captureSolutionName);

        /// <summary>
        /// Get the maximum version for the given capture solution, excluding the given capture solution in calculation,
        /// </summary>
        /// <param name="captureSolutionId">Capture Solution Id.</param>
        /// <param name="nextMajorVersion">To indicate whether it's required to find next major version or next minor version.</param>
        /// <returns>Fetches the latest version for the given capture solution, </returns>
        double GetCaptureSolutionMaxVersion(string captureSolutionId, bool nextMajorVersion);

        /// <summary>
        /// Check if the document group with the identity provided is checked out or not
        /// </summary>
        /// <param name="documentGroupIdentity">Document group identity</param>
        /// <returns>null if the group is checked in. Lock owner resource identity otherwise. </returns>
        ResourceIdentity IsDocumentGroupLocked(DocumentGroupIdentity documentGroupIdentity);

        /// <summary>
        /// Check if the pattern table with the identity provided is checked out or not
        /// </summary>
        /// <param name="classificationGroupIdentity">Classification group identity</param>
        /// <returns>null if the group is checked in. Lock owner resource identity otherwise. </returns>
        ResourceIdentity IsClassificationGroupLocked(ClassificationGroupIdentity classificationGroupIdentity);

        /// <summary>
        /// Check if the capture solution with the identity provided is checked out or not
        /// </summary>
        /// <param name="captureSolutionIdentity">Capture solution identity</param>
        /// <returns>null if the group is checked in. Lock owner resource identity otherwise. </returns>
        ResourceIdentity IsCaptureSolutionLocked(CaptureSolutionIdentity captureSolutionIdentity);

        /// <summary>
        /// Check if the document group or classification group or table specified is used in any of the already saved capture solutions
        /// </summary>
        /// <param name="artefactType">DocumentGroup/Classification Group/DataExtractionTable</param>
        /// <param name="artefactId">CaptureId of the artefact</param>
        /// <returns>True if the artefact is in one of the capture solutions. false otherwise.</returns>
        CaptureSolutionIdentityCollection IsArtefactInCaptureSolution(CaptureSolutionArtefactType artefactType, string artefactId);

        /// <summary>
        /// Add an artefact to the list of dependencies for the capture solution.
        /// </summary>
        /// <param name="captureSolutionIdentity">Capture solution identity</param>
        /// <param name="artefactType">Document Group/Classification group/language file/Table </param>
        /// <param name="artefactId">Artefact unique identifier.</param>
        void AddAssociationToDB(CaptureSolutionIdentity captureSolutionIdentity, CaptureSolutionArtefactType artefactType, string artefactId);

        /// <summary>
        /// Remove an artefact from the list of dependencies for the capture solution.
        /// </summary>
        /// <param name="captureSolutionIdentity">Capture solution identity</param>
        /// <param name="artefactId">Artefact unique identifier.</param>
        /// <param name="deleteAllAssociations">If true, capture just the Id to include in the response to the html responder</param>
        /// <param name="deleteAllVersions">Remove this association in all versions of the capture solution.</param>
        void RemoveAssociationFromDB(CaptureSolutionIdentity captureSolutionIdentity, string artefactId, bool deleteAllAssociations, bool deleteAllVersions);

        /// <summary>
        /// Returns the folder ids used by all folders present in all the training document folders
        /// </summary>
        /// <returns>Collection of string, where each string is a folder id.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="a property is not appropriate")]
        StringCollection GetAllTrainingDocumentsFolderIds();

        /// <summary>
        /// retrieves the total number of quick capture solutions in the database.
        /// </summary>
        int GetNumberOfQuickCaptureSolutions();
        
        /// <summary>
        /// Check if the capture solution has been saved or not.
        /// </summary>
        /// <param name="identity">CaptureSolutionIdentity object</param>
        /// <returns>True if the cs has been saved. False otherwise.</returns>
        bool HasCaptureSolutionBeenSaved(CaptureSolutionIdentity identity);

        /// <summary>
        /// Get the value of the package id if it has been set for Azure Blob Storage
        /// </summary>
        /// <param name="captureSolutionId">Capture Solution id</param>
        /// <returns>Package id if set, empty string otherwise</returns>
        string GetPackageId(string captureSolutionId);

        /// <summary>
        /// Get the value of the access key if it has been set for Azure Blob Storage
        /// </summary>
        /// <param name="captureSolutionId">Capture Solution id</param>
        /// <returns>Azure Blob Storage access key if set, empty string otherwise</returns>
        string GetAzureBlobStorageAccessKey(string captureSolutionId);

        /// <summary>
        /// Changes the encryption key from old security key to new security key
        /// </summary>
        /// <param name="oldSecurityKey">Old security key</param>
        /// <param name="newSecurityKey">New security key</param>
        void EncryptWithNewSecurityKey(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// Get the number of capture solution configured for gen ai
        /// </summary>
        /// <returns>Number of capture solution configured for gen ai</returns>
        int GetNumberOfCaptureSolutionsEnabledForGenAiClassification();
    }
}
