/*
 * Two data-contract values choose the auto-complete match, StartsWithMatch as 0 and ContainsMatch
 * as 1, and 0 is also what an unset field holds.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum DropdownAutoCompleteMatchType
    {
        [EnumMember]
        StartsWithMatch = 0,
        [EnumMember]
        ContainsMatch = 1
    }
}
