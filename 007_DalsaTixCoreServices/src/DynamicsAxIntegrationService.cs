/*
 * Exposes Dynamics AX integration operations as a service. Each public method checks the caller's
 * session through the user service, hands the work to a new DaxProcessor, and converts exceptions
 * into faults with ExceptionHandler.ProcessExceptionAsFault. Before connecting or updating,
 * several methods call GetExistingPasswordFromDB, so a site sent with a blank EncryptedPassword
 * setting is filled in with the value stored for that site. RaiseDaxEvent differs: it takes no
 * session and converts only WebException. No state is kept between calls, since every call builds
 * its own processor and service channel.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.ServiceModel.Activation;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Integration.DynamicsAx;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Integration.Model.Integration;

    /// <summary>
    /// Core ax connector service implementation.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ax", Justification = "Ok")]
    public class DynamicsAxIntegrationService : DefaultServiceBehavior, IDynamicsAxIntegrationService
    {
        #region Methods

        /// <summary>
        /// Establishes connection to site and service.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="site">Site.</param>
        /// <param name="entity">The dax entity.</param>
        /// <returns>Created enitity.</returns>
        public DaxEntity EstablishConnectionToSiteAndService(string sessionId, IntegrationSite site, DaxEntity entity)
        {
            // Argument checks run before the try block, so their exceptions leave the method
            // without passing through ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("entity", entity);
            ArgumentValidator.ValidateForNotNull("site", site);

            try
            {
                this.ValidateSession(sessionId);
                // The session is checked first. Then a blank EncryptedPassword on the site is
                // filled in place with the stored value, and that same site object goes to
                // DaxProcessor.
                this.GetExistingPasswordFromDB(site);
                return new DaxProcessor().EstablishConnectionToSiteAndService(site, entity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Retrieves the complex type elements.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The site.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>Daxattibutes.</returns>
        public DaxAttributeCollection RetrieveComplexTypeElements(string sessionId, IntegrationSite site, DaxEntity entity)
        {
            // Unlike its neighbours, this method validates no arguments and does not restore the
            // stored password, so the site reaches DaxProcessor exactly as the caller sent it.
            try
            {
                this.ValidateSession(sessionId);
                var result = new DaxProcessor().RetrieveComplexTypeElements(site, entity);
                return result;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Updates all entities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The site.</param>
        /// <param name="entities">All entities.</param>
        /// <returns>Updated entities.</returns>
        public DaxEntityCollection UpdateAllEntities(string sessionId, IntegrationSite site, DaxEntityCollection entities)
        {
            try
            {
                this.ValidateSession(sessionId);
                // The stored password is restored on the site object before DaxProcessor updates
                // the entities.
                this.GetExistingPasswordFromDB(site);
                return new DaxProcessor().UpdateAllEntities(site, entities);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Connects to a DynAX site to gain the list of services.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">Site Name.</param>
        /// <returns>Success.</returns>
        public bool ConnectToSite(string sessionId, IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            try
            {
                this.ValidateSession(sessionId);
                this.GetExistingPasswordFromDB(site);
                return new DaxProcessor().ConnectToSite(site);
            }
            catch (WebException exception)
            {
                // A WebException is rewrapped as an ArgumentException whose localized message is
                // formatted with the site's WebServiceUrl, and the WebException is kept as the
                // inner exception. This catch must stay ahead of the general one, since C# rejects
                // a catch that follows one for its base type.
                throw ExceptionHandler.ProcessExceptionAsFault(new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.GetString(StringName.Culture_Invariant_Exception_Message_Unable_To_Connect_To_Dax_Ensure_The_Server_Is_Running), site.WebServiceUrl), exception), true);
            }
            catch (Exception exception)
            {
                // Every other exception is passed to the fault processor unchanged.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Sends an inbound message from Dynamics Ax to TaldeRo.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        /// <returns>True for success.</returns>
        public bool RaiseDaxEvent(RaiseDaxEventData eventData)
        {
            try
            {
                // Takes no session id and performs no session check; the event data goes straight
                // to DaxProcessor.
                return new DaxProcessor().RaiseDaxEvent(eventData);
            }
            catch (WebException exception)
            {
                // Only WebException is converted to a fault here; any other exception leaves the
                // method as thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Processes a pre or post node that initiates from the process itself.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="daxAction">The dax action.</param>
        /// <returns>Dax entity collection results.</returns>
        public DaxNodeResults ProcessDaxNode(string sessionId, DynamicsAxAction daxAction)
        {
            try
            {
                // The null check sits inside the try, so a missing action is reported as a fault,
                // unlike in the methods above.
                ArgumentValidator.ValidateForNotNull("daxAction", daxAction);
                // Create and Delete return this empty result, as does any action value not matched
                // by the switch.
                DaxNodeResults results = new DaxNodeResults();
                DaxProcessor dax = new DaxProcessor();
                switch (daxAction.Action)
                {
                    case DynamicsAxActionType.Create:
                        dax.CreateDaxEntity(daxAction);
                        break;
                    case DynamicsAxActionType.Delete:
                        dax.DeleteDaxEntity(daxAction);
                        break;
                    // Merge is handled exactly like Search: both return the search results.
                    case DynamicsAxActionType.Merge:
                        results = dax.Search(daxAction);
                        break;
                    case DynamicsAxActionType.Search:
                        results = dax.Search(daxAction);
                        break;
                }

                return results;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Call User Service To Validate Session.
        /// </summary>
        /// <param name="sessionId">Session ID.</param>
        /// <returns>Session object.</returns>
        private Session ValidateSession(string sessionId)
        {
            Session sessionReturn = null;

            using (CoreServiceChannelFactory<IUserService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                // Opens a user-service channel for this one call and disposes the factory
                // afterwards. The check asks for the Administration ACL with Create permission
                // over the custom HTTP header protocol. Callers in this class ignore the returned
                // Session.
                sessionReturn = serviceChannelFactory.CreateChannel().ValidateSession(sessionId, false, AclType.Administration, PermissionType.Create, LogOnProtocol.CustomHttpHeader, false);
            }

            return sessionReturn;
        }

        /// <summary>
        /// Gets the existing password property from DB.
        /// </summary>
        /// <param name="site">The integration site</param>
        private void GetExistingPasswordFromDB(IntegrationSite site)
        {
            // Acts only when the site carries a setting named exactly EncryptedPassword and has an
            // identity with a non-empty id.
            if (site.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword") != null && site.Identity != null && !string.IsNullOrEmpty(site.Identity.Id))
            {
                var encryptedPass = site.IntegrationSiteSettings.Find(x => x.Name.Equals("EncryptedPassword", StringComparison.OrdinalIgnoreCase));
                // Only a null or empty password is replaced, so a password the caller typed is
                // kept. Example: a site sent with EncryptedPassword left blank gets the stored
                // value back before connecting.
                if (encryptedPass != null && string.IsNullOrEmpty(encryptedPass.Value))
                {
                    var reader = new IntegrationReader();
                    ////Load existing values for EncryptedPassword;
                    var value = reader.GetIntegrationSite(site.Identity).IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword").Value;
                    // Writes the stored value into the caller's site object, so the change is seen
                    // by the DaxProcessor call that follows.
                    site.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword").Value = value;
                }
            }
        }
        #endregion
    }
}
