using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    /// <summary>
    /// A field or property of a .NET class offered for mapping.
    /// </summary>
    [DataContract]
    public class DotNetMember
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FieldType { get; set; }

        [DataMember]
        public string MemberType { get; set; }

        [DataMember]
        public bool IsProperty { get; set; }

        [DataMember]
        public bool IsEnum { get; set; }
    }

    [CollectionDataContract]
    public class DotNetMemberCollection : BaseCollection<DotNetMember>
    {
    }
}
