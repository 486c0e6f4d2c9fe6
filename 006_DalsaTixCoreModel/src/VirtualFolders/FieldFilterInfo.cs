using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.VirtualFolders
{
    [DataContract]
    public class FieldFilterInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
