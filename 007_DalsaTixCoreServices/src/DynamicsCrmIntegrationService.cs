/*
 * Exposes Dynamics CRM integration operations as a service. Most methods follow one path: they
 * validate the integration site and its WebServiceUrl, check the session, pick an
 * IIntegrationProxy by the site's add-in id through IntegrationProxyFactory, and return the
 * proxy's result. ProcessCrmNode and GetCrmRecord create CRMIntegrationProxy directly. GetCrmUrl
 * builds an edit-form link from the first CRM site and a virtual folder path fetched from the
 * integration service. Every caught exception is first turned into a detailed CRM message by
 * CrmHelper.GetCrmErrorMessageDetail, then into a fault, and nothing is kept between calls.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Integration.DynamicCrm;
    using DalsaTix.Core.Integration.Factories;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Integration.Model.Integration;
    using DalsaTix.Integration.Model.Interfaces;

    /// <summary>
    /// Dynamics Crm Integration Service
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ported as in 5.5")]
    public class DynamicsCrmIntegrationService : DefaultServiceBehavior, IDynamicsCrmIntegrationService
    {
        /// <summary>
        /// Gets the list of business unit in a CRM system.
        /// </summary>
        /// <param name="sessionId">the session id.</param>
        /// <param name="integrationSite">Integration site properties.</param>
        /// <returns>List of business units present in Crm system.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "proxy", Justification = "temparary suppressing")]
        public CrmBusinessUnitCollection GetBusinessUnits(string sessionId, IntegrationSite integrationSite)
        {
            // Argument and URL checks run before the try block, so their exceptions are not routed
            // through CrmHelper or the fault processor.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            // This empty collection is replaced by the proxy's result on success. On failure the
            // method throws, so an error never produces an empty return.
            CrmBusinessUnitCollection bizUnits = new CrmBusinessUnitCollection();
            try
            {
                ////ValidateSession
                this.ValidateSession(sessionId);

                ////GetBusinessUnits
                IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);
                // The site's AddInId chooses which proxy implementation the factory returns, so
                // integrationSite.Identity has to be set for the lookup to work.
                bizUnits = proxy.GetBusinessUnits(integrationSite);
            }
            catch (Exception ex)
            {
                // CrmHelper turns the exception into a detailed CRM message before it becomes a
                // fault, and every catch in this class follows the same pattern.
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return bizUnits;
        }

        /// <summary>
        /// Gets the crm entities.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="integrationSite">Integration site.</param>
        /// <param name="businessUnit">Business Unit.</param>
        /// <returns>List of CRM entities.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "proxy", Justification = "temparary suppressing")]
        public CrmEntityCollection GetCrmEntities(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            CrmEntityCollection entities = new CrmEntityCollection();
            try
            {
                ////ValidateSession
                this.ValidateSession(sessionId);

                // Only this method refreshes the site from the integration service before calling
                // the proxy. integrationSite is replaced by the stored details, so the add-in id
                // and settings used below come from that result rather than from the caller's
                // object.
                using (CoreServiceChannelFactory<IIntegrationService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    integrationSite = serviceChannelFactory.CreateChannel().GetExistingIntegrationSiteDetails(integrationSite);
                }

                ////Call CRM Entities
                IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);
                // businessUnit is passed through unchecked, and its handling is left to the proxy.
                entities = proxy.GetCrmEntities(integrationSite, businessUnit);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return entities;
        }

        /// <summary>
        /// Gets the crm entity attributes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="businessUnit">The business unit.</param>
        /// <param name="entityName">Name of the entity.</param>
        /// <returns>CrmAttributeCollection</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "proxy", Justification = "temparary suppressing")]
        public CrmAttributeCollection GetCrmEntityAttributes(string sessionId, IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            CrmAttributeCollection attributes = new CrmAttributeCollection();
            try
            {
                ////ValidateSession
                this.ValidateSession(sessionId);

                ////Call GetCrmEntityAttributes
                IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);
                // entityName and businessUnit are not validated here and go to the proxy as
                // received.
                attributes = proxy.GetCrmEntityAttributes(integrationSite, businessUnit, entityName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return attributes;
        }

        /// <summary>
        /// Gets the integration repository folders.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <param name="repositoryFolder">The repository folder.</param>
        /// <param name="getChildren">if set to <c>true</c> [get children].</param>
        /// <returns>IntegrationRepositoryFolderCollection</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "proxy", Justification = "temparary suppressing")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(string sessionId, IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            IntegrationRepositoryFolderCollection integrationRepositoryFolders = new IntegrationRepositoryFolderCollection();
            // Unlike the other methods, this one checks the session in process with
            // Users.SessionValidator rather than through the user service channel. It uses the
            // same Administration ACL and Create permission.
            try
            {
                ////ValidateSession
                Users.SessionValidator.Validate(ref sessionId, false, AclType.Administration, PermissionType.Create);

                ////Call GetIntegrationRepositoryFolders
                IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);
                // repositoryFolder and getChildren are passed through, and a null folder is not
                // rejected here.
                integrationRepositoryFolders = proxy.GetIntegrationRepositoryFolders(integrationSite, repositoryFolder, getChildren);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return integrationRepositoryFolders;
        }

        /// <summary>
        /// Gets the organisations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>CrmOrganisationCollection</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Ported as in 5.5")]
        public CrmOrganisationCollection GetCrmOrganisations(string sessionId, IntegrationSite integrationSite)
        {
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            CrmOrganisationCollection organisations = new CrmOrganisationCollection();

            try
            {
                ////ValidateSession
                this.ValidateSession(sessionId);

                ////Call GetCrmOrganisations
                IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);
                // Organisations are read through the proxy chosen by the site's add-in id, like
                // the other lookups.
                organisations = proxy.GetOrganisations(integrationSite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return organisations;
        }

        /// <summary>
        /// Processes the CRM node.
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="crmAction">The CRM action.</param>
        /// <returns>CRM ENTITY ID</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not required")]
        public string ProcessCrmNode(string sessionId, CrmAction crmAction)
        {
            string crmEntityId = null;

            ArgumentValidator.ValidateForNotNull("crmAction", crmAction);

            try
            {
                ////Validate session
                this.ValidateSession(sessionId);

                ////Create CRM Integration Proxy and Execute node action
                CRMIntegrationProxy proxy = new CRMIntegrationProxy();
                // Here the proxy is always CRMIntegrationProxy rather than one chosen by add-in
                // id, and the string it returns is handed back as the CRM entity id.
                crmEntityId = proxy.ExecuteCrmAction(crmAction);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return crmEntityId;
        }

        /// <summary>
        /// Gets the CRM record.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="crmAction">The CRM action.</param>
        /// <returns>IntegrationVariableCollection</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "siteId", Justification = "Ported as in 5.5")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sessionId", Justification = "Ported as in 5.5")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "businessUnit", Justification = "Ported as in 5.5")]
        public IntegrationVariableCollection GetCrmRecord(string sessionId, CrmAction crmAction)
        {
            ArgumentValidator.ValidateForNotNull("crmAction", crmAction);

            try
            {
                ////Validate session
                this.ValidateSession(sessionId);

                ////Create CRM Integration Proxy and Execute node action
                CRMIntegrationProxy proxy = new CRMIntegrationProxy();
                // Uses the same fixed CRMIntegrationProxy as ProcessCrmNode and returns the record
                // as an IntegrationVariableCollection.
                return proxy.GetCrmRecord(crmAction);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }
        }

        /// <summary>
        /// Gets the CRM URL.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="instanceId">The instance id.</param>
        /// <returns>The URL</returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "Ported as in 5.5")]
        public string GetCrmUrl(string sessionId, string entity, string instanceId)
        {
            // No arguments are validated, so entity and instanceId are inserted into the URL
            // exactly as given.
            string url = string.Empty;

            try
            {
                ////Validate Session
                this.ValidateSession(sessionId);

                // Uses the first site registered under the CRM add-in identity, regardless of
                // which site the caller works with.
                IntegrationSite integrationSite = this.GetCrmSite(sessionId);
                CrmActivity crmActivity = new CrmActivity();

                // A second integration-service channel fetches the virtual folder path for the
                // entity, and the result replaces the CrmActivity created above.
                using (CoreServiceChannelFactory<IIntegrationService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    ////Get CRM virtual folder path
                    crmActivity = serviceChannelFactory.CreateChannel().GetCrmVirtualFolderPath(sessionId, entity);
                }

                string virtualFolderPath = crmActivity.VirtualFolderPath;
                string host = integrationSite.WebServiceUrl.Split('/')[2];
                // The organization name is read from the fifth site setting by position, so it
                // depends on the order in which the settings are stored.
                string organization = integrationSite.IntegrationSiteSettings[4].Value;

                url = "http://" + host + "/" + organization + "/" + virtualFolderPath + "/edit.aspx?id={" + instanceId + "}";

                // Only the folder path userdefined gets the entity type name appended as etn, so
                // for that folder the entity name travels in the query string.
                if (virtualFolderPath == "userdefined")
                {
                    url = url + "&etn=" + entity;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }

            return url;
        }

        /// <summary>
        /// Gets the Crm Site.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>INTEGRATION SITE</returns>
        private IntegrationSite GetCrmSite(string sessionId)
        {
            try
            {
                // Sites are queried under this fixed add-in identity, and the value is used as it
                // stands.
                IntegrationAddInIdentity addInIdentity = new IntegrationAddInIdentity();
                addInIdentity.Id = "99D095FAAB2D4D29B6DC0FFB9A0D713F";

                ////Get CrmSite
                using (CoreServiceChannelFactory<IIntegrationService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IntegrationSiteCollection integrationSiteCollection = serviceChannelFactory.CreateChannel().GetIntegrationSites(sessionId, addInIdentity, false);

                    // When several sites match, only the first is used. When none do, or the
                    // collection is null, the method returns null to its caller.
                    if (integrationSiteCollection != null && integrationSiteCollection.Count > 0)
                    {
                        ////Get the first site
                        return integrationSiteCollection[0];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are processed into a fault, and GetCrmUrl's own catch then
                // receives that fault as well.
                throw ExceptionHandler.ProcessExceptionAsFault(CrmHelper.GetCrmErrorMessageDetail(ex), true);
            }
        }

        /// <summary>
        /// Call User Service To Validate Session.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <returns>Session object.</returns>
        private Session ValidateSession(string sessionId)
        {
            using (CoreServiceChannelFactory<IUserService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                // Opens a user-service channel for one call, disposes the factory afterwards and
                // returns the Session from ValidateSession. Callers in this class ignore it.
                return serviceChannelFactory.CreateChannel().ValidateSession(sessionId, false, AclType.Administration, PermissionType.Create, LogOnProtocol.CustomHttpHeader, false);
            }
        }
    }
}
