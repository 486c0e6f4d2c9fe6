/*
 * Pairs a PersonaCollection with PageSize and TotalCount integers; each data member name is set
 * explicitly, so renaming a property keeps its serialized name.
 */
using DalsaTix.Core.Model.Personas;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Personas
{
    [DataContract]
    public class PersonasResult
    {
        [DataMember(Name = "Personas")]
        public PersonaCollection Personas { get; set; }
        [DataMember(Name = "PageSize")]
        public int PageSize { get; set; }
        [DataMember(Name = "TotalCount")]
        public int TotalCount { get; set; }
    }
}
