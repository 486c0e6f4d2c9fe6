/*
 * Data contract carrying a document file type, a UseBase64Data flag and an untyped Value, all
 * serialized as data members.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;
    using Enumerations;

    [DataContract]
    public class CaptureDocumentSourceFileData
    {
        [DataMember]
        public DocumentFileType FileType { get; set; }

        [DataMember]
        public bool UseBase64Data { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
