using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using System.IO;
using System.Transactions;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Writer for handling the persistence of Captures.
    /// </summary>
    public class CaptureProjectWriter
    {
        #region Project Methods

        /// <summary>
        /// Saves a project.
        /// </summary>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <param name="projectData">The project to save.</param>
        public void SaveProject(ResourceIdentity resourceIdentity, ProjectData projectData)
        {
            // Both the project data and its definition are dereferenced below, so they are checked
            // before any transaction is opened.
            ArgumentValidator.ValidateForNotNull("projectData", projectData);
            ArgumentValidator.ValidateForNotNull("projectData def", projectData.ProjectDefinition);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // Required joins a caller's transaction if one exists, so the project save and the
            // variant updates commit or roll back together.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, ApplicationSettings.CustomDatabaseTimeoutInSeconds))
            {
                DocumentGroup previousDocumentGroup = null;
                // Only Capture Classification v1/v2 projects support the legacy variants manager.
                bool isVariantsManagerEnabled = false;
                ITransConfigRepository transConfigRepository = RepositoryFactory.CreateCaptureConfigurationRepository();
                // Only these two project types go through the variants handling; every other type
                // saves the project alone.
                if ( projectData.ProjectDefinition.Info.ProjectType == ProjectType.Capture ||
                    projectData.ProjectDefinition.Info.ProjectType == ProjectType.CaptureForParallelProcessing)
                {
                    isVariantsManagerEnabled = true;
                    DocumentGroupIdentity identity = new DocumentGroupIdentity()
                    {
                        Id = projectData.ProjectDefinition.Identity.Id,
                        Version = projectData.ProjectDefinition.Identity.Version
                    };
                    // When the class is edited and variant manager is not enabled then there will be no entry in DocumentGroup table.
                    // Hence, wraping the GetDocumentGroup call in try catch as it the legitimate flow for the class edit operation w/o variant manager enable.
                    try
                    {
                        // Read before the save so the prior child-variant lists can be compared
                        // with the updated group afterwards.
                        previousDocumentGroup = transConfigRepository.GetDocumentGroup(identity);
                    }
                    catch(UserException e)
                    {
                        // DocumentGroupNotFound is expected when the variant manager was never
                        // enabled; previousDocumentGroup then stays null. Any other error ends the
                        // save.
                        if(e.ErrorCode.Equals(DalsaTix.Common.ErrorHandling.ErrorCode.DocumentGroupNotFound))
                        {
                            // When the class is editted and variant manager is not enabled then there will be no entry in DocumentGroup table.
                            // Hence, gracefully recover the error condition and proceed.
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // The status is cast to CaptureItemStatus, so projectData.Status must hold a value
                // that enum defines.
                RepositoryFactory.CreateCaptureProjectRepository().SaveProject(resourceIdentity, projectData.ProjectDefinition, (CaptureItemStatus)projectData.Status, projectData.ProjectFolderZipStream);

                if (isVariantsManagerEnabled)
                {
                    //Saves the Variant information in the XML File.
                    //Done in order to make sure we always get updated values of Variant information.

                    //Get the Updated a new document Instance. 

                    DocumentGroupIdentity updatedDocGroupIdentity = new DocumentGroupIdentity()
                    {
                        Id = projectData.ProjectDefinition.Identity.Id,
                        Version = projectData.ProjectDefinition.Identity.Version
                    };

                    // Re-read after the save so the variant update works on the values just
                    // written; this call is not guarded and fails the whole save if the group is
                    // missing.
                    DocumentGroup updatedDocumentGroup = transConfigRepository.GetDocumentGroup(updatedDocGroupIdentity);

                    CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();
                    {
                        // Update the Variant Information in the Xml Section of the Document group.
                        // Only for New Classes, it picks the Variants of its Super Class and copies it.
                        captureConfigurationWriter.UpdateAssociatedVariants(updatedDocumentGroup, true);

                        // Skipped when no group existed before the save, because there are no
                        // earlier child lists to reconcile.
                        if(previousDocumentGroup != null)
                        {
                            //When Child Class Variants list is updated, there is a mismatch with the List Retrieved from the DOM load(last of privious version.)
                            captureConfigurationWriter.UpdateNewChildDocumentTypesWithVariantsFromParent(updatedDocumentGroup, previousDocumentGroup, true);
                        }
                        
                    }                   
                }
                // Reached only after the save and all variant updates succeed; any exception
                // before it rolls everything back.
                scope.Complete();
            }

        }

        /// <summary>
        /// Locks a Capture project.
        /// </summary>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <param name="projectIdentity">The project identity.</param>
        public void LockProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            // Required makes the lock part of a caller's transaction, so it is undone if that
            // outer transaction rolls back.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateCaptureProjectRepository().LockProject(resourceIdentity, projectIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Unlocks a Capture project.
        /// </summary>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <param name="projectIdentity">The project identity.</param>
        public void UnlockProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateCaptureProjectRepository().UnlockProject(resourceIdentity, projectIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Unlocks a Capture project. Intended for Admin use only.
        /// </summary>
        /// <param name="projectIdentity">The project identity.</param>
        public void ForceUnlockProject(ProjectIdentity projectIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // No resource identity is passed, so the lock is released regardless of who holds
                // it.
                RepositoryFactory.CreateCaptureProjectRepository().ForceUnlockProject(projectIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes a project and resource.
        /// </summary>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <param name="projectIdentity">The project to delete.</param>
        /// <param name="deletePreviousVersions">True to delete old versions. False to keep old versions of this project.</param>
        public void DeleteProject(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, bool deletePreviousVersions)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // With deletePreviousVersions false, only the given version is removed and earlier
                // versions remain.
                RepositoryFactory.CreateCaptureProjectRepository().DeleteProject(resourceIdentity, projectIdentity, deletePreviousVersions);
                scope.Complete();
            }
        }

        /// <summary>
        /// Saves the training sets for a learning project.
        /// </summary>
        /// <param name="resourceIdentity">The security resource.</param>
        /// <param name="projectIdentity">The project to save to.</param>
        /// <param name="trainingSetZip">The training set zip file.</param>
        public void SaveTrainingSets(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity, Stream trainingSetZip)
        {
            // Use the database command timeout when it is unlimited or longer than the custom timeout.
            int trasactionTimeOutInSeconds = ApplicationSettings.CustomDatabaseTimeoutInSeconds;
            // Picks the command timeout when it is 0 (unlimited) or exceeds a non-zero custom
            // timeout. Example: custom 300, command 600 gives 600; custom 300, command 0 gives 0.
            // A custom value of 0 is kept unless the command timeout is also 0.
            if ((trasactionTimeOutInSeconds != 0 && trasactionTimeOutInSeconds < ApplicationSettings.CommandTimeoutForDatabaseInSeconds) || ApplicationSettings.CommandTimeoutForDatabaseInSeconds == 0)
            {
                trasactionTimeOutInSeconds = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
            }

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, trasactionTimeOutInSeconds))
            {
                // The zip stream is read inside the transaction, so a large upload can run up to
                // the chosen timeout.
                RepositoryFactory.CreateCaptureProjectRepository().SaveTrainingSets(resourceIdentity, projectIdentity, trainingSetZip);
                scope.Complete();
            }
        }

        #endregion // Project Methods
    }
}
