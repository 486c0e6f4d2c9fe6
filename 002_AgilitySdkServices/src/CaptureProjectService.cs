/*
 * Exposes capture project operations on the SDK side by forwarding each call to a core project
 * service over a channel. Each method follows the same path: check arguments with
 * ArgumentValidator, open a channel factory in a using block, create a channel, convert SDK model
 * objects to their core counterparts, call the matching core operation, and convert any non-null
 * result into a fresh SDK object. Calls that save project, training or benchmark data, or that
 * return the folder zip or training sets, use the streaming channel factory; the rest use the
 * regular one. No state is kept between calls, and any exception is passed to
 * ExceptionHandler.ProcessExceptionAsFault with true and the returned fault is thrown.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Capture;
using System;
using System.IO;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The CaptureProjectService
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public class CaptureProjectService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaptureProjectService
    {
        /// <summary>
        /// Get the Project Versions for CaptureProjectService module
        /// </summary>
        /// <param name="sessionId">Authorization token</param>
        /// <param name="projectIdentity">This is Identification of Project</param>
        /// <returns>VersionCollection</returns>
        public VersionCollection GetProjectVersions(string sessionId, ProjectIdentity projectIdentity)
        {
            // Stays null unless the core service returns a collection. A null core result
            // therefore reaches the caller as null, while an empty core collection yields an empty
            // SDK collection.
            VersionCollection sdkVersionCollection = null;
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                // The checks run inside the try. A null identity or an empty Id therefore fails
                // through ProcessExceptionAsFault, like any core failure, and does so before any
                // channel factory is created.
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                // The first argument is only the label the validator reports. A null or empty
                // projectIdentity.Id is rejected here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity id", projectIdentity.Id);

                // A new factory is created and disposed on every call, and nothing is cached on
                // the service instance between requests.
                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    if (projectIdentity != null)
                    {
                        coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    }

                    // sessionId is forwarded as given. This method never checks it for null or
                    // empty.
                    DalsaTix.Core.Model.Capture.VersionCollection coreVersionCollection = communicatorClient.GetProjectVersions(sessionId, coreProjectIdentity);

                    if (coreVersionCollection != null)
                    {
                        sdkVersionCollection = new VersionCollection();

                        // Versions are copied one at a time as doubles, in the order the core
                        // collection enumerates them. For example, a core collection holding 1.0
                        // and 2.0 becomes an SDK collection holding 1.0, then 2.0.
                        foreach (double pVersion in coreVersionCollection)
                        {
                            sdkVersionCollection.Add(pVersion);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Reached only when no exception was thrown. The value is either null or the copied
            // collection.
            return sdkVersionCollection;
        }

        /// <summary>
        /// Save a project for CaptureProjectService Module
        /// </summary>
        /// <param name="projectData">Data for project</param>
        public void SaveCaptureProject(ProjectData projectData)
        {
            // This operation takes no session id, and only the converted project data is sent to
            // the core service.
            DalsaTix.Core.Model.Capture.ProjectData coreProjectData = null;

            try
            {
                // The outer object is checked first so that reading ProjectDefinition on the next
                // line cannot dereference null.
                ArgumentValidator.ValidateForNotNull("projectData", projectData);
                // A projectData without a ProjectDefinition is rejected here, without contacting
                // the core service.
                ArgumentValidator.ValidateForNotNull("projectData definition", projectData.ProjectDefinition);

                // Uses the streaming factory rather than the regular one, as do the other calls in
                // this class that send or receive whole project, training or benchmark data.
                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceStreamingChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    // Conversion runs after the channel is created but is still inside the try. A
                    // failure while converting is therefore also turned into a fault by the catch
                    // below.
                    coreProjectData = projectData.ConvertToCoreModel();

                    // The core contract names this operation SaveProject, while the SDK method is
                    // SaveCaptureProject.
                    communicatorClient.SaveProject(coreProjectData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Locks the project.
        /// </summary>
        /// <param name="sessionId">This is session token</param>
        /// <param name="projectIdentity">This is Identification details for Project</param>
        public void LockProject(string sessionId, ProjectIdentity projectIdentity)
        {
            // Only the identity itself is checked for null. Unlike the getters below, its Id is
            // not checked, so an identity with an empty Id is forwarded to the core service as is.
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    coreProjIdentity = projectIdentity.ConvertToCoreModel();

                    // The method returns nothing, so any refusal by the core service reaches the
                    // caller only as an exception from the catch below.
                    communicatorClient.LockProject(sessionId, coreProjIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlocks the project.
        /// </summary>
        /// <param name="sessionId">This is session token.</param>
        /// <param name="projectIdentity">THis is Identification details for Project</param>
        public void UnlockProject(string sessionId, ProjectIdentity projectIdentity)
        {
            // Validation and conversion match LockProject. Only the core operation called differs.
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    // A failure in the core call surfaces only as a thrown fault, since the method
                    // returns nothing.
                    communicatorClient.UnlockProject(sessionId, coreProjectIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Forcibly unlocks the project.
        /// </summary>
        /// <param name="sessionId">This is session token.</param>
        /// <param name="projectIdentity">This is Identification details for Project</param>
        public void ForceUnlockProject(string sessionId, ProjectIdentity projectIdentity)
        {
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                // Same checks as UnlockProject. The forcing behaviour belongs to the separate core
                // ForceUnlockProject operation, not to anything done here.
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    communicatorClient.ForceUnlockProject(sessionId, coreProjectIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the project
        /// </summary>
        /// <param name="sessionId">This is session token.</param>
        /// <param name="projectIdentity">This is Identification details for Project</param>
        /// <param name="deletePreviousVersions">Determine whether the previous versions of project have to be deleted or not</param>
        public void DeleteProject(string sessionId, ProjectIdentity projectIdentity, bool deletePreviousVersions)
        {
            // Only the identity is checked for null here; its Id is not validated before the
            // delete is forwarded.
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    // deletePreviousVersions is passed through unchanged, and how each value is
                    // treated is decided by the core operation.
                    communicatorClient.DeleteProject(sessionId, coreProjectIdentity, deletePreviousVersions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the project folder zip
        /// </summary>
        /// <param name="sessionId">This is session token.</param>
        /// <param name="projectIdentity">This is Identification details for Project part</param>
        /// <returns>Stream</returns>
        public Stream GetProjectFolderZip(string sessionId, ProjectIdentity projectIdentity)
        {
            // Remains null if the core call returns null, and that null is returned to the caller.
            Stream pProjectStream = null;
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                // The Id is checked here, unlike in the lock, unlock and delete methods.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity id", projectIdentity.Id);

                // Uses the streaming factory because a stream is returned.
                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceStreamingChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    if (projectIdentity != null)
                    {
                        coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    }

                    // The stream object from the core call is returned as is. The factory's using
                    // block ends, and the factory is disposed, before the caller starts reading
                    // from the stream.
                    pProjectStream = communicatorClient.GetProjectFolderZip(sessionId, coreProjectIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return pProjectStream;
        }

        /// <summary>
        /// Gets the project
        /// </summary>
        /// <param name="sessionId">This is session token.</param>
        /// <param name="projectIdentity">This is Identification details for Project part</param>
        /// <returns>ProjectDefinition</returns>
        public ProjectDefinition GetCaptureProject(string sessionId, ProjectIdentity projectIdentity)
        {
            // Stays null when the core service returns no definition.
            ProjectDefinition sdkProjectDefinition = null;
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity id", projectIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    if (projectIdentity != null)
                    {
                        coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    }

                    // The core contract names this operation GetProject.
                    DalsaTix.Core.Model.Capture.Projects.ProjectDefinition coreProjectDefinition = communicatorClient.GetProject(sessionId, coreProjectIdentity);

                    if (coreProjectDefinition != null)
                    {
                        sdkProjectDefinition = new ProjectDefinition();
                        // ConvertFromCoreModel is called on the freshly created instance and its
                        // return value is not used. The SDK object therefore has to be constructed
                        // first.
                        sdkProjectDefinition.ConvertFromCoreModel(coreProjectDefinition);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkProjectDefinition;
        }

        /// <summary>
        /// Gets the project Information
        /// </summary>
        /// <param name="sessionId">This is session token</param>
        /// <param name="projectIdentity"> This is Identification details for Project part</param>
        /// <returns>ProjectInfo</returns>
        public ProjectInfo GetProjectInformation(string sessionId, ProjectIdentity projectIdentity)
        {
            // Stays null when the core service returns no information for the identity.
            ProjectInfo sdkProjectInfo = null;
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                // A null or empty Id is rejected before the core call, with the same checks as
                // GetCaptureProject.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity id", projectIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    if (projectIdentity != null)
                    {
                        coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.Projects.ProjectInfo coreProjectInfo = communicatorClient.GetProjectInformation(sessionId, coreProjectIdentity);

                    if (coreProjectInfo != null)
                    {
                        sdkProjectInfo = new ProjectInfo();
                        // Filled from the core object in the same way as the project definition
                        // above.
                        sdkProjectInfo.ConvertFromCoreModel(coreProjectInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkProjectInfo;
        }

        /// <summary>
        /// Gets a collection of projects
        /// </summary>
        /// <param name="sessionId">This is session token</param>
        /// <param name="getProjectDetails">Flag to indicate whether details of the project identity are required or not.</param>
        /// <returns>ProjectInfoCollection</returns>
        public ProjectInfoCollection GetProjectInformationCollection(string sessionId, bool getProjectDetails)
        {
            // This method validates no arguments. Both sessionId and getProjectDetails are
            // forwarded unchanged, and a null core result gives null.
            ProjectInfoCollection sdkProjectInfoCollection = null;

            try
            {
                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    // getProjectDetails only chooses what the core service puts into the
                    // collection. This method treats both values the same.
                    DalsaTix.Core.Model.Capture.Projects.ProjectInfoCollection coreProjectInfoCollection = communicatorClient.GetProjectInformationCollection(sessionId, getProjectDetails);

                    if (coreProjectInfoCollection != null)
                    {
                        sdkProjectInfoCollection = new ProjectInfoCollection();
                        // The whole collection is converted by one ConvertFromCoreModel call on
                        // the new SDK collection, not item by item as in GetProjectVersions.
                        sdkProjectInfoCollection.ConvertFromCoreModel(coreProjectInfoCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkProjectInfoCollection;
        }

        /// <summary>
        /// Gets the document group identity
        /// </summary>
        /// <param name="sessionId">This is session token</param>
        /// <param name="documentTypeIdentity">This is the project document type</param>
        /// <returns>DocumentGroupIdentity</returns>
        public DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // Stays null when the core service finds no group for the document type.
            DocumentGroupIdentity sdkDocumentGroupIdentity = null;
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreDocumentTypeIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                // Both the document type identity and its Id must be present before any channel is
                // created.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity id", documentTypeIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    if (documentTypeIdentity != null)
                    {
                        coreDocumentTypeIdentity = documentTypeIdentity.ConvertToCoreModel();
                    }

                    // The core service maps the document type to its group, and this method only
                    // converts the request and the reply.
                    DalsaTix.Core.Model.Capture.DocumentGroupIdentity coreDocumentGroupIdentity = communicatorClient.GetDocumentGroupIdentity(sessionId, coreDocumentTypeIdentity);

                    if (coreDocumentGroupIdentity != null)
                    {
                        sdkDocumentGroupIdentity = new DocumentGroupIdentity();
                        sdkDocumentGroupIdentity.ConvertFromCoreModel(coreDocumentGroupIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkDocumentGroupIdentity;
        }

        /// <summary>
        /// Gets the document type identity
        /// </summary>
        /// <param name="sessionId">This is session token</param> 
        /// <param name="classificationGroupIdentity">ClassificationGroup Information</param>
        /// <param name="documentClassName">Document Class Name</param>
        /// <returns>DocumentTypeIdentity</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public DocumentTypeIdentity GetDocumentTypeIdentity(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            // Stays null when the core service returns no document type.
            DocumentTypeIdentity sdkDocumentTypeIdentity = null;
            DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreClassificationGroupIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
                // Only the classification group identity and its Id are validated.
                // documentClassName is not checked, so a null or empty name is passed to the core
                // service as given.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity id", classificationGroupIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    if (classificationGroupIdentity != null)
                    {
                        coreClassificationGroupIdentity = classificationGroupIdentity.ConvertToCoreModel();
                    }

                    // The class name travels as a plain string and is not converted.
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity coreDocumentTypeIdentity = communicatorClient.GetDocumentTypeIdentity(sessionId, coreClassificationGroupIdentity, documentClassName);

                    if (coreDocumentTypeIdentity != null)
                    {
                        sdkDocumentTypeIdentity = new DocumentTypeIdentity();
                        sdkDocumentTypeIdentity.ConvertFromCoreModel(coreDocumentTypeIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkDocumentTypeIdentity;
        }

        /// <summary>
        /// Save the trainingSets for CaptureProjectService
        /// </summary>
        /// <param name="trainingSetData">TrainingSet data</param>
        public void SaveTrainingSets(TrainingSetData trainingSetData)
        {
            // Like the other save calls, this takes no session id; only the converted data is
            // sent.
            try
            {
                ArgumentValidator.ValidateForNotNull("trainingSetData", trainingSetData);
                // The nested ProjectIdentity must be present, but its Id is not checked here.
                ArgumentValidator.ValidateForNotNull("trainingSetData identity", trainingSetData.ProjectIdentity);

                // Uses the streaming factory because the training set data is sent in full.
                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceStreamingChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.TrainingSetData coreTrainingSetData = trainingSetData.ConvertToCoreModel();
                    // Nothing is returned, so the only signal of failure is a thrown fault.
                    communicatorClient.SaveTrainingSets(coreTrainingSetData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Save the benchmarkSet for CaptureProjectService
        /// </summary>
        /// <param name="benchmarkSetData">BenchmarkSet data</param>
        public void SaveBenchmarkSet(BenchmarkSetData benchmarkSetData)
        {
            try
            {
                // Only the outer object is checked. Unlike SaveTrainingSets, no nested identity is
                // required before the data is sent.
                ArgumentValidator.ValidateForNotNull("benchmarkSetData", benchmarkSetData);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceStreamingChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();
                    // The variable named coreTrainingSetData holds the converted BenchmarkSetData.
                    DalsaTix.Core.Model.Capture.BenchmarkSetData coreTrainingSetData = benchmarkSetData.ConvertToCoreModel();
                    communicatorClient.SaveBenchmarkSet(coreTrainingSetData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the trainingSets
        /// </summary>
        /// <param name="sessionId">This is session token</param>
        /// <param name="projectIdentity"> This is Identification details for Project part</param>
        /// <returns>Training set</returns>
        public Stream GetTrainingSets(string sessionId, ProjectIdentity projectIdentity)
        {
            // Remains null if the core call returns null, and that null is returned.
            Stream projectTrainingSets = null;
            DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreProjectIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentity id", projectIdentity.Id);

                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceStreamingChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    // Converted without a separate null test, since the validation above has
                    // already rejected a null identity.
                    coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    // The returned stream is passed back without copying, after the factory's
                    // using block has ended.
                    projectTrainingSets = communicatorClient.GetTrainingSets(sessionId, coreProjectIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return projectTrainingSets;
        }

        /// <summary>
        /// Gets the collection of projects with online learning enabled.
        /// </summary>
        /// <param name="sessionId">This is session token</param>
        /// <returns>ProjectIdentityCollection</returns>
        public ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(string sessionId)
        {
            // Created before the call, unlike the other getters. This method therefore never
            // returns null: when the core result is null, an empty collection is returned.
            ProjectIdentityCollection projectIdentityCollection = new ProjectIdentityCollection();

            try
            {
                using (CoreServiceChannelFactory<ICaptureProjectService> commServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureProjectServiceChannelFactory())
                {
                    ICaptureProjectService communicatorClient = commServiceChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.Projects.ProjectIdentityCollection coreProjectIdentityCollection = communicatorClient.GetProjectsWithOnlineLearningEnabled(sessionId);

                    if (coreProjectIdentityCollection != null)
                    {
                        // Fills the pre-created collection. It is reached only when the core
                        // service returned a collection.
                        projectIdentityCollection.ConvertFromCoreModel(coreProjectIdentityCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Either an empty collection or one converted from the core result.
            return projectIdentityCollection;
        }
    }
}
