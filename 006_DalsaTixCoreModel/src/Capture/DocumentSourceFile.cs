/*
 * Describes one source file for transfer as a data contract: its MIME type, an id, the content as
 * a Stream, and its path, display name and file name. Construction and deserialization both go
 * through Initialize, which sets nothing, so every member starts null until a caller or the
 * payload fills it.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DocumentSourceFile
    {
        #region C'tor(s)

        public DocumentSourceFile()
        {
            Initialize();
        }

        #endregion

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        public string SourceFileId { get; set; }

        /// <summary>
        /// The class holds only a reference to this stream and never opens, reads or disposes it,
        /// so whoever assigns the stream keeps ownership of its lifetime.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required")]
        public Stream SourceFile { get; set; }

        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string FileName { get; set; }

        // Note Bene: this must be the last method in this class (after all fields)!
        #region Initialization

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs in place of the constructor when the serializer builds the object, so the same
        /// Initialize defaults apply on both paths.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
