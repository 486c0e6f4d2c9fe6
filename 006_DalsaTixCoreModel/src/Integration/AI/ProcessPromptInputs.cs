using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Enumerable = System.Linq.Enumerable;

namespace DalsaTix.Core.Model.Integration.AI
{
    /// <summary>
    /// Settings used to build the request body for one prompt call; the constructor gives a
    /// non-null ToolMessages and turns UpdateApiKey on, while every other collection starts null.
    /// </summary>
    public class GetBodyInputs
    {
        /// <summary>
        /// Create a new instance of the <see cref="GetBodyInputs"/> object.
        /// </summary>
        public GetBodyInputs()
        {
            // ToolMessages starts as an empty collection, so callers can add tool replies without
            // a null check; Tools and ConversationHistory get no such default.
            ToolMessages = new AIGuidancePromptMessageCollection();
            // UpdateApiKey is true by default, so a caller that wants to keep the current key must
            // set it to false.
            UpdateApiKey = true;
        }
       
        /// <summary>
        /// Gets or sets OpenAI Mapped Item.
        /// </summary>
        public OpenAIMappedItem MappedItem { get; set; }

        /// <summary>
        /// Gets or sets prompt message.
        /// </summary>
        public string InputPrompt { get; set; }

        /// <summary>
        /// Gets or sets OpenAI Model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets temperature value.
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        /// Gets or sets Image Base64 string.
        /// </summary>
        public string ImageBase64String { get; set; }

        /// <summary>
        /// Gets or sets Token limit value.
        /// </summary>
        public int TokenLimit { get; set; }

        /// <summary>
        /// Gets or sets Returned Type value.
        /// </summary>
        public DalsaTix.Core.Model.Enumerations.JsonSchemaPropertyType? ReturnedType { get; set; }

        /// <summary>
        /// Gets or sets use functions.
        /// </summary>
        public bool UseFunctions { get; set; }

        /// <summary>
        /// Gets or sets use legacy function syntax.
        /// </summary>
        public bool UseLegacyFunctionSyntax { get; set; }

        /// <summary>
        /// Gets or sets update API key.
        /// </summary>
        public bool UpdateApiKey { get; set; }
        /// <summary>
        /// Gets or sets use MCP servers.
        /// </summary>
        public bool UseMCPServers { get; set; }

        /// <summary>
        /// Gets or sets Tool messages.
        /// </summary>
        public AIGuidancePromptMessageCollection ToolMessages { get; set; }

        /// <summary>
        /// Gets or sets exclude response in stream.
        /// </summary>
        public bool ExcludeResponseInStream { get; set; }

        /// <summary>
        /// Gets or sets Tools collection.
        /// </summary>
        public AIFunctionCollection Tools { get; set; }
        /// <summary>
        /// Gets or sets Conversation History collection.
        /// </summary>
        public AIGuidancePromptMessageCollection ConversationHistory { get; set; }

        /// <summary>
        /// Gets or sets Source Format.
        /// </summary>
        public DalsaTix.Core.Model.Enumerations.AISourceFormatType SourceFormat { get; set; }

        /// <summary>
        /// Gets or sets Dashboard Prompts.
        /// </summary>
        public DalsaTix.Core.Model.Integration.GenerativeAI.DashboardPrompts DashboardPrompts { get; set; }

        /// <summary>
        /// Gets or sets value indicating if seed should be used.
        /// </summary>
        public bool UseSeed { get; set; }

        /// <summary>
        /// Gets or sets Seed value.
        /// </summary>
        public int Seed { get; set; }
        /// <summary>
        /// Gets or sets CaseJsonData value.
        /// </summary>
        public string  CaseJsonData { get; set; }

        /// <summary>
        /// Gets or sets DocumentId value.
        /// </summary>
        public string DocumentId { get; set; }
        /// <summary>
        /// Gets or sets RemainingTokenAllocation value.
        /// </summary>
        public long RemainingTokenAllocation { get; set; }
        /// <summary>
        /// Gets or sets AIProxyServiceApiKey value.
        /// </summary>
        public string AIProxyServiceApiKey { get; set; }

        /// <summary>
        /// Gets or sets AgentInputVariables value.
        /// </summary>
        public DalsaTix.Core.Model.Variables.VariableCollection AgentInputVariables { get; set; }
       
        /// <summary>
        /// Gets or sets GetStreamData value.
        /// </summary>
        public bool GetStreamData { get; set; }
        /// <summary>
        /// Gets or sets ResponseFormatting value.
        /// </summary>
        public DalsaTix.Core.Model.Enumerations.AIResponseFormatting ResponseFormatting { get; set; }

        /// <summary>
        /// Gets or sets WordCloudInputs value.
        /// </summary>
        public WordCloudInputs  WordCloudInputs { get; set; }
    }
    /// <summary>
    /// Request settings for one call to the AI service, holding the provider, endpoint, key,
    /// headers, timing and body inputs.
    /// </summary>
    public class ProcessPromptInputs
    {
        /// <summary>
        /// Selects which provider the request goes to; it is never set here, so it keeps the enum's
        /// default value until assigned.
        /// </summary>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProvider AIProvider { get; set; }
      
        /// <summary>
        /// No default is set, so a failed call does not suspend the job unless this is set to true.
        /// </summary>
        public bool SuspendJobOnError { get; set; }
        public string APIKey { get; set; }

        /// <summary>
        /// Of the members in this class, only APIUrl carries DataMember, and the class itself has
        /// no DataContract.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string APIUrl { get; set; }
        /// <summary>
        /// Content and Headers stay null until set; nothing in this class creates them.
        /// </summary>
        public string Content { get; set; }
        public NameValueCollection Headers { get; set; }

        /// <summary>
        /// Both are short, so values above 32767 cannot be stored; the unit of Timeout is not
        /// stated here.
        /// </summary>
        public short Timeout { get; set; }
        public short RetryCount { get; set; }

        /// <summary>
        /// Stays null unless assigned; the body settings are not created with the request.
        /// </summary>
        public GetBodyInputs GetBodyInputs { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether to retry the request if the response content is empty.
        /// Default is false. This is a boolean property that determines if the request should be retried
        /// </summary>
        public bool RetryIfResponseIsEmpty { get; set; } = false;
    }
}
