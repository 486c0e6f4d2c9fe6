namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Integration.RagAI;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Server;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains RAG settings.
    /// </summary>
    [DataContract(Name = "AIChatControlRagSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIChatControlRagSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.AIChatControlRagSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIChatControlRagSettings"/> class.
        /// </summary>
        public AIChatControlRagSettings()
        {
            // Seed and UseSeedDynamic start as empty items, so they convert even when never set;
            // ResponseProfile starts null and is skipped.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the AI Rag configuration plugin id.
        /// </summary>
        [DataMember(Name = "AIRagConfigurationId", Order = 0, IsRequired = false)]
        public string AIRagConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets the selected AI Rag Index.
        /// </summary>
        [DataMember(Name = "AzureAISearchIndex", Order = 1, IsRequired = false)]
        public string AzureAISearchIndex { get; set; }

        /// <summary>
        /// Gets or sets the RAG filters.
        /// </summary>
        [DataMember(Name = "RagFilters", Order = 2, IsRequired = false)]
        public AIChatControlRagFilterCollection RagFilters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to override RAG number of documents or not.
        /// </summary>
        [DataMember(Name = "OverrideMaxNumberOfDocuments", Order = 3, IsRequired = false)]
        public bool OverrideMaxNumberOfDocuments { get; set; }

        /// <summary>
        /// Gets or sets the RAG maximum number of documents can be used to get response.
        /// </summary>
        [DataMember(Name = "MaxNumberOfDocuments", Order = 4, IsRequired = false)]
        public short MaxNumberOfDocuments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to store chat thread or not.
        /// </summary>
        [DataMember(Name = "PersistConversation", Order = 5, IsRequired = false)]
        public bool PersistConversation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use response profile or not.
        /// </summary>
        [DataMember(Name = "UseResponseProfile", Order = 6, IsRequired = false)]
        public bool UseResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets the selected response profile.
        /// </summary>
        [DataMember(Name = "ResponseProfile", Order = 7, IsRequired = false)]
        public MappedItem ResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use seed value or not.
        /// </summary>
        [DataMember(Name = "UseSeed", Order = 8, IsRequired = false)]
        public bool UseSeed { get; set; }

        /// <summary>
        /// Gets or sets the selected seed.
        /// </summary>
        [DataMember(Name = "Seed", Order = 9, IsRequired = false)]
        public MappedItem Seed { get; set; }

        /// <summary>
        /// Gets or sets the RAG response formating configuration.
        /// </summary>
        [DataMember(Name = "ResponseFormatting", Order = 10, IsRequired = false)]
        public short ResponseFormatting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to override the query type or not.
        /// </summary>
        [DataMember(Name = "OverrideQueryType", Order = 11, IsRequired = false)]
        public bool OverrideQueryType { get; set; }

        /// <summary>
        /// Gets or sets the RAG query type.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 12, IsRequired = false)]
        public short QueryType { get; set; }

        /// <summary>
        /// Gets or sets the RAG filter logical operator.
        /// </summary>
        [DataMember(Name = "FilterOperator", Order = 13, IsRequired = false)]
        public short FilterOperator { get; set; }

        /// <summary>
        /// Gets or sets the content fields list.
        /// </summary>
        [DataMember(Name = "ContentFields", Order = 14, IsRequired = false)]
        public IndexFieldCollection ContentFields { get; set; }

        /// <summary>
        /// Gets or sets the vectorized fields list.
        /// </summary>
        [DataMember(Name = "VectorizedFields", Order = 15, IsRequired = false)]
        public IndexFieldCollection VectorizedFields { get; set; }

        /// <summary>
        /// Gets or sets the dynamic use seed value.
        /// </summary>
        [DataMember(Name = "UseSeedDynamic", Order = 16, IsRequired = false)]
        public MappedItem UseSeedDynamic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to audit the conversation or not.
        /// </summary>
        [DataMember(Name = "AuditConversation", Order = 17, IsRequired = false)]
        public bool AuditConversation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use MCP servers or not.
        /// </summary>
        [DataMember(Name = "UseMCPServers", Order = 18, IsRequired = false)]
        public bool UseMCPServers { get; set; }

        /// <summary>
        /// Gets or sets the MCP servers id.
        /// </summary>
        [DataMember(Name = "MCPServerIDs", Order = 19, IsRequired = false)]
        public StringCollection MCPServerIDs { get; set; }

        /// <summary>
        /// Gets or sets the extension data object for this class.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Performs a conversion creating a CoreModel object from this class type.
        /// </summary>
        /// <returns>The core object after conversion.</returns>
        public DalsaTix.Core.Model.Forms.Controls.AIChatControlRagSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.AIChatControlRagSettings coreObject = new DalsaTix.Core.Model.Forms.Controls.AIChatControlRagSettings();

            // set vallues for core object.
            coreObject.AIRagConfigurationId = this.AIRagConfigurationId;
            coreObject.AzureAISearchIndex = this.AzureAISearchIndex;
            // The core filter collection is always created, so the server gets an empty list
            // rather than null when no filters are set.
            coreObject.RagFilters = new DalsaTix.Core.Model.Forms.Controls.AIChatControlRagFilterCollection();
            if (this.RagFilters != null)
            {
                foreach (AIChatControlRagFilter filter in this.RagFilters)
                {
                    coreObject.RagFilters.Add(filter.ConvertToCoreModel());
                }
            }

            coreObject.OverrideMaxNumberOfDocuments = this.OverrideMaxNumberOfDocuments;
            coreObject.MaxNumberOfDocuments = this.MaxNumberOfDocuments;
            coreObject.PersistConversation = this.PersistConversation;
            coreObject.UseResponseProfile = this.UseResponseProfile;
            if (this.ResponseProfile != null)
            {
                coreObject.ResponseProfile = this.ResponseProfile.ConvertToCoreModel();
            }

            coreObject.UseSeed = this.UseSeed;
            if (this.Seed != null)
            {
                coreObject.Seed = this.Seed.ConvertToCoreModel();
            }

            // A null dynamic seed leaves the core value at its own default.
            if (this.UseSeedDynamic != null)
            {
                coreObject.UseSeedDynamic = this.UseSeedDynamic.ConvertToCoreModel();
            }

            // These shorts are cast to core enums without validation; an unknown number becomes an
            // unnamed enum value rather than failing.
            coreObject.ResponseFormatting = (DalsaTix.Core.Model.Enumerations.AIResponseFormatting)this.ResponseFormatting;
            coreObject.OverrideQueryType = this.OverrideQueryType;
            coreObject.QueryType = (DalsaTix.Core.Model.Enumerations.AzureAISearchQueryType)this.QueryType;
            coreObject.FilterOperator = (DalsaTix.Core.Model.Enumerations.LogicalOperatorType)this.FilterOperator;
            if (this.ContentFields != null)
            {
                // The SDK fields are copied into the core object's existing collection, so that
                // collection must already exist on a new core settings object.
                this.ContentFields.ConvertCollectionToCoreModel(coreObject.ContentFields);
            }

            if (this.VectorizedFields != null)
            {
                this.VectorizedFields.ConvertCollectionToCoreModel(coreObject.VectorizedFields);
            }

            coreObject.AuditConversation = this.AuditConversation;
            coreObject.UseMCPServers = this.UseMCPServers;
            if (this.MCPServerIDs != null)
            {
                // A new core list is built only when SDK IDs exist; a null SDK list leaves the
                // core value at its default.
                coreObject.MCPServerIDs = new DalsaTix.Core.Model.StringCollection();
                coreObject.MCPServerIDs.AddRange(this.MCPServerIDs);
            }

            // return object.
            return coreObject;
        }

        /// <summary>
        /// Converts the given core model object in to current SDK object.
        /// </summary>
        /// <param name="coreModelObject">The core object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.AIChatControlRagSettings coreModelObject)
        {
            // Validate
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert
            this.AIRagConfigurationId = coreModelObject.AIRagConfigurationId;
            this.AzureAISearchIndex = coreModelObject.AzureAISearchIndex;
            // A null core list keeps the current SDK value instead of clearing it, which also
            // applies to the other optional members below.
            if (coreModelObject.RagFilters != null)
            {
                this.RagFilters = new AIChatControlRagFilterCollection();
                this.RagFilters.ConvertFromCoreModel(coreModelObject.RagFilters);
            }

            this.OverrideMaxNumberOfDocuments = coreModelObject.OverrideMaxNumberOfDocuments;
            this.MaxNumberOfDocuments = coreModelObject.MaxNumberOfDocuments;
            this.PersistConversation = coreModelObject.PersistConversation;
            this.UseResponseProfile = coreModelObject.UseResponseProfile;
            if (coreModelObject.ResponseProfile != null)
            {
                // New items are allocated rather than filling the ones from Initialize, so earlier
                // data is never merged in.
                this.ResponseProfile = new MappedItem();
                this.ResponseProfile.ConvertFromCoreModel(coreModelObject.ResponseProfile);
            }

            this.UseSeed = coreModelObject.UseSeed;
            if (coreModelObject.Seed != null)
            {
                this.Seed = new MappedItem();
                this.Seed.ConvertFromCoreModel(coreModelObject.Seed);
            }

            if (coreModelObject.UseSeedDynamic != null)
            {
                this.UseSeedDynamic = new MappedItem();
                this.UseSeedDynamic.ConvertFromCoreModel(coreModelObject.UseSeedDynamic);
            }

            // These reverse casts mirror ConvertToCoreModel, so a numeric value survives a round
            // trip unchanged.
            this.ResponseFormatting = (short)coreModelObject.ResponseFormatting;
            this.OverrideQueryType = coreModelObject.OverrideQueryType;
            this.QueryType = (short)coreModelObject.QueryType;
            this.FilterOperator = (short)coreModelObject.FilterOperator;
            if (coreModelObject.ContentFields != null)
            {
                this.ContentFields = new IndexFieldCollection();
                this.ContentFields.ConvertFromCoreModel(coreModelObject.ContentFields);
            }

            if (coreModelObject.VectorizedFields != null)
            {
                this.VectorizedFields = new IndexFieldCollection();
                this.VectorizedFields.ConvertFromCoreModel(coreModelObject.VectorizedFields);
            }

            this.AuditConversation = coreModelObject.AuditConversation;
            this.UseMCPServers = coreModelObject.UseMCPServers;
            if (coreModelObject.MCPServerIDs != null)
            {
                // The IDs are copied into a new list, so later changes to the core list do not
                // reach this object.
                this.MCPServerIDs = new StringCollection();
                this.MCPServerIDs.AddRange(coreModelObject.MCPServerIDs);
            }
        }

        /// <summary>
        /// Performs class initialization.
        /// </summary>
        private void Initialize()
        {
            // Both flags are false by default; the explicit assignments only restate that.
            this.PersistConversation = false;
            this.Seed = new MappedItem();
            this.UseSeedDynamic = new MappedItem();
            this.UseMCPServers = false;
        }
    }
}
