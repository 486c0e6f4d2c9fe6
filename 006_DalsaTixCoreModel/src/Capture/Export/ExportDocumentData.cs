using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using System.IO;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region ExportDocumentData

    /// <summary>
    /// Defines the current document data to be exported
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ExportDocumentData
    {
        /// <summary>
        /// Defines the document name.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 1)]
        public string DisplayName
        {
            // Members are required and ordered, so the data contract serializer fails
            // deserialization when any one is missing and writes them in this order.
            get;
            set;
        }

        /// <summary>
        /// Defines the document's mime-type
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 2)]
        public string MimeType
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the document stream.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 3)]
        public Stream Stream
        {
            // The stream is carried as a member, so the receiver owns disposing it once the
            // document is written.
            get;
            set;
        }

        /// <summary>
        /// Defines the source file name.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 4)]
        public string SourceFileName
        {
            get;
            set;
        }

        /// <summary>
        /// Format to be exported
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 5)]
        public DocumentExportFormats Format
        {
            get;
            set;
        }
    }
    #endregion ExportDocumentData
}
