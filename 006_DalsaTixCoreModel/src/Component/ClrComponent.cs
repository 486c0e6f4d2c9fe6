using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    [DataContract]
    public class ClrComponent
    {
        [DataMember]
        public short CompleteReferenceType { get; set; }

        [DataMember]
        public string ComponentId { get; set; }

        [DataMember]
        public string TypeIdToFind { get; set; }

        [DataMember]
        public bool GetInheritedMethods { get; set; }

        [DataMember]
        public bool WebServiceProxy { get; set; }

        [DataMember]
        public string TypeId { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.DotNet.MethodInfo MethodsInfo { get; set; }

        [DataMember]
        public string AssemblyFullName { get; set; }
    }
}
