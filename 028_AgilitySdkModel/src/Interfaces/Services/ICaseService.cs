/*
 * Declares the WCF service contract for cases. It covers creation, reading roles, milestones,
 * notes, events, history, states, variables and linked jobs, and changing role members, links,
 * spend, milestone dates, reference and state. It also moves a case through close, hold, activate,
 * suspend and off-hold. Every operation takes a session id string first, and most name the case
 * with a CaseIdentity; the create operations and GetCaseStates take a ProcessIdentity instead.
 * Numbered variants such as GetCaseRole2, CreateCase2 and CreateCaseWithDocumentsAndProgress2
 * exist alongside their originals because each operation name must be unique within a contract.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using DalsaTix.Common;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.Variables;


namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// The Namespace and Name fix this contract's identity in generated metadata and SOAP actions,
    /// so altering them breaks clients built against it.
    /// </summary>
    [ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name="ICaseService")]
    public interface ICaseService
    {
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobMilestoneCollection GetCaseMilestones(String sessionId, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobRole GetCaseRole(String sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobRoleCollection GetCaseRoles(String sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Same parameters as GetCaseRole, but returns JobRole2; with default naming, only the
        /// distinct method name keeps the two operations apart, since a contract cannot hold two
        /// operations of the same name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobRole2 GetCaseRole2(String sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobRole2Collection GetCaseRoles2(String sessionId, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddCaseRoleMember(String sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobProperties GetCaseJobProperties(String sessionId, CaseIdentity caseIdentity, JobHistoryFilter filter);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaseSummary GetCaseSummary(String sessionId, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddCaseNote(String sessionId, CaseIdentity caseIdentity, NoteInfo noteInfo);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddLinkedCase(String sessionId, CaseIdentity sourceCase, CaseIdentity targetCase, String linkDescription);

        /// <summary>
        /// Has exactly the same signature as AddCaseRoleMember above, yet both are separate
        /// operations in the contract, so removing either breaks clients that call it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void AddRoleMember(String sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// The target state travels as a plain string rather than a typed identity, so the contract
        /// itself puts no limit on the value; an unacceptable value can only come back as the
        /// fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ChangeCaseState(String sessionId, CaseIdentity caseIdentity, String jobState);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobIdentity GetCaseId(String sessionId, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteLinkedCase(String sessionId, CaseIdentity sourceCase, CaseIdentity targetCase);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        LinkedCaseCollection GetLinkedCasesForCase(String sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Like DeleteLinkedCase, this names a link by its source and target cases, which is why
        /// the current target must be passed alongside the new one and the description.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateLinkedCase(String sessionId, CaseIdentity sourceCase, CaseIdentity oldTargetCase, CaseIdentity newTargetCase, String linkDescription);

        /// <summary>
        /// Takes a ProcessIdentity, not a CaseIdentity, so the states it lists are tied to a
        /// process rather than to one case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        StateCollection GetCaseStates(String sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        bool DoesCaseExist(String sessionId, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobEventCollection GetCaseEvents(String sessionId, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteRoleMember(String sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobNoteCollection GetCaseNotes(String sessionId, CaseIdentity caseIdentity, CaseNoteFilter caseNoteFilter);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobInfoCollection GetJobsAssociatedWithCase(String sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Takes a whole ResourceIdentityCollection for the role, unlike AddRoleMember and
        /// DeleteRoleMember, which each take one resource per call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ReplaceRoleMembers(String sessionId, CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resourceIdentityCollection);

        /// <summary>
        /// The spend is a Double, so it carries binary floating-point precision, and decimal
        /// amounts such as 0.1 are not held exactly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateCaseSpend(String sessionId, CaseIdentity caseIdentity, Double newSpendValue);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateCaseMilestoneTargetDate(String sessionId, CaseIdentity caseIdentity, JobMilestone jobMilestone);

        /// <summary>
        /// Unlike the target-date update above, this also takes a ResourceIdentity alongside the
        /// JobMilestone.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateCaseMilestoneActualDate(String sessionId, CaseIdentity caseIdentity, JobMilestone jobMilestone, ResourceIdentity resourceIdentity);

        /// <summary>
        /// The variables wanted are named by a VariableIdentityCollection, the same type
        /// CreateCaseWithDocumentsAndProgress2 takes as variablesToReturn.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VariableValueCollection GetCaseVariablesValues(String sessionId, CaseIdentity caseIdentity, VariableIdentityCollection variableIdentityCollection);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobHistoryCollection GetCaseHistory(String sessionId, CaseIdentity caseIdentity, bool associatedJobs);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void CloseCase(String sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// Takes an OnHoldOptions object, while ActivateCase, SuspendCase and TakeCaseOffHold below
        /// each take a single bool about the case's associated jobs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void PutCaseOnHold(string sessionId, CaseIdentity caseIdentity, OnHoldOptions onHoldOptions);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void ActivateCase(string sessionId, CaseIdentity caseIdentity, bool activateAllAssociatedJobs);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void SuspendCase(string sessionId, CaseIdentity caseIdentity, bool suspendAllAssociatedJobs);

        /// <summary>
        /// These SuppressMessage attributes only quiet code-analysis naming warnings and add
        /// nothing to the service contract or the wire format.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "takeOff", Justification = "Name is as per API Doc")]
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "No changes required as per design.")]
        void TakeCaseOffHold(string sessionId, CaseIdentity caseIdentity, bool takeOffHoldAllAssociatedJobs);

        /// <summary>
        /// CreateCase, CreateCase2 and CreateCaseAndProgress take the same four parameters and
        /// differ only in what they return: a String, a JobIdentity or a JobProgressOutput.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        String CreateCase(String sessionId, ProcessIdentity processIdentity, String caseReference, CaseInitialization caseInitialization);

        /// <summary>
        /// The WithDocuments operations take a CaseWithDocumentsInitialization in place of
        /// CaseInitialization.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobIdentity CreateCaseWithDocuments(String sessionId, ProcessIdentity processIdentity, String caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobIdentity CreateCase2(String sessionId, ProcessIdentity processIdentity, String caseReference, CaseInitialization caseInitialization);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobProgressOutput CreateCaseAndProgress(String sessionId, ProcessIdentity processIdentity, String caseReference, CaseInitialization caseInitialization);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobWithDocumentsProgressOutput CreateCaseWithDocumentsAndProgress(String sessionId, ProcessIdentity processIdentity, String caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization);

        /// <summary>
        /// Adds variablesToReturn to the parameters of CreateCaseWithDocumentsAndProgress and
        /// returns JobWithDocumentsProgressOutput2. Adding the parameter under the existing name
        /// would clash with that operation, so it needs a new name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobWithDocumentsProgressOutput2 CreateCaseWithDocumentsAndProgress2(String sessionId, ProcessIdentity processIdentity, String caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization, VariableIdentityCollection variablesToReturn);

        /// <summary>
        /// RaiseEvent is an ordinary operation, not a .NET event. The CA1716 and CA1030
        /// suppressions only quiet analysis warnings about its name matching a keyword and about
        /// not using an event; the updated variables travel with the call as an
        /// InputVariableCollection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "RaiseEvent", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "ok")]
        void RaiseEvent(String sessionId, CaseIdentity caseIdentity, String eventName, String eventSource, InputVariableCollection updatedVariables);

        /// <summary>
        /// Narrows by a CategoryIdentity as well as by the case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessesForCase(String sessionId, CategoryIdentity category, CaseIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        CaseIdentity GetCaseIdentity(String sessionId, CaseIdentity caseIdentity);

        /// <summary>
        /// The new reference is a plain string, the same type the create operations take as
        /// caseReference.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UpdateCaseReference(string sessionId, CaseIdentity caseIdentity, string newCaseReference);
    }
}
