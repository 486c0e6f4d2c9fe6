/*
 * Two history levels, numbered implicitly: Full = 0 and Manual = 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum HistoryLevel
    {
        [EnumMember]
        Full,
        [EnumMember]
        Manual,
    }
}
