using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// This enum has no DataContract attribute, and its members take values in declaration order
    /// starting at 0. Inserting or reordering members changes the number of every member after that
    /// point.
    /// </summary>
    public enum AIProviderType
    {
        /// <summary>
        /// Value 0, which is also the default for an unset field of this type.
        /// </summary>
        ChatGPT,
        AzureOpenAI,
        CustomLLM,
        AIAgent,
        /// <summary>
        /// Value 4. New members should go after this one so existing numbers stay the same.
        /// </summary>
        TungstenAI,
        AgilityAIAgent = AIAgent,
        AgilityAzureOpenAI = AzureOpenAI,
        AgilityChatGPTOpenAI = ChatGPT,
        CustomExternalAI = CustomLLM,
        // Members the repositories (017, 037, 054) name.
        AIEngine = 11,
        AIProxyChatService = 12,
        Agent = 13,
        AgilityTungstenLLM = TungstenAI,
        AzureOpenAIAssistant = 15,
        CopilotStudio = 16,
        Custom = 17,
        OpenAIAssistant = 18,
        OpenAICoPilot = 19,
        AIProxy = 20,
        AgilityAIProxyServer = 21,
    }

    /// <summary>
    /// A DataContract enum is serialized by member name, so renaming a member breaks data that was
    /// already serialized.
    /// </summary>
    [DataContract]
    public enum AIProviderAuthenticationType
    {
        /// <summary>
        /// The API key authentication type
        /// </summary>
        [EnumMember]
        APIKey,

        /// <summary>
        /// The OAuth authentication type
        /// </summary>
        [EnumMember]
        OAuth,
        [EnumMember]
        ApiKey = APIKey,
        [EnumMember]
        OAuth2 = OAuth,
        [EnumMember]
        OAuth20 = OAuth,
    }

    /// <summary>
    /// Serialized by member name, like the other DataContract enums here. Both member names must
    /// stay as they are.
    /// </summary>
    [DataContract]
    public enum AIRagDocumentChunkerType
    {
        /// <summary>
        /// The Azure RAG Document Chunker type
        /// </summary>
        [EnumMember]
        Azure,

        /// <summary>
        /// The TungstenAI RAG Document Chunker type
        /// </summary>
        [EnumMember]
        TungstenAI,
        [EnumMember]
        GenerativeAI,
        [EnumMember]
        HardCoded,
        [EnumMember]
        AIProxyServiceRagDocumentChunker = TungstenAI,
        [EnumMember]
        AzureRagDocumentChunker = Azure,
    }

    /// <summary>
    /// Serialized by member name. Renaming Azure or TungstenAI breaks deserialization of existing
    /// data.
    /// </summary>
    [DataContract]
    public enum AIRagSearchType
    {
        /// <summary>
        /// The Azure Search type
        /// </summary>
        [EnumMember]
        Azure,

        /// <summary>
        /// The TungstenAI Search type
        /// </summary>
        [EnumMember]
        TungstenAI,
        [EnumMember]
        AzureOpenAIChatExtensionSearch,
        [EnumMember]
        Sitecore,
        [EnumMember]
        AIProxyService = TungstenAI,
        [EnumMember]
        AzureAISearchIndex = Azure,
        [EnumMember]
        TungstenIndex = TungstenAI,
        [EnumMember]
        AgenticSearch = 7,
    }

    /// <summary>
    /// Serialized by member name. Members have to be kept in step with any stored settings that
    /// refer to them.
    /// </summary>
    [DataContract]
    public enum AIRagStorageType
    {
        /// <summary>
        /// The Azure Rag Storage type
        /// </summary>
        [EnumMember]
        Azure,

        /// <summary>
        /// The TungstenAI Storage type
        /// </summary>
        [EnumMember]
        TungstenAI,
        [EnumMember]
        AIContentAnalyzer,
        [EnumMember]
        AzureAISearchIndexInCIS,
        [EnumMember]
        AIProxyService = TungstenAI,
        [EnumMember]
        AzureAISearch = Azure,
        [EnumMember]
        TungstenService = TungstenAI,
    }
}
