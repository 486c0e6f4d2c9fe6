/*
 * Progress of a prompt execution, NotStarted 0, Running 1 and Completed 2, so an unset status is
 * NotStarted.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExecutePromptResultStatus
    {
        [EnumMember]
        NotStarted = 0,
        [EnumMember]
        Running = 1,
        [EnumMember]
        Completed = 2
    }
}
