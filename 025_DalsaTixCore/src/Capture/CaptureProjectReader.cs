using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Reader for handling the persistence of Captures.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class CaptureProjectReader
    {
        #region Document Group Identity

        /// <summary>
        /// Get the document group identity.
        /// </summary>
        /// <param name="documentTypeIdentity"></param>
        /// <returns>The document group identity.</returns>
        public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity)
        {
            // Stays null when the repository finds nothing, and is returned as is; no lookup or
            // default is tried here.
            DocumentGroupIdentity result = null;

            // Suppress runs the query outside any ambient transaction, so a read never enlists in
            // or blocks on a caller's open transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateCaptureProjectRepository().GetDocumentGroupIdentity(documentTypeIdentity);
                // Complete is reached only when the query returns; an exception skips it and
                // propagates to the caller unchanged.
                scope.Complete();
            }

            return result;
        }

        #endregion

        #region Document Type Identity

        /// <summary>
        /// Get the document type identity.
        /// </summary>
        /// <param name="classificationGroupIdentity"></param>
        /// <param name="documentClassName"></param>
        /// <returns>The document type defintion.</returns>
        public DocumentTypeIdentity GetDocumentTypeIdentity(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            DocumentTypeIdentity result = null;

            // Same suppressed scope as the group lookup, so this read stays outside any caller's
            // transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The class name is passed through as given; matching it within the classification
                // group is left entirely to the repository.
                result = RepositoryFactory.CreateCaptureProjectRepository().GetDocumentTypeIdentity(classificationGroupIdentity, documentClassName);
                scope.Complete();
            }

            return result;
        }

        #endregion // Document Type Identity

        #region Project Resource Queries

        /// <summary>
        /// Gets the resource folder zip for a project.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="resourceIdentity">The master folder resource.</param>
        /// <returns>A stream to the Zip file with the resource folder.</returns>
        public Stream GetProjectFolderZip(ProjectIdentity projectIdentity, ResourceIdentity resourceIdentity)
        {
            Stream data = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository takes the resource first and the project second, the reverse of
                // this method's parameters; swapping them here would compile when the types allow
                // it.
                data = RepositoryFactory.CreateCaptureProjectRepository().GetProjectFolderZip(resourceIdentity, projectIdentity);
                scope.Complete();
            }

            // The stream is returned after the scope is disposed, so it must not rely on that
            // scope's transaction; the caller owns it and must dispose it.
            return data;
        }

        /// <summary>
        /// Gets the versions of a Project.
        /// </summary>
        /// <param name="projectIdentity">The project identity. The version part is not needed, since it returns all the versions.</param>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <returns>The versions found for the projet. If the main project is missing or something, this will come back as empty.</returns>
        public VersionCollection GetProjectVersions(ProjectIdentity projectIdentity, ResourceIdentity resourceIdentity)
        {
            VersionCollection versions = null;

            // Every version of the project is read under one suppressed scope, so the list is not
            // tied to the caller's transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Argument order is reversed relative to this method's signature: resource first,
                // then project.
                versions = RepositoryFactory.CreateCaptureProjectRepository().GetProjectVersions(resourceIdentity, projectIdentity);
                scope.Complete();
            }

            return versions;
        }

        /// <summary>
        /// Returns a data project representing the exact version and revision of a project.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <returns>An instance of the project definition that is currently on the repository for the requested project. Null if it's not found.</returns>
        public ProjectDefinition GetProject(ProjectIdentity projectIdentity, ResourceIdentity resourceIdentity)
        {
            ProjectDefinition projectDefinition = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // A missing project comes back as null rather than an exception, so callers must
                // check the result.
                projectDefinition = RepositoryFactory.CreateCaptureProjectRepository().GetProject(resourceIdentity, projectIdentity);
                scope.Complete();
            }

            return projectDefinition;
        }

        /// <summary>
        /// Returns the information of the exact version and revision of a project.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <returns>The project information that is currently on the repository for the requested project. Null if it's not found.</returns>
        public ProjectInfo GetProjectInformation(ProjectIdentity projectIdentity, ResourceIdentity resourceIdentity)
        {
            ProjectInfo projectInfo = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Resource and project are again passed in reversed order; a null result means no
                // matching project information.
                projectInfo = RepositoryFactory.CreateCaptureProjectRepository().GetProjectInformation(resourceIdentity, projectIdentity);
                scope.Complete();
            }

            return projectInfo;
        }

        /// <summary>
        /// Gets the collection of available projects for use during export.
        /// </summary>
        /// <param name="queryingResource">The resource to do the query for and determines what the projects returned are.</param>
        /// <param name="getProjectDetails">True if we want to to load the project binary details.</param>
        /// <returns>A collection of available projects. Empty collection is returned if there are none.</returns>
        public ProjectInfoCollection GetProjectInformationCollection(ResourceIdentity queryingResource, bool getProjectDetails)
        {
            ProjectInfoCollection projectTypes = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // getProjectDetails is forwarded unchanged; when true the binary project details
                // are loaded too, which makes the result larger.
                projectTypes = RepositoryFactory.CreateCaptureProjectRepository().GetProjectInformationCollection(queryingResource, getProjectDetails);
                scope.Complete();
            }

            return projectTypes;
        }

        /// <summary>
        /// Gets the training data for a project.
        /// </summary>
        /// <param name="projectIdentity">The project to retrieve.</param>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <returns>Returns a zip as a stream. Caller is responsible to close.</returns>
        public Stream GetTrainingSets(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            // No transaction scope wraps this read, unlike the other queries here, so it runs in
            // whatever ambient transaction the caller has; the returned stream must be closed by
            // the caller.
            return RepositoryFactory.CreateCaptureProjectRepository().GetTrainingSets(resourceIdentity, projectIdentity);
        }


        /// <summary>
        /// At startup, get the projects that have online learning enabled currently.
        /// </summary>
        /// <returns>A collection of project identities that have online learning enabled. Will not be versioned in the identities.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required")]
        public ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled()
        {
            ProjectIdentityCollection onlineLearningProjects = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Intended for startup; the identities returned carry no version, so callers must
                // resolve a version before loading a project.
                onlineLearningProjects = RepositoryFactory.CreateCaptureProjectRepository().GetProjectsWithOnlineLearningEnabled();
                scope.Complete();
            }

            return onlineLearningProjects;
        }

        /// <summary>
        /// Gets the document type bu id.
        /// </summary>
        /// <param name="documentTypeId">The document type id.</param>
        /// <returns>The document type identity.</returns>
        public DocumentTypeIdentity GetDocumentTypeIdentityById(string documentTypeId)
        {
            DocumentTypeIdentity result = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The id string is forwarded unvalidated; null or empty handling is left to the
                // repository.
                result = RepositoryFactory.CreateCaptureProjectRepository().GetDocumentTypeIdentityById(documentTypeId);
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the count of projects for which the Generative AI Classification is enabled.
        /// </summary>
        /// <returns>The count of projects for which the Generative AI Classification is enabled.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required")] 
        public int GetProjectsWithGenerativeAiClassificationEnabled()
        {
            // Starts at zero, and that is only returned if the scope body fails to assign, which
            // an exception would prevent anyway.
            int result = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Returns a count, not identities, despite the method name.
                result = RepositoryFactory.CreateCaptureProjectRepository().GetProjectsCountWithGenerativeAiClassificationEnabled();
                scope.Complete();
            }

            return result;
        }
        #endregion
    }
}
