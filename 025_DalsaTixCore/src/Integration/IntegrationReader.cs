using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Integration
{
    /// <summary>
    /// Read-only facade over the integration repository and add-in proxies. Each call opens its own
    /// scope with TransactionScopeOption.Suppress, so reads never enlist in a caller's ambient
    /// transaction and see only committed state, not rows the caller has written but not yet
    /// committed.
    /// </summary>
    public class IntegrationReader
    {

        /// <summary>
        /// Gets a collection of MappedIntegrationEvent objects for the site identifier provided.
        /// </summary>
        /// <param name="integrationSite">The site identifier to search on.</param>
        /// <param name="returnActionParameterMappings">A value to specify if action parameter mapping should be returned with the mapped events.</param>
        /// <returns>A collection of MappedIntegrationEvent.</returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationSiteIdentity integrationSite, bool returnActionParameterMappings)
        {
            // This empty collection is always replaced by the repository result, so the caller
            // gets whatever the repository returns, including null, not this instance.
            MappedIntegrationEventCollection mappedIntegrationEvents = new MappedIntegrationEventCollection();
            // Suppress keeps this read outside any ambient transaction, so a failure here cannot
            // doom the caller's transaction.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                mappedIntegrationEvents = RepositoryFactory.CreateIntegrationRepository().GetIntegrationEventMappings(integrationSite, returnActionParameterMappings);
                // Complete has no commit effect under Suppress; it only closes the scope cleanly.
                // If the repository throws, the exception propagates and nothing is returned.
                transaction.Complete();
            }
            return mappedIntegrationEvents;
        }

        /// <summary>
        /// Gets a collection of MappedIntegrationEvent objects for the specified
        /// IntegrationEvent id.
        /// </summary>
        /// <param name="integrationEvent">Integration event identity containing an id or a site id and event code.</param>
        /// <returns>A collection of MappedIntegrationEvent.</returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationEventIdentity integrationEvent)
        {
            // Overwritten by the repository result; the empty default is never returned.
            MappedIntegrationEventCollection mappedIntegrationEvents = new MappedIntegrationEventCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                mappedIntegrationEvents = RepositoryFactory.CreateIntegrationRepository().GetIntegrationEventMappings(integrationEvent);
                transaction.Complete();
            }
            return mappedIntegrationEvents;
        }

        /// <summary>
        /// Gets all the IntegrationEventMappings for a given IntegrationEvent
        /// </summary>
        /// <param name="integrationEvent">IntegrationEvent containing Id the event parameters to search on.</param>
        /// <returns>A collection of MappedIntegrationEvent.</returns>
        public MappedIntegrationEventCollection GetIntegrationEventMappings(IntegrationEvent integrationEvent)
        {
            MappedIntegrationEventCollection mappedIntegrationEvents = new MappedIntegrationEventCollection();
            // Same suppressed read pattern as above; this overload searches on the full
            // IntegrationEvent rather than an identity.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                mappedIntegrationEvents = RepositoryFactory.CreateIntegrationRepository().GetIntegrationEventMappings(integrationEvent);
                transaction.Complete();
            }
            return mappedIntegrationEvents;
        }

        /// <summary>
        /// Gets a collection of MappedIntegrationEvent objects for the specified
        /// IntegrationEvent id.
        /// </summary>
        /// <param name="integrationEvent">Integration event identity containing an id to search on.</param>
        /// <returns>A MappedIntegrationEvent.</returns>
        public MappedIntegrationEvent GetIntegrationEventMapping(IntegrationEventIdentity integrationEvent)
        {
            // Replaced by the repository result, so a lookup with no match yields whatever the
            // repository returns, not this empty object.
            MappedIntegrationEvent mappedIntegrationEvent = new MappedIntegrationEvent();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                mappedIntegrationEvent = RepositoryFactory.CreateIntegrationRepository().GetIntegrationEventMapping(integrationEvent);
                transaction.Complete();
            }
            return mappedIntegrationEvent;
        }

        /// <summary>
        /// Used to find the AgilityFolder during Copy Action.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.CrmActivity GetCrmVirtualFolderPath(string entity)
        {
            // The fully qualified type name is needed here because this file does not import the
            // DalsaTix.Integration model namespace.
            DalsaTix.Core.Model.Integration.CrmActivity activity = new DalsaTix.Core.Model.Integration.CrmActivity();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activity = RepositoryFactory.CreateIntegrationRepository().GetCrmVirtualFolderPath(entity);
                transaction.Complete();
            }
            return activity;
        }

        /// <summary>
        /// Gets a collection of IntegrationSite objects based on the AddInId provided.
        /// </summary>
        /// <param name="addInEntity">The AddInId to search on.</param>
        /// <param name="categoryId">CategoryId of Integration surface, if needed else default to empty string</param>
        /// <returns>A collection of IntegrationSite.</returns>
        public IntegrationSiteCollection GetIntegrationSites(IntegrationAddInIdentity addInEntity, string categoryId="")
        {
            // categoryId defaults to an empty string rather than null, so the repository receives
            // "" when no category is given.
            IntegrationSiteCollection sites = new IntegrationSiteCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                sites = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSites(addInEntity, categoryId);
                transaction.Complete();
            }
            return sites;
        }

        /// <summary>
        /// Gets a IntegrationSite object based on the information provided
        /// </summary>
        /// <param name="integrationSite">The identifier to search on.</param>
        /// <returns>The IntegrationSite for the supplied values.</returns>
        public IntegrationSite GetIntegrationSite(IntegrationSiteIdentity integrationSite)
        {
            // The empty site is discarded; callers must check the returned value themselves rather
            // than rely on a non-null default.
            IntegrationSite site = new IntegrationSite();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                site = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSite(integrationSite);
                transaction.Complete();
            }
            return site;
        }

        /// <summary>
        /// Gets Site using site name and addInId
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public IntegrationSite GetIntegrationSiteUsingNameAndAddIn(IntegrationSiteIdentity integrationSite)
        {
            IntegrationSite site = new IntegrationSite();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                site = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSiteUsingNameAndAddIn(integrationSite);
                transaction.Complete();
            }
            return site;
        }

        /// <summary>
        /// Gets SiteId using site name and addInId
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <returns></returns>
        public IntegrationSiteIdentity GetIntegrationSiteIdUsingLocation(IntegrationSiteIdentity integrationSite)
        {
            // Despite the summary, the lookup is delegated to GetIntegrationSiteIdUsingLocation;
            // the result is whatever identity the repository returns.
            IntegrationSiteIdentity siteId = new IntegrationSiteIdentity();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteId = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSiteIdUsingLocation(integrationSite);
                transaction.Complete();
            }
            return siteId;
        }

        /// <summary>
        /// Returns false only if the repository reports false; the initial value is always
        /// overwritten inside the scope.
        /// </summary>
        public bool IsSiteInUse(IntegrationSiteIdentity integrationSiteIdentity)
        {
            var isSiteUsed = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isSiteUsed = RepositoryFactory.CreateIntegrationRepository().IsSiteInUse(integrationSiteIdentity);
                transaction.Complete();
            }

            return isSiteUsed;
        }

        /// <summary>
        /// Validation of any integration site details.
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public bool IsValidSite(IntegrationSite site)
        {
            // Only the site itself is checked for null; site.Identity and its AddInId are
            // dereferenced below without a check, so a null there throws NullReferenceException.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", site);
            var isValid = false;

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Validation is delegated to the proxy chosen by the site's AddInId, so each
                // add-in type applies its own rules. The call runs under Suppress, so any database
                // work the proxy does stays out of the caller's transaction.
                isValid = Factories.IntegrationProxyFactory.CreateIntegrationProxy(site.Identity.AddInId).IsValidSite(site);
                transaction.Complete();
            }
            return isValid;
        }

        /// <summary>
        /// Check to see if any site is using the provided Integration Reference
        /// </summary>
        /// <param name="integrationReference">An IntegrationReference object</param>
        /// <returns>A boolean indicating whether the Integration Reference provided is being used</returns>
        public bool IsIntegrationReferenceInUse(Model.References.Integration.IntegrationReference integrationReference)
        {
            var isInUse = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Fully qualified because this call reaches the repository factory through the
                // Model namespace path rather than the imported one.
                isInUse = Model.Factories.RepositoryFactory.CreateIntegrationRepository().IsIntegrationReferenceInUse(integrationReference);
                transaction.Complete();
            }
            return isInUse;
        }

        /// <summary>
        /// Returns a list of IntegrationData collections for the given site and integration event
        /// </summary>
        /// <param name="integrationSite"></param>
        /// <param name="integrationEvent"></param>
        /// <returns></returns>
        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            // Both arguments are checked before any proxy is created, so a null fails fast with a
            // validation error instead of a NullReferenceException inside the scope.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            IntegrationDataCollection eventData = new IntegrationDataCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The proxy is chosen by the site's AddInId, so the metadata shape depends on the
                // add-in.
                eventData = Factories.IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId).GetIntegrationMetadata(integrationSite, integrationEvent);
                transaction.Complete();
            }
            return eventData;
        }

        /// <summary>
        /// Used to test a site that has not been persisted (Save & Test Scenario)
        /// </summary>
        /// <param name="integrationSite">Integration Site to test</param>
        /// <returns>On validation failure an error is returned</returns>
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            // The site need not be persisted; everything the proxy needs must already be on this
            // object, including Identity.AddInId, which is used to pick the proxy.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            IntegrationSiteValidationResults results = new IntegrationSiteValidationResults();

            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The proxy's results object replaces the empty default. Failures reported inside
                // the results come back as a return value, while thrown exceptions still
                // propagate.
                results = Factories.IntegrationProxyFactory.CreateIntegrationProxy(integrationSite.Identity.AddInId).ValidateIntegrationSite(integrationSite);
                transaction.Complete();
            }

            return results;
        }

        /// <summary>
        /// Returns a collection of IntegrationSites that are registered in the system but are not in Management Studio.
        /// This will return an empty list if no IntegrationSites need to be imported into Management Studio.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Ok")]
        public IntegrationSiteInfoCollection GetIntegrationSitesForUpgrade()
        {
            // An empty list means nothing needs importing; the repository result still replaces
            // this default.
            IntegrationSiteInfoCollection sites = new IntegrationSiteInfoCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                sites = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSitesForUpgrade();
                transaction.Complete();
            }
            return sites;
        }

        /// <summary>
        /// Gets IntegrationAssociation records for a siteName
        /// </summary>
        /// <param name="siteName">Name of the integration Site</param>
        /// <returns>A collection of IntegrationAssociation.</returns>
        public IntegrationAssociationCollection GetIntegrationAssociations(string siteName, Model.Enumerations.IntegrationType integrationType)
        {
            // Unlike the other readers, this starts as null, so null comes back only if the
            // repository returns null.
            IntegrationAssociationCollection integrationAssociations = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                integrationAssociations = RepositoryFactory.CreateIntegrationRepository().GetIntegrationAssociations(siteName, integrationType);
                transaction.Complete();
            }
            ;
            return integrationAssociations;
        }

        /// <summary>
        /// Gets IntegrationSite for IntegrationEvent
        /// </summary>
        /// <param name="integrationEvent">The integration event to get the site for.</param>
        /// <returns>The IntegrationSite for the integration event.</returns>
        public IntegrationSite GetIntegrationSiteForIntegrationEvent(IntegrationEventIdentity integrationEvent)
        {
            // Starts as null; a missing event or site yields whatever the repository returns,
            // possibly null.
            IntegrationSite integrationSite = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                integrationSite = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSiteForIntegrationEvent(integrationEvent);
                transaction.Complete();
            }
            ;
            return integrationSite;
        }
    }
}
