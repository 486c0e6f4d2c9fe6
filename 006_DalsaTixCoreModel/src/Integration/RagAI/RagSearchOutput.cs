using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Represents the output of a document chunk search.
    /// </summary>
    [DataContract]
    public class RagSearchOutput
    {
        /// <summary>
        /// Gets or sets the Json for the retrieved search result.
        /// </summary>
        [DataMember]
        public string RagSearchResultJson { get; set; }


        /// <summary>
        /// Gets or sets the search result in the form of RagSearchResult.
        /// </summary>

        [DataMember]
        public RagSearchResult SearchResult { get; set; }
    }
}
