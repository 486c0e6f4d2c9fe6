using System.Linq;
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.Integration;

namespace DalsaTix.Core.Integration
{
    /// <summary>
    /// Write facade. Each method uses TransactionScopeOption.Required, so it joins a caller's
    /// ambient transaction if there is one, and nested calls within this class share a single
    /// transaction.
    /// </summary>
    public class IntegrationWriter
    {

        /// <summary>
        /// Update an IntegrationEventMapping record
        /// </summary>
        /// <param name="overwrite">bool for whether or not to overwrite an existing record</param>
        /// <param name="mappedIntegrationEvent">MappedIntegrationEvent containing Identity and any parameter updates</param>
        /// <returns>MappedIntegrationEventIdentity containing the record identity</returns>
        public MappedIntegrationEventIdentity UpdateIntegrationEventMapping(bool overwrite, MappedIntegrationEvent mappedIntegrationEvent)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", mappedIntegrationEvent);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IIntegrationRepository repository = RepositoryFactory.CreateIntegrationRepository();
                // The returned identity is written back onto the caller's object, so the argument
                // is changed as a side effect.
                mappedIntegrationEvent.Identity = repository.UpdateIntegrationEventMapping(overwrite, mappedIntegrationEvent);
                transaction.Complete();
            }
            return mappedIntegrationEvent.Identity;
        }

        /// <summary>
        /// Add a record to the IntegrationSite table, and also make sure CredentialKey entries are updated.
        /// </summary>
        /// <param name="integrationSite">IntegrationSite object to save</param>
        /// <returns>IntegrationSiteIdentity containing the record identity</returns>
        public IntegrationSiteIdentity AddIntegrationSite(IntegrationSite integrationSite)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IIntegrationRepository repository = RepositoryFactory.CreateIntegrationRepository();
                // The site's Identity must be assigned before the reference update, because
                // UpdateIntegrationSiteReferences reads site.Identity.Id and AddInId.
                integrationSite.Identity = repository.AddIntegrationSite(integrationSite);
                // Runs in the same transaction as the insert, so a failure while resolving or
                // writing the authorization server reference also rolls back the new site.
                UpdateIntegrationSiteReferences(integrationSite);
                transaction.Complete();
            }
            return integrationSite.Identity;
        }

        /// <summary>
        /// Update a record in the IntegrationSite table, and also make sure CredentialKey entries are updated.
        /// </summary>
        /// <param name="overwrite">bool for whether or not to overwrite an existing record</param>
        /// <param name="integrationSite">IntegrationSite object to save</param>
        /// <returns>IntegrationSiteIdentity containing the record identity</returns>
        public IntegrationSiteIdentity UpdateIntegrationSite(bool overwrite, IntegrationSite integrationSite)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IIntegrationRepository repository = RepositoryFactory.CreateIntegrationRepository();
                integrationSite.Identity = repository.UpdateIntegrationSite(overwrite, integrationSite);
                // The references are rebuilt after every update, so changing the OAuthServer
                // setting repoints the site's reference atomically with the site row.
                UpdateIntegrationSiteReferences(integrationSite);
                transaction.Complete();
            }
            return integrationSite.Identity;
        }

        /// <summary>
        /// Add an IntegrationEventMapping
        /// </summary>
        /// <param name="mappedIntegrationEvent">MappedIntegrationEvent containing the new IntegrationEventMapping and relevant IntegrationSiteParameterEventMappings</param>
        /// <returns>MappedIntegrationEventIdentity containing the event mapping record identity</returns>
        public MappedIntegrationEventIdentity AddIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("MappedIntegrationEvent", mappedIntegrationEvent);
            // Only Identity is set on this local object; the argument itself is left unchanged,
            // unlike UpdateIntegrationEventMapping.
            MappedIntegrationEvent integrationEvent = new MappedIntegrationEvent();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IIntegrationRepository repository = RepositoryFactory.CreateIntegrationRepository();
                integrationEvent.Identity = repository.AddIntegrationEventMapping(mappedIntegrationEvent);
                transaction.Complete();
            }
            return integrationEvent.Identity;
        }

        /// <summary>
        /// Deletes an IntegrationEventMapping
        /// </summary>
        /// <param name="mappedIntegrationEvent">MappedIntegrationEvent containing Id</param>
        public void DeleteIntegrationEventMapping(MappedIntegrationEvent mappedIntegrationEvent)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", mappedIntegrationEvent);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateIntegrationRepository().DeleteIntegrationEventMapping(mappedIntegrationEvent.Identity);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Delete an IntegrationSite relationship. Also deletes an associated IntegrationReference(s)
        /// </summary>
        /// <param name="integrationSite">The identifier for the site to be deleted, and any associated references.</param>
        public void DeleteIntegrationSite(IntegrationSiteIdentity integrationSite)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("Integrationsite", integrationSite);
            // AddInId is validated even though only integrationSite.Id is used here, which fails
            // the delete early when the identity is incomplete.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("AddInId", integrationSite.AddInId);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                Model.Factories.RepositoryFactory.CreateIntegrationRepository().DeleteIntegrationSite(integrationSite);
                // DeleteIntegrationReferences opens a Required scope of its own, which joins this
                // one, so the site delete and the reference cleanup commit or roll back together.
                DeleteIntegrationReferences(integrationSite.Id);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Update IntegrationReferences for an IntegrationReferenceParent using deletion/addition for simplicity
        /// </summary>
        /// <param name="integrationId">The integration id</param>
        /// <param name="integrationType">The integration type</param>
        /// <param name="references">The intended integration references</param>
        public void UpdateIntegrationReferences(string integrationId, Model.Enumerations.IntegrationType integrationType, Model.References.Integration.IntegrationReferenceCollection references)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("references", references);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IIntegrationRepository repository = RepositoryFactory.CreateIntegrationRepository();
                // References are replaced, not merged: existing ones are always deleted first. An
                // empty collection therefore clears all references, and the add is skipped.
                repository.DeleteIntegrationReferences(integrationId);
                if (references.Count > 0)
                {
                    repository.AddIntegrationReferences(integrationId, integrationType, references);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Delete any IntegrationReferences for an IntegrationReferenceParent
        /// </summary>
        /// <param name="integrationId">integration id</param>
        public void DeleteIntegrationReferences(string integrationId)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateIntegrationRepository().DeleteIntegrationReferences(integrationId);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Updates IntegrationReferences related to an IntegrationSite
        /// </summary>
        /// <param name="site">IntegrationSite</param>
        private void UpdateIntegrationSiteReferences(IntegrationSite site)
        {
            OAuthServerIdentity serverIdentity = null;
            // Computed once and reused below.
            IntegrationType integrationType = Enums.GetIntegrationType(site.Identity.AddInId.Id);

            IntegrationSiteSetting oauthServer = site.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "OAuthServer");
            // A missing setting, or one with an empty value, leaves serverIdentity null, so no
            // reference is rewritten and any existing references are kept.
            if (oauthServer != null && !string.IsNullOrEmpty(oauthServer.Value))
            {
                serverIdentity = new OAuthServerIdentity() { Name = oauthServer.Value };
                // For CrmOutbound365 the setting holds the server's Id rather than its Name, so
                // the lookup key is swapped.
                if (Enums.GetIntegrationType(site.Identity.AddInId.Id) == IntegrationType.CrmOutbound365)
                {
                    serverIdentity = new OAuthServerIdentity() { Id = oauthServer.Value };
                }
            }

            // Six-Sigma trigger integration type has Authorization Server settings named differently
            if (integrationType == IntegrationType.SixSigmaTrigger)
            {
                // First, not FirstOrDefault: a SixSigmaTrigger site without an OauthServerId
                // setting throws InvalidOperationException, which rolls back the enclosing add or
                // update.
                oauthServer = site.IntegrationSiteSettings.First(x => x.Name == "OauthServerId");
                serverIdentity = new OAuthServerIdentity() { Id = oauthServer.Value };
            }

            if (serverIdentity != null)
            {
                // Resolves the full Id and Name from whichever key was set, so the stored
                // reference always carries both.
                OAuthServerIdentity identity = new OAuthServer.OAuthServerReader().GetOAuthServerIdentity(serverIdentity);

                IntegrationReferenceCollection references = new IntegrationReferenceCollection();
                references.Add(new IntegrationReference(identity.Id, identity.Name, IntegrationReferenceType.OAuthServer));
                // This replaces all of the site's references with this single OAuthServer
                // reference, using the type derived from the AddInId.
                UpdateIntegrationReferences(site.Identity.Id, integrationType, references);
            }
        }
    }
}
