/*
 * Manages integration sites and the event handler mappings tied to them. It pairs a core
 * integration service, reached over a new channel factory per call, with a per-add-in proxy that
 * talks to the remote system. Most public methods follow the same path: check arguments, validate
 * the session for system read access through the user service, load or refresh the stored site,
 * resolve a proxy from the site's AddInId through IntegrationProxyFactory, and delegate to it.
 * Several steps branch on fixed add-in id strings, casting the proxy to a concrete type and
 * assigning its IntegrationSite before calling it. Exceptions inside each try block are turned
 * into faults by ExceptionHandler and rethrown, while argument checks placed before the try
 * surface unconverted.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Model.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services.Integration
{
    using Exception = System.Exception;
    /// <summary>
    ///Service class which will provide functionality of Integration Adapter Configuration
    /// </summary>   
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class IntegrationConfigurationService : DefaultServiceBehavior, IIntegrationConfigurationService
    {
        #region Integration Configuration Service

        /// <summary>
        /// Method to get all the available Event Categories in Core.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <returns>It return all the available event category available in Agility Core.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "proxy", Justification = "temparary suppressing")]
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            // Checked before the try block, so a null site raises the validator's exception
            // directly instead of a fault from ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

            // Replaced by the proxy result on success; a null from the proxy is returned as null
            // here, unlike GetIntegrationMetadata, which substitutes an empty collection.
            var integrationEventCategoryList = new IntegrationEventCategoryCollection();
            try
            {
                // The session must grant system-level read permission; a failure throws inside the
                // try and becomes a fault.
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                // The using block disposes the channel factory once the stored site has been read,
                // before the proxy is called.
                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // Reads the stored copy of the site so its online state and saved password can
                    // be copied onto the caller's summary.
                    IntegrationSite integrationSiteDetail = clientChannel.CreateChannel().GetIntegrationSite(sessionId, integrationSite.Identity, false);

                    // The caller's Online flag is overwritten with the stored one, so the proxy
                    // sees the persisted value rather than what the client sent.
                    integrationSite.Online = integrationSiteDetail.Online;

                    // Only an EncryptedPassword setting that is present but empty gets filled in;
                    // a missing setting or one the caller filled in is left unchanged. Example:
                    // the caller sends EncryptedPassword as an empty value while the stored site
                    // holds one, so the stored value is copied in before the proxy call.
                    var passwordReference = integrationSite.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword");
                    if (passwordReference != null && String.IsNullOrEmpty(passwordReference.Value))
                    {
                        integrationSite.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword").Value = integrationSiteDetail.IntegrationSiteSettings.Find(x => x.Name == "EncryptedPassword").Value;
                    } 
                }

                // The proxy is chosen from the site's AddInId and receives the updated summary, so
                // the Online and password changes above take effect here.
                integrationEventCategoryList = DalsaTix.Core.Integration.Factories.IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId).GetIntegrationEventCategories(eventCategory, integrationSite);
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault returns the fault that is thrown; every catch in this
                // class passes true.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return integrationEventCategoryList;
        }

        /// <summary>
        /// Method to get all the available events from remote source in Core. Typically, query this information from the current WCF contract 
        /// for the registered Integration Add-In. 
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <returns>It returns all the avilable events in remote source.</returns> 
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "proxy", Justification = "temparary suppressing")]
        public IntegrationEventCollection GetIntegrationEvents(string sessionId, IntegrationEventCategory eventCategory, IntegrationSiteIdentity integrationSite)
        {
            // Checked outside the try, so a null identity is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("integrationSite", (object)integrationSite);

            var integrationEventList = new IntegrationEventCollection();
            try
            {
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                // No site lookup happens here: the AddInId only picks the proxy, and the events
                // come from that proxy for the given category alone, without the site identity.
                integrationEventList = DalsaTix.Core.Integration.Factories.IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.AddInId).GetIntegrationEvents(eventCategory);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return integrationEventList;
        }

        /// <summary>
        /// Method to validate Adapter URL and check whether it is valid.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="integrationSite">Remote end point to be validated.</param>
        /// <returns>True if remote end point url is Integration Compliant; otherwise false.</returns>
        public bool IsValidSite(string sessionId, IntegrationSite integrationSite)
        {
            // Both the site and its Identity.AddInId must be non-null; Identity itself is a
            // precondition, since its AddInId is read directly.
            ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("IntegrationAddInIdentity", integrationSite.Identity.AddInId);

            // The URL format is enforced for every add-in except this id, so for that add-in
            // WebServiceUrl may be empty or not a well-formed URL; the whitelist check below then
            // runs only when it is non-empty.
            if (integrationSite.Identity.AddInId.Id != "B3B51604C4D4599DBBA1D5AC77C20C0B")
            {
                ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);
            }

            // Overwritten by the proxy's answer; on any error the method throws instead of
            // returning false.
            var returnType = false;
            try
            {
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                // Resolve the Site Type
                var integrationProxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);

                // A non-empty service URL must pass the whitelist before any remote contact is
                // made; an empty URL skips the check.
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                // For these two add-in ids, the ones AddIntegrationEventMapping routes through its
                // ExchangeProxy and SharepointProxy branches, the identity's Location is
                // whitelisted too when it is set.
                if (integrationSite.Identity.AddInId.Id == "A6A972607BA711E0A307CFED4824019B" ||
                    integrationSite.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                {
                    if (!string.IsNullOrEmpty(integrationSite.Identity.Location))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.Identity.Location);
                    }
                }

                // The whitelist checks above looked at the caller's values, while the proxy below
                // validates the site returned by this call.
                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // The caller's object is replaced with the result of
                    // GetExistingIntegrationSiteDetails, which is what the proxy receives.
                    integrationSite = clientChannel.CreateChannel().GetExistingIntegrationSiteDetails(integrationSite);
                }
                // The proxy was resolved from the caller's AddInId before the replacement and is
                // not resolved again.
                returnType = integrationProxy.IsValidSite(integrationSite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnType;
        }

        /// <summary>
        /// Method to get all available metaDataRecords on the given remote end point.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="integrationSite">To query the Integration end point.</param>
        /// <param name="integrationEvent">Identity of the event mapping.</param>
        /// <returns>MetaData Record Collection which has all the registered Event Handler.</returns>
        public IntegrationDataCollection GetIntegrationMetadata(string sessionId, IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            // Both arguments are checked before the try, so their failures are not converted into
            // faults.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            // Overwritten by the proxy result; the null check below guarantees a non-null return.
            var integrationMetadataCollection = new IntegrationDataCollection();
            try
            {               
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // The stored copy supplies the persisted password and Online flag for the
                    // proxy call.
                    var integrationSiteDetail = clientChannel.CreateChannel().GetIntegrationSite(sessionId, integrationSite.Identity, false);

                    // Unlike GetIntegrationEventCategories, the stored password replaces the
                    // caller's value whenever both records carry an EncryptedPassword setting,
                    // even if the caller sent a non-empty one; if either side lacks the setting,
                    // nothing changes.
                    var passwordReference = integrationSiteDetail.IntegrationSiteSettings.Find(p => p.Name == "EncryptedPassword");

                    if (passwordReference != null) 
                    {
                        var passwordUpdateReference = integrationSite.IntegrationSiteSettings.Find(p => p.Name == "EncryptedPassword");

                        if (passwordUpdateReference != null)
                        {
                            passwordUpdateReference.Value = passwordReference.Value;
                        }
                    }

                    // As in GetIntegrationEventCategories, the stored Online flag wins over the
                    // one the caller sent.
                    integrationSite.Online = integrationSiteDetail.Online;
                }

                integrationMetadataCollection = DalsaTix.Core.Integration.Factories.IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId).GetIntegrationMetadata(integrationSite, integrationEvent);
                // A null from the proxy becomes an empty collection, so callers can iterate
                // without checking for null.
                if (integrationMetadataCollection == null)
                {
                    integrationMetadataCollection = new IntegrationDataCollection();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return integrationMetadataCollection;
        }

        /// <summary>
        /// Method to validate Integration Site settings. This method also checks whether it is valid.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="integrationSite">Remote end point to be validated.</param>
        /// <returns>True if remote end point url is Integration Compliant; otherwise false.</returns>
        public IntegrationSiteValidationResults ValidateIntegrationSite(string sessionId, IntegrationSite integrationSite)
        {
            // Unlike IsValidSite, the URL format check here applies to every add-in id, and it
            // runs before the try.
            ArgumentValidator.ValidateForNotNull("IntegrationSite", integrationSite);

            ArgumentValidator.ValidateUrl(integrationSite.WebServiceUrl);

            // Overwritten by the proxy's results on success; on failure the method throws instead.
            var returnType = new IntegrationSiteValidationResults();
            try
            {
                // The session is kept because its ResourceId is needed for one add-in below.
                Session session = ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                // Resolve the Site Type
                var integrationProxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId);

                // A non-empty service URL must pass the whitelist before the site is refreshed or
                // validated remotely.
                if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                }

                // For this add-in id the site is stamped with the calling session's resource as
                // last modifier before it is sent to GetExistingIntegrationSiteDetails.
                if (integrationSite.Identity.AddInId.Id == "CF209CF8EFCB458491D3535AB640CE30")
                {
                    integrationSite.LastModifiedResource = new ResourceIdentity { Id = session.ResourceId };
                }

                //Validating Webservice URLs to run only in the whitelisted hosts
                if (integrationSite.Identity != null && integrationSite.Identity.AddInId != null &&
                     integrationSite.Identity.AddInId.Id == "C4D19F8FADF94857BE17748E04745A2D")
                {
                    // For this add-in id, settings at positions 3 through 7 are each whitelisted
                    // when non-empty. The list must hold at least eight entries, or the indexing
                    // throws and the catch turns that into a fault. The positions are fixed, so
                    // reordering this add-in's settings changes which values get checked.
                    if (!String.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[3].Value))
                    { 
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[3].Value);
                    }
                    if (!String.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[4].Value))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[4].Value);
                    }
                    if (!String.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[5].Value))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[5].Value);
                    }
                    if (!String.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[6].Value))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[6].Value);
                    }
                    if (!String.IsNullOrEmpty(integrationSite.IntegrationSiteSettings[7].Value))
                    {
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.IntegrationSiteSettings[7].Value);
                    }
                }
                // As in IsValidSite, the caller's site is replaced by the refreshed details before
                // the proxy sees it, after the whitelist checks ran on the caller's values.
                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    integrationSite = clientChannel.CreateChannel().GetExistingIntegrationSiteDetails(integrationSite);
                }
                // Returns the proxy's detailed validation results rather than a single flag.
                returnType = integrationProxy.ValidateIntegrationSite(integrationSite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnType;
        }

        #endregion       

        #region Event Handling and Publisher Methods

        /// <summary>
        /// Method to register an Integration event handler mapping.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="mappedIntegrationEvent">Integration event handler endpoint.</param>
        /// <returns>It returns event handler mapping identity.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "OK")]
        public MappedIntegrationEventIdentity AddIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Checked outside the try, so a null mapping is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", (object)mappedIntegrationEvent);

            try
            {
                // If the session is null or has no ResourceId, the mapping is stamped with a
                // ResourceIdentity whose Id was never set.
                Session session = null;
                var resourceIdentity = new ResourceIdentity();
                session = ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                if (session != null && !string.IsNullOrEmpty(session.ResourceId))
                {
                    resourceIdentity.Id = session.ResourceId;
                }

                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // One channel serves both the site lookup and the final store call, all inside
                    // the using block.
                    var integrationClient = clientChannel.CreateChannel();

                    // The site is read through the event's own identity, so
                    // mappedIntegrationEvent.Event and its Identity must be non-null at this
                    // point.
                    var mappedSite = integrationClient.GetIntegrationSite(sessionId, mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity, false);

                    // The proxy comes from the stored site's AddInId, not from anything the caller
                    // sent.
                    var proxy = IntegrationProxyFactory.CreateIntegrationProxy(mappedSite.Identity.AddInId);

                    // This comparison ignores case; every other add-in id check in this class uses
                    // ordinal string equality and is case-sensitive.
                    if (mappedSite.Identity.AddInId.Id.Equals("99D095FAAB2D4D29B6DC0FFB9A0D713F", StringComparison.OrdinalIgnoreCase))
                    {
                        // When the event has at least one category, the first category's Id is
                        // blanked before registration for this add-in; later categories are
                        // untouched, and an absent or empty list skips this step.
                        if (mappedIntegrationEvent.Event != null && mappedIntegrationEvent.Event.EventSource != null && mappedIntegrationEvent.Event.EventSource.EventCategories != null && mappedIntegrationEvent.Event.EventSource.EventCategories.Count > 0)
                        {
                            mappedIntegrationEvent.Event.EventSource.EventCategories[0].Id = string.Empty;
                        }

                        ((DalsaTix.Core.Integration.DynamicCrm.CRMIntegrationProxy)proxy).IntegrationSite = mappedSite;
                        // The proxy is cast to CRMIntegrationProxy and given the stored site
                        // before registering; the cast throws if the factory returns another type
                        // for this id.
                        proxy.RegisterEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl, mappedSite.Identity.AddInId.Id);
                    }
                    else if (mappedSite.Identity.AddInId.Id == "A6A972607BA711E0A307CFED4824019B")
                    {
                        ((DalsaTix.Core.Integration.Exchange.ExchangeProxy)proxy).IntegrationSite = mappedSite;
                        // The Exchange branch follows the same pattern, with ExchangeProxy
                        // receiving the stored site first.
                        proxy.RegisterEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl, mappedSite.Identity.AddInId.Id);
                    }
                    else if (mappedSite.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                    {
                        // For this id, remote registration happens only when the stored site is
                        // not Online; for an online site no handler is registered, yet the mapping
                        // is still stored below.
                        if (!mappedSite.Online)
                        {
                            ((DalsaTix.Core.Integration.Sharepoint.SharepointProxy)proxy).IntegrationSite = mappedSite;
                            proxy.RegisterEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl, mappedSite.Identity.AddInId.Id);
                        }
                    }
                    else
                    {
                        // Other add-ins register without any IntegrationSite assignment and get
                        // only the URL and add-in id.
                        proxy.RegisterEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl, mappedSite.Identity.AddInId.Id);
                    }

                    // Stamping and storing come after remote registration, so a registration
                    // failure throws before anything is persisted.
                    mappedIntegrationEvent.LastModifiedResource = resourceIdentity;
                    // The identity returned by the store is written back onto the caller's object
                    // and also returned.
                    mappedIntegrationEvent.Identity = integrationClient.AddIntegrationEventMapping(mappedIntegrationEvent);

                    return mappedIntegrationEvent.Identity;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Method to update an existing integration event handler mapping.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="overwrite">whether to overwrite an existing registration (updates to remote system).</param>
        /// <param name="mappedIntegrationEvent">Integration event handler endpoint.</param>
        public void UpdateIntegrationEventMapping(string sessionId, bool overwrite, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Checked outside the try, so a null mapping is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", (object)mappedIntegrationEvent);

            try
            {
                Session session = null;
                var resourceIdentity = new ResourceIdentity();

                // The session only supplies the resource used to stamp LastModifiedResource below.
                session = ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                if (session != null && !string.IsNullOrEmpty(session.ResourceId))
                {
                    resourceIdentity.Id = session.ResourceId;
                }

                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService integrationService = clientChannel.CreateChannel();

                    // The site is read through the event's identity, so Event and its Identity
                    // must be non-null.
                    IntegrationSite mappedSite = integrationService.GetIntegrationSite(sessionId, mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity, false);

                    // Only these two add-in ids register the handler again on update; every other
                    // add-in, including the one AddIntegrationEventMapping casts to
                    // CRMIntegrationProxy, only has its stored mapping changed.
                    if (mappedSite.Identity.AddInId.Id == "A6A972607BA711E0A307CFED4824019B")
                    {
                        // The proxy is created inside each branch, so none is built for add-ins
                        // that skip remote registration.
                        IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(mappedSite.Identity.AddInId);
                        ((Core.Integration.Exchange.ExchangeProxy)proxy).IntegrationSite = mappedSite;
                        proxy.RegisterEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl, mappedSite.Identity.AddInId.Id);
                    }
                    else if (mappedSite.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                    {
                        // As in AddIntegrationEventMapping, an online site skips remote
                        // registration but still has its mapping updated.
                        if (!mappedSite.Online)
                        {
                            IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(mappedSite.Identity.AddInId);
                            ((Core.Integration.Sharepoint.SharepointProxy)proxy).IntegrationSite = mappedSite;
                            proxy.RegisterEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl, mappedSite.Identity.AddInId.Id);
                        }
                    }

                    mappedIntegrationEvent.LastModifiedResource = resourceIdentity;
                    // overwrite is passed only to the store call; the remote registration above
                    // does not use it.
                    integrationService.UpdateIntegrationEventMapping(overwrite, mappedIntegrationEvent);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Method to unregister an integration event handler mapping.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="mappedIntegrationEvent">Integration event handler endpoint details.</param>
        public void DeleteIntegrationEventMapping(string sessionId, MappedIntegrationEvent mappedIntegrationEvent)
        {
            // Checked outside the try, so a null mapping is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", (object)mappedIntegrationEvent);
            try
            {
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    var integrationClient = clientChannel.CreateChannel();

                    // The stored mapping is removed before the site is looked up and the remote
                    // handler removed; if a later step throws, the stored mapping is already gone.
                    integrationClient.DeleteIntegrationEventMapping(mappedIntegrationEvent);

                    // The site is read after the mapping's deletion, through the event's identity,
                    // so Event and its Identity must be non-null.
                    var mappedSite = integrationClient.GetIntegrationSite(sessionId, mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity, false);

                    var proxy = IntegrationProxyFactory.CreateIntegrationProxy(mappedSite.Identity.AddInId);
                    // The branches mirror AddIntegrationEventMapping but call RemoveEventHandler
                    // without the add-in id, and this check is case-sensitive where the one in
                    // AddIntegrationEventMapping is not.
                    if (mappedSite.Identity.AddInId.Id == "99D095FAAB2D4D29B6DC0FFB9A0D713F")
                    {
                        ((DalsaTix.Core.Integration.DynamicCrm.CRMIntegrationProxy)proxy).IntegrationSite = mappedSite;
                        proxy.RemoveEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl);
                    }
                    else if (mappedSite.Identity.AddInId.Id == "A6A972607BA711E0A307CFED4824019B")
                    {
                        ((DalsaTix.Core.Integration.Exchange.ExchangeProxy)proxy).IntegrationSite = mappedSite;
                        proxy.RemoveEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl);
                    }
                    else if (mappedSite.Identity.AddInId.Id == "31F6C9E4B1624B77983D8D3C136667E3")
                    {
                        // An online site skips remote removal, matching the registration skip in
                        // AddIntegrationEventMapping.
                        if (!mappedSite.Online)
                        {
                            ((DalsaTix.Core.Integration.Sharepoint.SharepointProxy)proxy).IntegrationSite = mappedSite;
                            proxy.RemoveEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl);
                        }
                    }
                    else
                    {
                        // Other add-ins remove the handler without any IntegrationSite assignment.
                        proxy.RemoveEventHandler(mappedIntegrationEvent, mappedSite.WebServiceUrl);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Method to get set of Integration Event Handler Mappings for a given site.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="integrationSite">Identity of IntegrationSiteIdentity.</param>
        /// <returns>It returns all the event handler mappings.</returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            // No argument check here; the identity goes to the store as given.
            var eventHandlerMappings = new MappedIntegrationEventCollection();
            try
            {
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // Whatever the store returns is passed through unchanged, including null.
                    eventHandlerMappings = clientChannel.CreateChannel().GetIntegrationEventMappings(integrationSite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return eventHandlerMappings;
        }

        #endregion

        #region Site Management
        /// <summary>
        /// Method to delete all the eventHandlerMappings for a given integration site.
        /// </summary>
        /// <param name="sessionId">SessionId to validate the authentication of Caller.</param>
        /// <param name="integrationSite">Integration Site identity to be deleted.</param>
        public void DeleteIntegrationSite(string sessionId, IntegrationSiteIdentity integrationSite)
        {
            // Checked outside the try, so a null identity is not converted into a fault.
            ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", integrationSite);
            try
            {
                ValidateSession(sessionId, false, AclType.System, PermissionType.Read);

                // Declared outside the using block so the mappings outlive the channel; remote
                // removal runs after the channel factory is disposed.
                MappedIntegrationEventCollection mappedIntegrationEvents = null;
                using (var clientChannel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    var integrationClient = clientChannel.CreateChannel();

                    //Delete the site
                    integrationClient.DeleteIntegrationSite(integrationSite);

                    // The mappings are read after the site delete call, using the same identity.
                    mappedIntegrationEvents = integrationClient.GetIntegrationEventMappings(integrationSite);
                }

                // A null or empty result skips proxy creation entirely.
                if (mappedIntegrationEvents != null && mappedIntegrationEvents.Count > 0)
                {
                    // One proxy, resolved from the caller's AddInId, serves every mapping; unlike
                    // DeleteIntegrationEventMapping, no IntegrationSite is assigned to it and the
                    // Online flag is not consulted.
                    IIntegrationProxy proxy = IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.AddInId);

                    //Remove event handlers
                    foreach (MappedIntegrationEvent mappedIntegrationEvent in mappedIntegrationEvents)
                    {
                        // Each mapping's event is pointed at the given site identity before
                        // removal.
                        mappedIntegrationEvent.Event.Identity.IntegrationSiteIdentity = integrationSite;
                        // Removal targets integrationSite.Location, where the other methods pass
                        // the stored site's WebServiceUrl. A failure on one mapping throws out of
                        // the loop, leaving the handlers of later mappings in place.
                        proxy.RemoveEventHandler(mappedIntegrationEvent, integrationSite.Location);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Method to Gets the core services location.
        /// </summary>
        /// <returns>Returns Core Services Location.</returns>
        public string GetCoreServicesLocation()
        {
            // No session is required; the value comes straight from ApplicationSettings, and only
            // a failure reading it is turned into a fault.
            var coreServicesUrl = string.Empty;
            try
            {
                coreServicesUrl = ApplicationSettings.CoreServicesLocation;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return coreServicesUrl;
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Asks the user service to validate the session under the System log-on protocol and
        /// returns the Session it gives back. Every caller in this class passes false,
        /// AclType.System and PermissionType.Read, so the default parameter values are not used
        /// here. Anything the user service throws propagates into the caller's try block, where it
        /// becomes a fault.
        /// </summary>
        private Session ValidateSession(string sessionId, bool validateWithDataCenterSystemSessionId = false, AclType aclType = (AclType)(-1), PermissionType permissionToCheck = (PermissionType)(0))
        {
            Session session = null;

            using (var clientChannel = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                // The final false is forwarded as-is, and the channel factory is disposed when the
                // using block ends, before the session is returned.
                session = clientChannel.CreateChannel().ValidateSession(sessionId, validateWithDataCenterSystemSessionId, aclType, permissionToCheck, LogOnProtocol.System, false);
            }

            return session;
        }

        #endregion
    }
}
