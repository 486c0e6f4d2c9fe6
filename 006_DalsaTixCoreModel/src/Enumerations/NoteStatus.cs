/*
 * Serializable note status values: All is 0, Unread 1 and Read 2, each with Description text, and
 * Active follows as 3 with none.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum NoteStatus
    {
        [EnumMember, Description("All")]
        All,
        [EnumMember, Description("Unread")]
        Unread,
        [EnumMember, Description("Read")]
        Read,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Active,
    }
}
