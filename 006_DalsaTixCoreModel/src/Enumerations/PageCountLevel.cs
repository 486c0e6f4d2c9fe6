/*
 * Data-contract page-count comparison: AtLeast 0, AtMost 1 and Exactly 2, serialized by member
 * name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{   
    [DataContract]    
    public enum PageCountLevel
    {
        [EnumMember]
        AtLeast,
        [EnumMember]
        AtMost,
        [EnumMember]
        Exactly
    }
}
