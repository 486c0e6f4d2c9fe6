using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Defines methods to manage Project in the repository
    /// </summary>
    public interface IProjectRepository
    {
        /// <summary>
        /// Gets the project information.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        ProjectInfo GetProjectInformation(ResourceIdentity resourceIdentity, ProjectIdentity identity);

        /// <summary>
        /// Gets the project versions.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        VersionCollection GetProjectVersions(ResourceIdentity resourceIdentity, ProjectIdentity identity);

        /// <summary>
        /// Gets the project information collection.
        /// </summary>
        /// <param name="queryingResource">The querying resource.</param>
        /// <param name="getProjectDetails">if set to <c>true</c> [get project details].</param>
        /// <returns></returns>
        ProjectInfoCollection GetProjectInformationCollection(ResourceIdentity queryingResource, bool getProjectDetails);

        /// <summary>
        /// Gets the projectFolder zip.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns></returns>
        Stream GetProjectFolderZip(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns></returns>
        ProjectDefinition GetProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity);

        /// <summary>
        /// Saves the project with new status.
        /// </summary>
        /// <param name="resourceIdentity">The resource requesting the save.</param>
        /// <param name="projectDefinition">The project definition</param>
        /// <param name="newStatus">The new status.</param>
        /// <param name="projectFolderZipStream">The project folder zip stream.</param>
        void SaveProject(ResourceIdentity resourceIdentity, ProjectDefinition projectDefinition, CaptureItemStatus newStatus, Stream projectFolderZipStream);

        /// <summary>
        /// Saves the project with new status.
        /// </summary>
        /// <param name="resourceIdentity">The resource requesting the save.</param>
        /// <param name="projectDefinition">The project definition</param>
        /// <param name="newStatus">The new status.</param>
        void SaveProject(ResourceIdentity resourceIdentity, ProjectDefinition projectDefinition, CaptureItemStatus newStatus);

        /// <summary>
        /// Deletes the project.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="deletePreviousVersions">if set to <c>true</c> [delete previous versions].</param>
        void DeleteProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, bool deletePreviousVersions);

        /// <summary>
        /// Locks the project.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        void LockProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity);

        /// <summary>
        /// Unlocks the project.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        void UnlockProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity);

        /// <summary>
        /// Force unlocks the project.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        void ForceUnlockProject(ProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the document type identity.
        /// </summary>
        /// <param name="classificationGroupIdentity">The classification group identity.</param>
        /// <param name="documentClassName">Name of the document class.</param>
        /// <returns></returns>
        DocumentTypeIdentity GetDocumentTypeIdentity(ClassificationGroupIdentity classificationGroupIdentity, String documentClassName);

        /// <summary>
        /// Gets the document group identity.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns></returns>
        DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Saves the training sets.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="trainingSetZip">The training set zip stream.</param>
        void SaveTrainingSets(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, Stream trainingSetZip);

        /// <summary>
        /// Gets the training sets.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns></returns>
        Stream GetTrainingSets(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the projects with online learning enabled.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required")]
        ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled();

        /// <summary>
        /// Gets the document type identity
        /// </summary>
        /// <param name="id">The document type id</param>
        /// <returns></returns>
        DocumentTypeIdentity GetDocumentTypeIdentityById(string id);

        /// <summary>
        /// Gets the project's count with generative ai used for document type classification.
        /// </summary>
        /// <returns></returns>
        int GetProjectsCountWithGenerativeAiClassificationEnabled();

    }
}
