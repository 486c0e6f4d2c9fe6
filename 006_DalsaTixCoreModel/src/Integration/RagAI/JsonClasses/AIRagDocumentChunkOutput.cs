/*
 * Holds an OData-shaped index query response: a context string, a count kept as text, the matching
 * DocumentChunk entries, and an optional error code that stays null unless the payload sets it.
 */
using DalsaTix.Common.ErrorHandling;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIRagDocumentChunkOutput
    {
        /// <summary>
        /// These starting values mean that a payload without these keys still leaves empty strings
        /// and an empty list, not nulls.
        /// </summary>
        public AIRagDocumentChunkOutput()
        {
            Context = string.Empty;
            Count = string.Empty;
            Value = new List<DocumentChunk>();
        }

        /// <summary>
        /// Gets or sets the OData context
        /// </summary>
        [JsonProperty("@odata.context")]
        public string Context { get; set; }

        [JsonProperty("@odata.count")]
        public string Count { get; set; }

        [JsonProperty("value")]
        public List<DocumentChunk> Value { get; set; }

        /// <summary>
        /// Error code if any error occured
        /// </summary>
        [JsonProperty("errorCode")]
        public ErrorCode? ErrorCode { get; set; }
    }
}
