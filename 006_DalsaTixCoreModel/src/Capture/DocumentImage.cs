/*
 * Carries one image as raw bytes together with its MIME type in a serializable data contract. Both
 * members start null because Initialize sets nothing, and the serializer fills them from the
 * payload.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DocumentImage
    {
        #region C'tor(s)

        public DocumentImage()
        {
            Initialize();
        }

        #endregion

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required byte[]")]
        public byte[] Image { get; set; }

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {

        }

        /// <summary>
        /// The data-contract serializer creates the object without calling its constructor, so this
        /// hook is where Initialize runs during deserialization, before any member value is read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
