/*
 * Result of an export connector run: a processed flag, common info, and collections of the
 * processed documents and of those not processed.
 */
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture.Export
{        
    [DataContract]
    public class ExportConnectorResult
    {
        public ExportConnectorResult()
        {
            DocumentProcessedCollection = new DocumentProcessedCollection();
            DocumentsNotProcessedCollection = new DocumentsNotProcessedCollection();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so both document collections exist before the
        /// flag and common info are set.
        /// </summary>
        public ExportConnectorResult(bool documentProcessed, CommonInfo commonInfo) : this()
        {
            IsDocumentProcessed = documentProcessed;
            CommonInfo = commonInfo;
        }

        [DataMember]
        public bool IsDocumentProcessed { get; set; }
        [DataMember]
        public DocumentsNotProcessedCollection DocumentsNotProcessedCollection { get; set; }
        /// <summary>
        /// Marked as not required, so a payload may leave it out.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DocumentProcessedCollection DocumentProcessedCollection { get; set; }
        [DataMember]
        public CommonInfo CommonInfo { get; set; }
    }
}
