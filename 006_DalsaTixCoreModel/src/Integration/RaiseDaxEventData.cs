using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class RaiseDaxEventData
    {
        [DataMember]
        public string DaxInstanceName { get; set; }

        [DataMember]
        public string ActionType { get; set; }

        [DataMember]
        public string TableName { get; set; }

        [DataMember]
        public int TableId { get; set; }

        [DataMember]
        public long RecordId { get; set; }

        [DataMember]
        public string OriginalRecord { get; set; }

        [DataMember]
        public string UpdatedRecord { get; set; }

        [DataMember]
        public string FieldsChanged { get; set; }
    }
}
