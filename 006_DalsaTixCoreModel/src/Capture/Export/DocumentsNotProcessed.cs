/*
 * Data contract records for documents an export connector did not process, each with the connector
 * and an error message, plus a collection type for returning several of them. The document type
 * and connector display name members are marked as not required, so payloads without them still
 * deserialize.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region DocumentsNotProcessed
    [DataContract]
    public class DocumentsNotProcessed
    {
        public DocumentsNotProcessed()
        { }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string ConnectorName { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember(IsRequired = false)]
        public string DocumentTypeId { get; set; }

        [DataMember(IsRequired = false)]
        public string DocumentTypeName { get; set; }

        [DataMember(IsRequired = false)]
        public string ConnectorDisplayName { get; set; }
    }
    #endregion

    [CollectionDataContract]
    public class DocumentsNotProcessedCollection : BaseCollection<DocumentsNotProcessed>
    {
        public DocumentsNotProcessedCollection() { }
    }
}
