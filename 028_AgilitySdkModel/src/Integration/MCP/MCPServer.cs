/*
 * Describes an MCP server on the SDK contract and converts it to and from the core model. The
 * description covers its identity, display name, authentication settings, custom process tools and
 * credential secret variables. ConvertToCoreModel fills a new core object field by field, converts
 * the nested identities, and lets each SDK collection fill the core object's own collection.
 * ConvertFromCoreModel validates the argument and rebuilds each nested object from the core side.
 * Identity is converted in both directions without a null check, while the other nested parts are
 * skipped when null.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.MCP;

namespace Agility.Sdk.Model.Integration.MCP
{
    /// <summary>
    /// Does not implement IExtensibleDataObject, so members in incoming data that this contract
    /// lacks are not kept.
    /// </summary>
    [DataContract(Name = "MCPServer", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MCPServer : ICoreModelConvertible<DalsaTix.Core.Model.Integration.MCP.MCPServer>
    {
        /// <summary>
        /// Unique identifier for the MCP Server.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public IntegrationSiteIdentity Identity { get; set; }

        /// <summary>
        /// The human readable id of the model.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Stored as a short on the wire and cast to the core authentication enum with no range
        /// check.
        /// </summary>
        [DataMember(Name = "AuthenticationType", Order = 3, IsRequired = false)]
        public short AuthenticationType { get; set; }

        /// <summary>
        /// Converted only when set, and a null value leaves the core OAuthServer as the new object
        /// has it.
        /// </summary>
        [DataMember(Name = "OAuthServer", Order = 4, IsRequired = false)]
        public OAuthServerIdentity OAuthServer { get; set; }

        [DataMember(Name = "APIKeyHeaderName", Order = 5, IsRequired = false)]
        public string APIKeyHeaderName { get; set; }

        [DataMember(Name = "APIKey", Order = 6, IsRequired = false)]
        public string APIKey { get; set; }

        /// <summary>
        /// reference to the last resource that modified this object
        /// </summary>
        [DataMember(Name = "LastModifiedResource", Order = 7, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember(Name = "CustomProcessTools", Order = 8, IsRequired = false)]
        public CustomProcessMCPToolCollection CustomProcessTools { get; set; }

        [DataMember(Name = "CredentialsSecretNameVars", Order = 9, IsRequired = false)]
        public VariableIdentityCollection CredentialsSecretNameVars { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.MCP.MCPServer ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.MCP.MCPServer coreObject = new DalsaTix.Core.Model.Integration.MCP.MCPServer();

            // Identity is dereferenced without a null check, so callers must set it before
            // converting.
            coreObject.Identity = this.Identity.ConvertToCoreModel();

            coreObject.Id = this.Id;

            coreObject.DisplayName = this.DisplayName;

            // This plain cast turns any short into an enum value; for example, 1 maps to the
            // member whose underlying value is 1.
            coreObject.AuthenticationType = (MCPAuthenticationType)this.AuthenticationType;

            if( this.OAuthServer != null )
            {
                coreObject.OAuthServer = this.OAuthServer.ConvertToCoreModel();
            }

            coreObject.APIKeyHeaderName = this.APIKeyHeaderName;

            // Both the header name and the key are copied as plain strings, and null is passed
            // through as null.
            coreObject.APIKey = this.APIKey;

            if (this.LastModifiedResource != null)
            {
                coreObject.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }

            // An empty tool list is treated like null: nothing is written, and the core collection
            // stays as the core object built it.
            if (this.CustomProcessTools != null && this.CustomProcessTools.Count > 0)
            {
                this.CustomProcessTools.ConvertCollectionToCoreModel(coreObject.CustomProcessTools);
            }

            // Unlike CustomProcessTools, this collection is passed on even when it is empty.
            if (this.CredentialsSecretNameVars != null)
            {
                this.CredentialsSecretNameVars.ConvertCollectionToCoreModel(coreObject.CredentialsSecretNameVars);
            }

            return coreObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.MCP.MCPServer coreModelObject)
        {
            // Throws on a null argument before any property is replaced.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Identity is always rebuilt and replaces any earlier value, and the core Identity is
            // passed along without a null check.
            this.Identity = new IntegrationSiteIdentity();
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);

            this.Id = coreModelObject.Id;

            this.DisplayName = coreModelObject.DisplayName;

            // Converts the enum back to its short code, the reverse of the cast in
            // ConvertToCoreModel.
            this.AuthenticationType = (short)coreModelObject.AuthenticationType;

            // A null nested object on the core side leaves the matching SDK property unchanged
            // rather than clearing it.
            if( coreModelObject.OAuthServer != null )
            {
                this.OAuthServer = new OAuthServerIdentity();
                this.OAuthServer.ConvertFromCoreModel(coreModelObject.OAuthServer);
            }

            this.APIKeyHeaderName = coreModelObject.APIKeyHeaderName;

            this.APIKey = coreModelObject.APIKey;

            if( coreModelObject.LastModifiedResource != null )
            {
                this.LastModifiedResource = new ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }

            // Unlike ConvertToCoreModel, an empty core tool collection still produces an empty SDK
            // collection here.
            if (coreModelObject.CustomProcessTools != null)
            {
                this.CustomProcessTools = new CustomProcessMCPToolCollection();
                this.CustomProcessTools.ConvertFromCoreModel(coreModelObject.CustomProcessTools);
            }

            if (coreModelObject.CredentialsSecretNameVars != null)
            {
                // A new collection replaces any earlier one before it is filled from the core
                // side.
                this.CredentialsSecretNameVars = new VariableIdentityCollection();
                this.CredentialsSecretNameVars.ConvertFromCoreModel(coreModelObject.CredentialsSecretNameVars);
            }
        }
    }

    /// <summary>
    /// Pairs the SDK server type with its core type so that BaseCollection can convert lists of
    /// servers.
    /// </summary>
    [CollectionDataContract(Name = "MCPServerCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MCPServerCollection : BaseCollection<MCPServer, DalsaTix.Core.Model.Integration.MCP.MCPServer>
    {
    }
}
