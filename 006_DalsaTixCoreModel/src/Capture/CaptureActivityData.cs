/*
 * CaptureActivityData is a serializable data contract that carries the string ids of a folder, a
 * document, their types and a classification group for a capture activity. Initialize sets all
 * five to null, and the OnDeserializing hook runs it again because the serializer skips the
 * constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureActivityData
    {
        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string FolderTypeId { get; set; }

        [DataMember]
        public string DocumentTypeId { get; set; }

        [DataMember]
        public string ClassificationGroupId { get; set; }

        public CaptureActivityData() { Initialize(); }

        private void Initialize()
        {
            FolderId = null;
            DocumentId = null;
            FolderTypeId = null;
            DocumentTypeId = null;
            ClassificationGroupId = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
