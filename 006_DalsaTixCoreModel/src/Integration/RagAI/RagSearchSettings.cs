/*
 * Holds the options for one retrieval-augmented search request: the configuration and index to
 * use, a document limit, filters, case input, conversation history, seeding, response formatting,
 * query type and the fields to read. The constructor creates the history, field, tool-message and
 * tool collections as empty, so callers can add to them right away. Members marked [DataMember]
 * travel with data-contract serialization, and the last four properties do not.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    #region RagSearchSettings
    [DataContract]
    [Serializable]
    public class RagSearchSettings
    {
        #region Constructors
        public RagSearchSettings()
        {
            this.Initialize();
        }
        #endregion

        #region Public Properties
        [DataMember] 
        public string AIRagConfigurationId { get; set; }
        [DataMember] 
        public string AzureAISearchIndex { get; set; }
        [DataMember] 
        public bool OverrideMaxNumberOfDocuments { get; set; }
        /// <summary>
        /// Int16 caps the limit at 32767. Nothing in this class links the value to
        /// OverrideMaxNumberOfDocuments; both are independent settable properties.
        /// </summary>
        [DataMember] 
        public Int16 MaxNumberOfDocuments { get; set; }
        [DataMember] 
        public RagFilterCollection RagFilters { get; set; }
        [DataMember]
        public CaseInputData CaseInputData { get; set; }
        [DataMember]
        public AIGuidancePromptMessageCollection ConversationHistory { get; set; }
        [DataMember]
        public bool UseSeed { get; set; }
        [DataMember]
        public Int32 Seed { get; set; }
        [DataMember]
        public bool ReturnDocumentReferencesJson { get; set; }
        /// <summary>
        /// IsRequired = false lets payloads that lack these members still deserialize, leaving the
        /// members at their type defaults.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AIResponseFormatting ResponseFormatting { get; set; }
        [DataMember(IsRequired = false)]
        public bool OverrideQueryType { get; set; }
        [DataMember(IsRequired = false)]
        public AzureAISearchQueryType QueryType { get; set; }
		[DataMember(IsRequired = false)]
		public LogicalOperatorType FilterOperator { get; set; }
		[DataMember(IsRequired = false)]
        public IndexFieldCollection ContentFields { get; set; }
        [DataMember(IsRequired = false)]
        public IndexFieldCollection VectorizedFields { get; set; }
        [DataMember]
        public bool AuditConversation { get; set; }
        /// <summary>
        /// These properties have no [DataMember], so the data-contract serializer neither writes
        /// nor reads them.
        /// </summary>
        public Boolean UseMCPServers { get; set; }
        public BaseCollection<RagMessagePrompt> ToolMessages { get; set; }
        public bool ExcludeResponseInStream { get; set; }
        public AIFunctionCollection Tools { get; set; }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            // Only the constructor runs this. RagFilters and CaseInputData are not created here
            // and start null, and data-contract deserialization bypasses it.
            this.ConversationHistory = new AIGuidancePromptMessageCollection();
            this.ContentFields = new IndexFieldCollection();
            this.VectorizedFields = new IndexFieldCollection();
            this.ToolMessages = new BaseCollection<RagMessagePrompt>();
            this.Tools = new AIFunctionCollection();
        }
        #endregion        
    }
    #endregion //RagSearchSettings
}
