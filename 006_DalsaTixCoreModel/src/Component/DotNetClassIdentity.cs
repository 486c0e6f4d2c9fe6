/*
 * Identifies a .NET class by component reference type, component id, type id and an optional
 * assembly .NET version.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    [DataContract]
    public class DotNetClassIdentity
    {
        [DataMember]
        public short ComponentReferenceType { get; set; }

        [DataMember]
        public string ComponentId { get; set; }

        [DataMember]
        public string TypeId { get; set; }

        [DataMember]
        public decimal? AssemblyDotNetVersion { get; set; }
    }
}
