using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Integration.RagAI;

namespace DalsaTix.Core.Model.Forms.Controls
{
	/// <summary>
	/// Serializable content for AI chat control RAG settings, holding list of <see cref="AIChatControlRagFilter"/> objects.
	/// </summary>
	[DataContract]
	public class AIChatControlRagSettings
	{
		#region Constructors and Deserialization

		/// <summary>
		/// Initializes a new instance of the <see cref="AIChatControlRagSettings"/> class.
		/// Constructor
		/// </summary>
		public AIChatControlRagSettings()
		{
			// Shares Initialize with deserialization, so new and deserialized settings start from
			// the same defaults.
			this.Initialize();
		}

		/// <summary>
		/// Called when deserializing.
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer bypasses the constructor, so Initialize runs here before
			// members are read. Members absent from the payload keep these defaults instead of
			// null or zero.
			this.Initialize();
		}

		#endregion Constructors and Deserialization

		#region private methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			this.AIRagConfigurationId = null;
			this.AzureAISearchIndex = null;
			// Collections start empty rather than null, so a payload written without these members
			// still yields usable lists. An explicit null in the payload replaces this default.
			this.RagFilters = new AIChatControlRagFilterCollection();
			// MaxNumberOfDocuments is not set here and stays 0 until assigned. It is an Int16, so
			// it holds at most 32767.
			this.OverrideMaxNumberOfDocuments = false;
			this.PersistConversation = false;
			this.UseResponseProfile = false;
			// Seed and UseSeedDynamic start as empty MappedItem objects. ResponseProfile is not
			// set here and stays null unless the payload carries it.
			this.Seed = new MappedItem();
			this.UseSeedDynamic = new MappedItem();
			this.OverrideQueryType = false;
			// QueryType, FilterOperator, ContentFields and VectorizedFields are optional members.
			// Payloads lacking them fall back to VectorSemanticHybrid, with filters combined by
			// And.
			this.QueryType = Enumerations.AzureAISearchQueryType.VectorSemanticHybrid;
			this.FilterOperator = Enumerations.LogicalOperatorType.And;
			this.ContentFields = new IndexFieldCollection();
			this.VectorizedFields = new IndexFieldCollection();
			this.UseMCPServers = false;
			// Starts empty even when UseMCPServers is later set true, so code reading it must
			// handle an empty list.
			this.MCPServerIDs = new StringCollection();
		}

		#endregion private methods

		#region Public Properties

		/// <summary>
		/// Gets or sets the Ai RAG Configuration ID.
		/// </summary>
		/// <value>
		/// The AI RAG configuration ID.
		/// </value>
		[DataMember]
		public string AIRagConfigurationId { get; set; }

		/// <summary>
		/// Gets or sets name of the Azure AI  Index.
		/// </summary>
		/// <value>
		/// The name of the Azure AI  Index.
		/// </value>
		[DataMember]
		public string AzureAISearchIndex { get; set; }

		/// <summary>
		/// Gets or sets the AI rag filters.
		/// </summary>
		/// <value>
		/// The AI rag filter object list.
		/// </value>
		[DataMember]
		public AIChatControlRagFilterCollection RagFilters { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the maximum number of documents is overridden at run-time.
		/// </summary>
		/// <value>
		///   <c>true</c> if is override; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool OverrideMaxNumberOfDocuments { get; set; }

		/// <summary>
		/// Gets or sets the documents hit count when the maximum number of documents is overridden at run-time.
		/// </summary>
		/// <value>
		/// The maximum  number of documents.
		/// </value>
		[DataMember]
		public Int16 MaxNumberOfDocuments { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether chat conversation should be persisted or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if chat conversation should be persisted; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool PersistConversation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use response profile during open input run-time.
		/// </summary>
		/// <value>
		///   <c>true</c> if is override; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseResponseProfile { get; set; }

		/// <summary>
		/// Gets or sets the response profile, if UseResponseProfile is false - can be used to override the response in the configuration.
		/// </summary>
		/// <value>
		/// The response profile.
		/// </value>
		[DataMember]
		public MappedItem ResponseProfile { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use seed.
		/// </summary>
		/// <value>
		///   <c>true</c> if use seed; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseSeed { get; set; }

		/// <summary>
		/// Gets or sets the seed.
		/// </summary>
		/// <value>
		/// The seed  can  be  used  to  override  the  seed  in  the  configuration.
		/// </value>
		[DataMember]
		public MappedItem Seed { get; set; }

		/// <summary>
		/// Gets or sets the use seed dynamic.
		/// </summary>
		/// <value>
		/// A mapping of a case field which will contain the seed value to save.
		/// </value>
		[DataMember]
		public MappedItem UseSeedDynamic { get; set; }

		/// <summary>
		/// Gets or sets the response formatting.
		/// </summary>
		/// <value>
		/// The response formatting.
		/// </value>
		[DataMember(IsRequired = false)]
		public Enumerations.AIResponseFormatting ResponseFormatting { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether QueryTypeis overridden at run-time.
		/// </summary>
		/// <value>
		///   <c>true</c> if is override; otherwise, <c>false</c>.
		/// </value>
		[DataMember(IsRequired = false)]
		public bool OverrideQueryType { get; set; }

		/// <summary>
		/// Gets or sets the query type.
		/// </summary>
		/// <value>
		/// The query type.
		/// </value>
		[DataMember(IsRequired = false)]
		public Enumerations.AzureAISearchQueryType QueryType { get; set; }

		/// <summary>
		/// Gets or sets the Logical operator type that will govern the application of filters.
		/// </summary>
		/// <value>
		/// The type of the filter operator.
		/// </value>
		[DataMember(IsRequired = false)]
		public Enumerations.LogicalOperatorType FilterOperator { get; set; }

		/// <summary>
		/// Gets or sets the content fields.
		/// </summary>
		/// <value>
		/// The content fields.
		/// </value>
		[DataMember(IsRequired = false)]
		public IndexFieldCollection ContentFields { get; set; }

		/// <summary>
		/// Gets or sets the vectorized fields.
		/// </summary>
		/// <value>
		/// The vectorized fields.
		/// </value>
		[DataMember(IsRequired = false)]
		public IndexFieldCollection VectorizedFields { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the conversation should be audited or not.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [audit conversation]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool AuditConversation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the control should use MCP servers, even if no specified the default one will be used.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [use mcp servers]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseMCPServers { get; set; }

		/// <summary>
		/// Gets or sets the MCP server i ds.
		/// </summary>
		/// <value>
		/// The MCP server i ds.
		/// </value>
		[DataMember]
		public StringCollection MCPServerIDs { get; set; }

		#endregion Public Properties
	}
}
