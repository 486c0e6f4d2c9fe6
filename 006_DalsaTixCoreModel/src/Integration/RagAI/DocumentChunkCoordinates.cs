using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Coordinates of the document chunk.
    /// </summary>
    [DataContract]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class DocumentChunkCoordinates
    {
        /// <summary>
        /// Gets or sets the PageIndex. Indicates which page of the document the chunk is on.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }
        /// <summary>
        /// Gets or sets the X Position. Indicates the horizontal starting position of the chunk on the page.
        /// </summary>
        [DataMember]
        public string XPosition { get; set; }
        /// <summary>
        /// Gets or sets the Y Position. Indicates the vertical starting position of the chunk on the page.
        /// </summary>
        [DataMember]
        public string YPosition { get; set; }
        /// <summary>
        /// Gets or sets the Width. Indicates the width of the chunk.
        /// </summary>
        [DataMember]
        public string Width { get; set; }
        /// <summary>
        /// Gets or sets the Height. Indicates the height of the chunk.
        /// </summary>
        [DataMember]
        public string Height { get; set; }
        /// <summary>
        /// Gets or sets the Coordinates Unit. Indicates the unit of measurement used for the coordinates (e.g., pixels, inches, etc.).
        /// </summary>
        [DataMember]
        public string Unit { get; set; }
    }
}
