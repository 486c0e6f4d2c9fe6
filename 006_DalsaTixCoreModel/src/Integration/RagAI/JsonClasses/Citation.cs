/*
 * Stores one source reference behind a generated answer: the quoted content, title, URL, file
 * path, and the ids of the chunk and document it came from. RagContext keeps a list of these.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// Class to store citations
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class Citation
    {
        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("filepath")]
        public string FilePath { get; set; }

        [JsonProperty("chunk_id")]
        public string ChunkId { get; set; }

        [JsonProperty("document_id")]
        public string DocumentId { get; set; }
    }
}
