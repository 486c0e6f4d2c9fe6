using Agility.Sdk.Model;
using Agility.Sdk.Model.Component;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.QuickRPA;
using DalsaTix.Common.Utilities;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    /// <summary>
    ///     Wrapper class for KapowIntegrationService
    /// </summary>
    /// <seealso cref="T:Agility.Sdk.Model.Interfaces.Services.IKapowIntegrationService" />
    public class KapowIntegrationService
    {
        /// <summary>
        /// Binding passed to the channel factory on every call; it stays null when the
        /// parameterless constructor is used, and that null is handed on to the factory unchanged.
        /// </summary>
        private Binding binding;

        /// <summary>
        ///     Initializes a new instance of the <see cref="KapowIntegrationService" /> class.
        /// </summary>
        public KapowIntegrationService()
        {
            // Runs before any channel is opened, so the transport security settings apply to every
            // call made through this instance.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="KapowIntegrationService" /> class.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public KapowIntegrationService(Binding binding)
        {
            // Security protocol is set before the binding is stored, the same order as the
            // parameterless constructor, so both constructors leave the process in the same state.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        ///     Gets the projects.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>KapowProjectIdentityCollection.</returns>
        [SecuritySafeCritical]
        public KapowProjectIdentityCollection GetProjects(string sessionId,
            IntegrationSiteIdentity siteIdentity)
        {
            try
            {
                // The assert lets the channel code run without demanding permissions from callers
                // further up the stack; it must stay inside the try so the finally always reverts
                // it.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // A new factory is built and disposed on each call, so no channel state is shared
                // between calls or threads, at the cost of setting one up every time.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    // The channel is used only inside the using block; once the factory is
                    // disposed it must not be used again.
                    var service = channelFactory.CreateChannel();
                    // The result is returned from inside the using, so the factory is disposed
                    // only after the remote call has completed or thrown.
                    return service.GetProjects(sessionId, siteIdentity);
                }
            }
            finally
            {
                // Removes the assert on every exit path, including faults from the service, so
                // elevated rights never outlive this call.
                PermissionSet.RevertAssert();
            }

        }
        /// <summary>
        ///     Gets the robots.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns>KapowRobotIdentityCollection.</returns>
        [SecuritySafeCritical]
        public KapowRobotIdentityCollection GetRobots(string sessionId, IntegrationSiteIdentity siteIdentity,
            KapowProjectIdentity projectIdentity)
        {
            try
            {
                // The assert precedes creating the factory because building it may itself need the
                // elevated permissions.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetRobots(sessionId, siteIdentity, projectIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        ///     Interrogates the robot component method.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param> 
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="robotIdentity">The robot identity.</param>
        /// <returns>DotNetMethod.</returns>
        [SecuritySafeCritical]
        public DotNetMethod InterrogateRobotComponentMethod(string sessionId,
            IntegrationSiteIdentity siteIdentity, KapowRobotIdentity robotIdentity)
        {
            try
            {
                // Same assert, using and revert pattern as the other wrappers; any exception from
                // the remote service propagates to the caller after the revert.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.InterrogateRobotComponentMethod(sessionId, siteIdentity, robotIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }

        }

        /// <summary>
        ///This method is used to get quick RPA projects from Kapow server.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns> RPAProjectIdentityCollection.</returns>
        [SecuritySafeCritical]
        public RPAProjectIdentityCollection GetQuickRpaProjects(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetQuickRpaProjects(sessionId, siteIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the quick RPA robots.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="inputTypeName">Input type name.</param>
        /// <returns> RPARobotSummaryCollection.</returns>
        [SecuritySafeCritical]
        public RPARobotSummaryCollection GetQuickRpaRobots(string sessionId, IntegrationSiteIdentity siteIdentity, RPAProjectIdentity projectIdentity, string inputTypeName)
        {
            try
            {
                // The input type name is forwarded unchanged; no null or empty check is made on
                // this side.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetQuickRpaRobots(sessionId, siteIdentity, projectIdentity, inputTypeName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///   <para>This method is used to get quick RPA robot signature from Kapow server.</para>
        /// </summary>
        /// <returns> RPARobotSignature.</returns>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="robotIdentity">The robot identity.</param>
        /// <param name="processInputDataObject">The process input data object.</param>
        /// <param name="multipleItemsReturned">if set to <c>true</c> [multiple items returned].</param>
        [SecuritySafeCritical]
        public RPARobotSignature GetQuickRpaRobotSignature(string sessionId, IntegrationSiteIdentity siteIdentity, RPAProjectIdentity projectIdentity, RPARobotIdentity robotIdentity, short processInputDataObject, bool multipleItemsReturned)
        {
            try
            {
                // Both the short and the flag are passed through as given; how they are read is
                // decided by the service.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetQuickRpaRobotSignature(sessionId, siteIdentity, projectIdentity, robotIdentity, processInputDataObject, multipleItemsReturned);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Executes the RPA node.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="robotSettings">The robot settings.</param>
        [SecuritySafeCritical]
        public string ExecuteRPANode(string sessionId, RPARobotSettings robotSettings)
        {
            try
            {
                // The string result from the node execution is returned exactly as the server
                // sends it.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkKapowIntegrationServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.ExecuteRPANode(sessionId, robotSettings);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
