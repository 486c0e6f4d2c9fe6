/*
 * A three-way setting where Default is 0, True 1 and False 2, so False is not 0 and an unset value
 * means Default.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum HighlightControlOnError
    {
        [EnumMember]
        Default,
        [EnumMember]
        True,
        [EnumMember]
        False,
    }
}
