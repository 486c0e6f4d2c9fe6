using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Implicit values with JobCreation as 0; adding members anywhere but the end renumbers the
    /// ones after.
    /// </summary>
    [DataContract]
    public enum TestActionType
    {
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
        Activity = 11,
        EventAssertion = 12,
        ManualStep = 13,
        VariableAssertion = 14,
        Create_Node = RunTo,
        Execute_Process = JobCreation,
    }
}
