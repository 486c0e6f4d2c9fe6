using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.QuickRPA;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Model.Interfaces;
using System;

namespace DalsaTix.Core.Integration.Zenderex
{
    /// <summary>
    /// Implementation of the IIntegration interface to provide integration functionality for Kapow
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name",
        Justification = "For Now no change in method name")]
    public class KapowIntegrationProxy : IIntegrationProxy
    {
        #region Constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public KapowIntegrationProxy()
        {
        }
        #endregion

        #region IIntegrationProxy Members
        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>KapowProjectIdentityCollection</c> containing all the Kapow Project Information, Returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection
        /// <para>
        /// If project is listed after listing it based on the configuration and environment, each project instance will be verified.
        /// If project is invalid/obsolete, based on project credentials available in <c>IntegrationSite</c> a new project will be deployed 
        /// </para>
        /// </summary>
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity to be used for listing project</param>
        /// <returns>Collection of projects</returns>
        public KapowProjectIdentityCollection GetProjects(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            KapowProjectIdentityCollection returnProjectIdentityCollection = null;
            try
            {
                IntegrationSite site = null;
                // The channel factory is disposed as soon as the site is loaded. Only the loaded
                // site is used after this block, so no channel outlives the call.
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // The session id is passed through unchecked; only siteIdentity is validated
                    // above.
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // Soap is the default. It applies whenever the settings do not name a
                // communication type.
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                //Resolve the communication type
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    // Credentials are filled from external storage before the communication type
                    // is looked up and before the communicator receives the site, so the
                    // communicator always sees the resolved user name and password.
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    // The lookup matches the exact name "Kapow Communication Type". If no setting
                    // has that name, or its value is null, the default of Soap stays in effect.
                    IntegrationSiteSetting commType = site.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");

                    if (commType != null && commType.Value != null)
                    {
                        // Enum.Parse is case-sensitive here and throws ArgumentException for a
                        // value that names no KapowCommunicationType member, for example an empty
                        // string. That exception is rethrown to the caller.
                        communicationType =
                            (KapowCommunicationType)
                                Enum.Parse(typeof(KapowCommunicationType), commType.Value);
                    }
                    // When the settings are null or empty, no communicator is created and the
                    // method returns null rather than an empty collection.
                    returnProjectIdentityCollection = KapowCommunicatorFactory.CreateCommunicator(communicationType).GetProjects(site);
                }
            }
            catch (System.Exception)
            {
                // The bare throw rethrows with the original stack trace, so this block does not
                // change what the caller receives.
                throw;
            }
            return returnProjectIdentityCollection;
        }

        /// <summary>
        /// This method acts as factory 
        /// based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>RPAProjectIdentityCollection</c> containing all the Quick RPA Project Information, Returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection    
        /// </summary>
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity to be used for listing project</param>
        /// <returns>Collection of Quick RPA projects</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        public RPAProjectIdentityCollection GetQuickRPAProjects(string sessionId, IntegrationSiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

            RPAProjectIdentityCollection returnRPAProjectIdentityCollection = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // Quick RPA listing always uses Soap; the "Kapow Communication Type" setting is
                // not read in this method.
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    // Credentials are resolved before the communicator receives the site, just as
                    // for Kapow projects.
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    // Null is returned when the site has no settings, since this call is then
                    // skipped.
                    returnRPAProjectIdentityCollection = KapowCommunicatorFactory.CreateCommunicator(communicationType).GetQuickRPAProjects(site);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnRPAProjectIdentityCollection;
        }

        /// <summary>
        /// This method acts as factory 
        /// based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will 
        /// create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>KapowRobotIdentityCollection</c> containing all the Kapow Robot information, returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection     
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity to be used for listing robot collection</param>
        /// <param name="projectIdentity">Project based on which all the Robots are searched</param>
        /// <returns>Collection of robots</returns>
        /// </summary>
        public KapowRobotIdentityCollection GetRobots(string sessionId, IntegrationSiteIdentity siteIdentity, KapowProjectIdentity projectIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            KapowRobotIdentityCollection returnRobotIdentityCollection = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // Soap is used unless the site settings name another communication type.
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                //Resolve the communication type
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    // Credentials must be resolved before the type lookup and the robot listing,
                    // which both use the updated collection.
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    IntegrationSiteSetting commType = site.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");

                    if (commType != null && commType.Value != null)
                    {
                        communicationType =
                            (KapowCommunicationType)
                                Enum.Parse(typeof(KapowCommunicationType), commType.Value);
                    }
                    // The same projectIdentity validated above is passed on unchanged to list that
                    // project's robots.
                    returnRobotIdentityCollection = KapowCommunicatorFactory.CreateCommunicator(communicationType).GetRobots(site, projectIdentity);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnRobotIdentityCollection;
        }

        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>RPARobotSummaryCollection</c> containing all the Quick RPA Robot information, returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection     
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity to be used for listing robot collection</param>
        /// <param name="projectIdentity">Project based on which all the Robots are searched</param>
        /// <param name="inputTypeName">Datatype name based on which the Robots are searched</param>
        /// <returns>Collection of robots</returns>
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        public RPARobotSummaryCollection GetQuickRpaRobots(string sessionId, IntegrationSiteIdentity siteIdentity, RPAProjectIdentity projectIdentity, string inputTypeName)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            RPARobotSummaryCollection returnRobotSummaryCollection = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // Quick RPA robot listing always uses Soap; the communication type setting is not
                // consulted.
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    // inputTypeName is passed through unchecked and may be null.
                    returnRobotSummaryCollection = KapowCommunicatorFactory.CreateCommunicator(communicationType).GetQuickRpaRobots(site, projectIdentity, inputTypeName);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnRobotSummaryCollection;
        }

        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>KapowRobotSignature</c> containing the Kapow Robot input output Data Information, Returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection    
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity to be used for listing robot collection</param>
        /// <param name="projectIdentity">Project based on which all the Robots is identified</param>
        /// <param name="robotIdentity">Robot based on which all the inputs are searched</param>
        /// <returns></returns>
        /// </summary>
        public KapowRobotSignature GetRobotSignature(string sessionId, IntegrationSiteIdentity siteIdentity, KapowProjectIdentity projectIdentity, KapowRobotIdentity robotIdentity)
        {
            // robotIdentity is not validated here; it is passed on unchanged to the communicator.
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            KapowRobotSignature returnRobotSignature = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                //Resolve the communication type
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    // The exact setting name "Kapow Communication Type" selects the transport; any
                    // other spelling leaves Soap in effect.
                    IntegrationSiteSetting commType = site.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");

                    if (commType != null && commType.Value != null)
                    {
                        communicationType =
                            (KapowCommunicationType)
                                Enum.Parse(typeof(KapowCommunicationType), commType.Value);
                    }
                    // Null is returned when the site has no settings.
                    returnRobotSignature = KapowCommunicatorFactory.CreateCommunicator(communicationType).GetRobotSignature(site, projectIdentity, robotIdentity);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnRobotSignature;
        }

        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>KapowRobotSignature</c> containing the Quick RPA Robot input output Data Information, Returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection    
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity to be used for listing robot collection</param>
        /// <param name="projectIdentity">Project based on which all the Robots is identified</param>
        /// <param name="robotIdentity">Robot based on which all the inputs are searched</param>
        /// <param name="processInputDataObject">Data object corresponding to Quick RPA Item (Input DataType)</param>
        /// <param name="multipleItemsReturned">Indicates there can be more than 1 Items to be input into Robot</param>
        /// <returns></returns>
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "inputDataModelJson", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "acme", Justification = "ok")]
        public RPARobotSignature GetQuickRpaRobotSignature(string sessionId, IntegrationSiteIdentity siteIdentity, RPAProjectIdentity projectIdentity, RPARobotIdentity robotIdentity,
            ProcessDataObjectItem processInputDataObject, bool multipleItemsReturned)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            RPARobotSignature returnRobotSignature = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // Quick RPA signatures always use Soap, whatever the site settings say.
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);
                    // robotIdentity and processInputDataObject are passed through without
                    // validation, together with the multipleItemsReturned flag.
                    returnRobotSignature = KapowCommunicatorFactory.CreateCommunicator(communicationType).GetQuickRpaRobotSignature(site, projectIdentity, robotIdentity, processInputDataObject,
                        multipleItemsReturned);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnRobotSignature;
        }

        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>string</c> containing execution log, returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection
        /// <para>
        /// This method will deploy the project in asynchronous manner, so once project is deployed this project execution occurs
        /// </para>
        /// </summary>
        /// <param name="sessionId">Security token</param>
        /// <param name="robotSettings">Robot settings to be used while executing RPA Node</param>
        /// <returns>Execution Log</returns>
        public string ExecuteRPANode(string sessionId, RPARobotSettings robotSettings)
        {
            ArgumentValidator.ValidateForNotNull("robotSettings", robotSettings);
            string returnString = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // The site is loaded from the identity carried inside robotSettings, so
                    // robotSettings.SiteIdentity must be set.
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, robotSettings.SiteIdentity, false);
                }
                // Soap is always used here; the settings are only checked for being present, and
                // no credentials are resolved in this method.
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    // The caller's robotSettings is changed in place: its site identity id is
                    // replaced with the id of the loaded site before execution.
                    robotSettings.SiteIdentity.Id = site.Identity.Id;
                    // Null is returned, and nothing is executed, when the site has no settings.
                    returnString = KapowCommunicatorFactory.CreateCommunicator(communicationType).ExecuteRPANode(robotSettings);

                }

            }
            catch (System.Exception)
            {
                throw;
            }
            return returnString;
        }
        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// Return the object of type <c>KapowRobotOutputCollection</c> containing execution result and log, returns null if <c>IntegrationSiteSettings</c> property of <c>IntegrationSite</c> is null or List having empty collection
        /// <para>
        /// This method will deploy the project, if project is already deployed it ignores deployment process and executes the same
        /// This is a blocking call, for every deployment there will be a wait timeout and execution timeout that can be specified
        /// </para>
        /// </summary>
        /// <param name="sessionId">Security token</param>
        /// <param name="siteIdentity">Integration site identity using which robot needs to be executed</param>
        /// <param name="robotIdentity">Information about Kapow Robot that needs to be executed with information of project</param>
        /// <param name="robotInputCollection">Collection of input parameters to be passed to the robot while execution</param>
        /// <returns>Collection of robot outputs and execution log</returns>
        public KapowRobotOutputCollection ExecuteRobot(string sessionId, IntegrationSiteIdentity siteIdentity, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
            ArgumentValidator.ValidateForNotNull("robotInputCollection", robotInputCollection);
            KapowRobotOutputCollection returnKapowRobotOutputCollection = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // The service URL is checked against the whitelist only when it is non-empty. This
                // check runs before any credentials are fetched or the robot is contacted.
                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    // If the URL is not on the whitelist, the validator's exception leaves the
                    // method before any robot runs.
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                //Resolve the communication type
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    // Credentials are resolved before the communication type is read and before
                    // execution.
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    IntegrationSiteSetting commType = site.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");

                    if (commType != null && commType.Value != null)
                    {
                        communicationType =
                            (KapowCommunicationType)
                                Enum.Parse(typeof(KapowCommunicationType), commType.Value);
                    }
                    // The robot runs only when the site has settings; otherwise null is returned
                    // and nothing is executed.
                    returnKapowRobotOutputCollection = KapowCommunicatorFactory.CreateCommunicator(communicationType).ExecuteRobot(site, robotIdentity,
                        robotInputCollection);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnKapowRobotOutputCollection;
        }

        /// <summary>
        /// Runs a robot with queue timeout and priority, a known signature, and handler objects for
        /// the assembly output, robot and controller, all passed through to the communicator. The
        /// steps match ExecuteRobot.
        /// </summary>
        public KapowRobotOutputCollection ExecuteRobot3(string sessionId, IntegrationSiteIdentity siteIdentity, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection, int queueTimeout, int queuePriority, KapowRobotSignature kapowRobotSignature, object assemblyOutputHandler, object robotHandler, object controllerHandler, DalsaTix.Scripting.DotNetAssembly.AssemblyMethodParameters methodParameters)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
            ArgumentValidator.ValidateForNotNull("robotInputCollection", robotInputCollection);
            KapowRobotOutputCollection returnKapowRobotOutputCollection = null;
            try
            {
                IntegrationSite site = null;
                using (CoreServiceChannelFactory<IIntegrationService> integrationServiceFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    site = integrationServiceFactory.CreateChannel().GetIntegrationSite(sessionId, siteIdentity, false);
                }
                // The whitelist check runs only for a non-empty service URL, before the robot is
                // contacted.
                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                //Resolve the communication type
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    // The communication type is read after credentials are resolved from external
                    // storage.
                    IntegrationSiteSetting commType = site.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");

                    if (commType != null && commType.Value != null)
                    {
                        communicationType =
                            (KapowCommunicationType)
                                Enum.Parse(typeof(KapowCommunicationType), commType.Value);
                    }
                    // queueTimeout, queuePriority, kapowRobotSignature, the three handlers and
                    // methodParameters are forwarded unchecked. Null is returned when the site has
                    // no settings.
                    returnKapowRobotOutputCollection = KapowCommunicatorFactory.CreateCommunicator(communicationType).ExecuteRobot3(site, robotIdentity, robotInputCollection,
                        queueTimeout, queuePriority, kapowRobotSignature, assemblyOutputHandler, robotHandler, controllerHandler, methodParameters);
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return returnKapowRobotOutputCollection;
        }

        /// <summary>
        /// This method acts as factory 
        /// Based on value of <c>Kapow_Communication_Type</c> setting which is available in <c>IntegrationSite</c> this method will create appropriate instance of <c>IKapowCommunicator</c>
        /// <para>
        /// For value of <c>Kapow_Communication_Type</c>
        /// <list type="Bullet">
        /// <item>In case of HTTP <c>KapowCommunicationType.Http</c> kind of communication will be established with Kapow Robot Server</item>
        /// <item>In case of SOAP <c>KapowCommunicationType.Soap</c> kind of communication will be established with Kapow Robot Server</item>
        /// </list>
        /// </para>
        /// This method will return true/false based on the success of validating the site, Validations involves: verifying Kapow Project name, 
        /// verifying site version and General information about whether site is defined properly
        /// </summary>
        /// <param name="site">Integration site identity to be validated</param>
        /// <returns></returns>
        public bool IsValidSite(IntegrationSite site)
        {
            // Unlike the other methods, this one receives the site itself rather than an identity,
            // so no service call loads it.
            ArgumentValidator.ValidateForNotNull("site", site);
            bool isValidResult = false;
            try
            {
                KapowCommunicationType communicationType = KapowCommunicationType.Soap;
                //Resolve the communication type
                if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0)
                {
                    // The site passed in is changed in place: its settings collection is updated
                    // with the resolved credentials.
                    site.IntegrationSiteSettings = GetExternalStorageSiteSettings(site.IntegrationSiteSettings);

                    IntegrationSiteSetting commType = site.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");

                    if (commType != null && commType.Value != null)
                    {
                        communicationType =
                            (KapowCommunicationType)
                                Enum.Parse(typeof(KapowCommunicationType), commType.Value);
                    }
                    // A site with no settings is reported as invalid (false) without contacting
                    // the robot server.
                    isValidResult = KapowCommunicatorFactory.CreateCommunicator(communicationType).IsValidSite(site);
                }
            }
            catch (System.Exception)
            {
                // Exceptions from parsing or validation are rethrown, not turned into false.
                throw;
            }
            return isValidResult;
        }

        /// <summary>
        /// This method will get all External Storage Site Settings
        /// </summary>
        /// <param name="integrationSiteSettings">Integration site settings</param>
        /// <returns></returns>
        public IntegrationSiteSettingCollection GetExternalStorageSiteSettings(IntegrationSiteSettingCollection integrationSiteSettings)
        {
            // A null collection is rejected here. An empty collection finds neither secret name
            // and is returned unchanged.
            ArgumentValidator.ValidateForNotNull("integrationSiteSettings", integrationSiteSettings);
            try
            {
                // The external lookup runs only when both a "UserNameSecret" and a
                // "PasswordSecret" setting exist by name. If either is missing, the collection is
                // returned unchanged.
                if (integrationSiteSettings.Find(x => x.Name == "UserNameSecret") != null)
                {
                    if (integrationSiteSettings.Find(x => x.Name == "PasswordSecret") != null)
                    {
                        // The secret references are read by position, not by name: entries 9 and
                        // 10 must hold the user name and password secrets, and the collection must
                        // have at least eleven entries. Both values must be non-empty, or the
                        // lookup is skipped and the stored settings stay as they are.
                        if (!string.IsNullOrEmpty(integrationSiteSettings[9].Value) && !string.IsNullOrEmpty(integrationSiteSettings[10].Value))
                        {
                            // One call fetches both secrets. The returned values come back in the
                            // same order as the two references passed in, first user name and then
                            // password.
                            StringCollection returnValues = new RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(integrationSiteSettings[9].Value.ToString(), integrationSiteSettings[10].Value.ToString());
                            // The resolved user name replaces the value at position 0, so position
                            // 0 must be the user name setting. The value is overwritten in place
                            // in the caller's collection, which is also the collection returned.
                            integrationSiteSettings[0].Value = returnValues[0];
                            // The resolved password replaces the value at position 2. Positions 1
                            // and 3 onward, and the secret references at 9 and 10, are left
                            // unchanged.
                            integrationSiteSettings[2].Value = returnValues[1];
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // The bare throw rethrows with the original stack trace, so callers see the same
                // exception as if there were no try block.
                throw;
            }
            return integrationSiteSettings;
        }

        #endregion
        #region IIntegrationProvider Overridden Members
        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="mappedIntegrationEvent"></param>
        /// <param name="serviceLocation"></param>
        /// <param name="addIn"></param>
        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {


        }

        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="eventCategory"></param>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            // Event categories are not offered by this proxy; null is always returned.
            return null;
        }

        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            // Events are not offered by this proxy; null is always returned.
            return null;
        }

        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="mappedIntegrationEvent"></param>
        /// <param name="serviceLocation"></param>
        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {

        }
        #endregion
        #region IEventProvider Overridden Members
        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            // Business units do not apply to this proxy; null is always returned.
            return null;
        }

        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="businessUnit"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            // CRM entities do not apply to this proxy; null is always returned.
            return null;
        }

        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="businessUnit"></param>
        /// <param name="entityName1"></param>
        /// <returns></returns>
        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            // Entity attributes do not apply to this proxy; null is always returned.
            return null;
        }


        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="repositoryFolder"></param>
        /// <param name="getChildren"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChildren", Justification = "Done as per porting")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "integrationsite",
            Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            // Repository folders are not offered; null is always returned whatever the arguments
            // are.
            return null;
        }

        /// <summary>
        /// This method is not supported for current communication type
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="integrationEvent"></param>
        /// <returns></returns>
        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            // Integration metadata is not offered by this proxy; null is always returned.
            return null;
        }
        #endregion

        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public string ExecuteCrmAction(CrmAction action)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new System.NotImplementedException();
        }
    }
}
