using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Thin client for the capture DORDALIX service. Every method opens its own channel factory and
    /// forwards one call, so instances hold no connection state between calls.
    /// </summary>
    public class CaptureDordalixService
    {
        /// <summary>
        /// Set only by the binding constructor. With the parameterless constructor it stays null
        /// and is passed on as null to the factory creation.
        /// </summary>
        private Binding binding;

        public CaptureDordalixService()
        {

        }

        public CaptureDordalixService(Binding binding)
        {
            this.binding = binding;
        }

        #region ServiceMethods
        /// <summary>
        /// SaveChanges dordalix scan to server.
        /// </summary>
        /// <param name="sessionId">User session id</param>
        /// <param name="commonInfo">Common Info commonInfo</param>
        /// <param name="inputs">Dordalix save changes inputs</param>
        /// <returns>Collection of field validation results</returns>
        [SecuritySafeCritical]
        public FieldValidationResultCollection SaveChanges(string sessionId, CommonInfo commonInfo, DordalixSaveChangesInputs inputs)
        {
            // The assert is undone in the finally block, so the elevation ends even when the
            // remote call throws.
            try
            {
                // Asserting unrestricted permissions lets the channel setup run for partially
                // trusted callers. The method is marked SecuritySafeCritical for this reason.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                // The factory is disposed when the call returns, so each request builds and
                // releases its own factory.
                using (SdkServiceChannelFactory<ICaptureDordalixService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureDordalixServiceChannelFactory(this.binding))
                {
                    ICaptureDordalixService channel = channelFactory.CreateChannel();
                    return channel.SaveChanges(sessionId, commonInfo, inputs);
                }
            }
            finally
            {
                // This must stay in the finally block. Otherwise a failed call would leave the
                // assert active on the stack frame.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Create new DORDALIX job.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="dordalixCreateNewJobInputs">Dordalix create new job inputs</param>
        /// <returns>Dordalix create new job output</returns>
        [SecuritySafeCritical]
        public DordalixScanCreateNewJobOutputs ScanCreateNewJob(string sessionId, DordalixScanCreateNewJobInputs dordalixCreateNewJobInputs)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureDordalixService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureDordalixServiceChannelFactory(this.binding))
                {
                    ICaptureDordalixService channel = channelFactory.CreateChannel();
                    return channel.ScanCreateNewJob(sessionId, dordalixCreateNewJobInputs);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Perform device separation.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="scanVrsProfile">Scan VRS profile.</param>
        /// <param name="separationProfile">Device separation profile.</param>
        /// <param name="classificationGroupIdentity">Project classification group identity.</param>
        /// <param name="folderId">Folder Id</param>
        [SecuritySafeCritical]
        public void PerformDeviceSeparation(string sessionId, ScanVrsProfile scanVrsProfile, SeparationProfile separationProfile, ClassificationGroupIdentity classificationGroupIdentity, string folderId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<ICaptureDordalixService> channelFactory = SdkServicesCommunicator.CreateSdkCaptureDordalixServiceChannelFactory(this.binding))
                {
                    ICaptureDordalixService channel = channelFactory.CreateChannel();
                    channel.PerformDeviceSeparation(sessionId, scanVrsProfile, separationProfile, classificationGroupIdentity, folderId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        #endregion
    }
}
