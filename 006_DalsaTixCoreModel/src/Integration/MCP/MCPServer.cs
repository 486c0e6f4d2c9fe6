/*
 * Holds the settings of one MCP server as a data-contract object: site identity, id, display name,
 * authentication type with an OAuth server reference or an API key and its header name, the last
 * modified resource, custom process tools and secret-name variables. Every property is a
 * serialized data member.
 */
using DalsaTix.Core.Model.Integration;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.MCP
{
    [DataContract]
    public class MCPServer
    {

        /// <summary>
        /// Calling Initialize here gives a new instance empty, non-null tool and variable
        /// collections.
        /// </summary>
        public MCPServer()
        {
            Initialize();
        }

        [DataMember]
        public IntegrationSiteIdentity Identity { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public Enumerations.MCPAuthenticationType AuthenticationType { get; set; }

        [DataMember]
        public OAuthServer.OAuthServerIdentity OAuthServer { get; set; }

        [DataMember]
        public string APIKeyHeaderName { get; set; }

        [DataMember]
        public string APIKey { get; set; }

        [DataMember]
        public Resources.ResourceIdentity LastModifiedResource { get; set; }

        [DataMember]
        public CustomProcessMCPToolCollection CustomProcessTools { get; set; }

        [DataMember]
        public Variables.VariableIdentityCollection CredentialsSecretNameVars { get; set; }

        private void Initialize()
        {
            this.CustomProcessTools = new CustomProcessMCPToolCollection();
            this.CredentialsSecretNameVars = new Variables.VariableIdentityCollection();
        }

    }
}
