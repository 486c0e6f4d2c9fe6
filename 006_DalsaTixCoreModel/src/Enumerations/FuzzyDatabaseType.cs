/*
 * Chooses where a fuzzy database lives, numbered implicitly: Local 0 (the default), Remote 1,
 * FileBased 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FuzzyDatabaseType
    {
        [EnumMember]
        Local,
        [EnumMember]
        Remote,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        FileBased,
    }
}
