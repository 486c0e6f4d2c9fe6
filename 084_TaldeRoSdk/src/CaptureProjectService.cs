using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Factories;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Client for capture project operations. Each method asserts full permissions, creates a
    /// per-call channel factory, forwards one request and reverts the assert.
    /// </summary>
    public class CaptureProjectService
    {
        /// <summary>
        /// Null when the parameterless constructor was used; it is handed unchanged to each factory
        /// creation.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// The security protocol is configured before any channel can be created, so constructing
        /// the service is enough to prepare later calls.
        /// </summary>
        public CaptureProjectService() 
        {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// This sets the protocol the same way as the parameterless constructor, then keeps the
        /// binding for every factory this instance creates.
        /// </summary>
        public CaptureProjectService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        #region ServiceMethods
        /// <summary>
        /// Get list of project versions for the specified catpure project
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        /// <returns>Collection of versions.</returns>
        [SecuritySafeCritical]
        public VersionCollection GetProjectVersions(string sessionId, ProjectIdentity projectIdentity)
        {
            // The finally block pairs with the assert below, so permissions are reverted on
            // success and on exceptions.
            try
            {
                // The unrestricted assert covers channel creation and the remote call.
                // SecuritySafeCritical on the method permits it.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // A fresh factory per call, disposed at the end of the using block.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetProjectVersions(sessionId, projectIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Upload project definition (MPD) on the server.
        /// </summary>
        /// <param name="projectData">All data for uploading project.</param>
        [SecuritySafeCritical]
        public void SaveCaptureProject(ProjectData projectData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Project data is uploaded through the streaming factory rather than the standard
                // one used for plain lookups.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceStreamingChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    channel.SaveCaptureProject(projectData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Lock specified project.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        [SecuritySafeCritical]
        public void LockProject(string sessionId, ProjectIdentity projectIdentity)
        {

            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Locking and unlocking use the standard factory. Only one request is sent per
                // call, with no retry.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    channel.LockProject(sessionId, projectIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlock specified project.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        [SecuritySafeCritical]
        public void UnlockProject(string sessionId, ProjectIdentity projectIdentity)
        {

            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    channel.UnlockProject(sessionId, projectIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Force unlock specified project.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        [SecuritySafeCritical]
        public void ForceUnlockProject(string sessionId, ProjectIdentity projectIdentity)
        {

            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Same call shape as UnlockProject. Only the remote operation name differs.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    channel.ForceUnlockProject(sessionId, projectIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete the project in Capture server.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Delete specified project.</param>
        /// <param name="deletePreviousVersions">Set it true to delete all previous versions along with current.</param>
        [SecuritySafeCritical]
        public void DeleteProject(string sessionId, ProjectIdentity projectIdentity, bool deletePreviousVersions)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    // The deletePreviousVersions flag is passed to the server unchanged. When it
                    // is false, only the specified version is deleted.
                    channel.DeleteProject(sessionId, projectIdentity, deletePreviousVersions);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get document group identity using document type name.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="documentTypeIdentity">Document type identity.</param>
        /// <returns>Document group identity.</returns>
        [SecuritySafeCritical]
        public DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetDocumentGroupIdentity(sessionId, documentTypeIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get document type identity using document class name.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="classificationGroupIdentity">Capture classification group identity from project identity.</param>
        /// <param name="documentClassName">Document type class name.</param>
        /// <returns>Document type identity.</returns>
        [SecuritySafeCritical]
        public DocumentTypeIdentity GetDocumentTypeIdentity(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetDocumentTypeIdentity(sessionId, classificationGroupIdentity, documentClassName);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get Project folder zip
        /// </summary>
        /// <param name="sessionId">User session id</param>
        /// <param name="projectIdentity">Project identity</param>
        /// <returns>Project folder zip</returns>
        [SecuritySafeCritical]
        public Stream GetProjectFolderZip(string sessionId, ProjectIdentity projectIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // The zip comes through the streaming factory and is copied into memory before the
                // using block disposes the factory.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceStreamingChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(channel.GetProjectFolderZip(sessionId, projectIdentity));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get capture project.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        /// <returns>Project Definition (MPD).</returns>
        [SecuritySafeCritical]
        public ProjectDefinition GetCaptureProject(string sessionId, ProjectIdentity projectIdentity)
        {

            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetCaptureProject(sessionId, projectIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get the specified Capture project information
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        /// <returns>Project information.</returns>
        [SecuritySafeCritical]
        public ProjectInfo GetProjectInformation(string sessionId, ProjectIdentity projectIdentity)
        {
            
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetProjectInformation(sessionId, projectIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get all Capture projects
        /// </summary>
        /// <param name="sessionId">User session id</param>
        /// <param name="getProjectDetails">Flag for Project info should contain optional information</param>
        /// <returns>Collection of Project info</returns>
        [SecuritySafeCritical]
        public ProjectInfoCollection GetProjectInformationCollection(string sessionId, bool getProjectDetails)
        {
            
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetProjectInformationCollection(sessionId, getProjectDetails);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Save training set for document type.
        /// </summary>
        /// <param name="trainingSetData">Training Set as Zip.</param>
        [SecuritySafeCritical]
        public void SaveTrainingSets(TrainingSetData trainingSetData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Training set data is sent through the streaming factory, like the other bulk
                // uploads.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceStreamingChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    channel.SaveTrainingSets(trainingSetData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Save benchmark set for document type.
        /// </summary>
        /// <param name="benchmarkSetData">Benchmark Set data.</param>
        [SecuritySafeCritical]
        public void SaveBenchmarkSet(BenchmarkSetData benchmarkSetData)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Benchmark sets take the same streaming path as training sets.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceStreamingChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    channel.SaveBenchmarkSet(benchmarkSetData);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get training sets for specified capture project.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="projectIdentity">Capture project identity.</param>
        /// <returns>Training Sets.</returns>
        [SecuritySafeCritical]
        public Stream GetTrainingSets(string sessionId, ProjectIdentity projectIdentity)
        {

            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // Training sets come back as a stream over the streaming factory and are copied
                // into memory before the factory is disposed.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceStreamingChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(channel.GetTrainingSets(sessionId, projectIdentity));
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get Projects which have been enabled for Online Learning
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <returns>Collection of project identities.</returns>
        [SecuritySafeCritical]
        public ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // This returns a plain collection but still uses the streaming factory, unlike the
                // other identity lookups.
                using (SdkServiceChannelFactory<ICaptureProjectService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureProjectServiceStreamingChannelFactory(this.binding))
                {
                    ICaptureProjectService channel = channelFactory.CreateChannel();
                    return channel.GetProjectsWithOnlineLearningEnabled(sessionId);
                }
            }
            finally
            {
                // The revert runs for every method in this class, keeping each assert limited to a
                // single request.
                CodeAccessPermission.RevertAssert();
            }
        }
        #endregion ServiceMethods
    }
}
