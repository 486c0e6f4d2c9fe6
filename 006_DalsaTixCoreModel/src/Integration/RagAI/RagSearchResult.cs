/*
 * Data contract returned to callers of a RAG search. It carries the response text, the document
 * chunks used, token and volume counts, error details, a result id and a poll interval for
 * fetching a pending prompt result. Tool calls stay in memory only.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagSearchResult
    {
        #region Constructors

        /// <summary>
        /// ResultId starts as an empty string, not null. The poll interval is copied from
        /// ApplicationSettings each time a result is created, and DocumentChunks stays null until
        /// assigned.
        /// </summary>
        public RagSearchResult()
        {
            ResultId = string.Empty;
            PromptResultPollIntervalInMilliseconds = ApplicationSettings.AiProxyGetPromptResultPollIntervalInMilliseconds;
        }

        #endregion

        #region Properties

        [DataMember]
        public string ResponseText { get; set; }

        [DataMember]
        public AIRagDocumentChunkCollection DocumentChunks { get; set; }

        [DataMember]
        public int UsedTokens { get; set; }
        
        [DataMember]
        public int UsedLLMVolume { get; set; }

        [DataMember]
        public ErrorCode? ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Both attributes keep the tool calls out of JSON and data contract output.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public List<OpenAIResponseToolCall> ToolCalls { get; set; }

        [DataMember]
        public string ResultId { get; set; }
        
        /// <summary>
        /// Interval in milliseconds, taken from
        /// ApplicationSettings.AiProxyGetPromptResultPollIntervalInMilliseconds unless a caller
        /// overwrites it.
        /// </summary>
        [DataMember]
        public int PromptResultPollIntervalInMilliseconds { get; set; }

        #endregion
    }
}
