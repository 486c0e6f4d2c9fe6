/*
 * Data contract for the result of one RAG service call. It holds the response text and status
 * code, error details, headers, document identity, embedding and token counts, and the returned
 * chunks and choices. ToolCalls is excluded from serialization, and ResultStatus tells whether the
 * call completed.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagOutput
    {
        #region Properties 

        [DataMember]
        public string ResponseText { get; set; }

        /// <summary>
        /// The HTTP status returned by the call.
        /// </summary>
        [DataMember]
        public HttpStatusCode StatusCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string CompleteResponseText { get; set; }

        /// <summary>
        /// Nullable, so null means no error code was set.
        /// </summary>
        [DataMember]
        public ErrorCode? ErrorCode { get; set; }

        [DataMember]
        public HttpResponseHeaders ResponseHeaders { get; set; }

        [DataMember]
        public string CaptureDocumentId { get; set; }

        [DataMember]
        public string CaptureDocumentName { get; set; }

        [DataMember]
        public string EmbeddedString { get; set; }

        [DataMember]
        public int EmbeddingCount { get; set; }

        [DataMember]
        public int TotalTokens { get; set; }

        [DataMember]
        public string ResultId { get; set; }

        [DataMember]
        public string Context { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public List<DocumentChunk> Values { get; set; }

        [DataMember]
        public List<Choice> Choices { get; set; }

        /// <summary>
        /// JsonIgnore keeps Json.NET from writing these tool calls, so they exist only in memory.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        [IgnoreDataMember]
        public List<OpenAIResponseToolCall> ToolCalls { get; set; }

        [DataMember]
        public ExecutePromptResultStatus ResultStatus { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts Values and Choices as empty lists and sets ResultStatus to Completed, so a new
        /// output counts as completed until a caller changes it. Deserialized instances skip this
        /// constructor.
        /// </summary>
        public RagOutput()
        {
            Values = new List<DocumentChunk>();
            Choices = new List<Choice>();
            ResultStatus = ExecutePromptResultStatus.Completed;
        }

        #endregion
    }
}
