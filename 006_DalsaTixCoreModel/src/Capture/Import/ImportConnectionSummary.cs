/*
 * Describes an import connection through connector type and connection mode as short codes, a
 * connector pool identity and its message connectors. The constructor gives a newly built instance
 * an empty, non-null connector collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class ImportConnectionSummary
    {
        public ImportConnectionSummary()
        {
            this.MessageConnectorCollection = new ImportMessageConnectorCollection();
        }

        [DataMember]
        public short ConnectorType { get; set; }
        [DataMember]
        public short ConnectionMode { get; set; }
        [DataMember]
        public MessageConnectorPoolIdentity MessageConnectorPoolIdentity { get; set; }
        [DataMember]
        public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }
    }
}
