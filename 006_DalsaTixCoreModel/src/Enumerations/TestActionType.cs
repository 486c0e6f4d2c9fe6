/*
 * Test action kinds. JobCreation to None take 0 to 6 by position, and the rest have explicit
 * numbers up to 14. Create_Node and Execute_Process are second names for RunTo (1) and JobCreation
 * (0).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TestActionType
    {
        /// <summary>
        /// JobCreation is 0, so an unset action reads as JobCreation rather than None (6).
        /// </summary>
        [EnumMember]
        JobCreation,
        [EnumMember]
        RunTo,
        [EnumMember]
        Assertion,
        [EnumMember]
        ChangeState,
        [EnumMember]
        RaiseEvent,
        [EnumMember]
        UpdateVariable,

        /// <summary>
        /// No test action.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        ApproveOutput = 7,
        [EnumMember]
        EventHandler = 8,
        [EnumMember]
        StateAssertion = 9,
        [EnumMember]
        VariableValue = 10,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity = 11,
        [EnumMember]
        EventAssertion = 12,
        [EnumMember]
        ManualStep = 13,
        [EnumMember]
        VariableAssertion = 14,
        [EnumMember]
        Create_Node = RunTo,
        [EnumMember]
        Execute_Process = JobCreation,
    }
}
