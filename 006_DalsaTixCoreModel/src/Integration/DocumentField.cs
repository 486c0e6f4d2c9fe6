using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DocumentField
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public object Value { get; set; }

        /// <summary>The identifier of the field in its document (a signature field's id).</summary>
        [DataMember]
        public string Id { get; set; }
    }
}
