/*
 * Actions a user can apply to a job, numbered implicitly from ViewJob 0 to RepostToStart 15.
 * ChangeState here is 8, whereas IntegrationActionType.ChangeState is 2, so a shared name does not
 * mean a shared value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobActionType
    {
        [EnumMember]
        ViewJob,
        [EnumMember]
        OnHold,
        [EnumMember]
        Suspend,
        [EnumMember]
        Terminate,
        [EnumMember]
        Activate,
        [EnumMember]
        Recover,
        [EnumMember]
        AddNote,
        [EnumMember]
        ChangeOwner,
        [EnumMember]
        ChangeState,
        [EnumMember]
        ReevaluateSkin,
        [EnumMember]
        ReevaluateScore,
        [EnumMember]
        ReevaluatePreconditions,
        [EnumMember]
        ViewDocuments,
        [EnumMember]
        ViewNotes,
        [EnumMember]
        RepostToResume,
        [EnumMember]
        RepostToStart,
    }
}
