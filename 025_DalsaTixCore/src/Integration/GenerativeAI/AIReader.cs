/*
 * Reads AI provider records, RAG integration settings and MCP server definitions through
 * repositories from RepositoryFactory, and returns them as model objects. Every public method
 * follows one pattern: validate arguments where needed, open a scope from TransactionFactory with
 * TransactionScopeOption.Suppress so the reads run outside any ambient transaction of the caller,
 * create a fresh repository, make its calls, then complete the scope. The two integration-site
 * readers go further, copying fields from a stored IntegrationSite and rebuilding typed settings
 * from its name/value setting list, parsed from XML, JSON or enum text. The class has no fields,
 * so its methods can be called in any order.
 */
using System;
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Integration.MCP;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    /// <summary>
    /// Holds no state, so one instance can serve repeated calls, and each call builds its own
    /// repository.
    /// </summary>
    public class AIReader
    {
        /// <summary>
        /// Passes the identity to the repository as given and returns its result unchanged.
        /// </summary>
        public AIProvider GetAIProvider(AIProviderIdentity providerIdentity)
        {
            AIProvider provider = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IAIRepository aiAssistantRepository = RepositoryFactory.CreateAIRepository();
                provider = aiAssistantRepository.GetAIProvider(providerIdentity);
                ts.Complete();
            }

            return provider;
        }
        /// <summary>
        /// The filter is not checked here; it goes to the repository exactly as supplied.
        /// </summary>
        public AIProviderSummaryCollection GetAIProviders(AIProviderFilter filter)
        {
            AIProviderSummaryCollection result = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IAIRepository aIRepository = RepositoryFactory.CreateAIRepository();
                result = aIRepository.GetAIProviders(filter);
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Unlike the other provider lookups, the identities collection is checked for null before
        /// any repository work starts.
        /// </summary>
        public AIProviderCollection GetAIProvidersByIdentities(DalsaTix.Core.Model.StringCollection identities)
        {
            ArgumentValidator.ValidateForNotNull("identities", identities);
            AIProviderCollection result = new AIProviderCollection();
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IAIRepository aIRepository = RepositoryFactory.CreateAIRepository();
                result = aIRepository.GetAIProvidersByIdentities(identities);
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Takes no arguments, so the repository alone picks the provider for the co-pilot role;
        /// the attribute silences the code-analysis rule that suggests turning a parameterless
        /// getter into a property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
        Justification = "This is required as a method")]
        public AIProvider GetAIProviderForCoPilot()
        {
            AIProvider result = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IAIRepository aIRepository = RepositoryFactory.CreateAIRepository();
                result = aIRepository.GetAIProviderForCoPilot();
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Same pattern for the extraction role, with the same code-analysis suppression.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
        Justification = "This is required as a method")]
        public AIProvider GetAIProviderForExtraction()
        {
            AIProvider result = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IAIRepository aIRepository = RepositoryFactory.CreateAIRepository();
                result = aIRepository.GetAIProviderForExtraction();
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Same pattern for the classification role, here without the suppression attribute.
        /// </summary>
        public AIProvider GetAIProviderForClassification()
        {
            AIProvider result = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IAIRepository aIRepository = RepositoryFactory.CreateAIRepository();
                result = aIRepository.GetAIProviderForClassification();
                ts.Complete();
            }

            return result;
        }

        /// <summary>
        /// Builds RAG settings for one integration site, found either by its Id or, when the Id is
        /// blank, by its name together with a fixed add-in identity.
        /// </summary>
        public AIRagIntegrationSettings GetAIRagIntegration(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", integrationSiteIdentity);

            AIRagIntegrationSettings aiRagIntegrationSettings = new AIRagIntegrationSettings();
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IIntegrationRepository integrationRepository = RepositoryFactory.CreateIntegrationRepository();
                IntegrationSite integrationSite = null;
                // A null, empty or whitespace-only Id sends the lookup down the name-based path.
                if (!string.IsNullOrWhiteSpace(integrationSiteIdentity.Id))
                    integrationSite = integrationRepository.GetIntegrationSite(integrationSiteIdentity);
                else
                {
                    // This writes the add-in onto the caller's own identity object, so the caller
                    // sees AddInId changed after the call returns.
                    integrationSiteIdentity.AddInId = new IntegrationAddInIdentity() 
                    {
                        Id = "D4B2CE6ED88743ACBE8AF5992C0082D2"
                    };
                    integrationSite = integrationRepository.GetIntegrationSiteUsingNameAndAddIn(integrationSiteIdentity);
                }
                
                // Identity and name are taken from the stored site, so a lookup by name still
                // returns the stored identity with its Id.
                aiRagIntegrationSettings.Identity = integrationSite.Identity;
                aiRagIntegrationSettings.ID = integrationSite.Name;
                // Only the Id is copied from the site's LastModifiedResource, onto a new object.
                ResourceIdentity lastModifiedResource = new ResourceIdentity();
                lastModifiedResource.Id = integrationSite.LastModifiedResource.Id;
                aiRagIntegrationSettings.LastModifiedResource = lastModifiedResource;

                // The setting name is matched ignoring case, so "ragconfigurationsettings" also
                // matches; the Value of the first match is the XML deserialized on the next line.
                string propertyValue = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("RagConfigurationSettings", StringComparison.OrdinalIgnoreCase)).Value;
                aiRagIntegrationSettings.RagConfigurationSettings = (RagConfigurationSettings)XmlConverter.ConvertFromXml(propertyValue, typeof(RagConfigurationSettings));
                // For agentic search, a fixed marker string is removed wherever it occurs in both
                // the display name and the site name; for example, "Docs" followed by the marker
                // becomes "Docs". ID was copied from the site name earlier, so it keeps the text
                // as stored.
                if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagSearchType == DalsaTix.Core.Model.Enumerations.AIRagSearchType.AgenticSearch)
                {
                    aiRagIntegrationSettings.RagConfigurationSettings.DisplayName = aiRagIntegrationSettings.RagConfigurationSettings.DisplayName.Replace("951337EDF6124CC48EB026BBFC02E4B8", "");
                    integrationSite.Name = integrationSite.Name.Replace("951337EDF6124CC48EB026BBFC02E4B8", "");
                }

                ISecurityRepository security = RepositoryFactory.CreateSecurityRepository();
                // Tokens are looked up by the identity copied from the site, not by the caller's
                // identity, so a lookup by name still fetches tokens for the stored site. AIWriter
                // stores them under version 0.
                aiRagIntegrationSettings.ResourceAccessTokens = security.GetResourceAccessTokens(aiRagIntegrationSettings.Identity.Id, 0);
                // Completing marks the suppressed scope as finished before it is disposed.
                ts.Complete();
            }

            return aiRagIntegrationSettings;
        }

        /// <summary>
        /// Builds an MCP server definition from a site that is looked up by Id only; unlike the RAG
        /// reader there is no name-based path.
        /// </summary>
        public MCPServer GetMCPServerIntegration(IntegrationSiteIdentity integrationSiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("IntegrationSiteIdentity", integrationSiteIdentity);

            MCPServer mcpServer = new MCPServer();
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IIntegrationRepository integrationRepository = RepositoryFactory.CreateIntegrationRepository();
                IntegrationSite integrationSite = null;
                if (!string.IsNullOrWhiteSpace(integrationSiteIdentity.Id))
                    integrationSite = integrationRepository.GetIntegrationSite(integrationSiteIdentity);

                // As in the RAG reader, Id is the site name and only the Id of
                // LastModifiedResource is copied onto a new object.
                mcpServer.Identity = integrationSite.Identity;
                mcpServer.Id = integrationSite.Name;
                ResourceIdentity lastModifiedResource = new ResourceIdentity();
                lastModifiedResource.Id = integrationSite.LastModifiedResource.Id;
                mcpServer.LastModifiedResource = lastModifiedResource;

                // Enum.Parse is case-sensitive here, so the stored text must match an
                // MCPAuthenticationType member name exactly or be a numeric value; any other text
                // throws ArgumentException.
                string authenticationType = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("AuthenticationType", StringComparison.OrdinalIgnoreCase)).Value;
                mcpServer.AuthenticationType = (Core.Model.Enumerations.MCPAuthenticationType)Enum.Parse(typeof(Core.Model.Enumerations.MCPAuthenticationType), authenticationType);
                // Each authentication type fills only its own fields; any other value leaves the
                // server with just identity, name, last-modified resource and authentication type
                // set.
                switch (mcpServer.AuthenticationType)
                {
                    case Core.Model.Enumerations.MCPAuthenticationType.OAuth:
                        // For OAuth a new server identity gets only its Name, taken from the
                        // OAuthServer setting.
                        mcpServer.OAuthServer = new Core.Model.OAuthServer.OAuthServerIdentity();
                        mcpServer.OAuthServer.Name = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("OAuthServer", StringComparison.OrdinalIgnoreCase)).Value;
                        break;
                    case Core.Model.Enumerations.MCPAuthenticationType.ApiKey:
                        // Header name and key are both read as plain setting values, each matched
                        // by name ignoring case.
                        mcpServer.APIKeyHeaderName = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("APIKeyHeaderName", StringComparison.OrdinalIgnoreCase)).Value;
                        mcpServer.APIKey = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("APIKey", StringComparison.OrdinalIgnoreCase)).Value;
                        break;
                    case Core.Model.Enumerations.MCPAuthenticationType.OAuthClientCredentials:
                        // Client-credential secret names are stored as JSON text and turned into a
                        // VariableIdentityCollection.
                        string propertyValue = integrationSite.IntegrationSiteSettings.Find(item => item.Name.Equals("CredentialsSecretNameVars", StringComparison.OrdinalIgnoreCase)).Value;
                        mcpServer.CredentialsSecretNameVars = JsonConverter.ConvertFromJson<VariableIdentityCollection>(propertyValue);
                        break;
                    default:
                        break;
                }
                ts.Complete();
            }

            return mcpServer;
        }

        /// <summary>
        /// Resolves a provider identity by name; raiseError is passed on to the repository, which
        /// decides whether an unresolved provider raises an error.
        /// </summary>
        public AIProviderIdentity GetAIProviderIdentity(AIProviderIdentity aiProviderIdentity, bool raiseError)
        {
            ArgumentValidator.ValidateForNotNull("AI ProviderIdentity", aiProviderIdentity);
            // Only Name must be non-empty; the Id of the supplied identity is not checked.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("AI ProviderIdentity Name", aiProviderIdentity.Name);

            AIProviderIdentity result = null;
            using (TransactionScope ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // get the local provider identify stored in the database
                IAIRepository aiAssistantRepository = RepositoryFactory.CreateAIRepository();
                result = aiAssistantRepository.GetAIProviderIdentity(aiProviderIdentity, raiseError);
            }
            return result;
        }
    }
}
