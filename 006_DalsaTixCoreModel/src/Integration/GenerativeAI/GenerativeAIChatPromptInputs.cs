using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    /// <summary>
    /// represents the generative AI chat prompt inputs.
    /// </summary>
    [DataContract]
    public class GenerativeAIChatPromptInputs
    {
        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerativeAIChatPromptInputs"/> class.
        /// </summary>
        public GenerativeAIChatPromptInputs()
        {
            // inialize variables
            Initialize();
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// Initialize variables
        /// </summary>
        private void Initialize()
        {
            // Shared by the constructor and OnDeserializing so both paths give the same defaults:
            // empty strings and empty collections rather than null. DocumentFileType, UseSeed,
            // Seed, UseSeedDynamic and AuditConversation are not set here and take their type
            // defaults. CaseInputData stays null unless the payload supplies it.
            PromptText = string.Empty;
            AIProviderName = string.Empty;
            DocumentId = string.Empty;
            // Document is the source format when neither the caller nor the payload sets one.
            SourceFormat = AISourceFormatType.Document;
            ImageBase64 = string.Empty;
            ConversationHistory = new AIGuidancePromptMessageCollection();
            UseDashboardInsights = false;
            DashboardControlData = new StringCollection();
            WebsiteUrl = string.Empty;
            AgentInputVariables = new VariableCollection();
            // ResponseFormatting is marked IsRequired = false, so a payload without it still
            // deserializes and keeps Html from here.
            ResponseFormatting = AIResponseFormatting.Html;
            MCPServerIDs = new StringCollection();
        }
        #endregion

        #region  Public Properties 

        /// <summary>
        /// Gets / sets the body of the prompt for generating AI message
        /// </summary>
        [DataMember]
        public string PromptText { get; set; }

        /// <summary>
        /// Gets / sets the AI provider name
        /// </summary>
        [DataMember]
        public string AIProviderName { get; set; }

        /// <summary>
        /// Gets / sets the document id
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets / sets the document file type
        /// </summary>
        [DataMember]
        public DocumentFileType DocumentFileType { get; set; }

        /// <summary>
        /// Gets / sets the prompt source format
        /// </summary>
        [DataMember]
        public AISourceFormatType SourceFormat { get; set; }

        /// <summary>
        /// Gets / sets the conversation history
        /// </summary>
        [DataMember]
        public AIGuidancePromptMessageCollection ConversationHistory { get; set; }

        /// <summary>
        /// get or set the use dashboard insights
        /// </summary>
        [DataMember]
        public bool UseDashboardInsights { get; set; }

        /// <summary>
        /// Gets/sets the DashboardControlData
        /// </summary>
        [DataMember]
        public StringCollection DashboardControlData { get; set; }

        /// <summary>
        /// Gets / sets the image base64.
        /// </summary>
        [DataMember]
        public string ImageBase64 { get; set; }

        /// <summary>
        /// Gets / sets the website url.
        /// </summary> 
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string WebsiteUrl { get; set; }

        /// <summary>
        /// Gets / sets the seed UseSeed
        /// </summary>
        [DataMember]
        public bool UseSeed { get; set; }

        /// <summary>
        /// Gets / sets the seed value
        /// </summary>
        [DataMember]
        public int Seed { get; set; }

        /// <summary>
        /// Gets / sets the case input data
        /// </summary>
        [DataMember]
        public CaseInputData CaseInputData { get; set; }

        /// <summary>
        /// Gets / sets the input variables for AI Agent
        /// </summary>
        [DataMember]
        public VariableCollection AgentInputVariables { get; set; }

        /// <summary>
        /// Gets/sets the Formatting for AI response
        /// </summary>
        [DataMember(IsRequired = false)]
        public AIResponseFormatting ResponseFormatting { get; set; }

        /// <summary>
        /// Gets / sets the seed UseSeed dynamically
        /// </summary>
        [DataMember]
        public bool UseSeedDynamic { get; set; }

        /// <summary>
        /// Gets or Sets the Audit Conversation setting.
        /// </summary>
        [DataMember]
        public bool AuditConversation { get; set; }

        /// <summary>
        /// Gets or Sets the MCP Server IDs
        /// </summary>
        [DataMember]
        public StringCollection MCPServerIDs { get; set; }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before any member is read. DataContractSerializer does not call the
            // constructor, so without this the strings and collections omitted from the payload
            // would be null.
            Initialize();
        }
        #endregion
    }
}
