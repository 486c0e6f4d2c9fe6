/*
 * Pairs a .NET class's identity with its member list; neither is initialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Component
{
    [DataContract]
    public class DotNetClass
    {
        [DataMember]
        public DotNetMemberCollection Members { get; set; }

        [DataMember]
        public DotNetClassIdentity ClassIdentity { get; set; }
    }
}
