/*
 * Describes a CLR component type to look up or describe, with its reference type, ids, proxy
 * flags, methods and assembly details.
 */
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
        public bool OpenAPIProxy { get; set; }

        [DataMember]
        public string TypeId { get; set; }

        /// <summary>
        /// This is typed as the generic BaseCollection rather than ClrComponentMethodCollection,
        /// and it stays null until it is set.
        /// </summary>
        [DataMember]
        public BaseCollection<ClrComponentMethod> MethodsInfo { get; set; }

        [DataMember]
        public string AssemblyFullName { get; set; }

        [DataMember]
        public bool IsInGac { get; set; }

        [DataMember]
        public string AssemblyClassFullName { get; set; }

        /// <summary>
        /// The nullable decimal lets the .NET version be absent, which is distinct from zero.
        /// </summary>
        [DataMember]
        public decimal? AssemblyDotNetVersion { get; set; }
    }
}
