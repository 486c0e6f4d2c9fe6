using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Which processes an open or list query returns; the combined members name unions of the
    /// single kinds, so callers test each member rather than combining bits.
    /// </summary>
    [DataContract]
    public enum OpenProcessFilter
    {
        [EnumMember]
        All,
        [System.Runtime.Serialization.EnumMember]
        Business,
        [System.Runtime.Serialization.EnumMember]
        CaseDefinition,
        [System.Runtime.Serialization.EnumMember]
        CaseProcess,
        [System.Runtime.Serialization.EnumMember]
        BusinessProcessAndCaseProcess,
        [System.Runtime.Serialization.EnumMember]
        CaseProcessOfCase,
        [System.Runtime.Serialization.EnumMember]
        CaseProcessOfCaseWithBusinessProcess,
        [System.Runtime.Serialization.EnumMember]
        CaseProcessOfCaseWithBusinessAndCase,
        [System.Runtime.Serialization.EnumMember]
        CaseDefinitionAndCaseProcessOfCase,
        [System.Runtime.Serialization.EnumMember]
        CustomService,
        // Members the repositories (017, 037, 054) name.
        AllExceptROI,
        AllProcessesGlobalAndLocal,
        CasesOnly,
        CustomServicesOnly,
        DialogsOnly,
        GlobalProcessesOnly,
        LinkedCases,
        LocalProcessesOnly,
        OpenAndHold,
        PendingTasks,
        PendingTasksAssignedToProcess,
        ProcedureByProcessPhase,
        TaskProcessesByAssociatedCaseId,
        TaskProcessesByProcessId,
        WithUnitTestsOnly,
    }
}
