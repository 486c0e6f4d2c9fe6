/*
 * Data contract for one chunk of a document's text, with its position, titles, document count and
 * coordinates.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagDocumentChunk
    {
        #region Properties

        /// <summary>
        /// Place of this chunk in the sequence taken from its document.
        /// </summary>
        [DataMember]
        public int Index { get; set; }
        
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public int DocumentCount { get; set; }

        [DataMember]
        public string DocumentTitle { get; set; }

        [DataMember]
        public DocumentChunkCoordinates Coordinates { get; set; }

        #endregion
    }
}
