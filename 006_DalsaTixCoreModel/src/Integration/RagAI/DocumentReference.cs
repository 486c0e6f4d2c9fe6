using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Represents a DocumentReference.
    /// </summary>
    [DataContract]
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class DocumentReference
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentReference" /> class.
        /// </summary>
        /// <param name="coordinates">The coordinates.</param>
        public DocumentReference(DocumentChunkCoordinates coordinates)
        {
            // Coordinates must be present; a chunk without them cannot produce a reference.
            ArgumentValidator.ValidateForNotNull("coordinates", coordinates);

            this.xPos = coordinates.XPosition;
            this.yPos = coordinates.YPosition;
            this.selectionWidth = coordinates.Width;
            this.selectionHeight = coordinates.Height;
            // Converts a one-based page number to a zero-based index; zero or negative values
            // clamp to page 0, so page 1 and page 0 both map to 0, and page 3 maps to 2.
            this.pageIndex = coordinates.PageIndex > 0 ? coordinates.PageIndex - 1 : 0;
            // The comparison is case-sensitive against the enum name, so any other unit, including
            // null, becomes "false"; the flag is kept as a string rather than a bool in the
            // serialized JSON.
            this.isInches = coordinates.Unit == CoordinatesUnit.Inch.ToString() ? "true" : "false";
        }

        /// <summary>
        /// Gets or sets DocumentId.
        /// </summary>
        [DataMember]
        public string documentId { get; set; }

        /// <summary>
        /// Gets or sets the pageIndex.
        /// </summary>
        [DataMember]
        public int pageIndex { get; set; }

        /// <summary>
        /// Gets or sets the xPos.
        /// </summary>
        [DataMember]
        public string xPos { get; set; }

        /// <summary>
        /// Gets or sets the yPos.
        /// </summary>
        [DataMember]
        public string yPos { get; set; }

        /// <summary>
        /// Gets or sets the selectionWidth.
        /// </summary>
        [DataMember]
        public string selectionWidth { get; set; }

        /// <summary>
        /// Gets or sets the selectionHeight.
        /// </summary>
        [DataMember]
        public string selectionHeight { get; set; }

        /// <summary>
        /// Gets or sets the isInches.
        /// </summary>
        [DataMember]
        public string isInches { get; set; }
    }
}
