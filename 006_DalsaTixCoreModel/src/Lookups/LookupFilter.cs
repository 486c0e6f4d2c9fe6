using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Lookups
{
    [DataContract]
    public class LookupFilter
    {
        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string SearchText { get; set; }
    }
}
