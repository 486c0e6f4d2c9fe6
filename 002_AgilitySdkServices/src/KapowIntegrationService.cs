using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Component;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.QuickRPA;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents SDK Service for Kapow integration.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Class need to have more methods")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Kapow",
        Justification = "OK")]
    public class KapowIntegrationService : DefaultSdkServiceBehavior, IKapowIntegrationService
    {
        /// <summary>
        /// Gets the Projects on the Kapow Site.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>The Kapow Project Identity collection.</returns>
        public KapowProjectIdentityCollection GetProjects(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            // Starts empty; the core result is converted into it without a null check here.
            var returnValue = new KapowProjectIdentityCollection();

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Integration.IntegrationSiteIdentity coreSiteIdentity = siteIdentity.ConvertToCoreModel();

                    // Call the core service
                    CoreModel.Integration.Kapow.KapowProjectIdentityCollection coreReturnValue
                        = proxy.GetProjects(sessionId, coreSiteIdentity);

                    // Convert the core service result
                    returnValue.ConvertFromCoreModel(coreReturnValue);
                }
            }
            catch (Exception ex)
            {
                // Validation and core errors reach the caller as faults through the shared
                // handler.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Reached only after the core call and conversion complete.
            return returnValue;
        }

        /// <summary>
        /// Gets the robots on specified project from the Kapow Site.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <returns>The Robots in the project.</returns>
        public KapowRobotIdentityCollection GetRobots(
            string sessionId,
            IntegrationSiteIdentity siteIdentity,
            KapowProjectIdentity projectIdentity)
        {
            // Starts empty; the core result is converted into it without a null check here.
            var returnValue = new KapowRobotIdentityCollection();

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // Both identities must be non-null before a channel is opened, so a missing
                // argument fails without a remote call.
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Integration.IntegrationSiteIdentity coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    // Each identity is converted on its own; the core receives both site and
                    // project.
                    CoreModel.Integration.Kapow.KapowProjectIdentity coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    // Call the core service
                    CoreModel.Integration.Kapow.KapowRobotIdentityCollection coreReturnValue
                        = proxy.GetRobots(sessionId, coreSiteIdentity, coreProjectIdentity);

                    // Convert the core service result
                    returnValue.ConvertFromCoreModel(coreReturnValue);
                }
            }
            catch (Exception ex)
            {
                // Validation and core errors alike leave as faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Interrogates the robot component method.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="robotIdentity">The robot identity.</param>
        /// <returns>The Robot Component Method Signature.</returns>
        public DotNetMethod InterrogateRobotComponentMethod(
            string sessionId,
            IntegrationSiteIdentity siteIdentity,
            KapowRobotIdentity robotIdentity)
        {
            // Stays null when the core returns no method description.
            DotNetMethod returnValue = null;

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // Site and robot identities are both required before any remote call.
                ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Integration.IntegrationSiteIdentity coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    // Despite its name this variable holds the converted robot identity, which is
                    // passed as the third core argument.
                    CoreModel.Integration.Kapow.KapowRobotIdentity coreProjectIdentity = robotIdentity.ConvertToCoreModel();

                    // Call the core service
                    CoreModel.Component.ClrComponentMethod coreReturnValue
                        = proxy.InterrogateRobotComponentMethod(sessionId, coreSiteIdentity, coreProjectIdentity);

                    // Convert the core service result
                    if (coreReturnValue != null)
                    {
                        // A new SDK method object is created only for a non-null core result.
                        returnValue = new DotNetMethod();
                        returnValue.ConvertFromCoreModel(coreReturnValue);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Null here means the core found no method signature for the robot.
            return returnValue;
        }

        /// <summary>
        /// Gets the quick RPA projects.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>The RPA Projects.</returns>
        public RPAProjectIdentityCollection GetQuickRpaProjects(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            // Starts empty; the core result is converted into it without a null check here.
            var returnValue = new RPAProjectIdentityCollection();

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Integration.IntegrationSiteIdentity coreSiteIdentity = siteIdentity.ConvertToCoreModel();

                    // Call the core service
                    CoreModel.QuickRPA.RPAProjectIdentityCollection coreReturnValue
                        = proxy.GetQuickRPAProjects(sessionId, coreSiteIdentity);

                    // Convert the core service result
                    returnValue.ConvertFromCoreModel(coreReturnValue);
                    
                    // Returned inside the using block, so the factory is disposed before the
                    // caller gets the collection.
                    return returnValue;
                }
            }
            catch (Exception ex)
            {
                // Errors from the site lookup or conversion become faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the quick RPA robots.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="inputTypeName">Name of the input type.</param>
        /// <returns>The RPA Robots in the project.</returns>
        public RPARobotSummaryCollection GetQuickRpaRobots(
            string sessionId,
            IntegrationSiteIdentity siteIdentity,
            RPAProjectIdentity projectIdentity,
            string inputTypeName)
        {
            // Starts empty; the core result is converted into it without a null check here.
            var returnValue = new RPARobotSummaryCollection();

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // inputTypeName is not validated and goes to the core as given, null included.
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Integration.IntegrationSiteIdentity coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    // Both identities are converted before the single core call.
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    // Call the core service
                    CoreModel.QuickRPA.RPARobotSummaryCollection coreReturnValue
                        = proxy.GetQuickRpaRobots(sessionId, coreSiteIdentity, coreProjectIdentity, inputTypeName);

                    // Convert the core service result
                    returnValue.ConvertFromCoreModel(coreReturnValue);

                    // Returned inside the using block, so the factory is disposed first.
                    return returnValue;
                }
            }
            catch (Exception ex)
            {
                // Validation and core errors both become faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the quick RPA robot signature.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="projectIdentity">The project identity.</param>
        /// <param name="robotIdentity">The robot identity.</param>
        /// <param name="processInputDataObject">The process input data object.</param>
        /// <param name="multipleItemsReturned">if set to <c>true</c> [multiple items returned].</param>
        /// <returns>The RPA Robot Signature.</returns>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Rpa",
            Justification = "ok")]
        public RPARobotSignature GetQuickRpaRobotSignature(
            string sessionId,
            IntegrationSiteIdentity siteIdentity,
            RPAProjectIdentity projectIdentity,
            RPARobotIdentity robotIdentity,
            short processInputDataObject,
            bool multipleItemsReturned)
        {
            // Stays null when the core returns no signature.
            RPARobotSignature returnValue = null;

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // Checks run in order site, robot, project, so when several are null the site
                // argument is the one reported.
                ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.Integration.IntegrationSiteIdentity coreSiteIdentity = siteIdentity.ConvertToCoreModel();
                    CoreModel.QuickRPA.RPARobotIdentity coreRobotIdentity = robotIdentity.ConvertToCoreModel();
                    // The project is converted after the robot, but the core call takes the
                    // project before the robot.
                    CoreModel.QuickRPA.RPAProjectIdentity coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    // The short is cast straight to the core enum with no range check.
                    var processDataObjectItem = (CoreModel.Enumerations.ProcessDataObjectItem)processInputDataObject;

                    // Call the core service
                    CoreModel.QuickRPA.RPARobotSignature coreReturnValue = proxy.GetQuickRpaRobotSignature(
                        sessionId,
                        coreSiteIdentity,
                        coreProjectIdentity,
                        coreRobotIdentity,
                        processDataObjectItem,
                        multipleItemsReturned);

                    // Convert the core service result
                    if (coreReturnValue != null)
                    {
                        // Conversion runs only on a non-null core signature.
                        returnValue = new RPARobotSignature();
                        returnValue.ConvertFromCoreModel(coreReturnValue);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Null means the core returned no signature for this robot.
            return returnValue;
        }

        /// <summary>
        /// Executes the RPA node.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="robotSettings">The robot settings.</param>
        /// <returns>The unique id of the created Process DataObject Item.</returns>
        public string ExecuteRPANode(string sessionId, RPARobotSettings robotSettings)
        {
            // Holds the id returned by the core, which may be null; it stays null only if an
            // exception is thrown.
            string returnValue = null;

            try
            {
                // Validate parameters
                ArgumentValidator.ValidateForNotNull("robotSettings", robotSettings);

                // Creates the channel to Kapow integration service at the core 
                using (var channelFactory = CoreServicesCommunicator.CreateCoreKapowIntegrationServiceChannelFactory())
                {
                    // Get the proxy
                    var proxy = channelFactory.CreateChannel();

                    // Convert parameters
                    CoreModel.QuickRPA.RPARobotSettings coreRobotSettings = robotSettings.ConvertToCoreModel();

                    // Call the core service
                    returnValue = proxy.ExecuteRPANode(sessionId, coreRobotSettings);
                }
            }
            catch (Exception ex)
            {
                // Execution errors from the core are rethrown as faults rather than returned as
                // null.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Reached only after the core call returns.
            return returnValue;
        }
    }
}
