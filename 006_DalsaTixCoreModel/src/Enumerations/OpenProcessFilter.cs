/*
 * Data-contract filter values that choose which processes to open, numbered implicitly from All =
 * 0 to WithUnitTestsOnly = 24. Every member is implicit, so inserting one mid-list renumbers
 * everything after it and changes the meaning of any integer already stored or sent, while
 * name-based data-contract serialization still matches.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OpenProcessFilter
    {
        [EnumMember]
        All,
        /// <summary>
        /// The fully qualified attribute name resolves to the same EnumMemberAttribute as the short
        /// form on All.
        /// </summary>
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
        /// <summary>
        /// CustomService is 9, and the appended filters that follow continue from AllExceptROI at
        /// 10.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CustomService,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        AllExceptROI,
        /// <summary>
        /// AllProcessesGlobalAndLocal is 11; it is a value separate from All (0), so code comparing
        /// against All does not match it.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        AllProcessesGlobalAndLocal,
        [System.Runtime.Serialization.EnumMember]
        CasesOnly,
        [System.Runtime.Serialization.EnumMember]
        CustomServicesOnly,
        [System.Runtime.Serialization.EnumMember]
        DialogsOnly,
        [System.Runtime.Serialization.EnumMember]
        GlobalProcessesOnly,
        [System.Runtime.Serialization.EnumMember]
        LinkedCases,
        [System.Runtime.Serialization.EnumMember]
        LocalProcessesOnly,
        [System.Runtime.Serialization.EnumMember]
        OpenAndHold,
        [System.Runtime.Serialization.EnumMember]
        PendingTasks,
        [System.Runtime.Serialization.EnumMember]
        PendingTasksAssignedToProcess,
        [System.Runtime.Serialization.EnumMember]
        ProcedureByProcessPhase,
        [System.Runtime.Serialization.EnumMember]
        TaskProcessesByAssociatedCaseId,
        [System.Runtime.Serialization.EnumMember]
        TaskProcessesByProcessId,
        [System.Runtime.Serialization.EnumMember]
        WithUnitTestsOnly,
    }
}
