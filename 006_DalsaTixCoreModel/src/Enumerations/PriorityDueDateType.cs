/*
 * Data-contract source for priority and due date, Activity (0) or Job (1). The appended names
 * alias these two, except Escalated, which is pinned to 5, so a stored 1 can read back as any Job
 * alias.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PriorityDueDateType
    {
        [EnumMember]
        Activity,

        [EnumMember]
        Job,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        JobAttributes = Job,
        [EnumMember]
        WorkItemField = Job,
        [EnumMember]
        WorktypeAttributes = Activity,
        [EnumMember]
        Escalated = 5,
        [EnumMember]
        Extended = Job,
        [EnumMember]
        Standard = Activity,
    }
}
