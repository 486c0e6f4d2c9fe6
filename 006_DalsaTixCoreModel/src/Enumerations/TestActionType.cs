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
        Change_Value = 11,
        Create_Node = 12,
        Execute_Process = 13,
        Set_Event = 14,
        Set_State = 15,
    }
}
