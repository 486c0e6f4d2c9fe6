/*
 * Lists two match modes, contains or starts-with, serialized by data contract with fixed values 0
 * and 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
    {

        [DataContract]
        public enum AutoCompleteMatchType
        {
            [EnumMember]
            ContainsMatch = 0,
            [EnumMember]
            StartsWithMatch =1
        }
}
