/*
 * Exposes capture project operations as service calls; each public method checks the caller's
 * session through SessionValidator, then hands the work to a reader, writer, asset or capture
 * solution object created for that call, and the class itself holds no fields. Read operations ask
 * for Read permission on capture projects and write operations ask for Update, while the
 * online-learning query uses AclType.All with PermissionType.None. Exceptions raised inside the
 * try blocks are converted by ExceptionHandler.ProcessExceptionAsFault and thrown as faults, while
 * argument checks placed before a try block surface as raised. Saving a project can also delete
 * capture solutions that contain it. A benchmark set passes through a temporary file before it
 * becomes an asset, and project info results are merged with source control status when source
 * control is enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.SourceControl;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
     using Exception = System.Exception;
     /// <summary>
    /// Capture Project service class
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class CaptureProjectService : DefaultServiceBehavior, ICaptureProjectService
    {
        /// <summary>
        /// Get the Versions of a Project
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        /// <returns>VersionCollection</returns>
        public VersionCollection GetProjectVersions(string sessionId, ProjectIdentity projectIdentity)
        {
            // Stays null only if the try block exits by exception, and then a fault is thrown
            // instead, so a null return can only come from the reader itself.
            VersionCollection versionCollection = null;
            try
            {
                CaptureProjectReader projectService = new CaptureProjectReader();
                // Validate takes the session id by ref, so it may replace the local copy; the
                // identity it returns is passed to the reader together with the project identity.
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);
                versionCollection = projectService.GetProjectVersions(projectIdentity, sessionIdentity);
            }
            catch (Exception exception)
            {
                // Any exception from validation or from the reader is converted here, so callers
                // see only the fault produced by ProcessExceptionAsFault.
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return versionCollection;
        }

        /// <summary>
        /// Creates or updates a Project
        /// </summary>
        /// <param name="projectData">Project Data object</param>
        public void SaveProject(ProjectData projectData)
        {
            // These checks run before the try block, so a null argument reaches the caller as
            // thrown by ArgumentValidator rather than converted to a fault; ProjectDefinition.Info
            // is read later without a check of its own.
            ArgumentValidator.ValidateForNotNull("projectData", projectData);
            ArgumentValidator.ValidateForNotNull("projectData def", projectData.ProjectDefinition);
            try
            {
                CaptureProjectWriter projectService = new CaptureProjectWriter();
                // Copied into a local because Validate needs a ref variable and a property cannot
                // be passed by ref; projectData.SessionId itself is left unchanged.
                string sessionId = projectData.SessionId;
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);
                // The project is saved first, so the capture solution cleanup below runs only
                // after a successful save; if the cleanup then fails, the save has already
                // happened.
                projectService.SaveProject(sessionIdentity, projectData);
                // A project locked by the Capture module returns right after saving and keeps its
                // capture solutions; any other lock value falls through to the cleanup.
                if (projectData.ProjectDefinition.Info.LockedByModule == TransConfModule.Capture)
                {
                    return;
                }

                CaptureSolutionService captureSolutioService = new CaptureSolutionService();
                // Finds every capture solution that lists this project's id as a
                // TransformationProject artefact; an empty list makes the loop below do nothing.
                List<CaptureSolutionIdentity> csIdentities = captureSolutioService.IsArtefactInCaptureSolution(
                    CaptureSolutionArtefactType.TransformationProject, projectData.ProjectDefinition.Identity.Id);
                foreach (CaptureSolutionIdentity csIdentity in csIdentities)
                {
                    // Each matching solution is deleted using the session id as supplied in
                    // projectData rather than the local copy passed to Validate, with the two
                    // flags passed as true and false.
                    captureSolutioService.DeleteCaptureSolution(projectData.SessionId, csIdentity, true, false);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Locks a Project
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        public void LockProject(string sessionId, ProjectIdentity projectIdentity)
        {
            try
            {
                CaptureProjectWriter projectService = new CaptureProjectWriter();
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);
                // The writer receives the caller's session identity along with the project
                // identity.
                projectService.LockProject(sessionIdentity, projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Unlocks a Project
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        public void UnlockProject(string sessionId, ProjectIdentity projectIdentity)
        {
            try
            {
                CaptureProjectWriter projectService = new CaptureProjectWriter();
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);
                // Unlike ForceUnlockProject, the session identity is passed to the writer here.
                projectService.UnlockProject(sessionIdentity, projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Unlocks a Project
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        public void ForceUnlockProject(string sessionId, ProjectIdentity projectIdentity)
        {
            try
            {
                CaptureProjectWriter projectService = new CaptureProjectWriter();
                // The identity returned by validation is not kept: the writer's ForceUnlockProject
                // receives only the project identity, so the session check is the only
                // caller-specific step.
                SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);
                projectService.ForceUnlockProject(projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes a Project
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        /// <param name="deletePreviousVersions">Deletes all Project Versions</param>
        public void DeleteProject(string sessionId, ProjectIdentity projectIdentity, bool deletePreviousVersions)
        {
            try
            {
                CaptureProjectWriter projectService = new CaptureProjectWriter();
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);
                // deletePreviousVersions is passed straight through to the writer unchanged.
                projectService.DeleteProject(sessionIdentity, projectIdentity, deletePreviousVersions);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Gets the Document Group Identity for the Version as not all versions have the same Doc Group Id
        /// </summary>
        /// <param name="sessionId"> Current Session Identity </param>
        /// <param name="documentTypeIdentity">Document Type Unique Identifier</param>
        /// <returns>DocumentGroupIdentity</returns>
        public DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId,
            DocumentTypeIdentity documentTypeIdentity)
        {
            DocumentGroupIdentity documentGroupIdentity = null;

            try
            {
                // Validation acts as a permission gate here; the reader lookup receives only the
                // document type identity, not the session identity.
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);
                CaptureProjectReader projectService = new CaptureProjectReader();
                documentGroupIdentity = projectService.GetDocumentGroupIdentity(documentTypeIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return documentGroupIdentity;
        }

        /// <summary>
        /// Gets DocType Identity for the specified ClassificationGroup Identity and DocType Class Name
        /// </summary>
        /// <param name="sessionId">Current Session Identity</param>
        /// <param name="classificationGroupIdentity">ClassificationGroup Identity</param>
        /// <param name="documentClassName">Document Class Name</param>
        /// <returns>DocumentTypeIdentity</returns>
        public DocumentTypeIdentity GetDocumentTypeIdentity(string sessionId,
            ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {

            DocumentTypeIdentity documentTypeIdentity = null;
            try
            {
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);
                CaptureProjectReader projectService = new CaptureProjectReader();
                // Resolved from the classification group and the class name together;
                // documentClassName is not checked for null or empty in this method.
                documentTypeIdentity = projectService.GetDocumentTypeIdentity(classificationGroupIdentity, documentClassName);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return documentTypeIdentity;
        }

        /// <summary>
        /// Returns a zip stream with the contents of the Project Location
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        /// <returns>The Zip Stream representation of the Project</returns>
        public Stream GetProjectFolderZip(string sessionId, ProjectIdentity projectIdentity)
        {
            Stream stream = null;

            try
            {
                CaptureProjectReader projectService = new CaptureProjectReader();
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);

                // The stream comes straight from the reader and is returned without being read or
                // disposed in this method.
                stream = projectService.GetProjectFolderZip(projectIdentity, sessionIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return stream;
        }

        /// <summary>
        /// Gets a Project based on the Identity.
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        /// <returns>Project(ProjectDefinition)</returns>
        public ProjectDefinition GetProject(string sessionId, ProjectIdentity projectIdentity)
        {
            ProjectDefinition projectDefinition = null;

            try
            {
                CaptureProjectReader projectService = new CaptureProjectReader();
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);

                projectDefinition = projectService.GetProject(projectIdentity, sessionIdentity);
                //Check if project is exist in sln
                CaptureSolutionReader readSln = new CaptureSolutionReader();
                // Flags the project when at least one capture solution lists its id as a
                // CaptureProject artefact; SaveProject searches with the TransformationProject
                // artefact type instead.
                projectDefinition.Info.IsCaptureSolutionProject = (readSln.IsArtefactInCaptureSolution(CaptureSolutionArtefactType.CaptureProject, projectDefinition.Identity.Id)).Any();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return projectDefinition;
        }

        /// <summary>
        /// Gets Project Information. This is a smaller subset of the ProjectData object.
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        /// <returns>ProjectInfo that contains the limited set of data</returns>
        public ProjectInfo GetProjectInformation(string sessionId, ProjectIdentity projectIdentity)
        {
            ProjectInfo projectInfo = null;
            SourceControlItemSummaryCollection sourceControlItems;
            try
            {
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);
                CaptureProjectReader projectService = new CaptureProjectReader();
                projectInfo = projectService.GetProjectInformation(projectIdentity, sessionIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            // This runs after the try block, so an exception from the source control lookup or the
            // status assignment is not passed through ProcessExceptionAsFault.
            sourceControlItems = GetSourceControlItemCollection();
            // With source control disabled the collection is empty and SourceControlStatus keeps
            // whatever the reader set.
            if (sourceControlItems.Count > 0)
            {
                // Takes the status of the first summary whose item id equals the project id; with
                // no match FirstOrDefault yields the default value of the status type. For
                // example, summaries for ids A and B and a project with id C leave the status at
                // that default.
                projectInfo.SourceControlStatus = sourceControlItems.Where(z => z.SourceControlItemIdentity.Id == projectInfo.Identity.Id)
                    .Select(z => z.Status).FirstOrDefault();
            }

            return projectInfo;
        }

        /// <summary>
        /// Gets the collection of projects limited set of data
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="getProjectDetails">True - returns the entire project details collection</param>
        /// <returns>ProjectInfoCollection that contains the limited set of data</returns>
        public ProjectInfoCollection GetProjectInformationCollection(string sessionId, bool getProjectDetails)
        {
            ProjectInfoCollection infoCollection = null;

            try
            {
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);

                CaptureProjectReader projectService = new CaptureProjectReader();
                // getProjectDetails is passed through to the reader unchanged.
                infoCollection = projectService.GetProjectInformationCollection(sessionIdentity, getProjectDetails);

                // Fetched once for the whole collection, then scanned again for each project.
                SourceControlItemSummaryCollection sourceControlItems = GetSourceControlItemCollection();
                if (sourceControlItems.Count > 0)
                {
                    // Each project scans the full summary list, so the work grows as projects
                    // times summaries; 20 projects against 50 summaries means up to 1,000 id
                    // comparisons. A project with no matching summary gets the default status,
                    // replacing any value the reader set.
                    foreach (ProjectInfo projectInfo in infoCollection)
                    {
                        projectInfo.SourceControlStatus = sourceControlItems.Where(z => z.SourceControlItemIdentity.Id == projectInfo.Identity.Id)
                            .Select(z => z.Status).FirstOrDefault();
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return infoCollection;
        }

        /// <summary>
        /// Saves the training Sets 
        /// </summary>
        /// <param name="trainingSetData">training SetData object</param>
        public void SaveTrainingSets(TrainingSetData trainingSetData)
        {
            // Both checks sit outside the try block; TrainingSetZip is not checked and is passed
            // to the writer as given.
            ArgumentValidator.ValidateForNotNull("trainingSetData", trainingSetData);
            ArgumentValidator.ValidateForNotNull("trainingSetData project", trainingSetData.ProjectIdentity);
            try
            {
                CaptureProjectWriter projectService = new CaptureProjectWriter();
                // Copied into a local so it can be passed by ref to Validate; the property on
                // trainingSetData stays as supplied.
                string sessionId = trainingSetData.SessionId;
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);
                projectService.SaveTrainingSets(sessionIdentity, trainingSetData.ProjectIdentity, trainingSetData.TrainingSetZip);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }


        /// <summary>
        /// Saves the Benchmark Set as an asset
        /// </summary>
        /// <param name="benchmarkSetData">benchmark SetData object</param>
        public void SaveBenchmarkSet(BenchmarkSetData benchmarkSetData)
        {
            ArgumentValidator.ValidateForNotNull("benchmarkSetData", benchmarkSetData);
            // Name and CategoryId must be non-empty; Id may be empty because one is generated
            // below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", benchmarkSetData.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", benchmarkSetData.CategoryId);

            try
            {
                string sessionId = benchmarkSetData.SessionId;
                // The returned identity is not needed, since AssetWriter is called without it.
                SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Update);

                AssetWriter service = new AssetWriter();

                // Map the stream into a byte array
                string tempZipFile = CopyToFileStream(benchmarkSetData.BenchmarkSetZip);
                byte[] assetStream;
                try
                {
                    // The whole zip is read into memory from the temp file; the finally block
                    // deletes the file whether or not the read succeeds, so no temporary file
                    // remains after this point.
                    assetStream = File.ReadAllBytes(tempZipFile);
                }
                finally
                {
                    File.Delete(tempZipFile);
                }
                // The incoming stream is disposed only after its bytes have been copied; if
                // copying or reading fails, control jumps to the outer catch and this line is
                // skipped.
                benchmarkSetData.BenchmarkSetZip.Dispose();

                // A null or empty Id means a new benchmark set: a generated GUID string is written
                // back onto benchmarkSetData, so the asset identity below and the caller's object
                // share the same id.
                if (String.IsNullOrEmpty(benchmarkSetData.Id))
                {
                    benchmarkSetData.Id = BinaryConverter.GenerateGuid();
                }

                // The identity carries the request's name and id, with asset type ProcessBenchmark
                // and AutomaticallyPopulate set to false.
                AssetIdentity benchmarkId = new AssetIdentity
                {
                    AssetType = AssetType.ProcessBenchmark,
                    AutomaticallyPopulate = false,
                    Name = benchmarkSetData.Name,
                    Id = benchmarkSetData.Id
                };

                // The category is built from its id alone with an empty name; Description is not
                // validated and may be null.
                Asset benchmarkAsset = new Asset()
                {
                    AssetData = assetStream,
                    Category = new CategoryIdentity(benchmarkSetData.CategoryId, String.Empty),
                    Identity = benchmarkId,
                    Description = benchmarkSetData.Description
                };

                try
                {
                    // Tries to add a new asset first; if that succeeds, nothing else runs.
                    service.AddAsset(benchmarkAsset, false);
                }
                catch (UserException ex)
                {
                    // Existing benchmark set, try updating...
                    if ((int)ex.ErrorCode == unchecked((int)0x800457E0) && benchmarkSetData.Overwrite) //Asset already exists.
                    {
                        // Reached only when the add failed with that specific error code and
                        // Overwrite is true; the literal is above int.MaxValue, which is why it is
                        // cast with unchecked to compare against the int-cast ErrorCode.
                        try
                        {
                            // The same asset object, with the same bytes and identity, is used to
                            // update the existing asset.
                            service.UpdateAsset(benchmarkAsset, false, false);
                        }
                        catch (Exception exUpdate)
                        {
                            // The fault thrown here is itself caught by the outer catch below and
                            // passed through ProcessExceptionAsFault a second time.
                            throw ExceptionHandler.ProcessExceptionAsFault(exUpdate);
                        }
                    }
                    else
                    {
                        // Any other UserException, or the matching code with Overwrite false, ends
                        // here; exceptions that are not UserException skip this catch and go
                        // straight to the outer one.
                        throw ExceptionHandler.ProcessExceptionAsFault(ex);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Returns the training sets 
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <param name="projectIdentity">Project Identity</param>
        /// <returns>The Zip Stream representation of the Training Sets</returns>
        public Stream GetTrainingSets(string sessionId, ProjectIdentity projectIdentity)
        {
            Stream stream = null;

            try
            {
                CaptureProjectReader projectService = new CaptureProjectReader();
                ResourceIdentity sessionIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureProject, PermissionType.Read);

                stream = projectService.GetTrainingSets(sessionIdentity, projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return stream;
        }

        /// <summary>
        /// Returns projects with online learing enabled.
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <returns>ProjectIdentityCollection</returns>
        public ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(string sessionId)
        {
            ProjectIdentityCollection projectIdentityCollection = null;
            try
            {
                // Uses AclType.All with PermissionType.None instead of a capture project
                // permission, and the reader call takes no session identity.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                CaptureProjectReader projectService = new CaptureProjectReader();
                projectIdentityCollection = projectService.GetProjectsWithOnlineLearningEnabled();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return projectIdentityCollection;
        }

        /// <summary>
        /// Writes the stream to a new file in the output folder and returns its path; the caller
        /// owns that file and must delete it, as SaveBenchmarkSet does. Copying starts at the
        /// stream's current position.
        /// </summary>
        private string CopyToFileStream(Stream data)
        {
            string folder = FileAccessor.GetOutputFolder;

            // Ensure folder exists
            if (!FileAccessor.DoesDirectoryExists(folder))
            {
                // Creates the output folder when it is missing, so File.Create below does not fail
                // for an absent directory.
                FileAccessor.CreateDirectory(folder);
            }

            // A new GUID per call gives each temp file a distinct name, so concurrent uploads do
            // not overwrite each other's files.
            string filename = Path.Combine(folder, Guid.NewGuid().ToString());

            try
            {
                using (FileStream fileStream = File.Create(filename))
                {
                    data.CopyTo(fileStream);
                }
            }
            catch (Exception ex)
            {
                // A failed copy removes the partial file before the fault is thrown, so the caller
                // never receives a path to an incomplete file.
                FileAccessor.DeleteFile(filename);
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return filename;
        }

        /// <summary>
        /// Returns an empty collection when source control is disabled, so callers can test Count
        /// instead of reading the setting themselves; otherwise it returns the reader's status
        /// summaries for capture project items, with the second argument passed as false.
        /// </summary>
        private SourceControlItemSummaryCollection GetSourceControlItemCollection()
        {
            SourceControlItemSummaryCollection sourceControlItems = new SourceControlItemSummaryCollection();
            if (GlobalSettings.isSourceControlEnabled)
            {
                SourceControlReader reader = new SourceControlReader();
                sourceControlItems = reader.GetItemsSourceControlStatus(SourceControlItemType.CaptureProject, false);
            }
            return sourceControlItems;
        }
    }
}
