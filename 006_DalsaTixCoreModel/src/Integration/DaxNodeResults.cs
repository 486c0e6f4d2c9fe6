using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DaxNodeResults
    {
        [DataMember]
        public DaxAttributeCollection ResultFields { get; set; }

        [DataMember]
        public StringCollection ResultsArray { get; set; }
    }
}
