using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// WCF exposes only members marked OperationContract. Each operation's wire name defaults to
    /// the method name, and its parameter names become message element names. Renaming a method or
    /// a parameter, or removing one, breaks deployed clients even when every C# caller still
    /// compiles.
    /// </summary>
    [ServiceContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:coupledwith31differenttypes", Justification = "This is class")]
    public interface IProcessService
    {
        /// <summary>
        /// Every operation that lists CustomExceptionDetail as a FaultContract lets clients catch
        /// FaultException&lt;CustomExceptionDetail&gt; for that call. Removing the attribute from
        /// one operation makes that detail type undeclared for it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity CopyProcess(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// WCF rejects two operations with the same name in one contract unless an explicit Name is
        /// given. That is why the variant returning SavedProcess is a separate method,
        /// SaveProcess2, rather than an overload.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity SaveProcess(string sessionId, Process process, SaveProcessOptions saveProcessOptions, bool upgrade);

        /// <summary>
        /// Same inputs as SaveProcess, but this returns a SavedProcess instead of a
        /// ProcessIdentity. Both operations stay on the contract so existing callers of either keep
        /// working.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedProcess SaveProcess2(string sessionId, Process process, SaveProcessOptions saveProcessOptions, bool upgrade);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity SaveDecisionTableRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, DecisionTable decisionTable, SaveProcessOptions saveProcessOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DecisionTable GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DecisionTableWithData GetDecisionTableRuleWithData(string sessionId, BusinessRuleIdentity ruleIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity SaveDigitalAssistantRule(string sessionId, DigitalAssistantRule digitalAssistantRule, SaveProcessOptions saveProcessOptions);

        /// <summary>
        /// Void operations here are not marked one-way, so each is still request-reply. The caller
        /// blocks until the server finishes and receives any declared fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddNodes(string sessionId, ProcessIdentity processIdentity, ActivityNodeCollection newNodesInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNodes(string sessionId, ProcessIdentity processIdentity, NodeIdentityCollection nodeIdentityCollection);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateProcess(string sessionId, NewMapInfo newMapInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateProcessBasedOnExisting(string sessionId, ProcessIdentity baseProcessIdentity, string processName);

        /// <summary>
        /// The default for releasedVersion is a C# call-site default. WCF metadata does not carry
        /// it, so generated proxies treat the argument as required. The false default applies only
        /// to callers compiled against this interface.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Process GetProcess(string sessionId, ProcessIdentity processIdentity, bool releasedVersion = false);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeSummaryCollection GetProcessNodes(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportProcessDataCollection GetImportProcessesData(string sessionId, ExportedProcessCollection processesToImport);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedProcessCollection ExportProcesses(string sessionId, ProcessIdentityCollection processesToExport, ProcessExportOptions exportOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityResourcesForProcess(string sessionId, Process businessProcess);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SystemSettings GetSystemSettings(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivitySummaryCollection GetActivityDetailsForMaps(string sessionId, ProcessIdentityCollection mapsList, ActivityTypeFilters activityType, bool checkAssociatedMaps);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntityRelationshipData GetSPPEntityRelationshipData(string sessionId, SPPEntityDefinitionIdentity sppEntityDefinitionIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedProcessCollection ExportProcess(string sessionId, ProcessIdentity processToExport, ProcessExportOptions exportOptions);

        /// <summary>
        /// ImportProcesses returns a collection of errors for a batch. ImportProcess returns a
        /// single ProcessImportError for one exported process.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportErrorCollection ImportProcesses(string sessionId, ExportedProcessData exportedProcessData, ProcessImportOptions importOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportError ImportProcess(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivityResourcesForNode(string sessionId, NodeIdentity nodeIdentity, ActivityResources activityResources, ProcessIdentity processIdentity, string serverId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitialization(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat);

        /// <summary>
        /// getVariableDisplayProperties defaults to false only for callers compiled against this
        /// interface. Generated proxies do not see the default.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInitialization GetProcessInitialization2(string sessionId, ProcessIdentity processIdentity, ProcessInitializationOptions initializationOptions, DataFormat dataFormat, bool getVariableDisplayProperties = false);

        /// <summary>
        /// This member has no OperationContract attribute, so WCF leaves it out of the service
        /// contract. Remote clients cannot call it through the service; only code holding an
        /// IProcessService implementation directly can.
        /// </summary>
        VariableIdentityCollection GetProcessOutputVariables(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StateIdentityCollection GetProcessStatesSummary(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventDefinitionDataMappingCollection GetProcessStateEventMappings(string sessionId, ProcessSummary processSummary, string stateName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableMappingCollection GetStateActionCreateNewJobInitInfo(string sessionId, ProcessIdentity processIdentity, string stateName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        State GetProcessStateActionInfo(string sessionId, ProcessIdentity processIdentity, string stateName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessInfo GetProcessInfo(string sessionId, ProcessIdentity processIdentity, ProcessInfoFilters processInfoFilter);

        /// <summary>
        /// forceDelete and options go to the server together with the identity; this contract
        /// itself applies no rule to them. DeleteArtefactOptions is taken from the CaptureSolutions
        /// namespace, not from the ones imported above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteMap(string sessionId, ProcessIdentity processIdentity, bool forceDelete, CaptureSolutions.DeleteArtefactOptions options);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetRecentProcesses(string sessionId, RecentProcessFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcesses(string sessionId, ProcessFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StateIdentityCollection GetAllProcessStates(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDetailCollection GetMapVersions(string sessionId, ProcessIdentity processIdentity, ProcessStatusType mapStatus, AccessType accessType, bool excludeLatestVersion);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetProcessVersions(string sessionId, string resourceId, ProcessIdentity processIdentity, AccessType accessType);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool CanSkinBeImported(string sessionId, Skin skin);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsMapUsedAsChildMap(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetEmbeddedXMLMapControlData(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat, TestDebugMode testDebugMode);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAssociatedSkinsForTemplate(string sessionId, ProcessTemplate processTemplate);

        /// <summary>
        /// The CA1704 suppression keeps the existing operation name. That name is part of the wire
        /// contract, so changing it would break deployed clients.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSkin(string sessionId, SkinIdentity skin, bool forceDelete);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSkins(string sessionId, ProcessTemplate processTemplate);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesMapUseDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExportProcessSkin(string sessionId, SkinIdentity skinToExport);

        /// <summary>
        /// accessType is passed as a raw short, and the permission comes back as a short. Both
        /// sides must agree on the numeric values, because no enum type constrains them on the
        /// wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetAccessPermission(string sessionId, ProcessIdentity processIdentity, string resourceId, short accessType);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PerformanceDetails GetProcessPerformanceStats(string sessionId, PerformanceDetails performanceDetails);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessAssociationCollection GetAllAssociatedProcesses(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivityIdentityCollection GetBusinessRuleProcessAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventAssociationCollection GetCaseEventAssociations(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MilestoneAssociationCollection GetCaseMilestoneAssociations(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MilestoneSummaryCollection GetProcessMilestones(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinitionCollection GetEntities(string sessionId, ProcessSummary processSummary);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessEventCollection GetProcessEvents(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinSummary2Collection GetSkinSummary(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetSkinRuleVariables(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string[] GetMapContents(string sessionId, string[] importMapsInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDependencies GetMapDependencies(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDataCollection GetMapsForUserUsingCategory(string sessionId, string resourceId, AccessType accessType, bool allVersions, string categoryId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessTemplate GetProcessTemplate(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessTemplateCollection GetProcessTemplates(string sessionId, ProcessTemplateFilter processTemplateFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PredictiveModelEntity GetPredictiveRules(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDataSummaryEntity GetProcessDataSummary(string sessionId, string processId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVersion GetProcessLatestVersion(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessCaptureSettings GetProcessCaptureSettings(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary GetProcessSummary(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummary GetProcessSummaryForSkillLevel(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinVariableCollection GetProcessTemplateSkinVariables(string sessionId, SkinIdentity skin);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        double GetProcessTemplateVersion(string sessionId, ProcessTemplate processTemplate);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinition(string sessionId, ProcessIdentity caseIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetProcessHistory(string sessionId, JobIdentity jobIdentity, bool associatedJobs);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobHistoryCollection GetProcessHistoryUsingRef(string sessionId, CaseProcesses.CaseIdentity caseIdentity, bool associatedJobs);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessesAssociatedWithCaseDefinitionUsingName(string sessionId, ProcessIdentity caseIdentity);

        /// <summary>
        /// version is a double, matching GetProcessTemplateVersion and CompareProcess. Callers must
        /// pass the same numeric version the server stores.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRagForProcess(string sessionId, string processId, double version, RagStatus ragStatus);

        /// <summary>
        /// updateToRecentItems defaults to false only at compile time for callers using this
        /// interface. The default is not carried in the service metadata.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Skin GetSkin(string sessionId, SkinIdentity skinIdentity, bool updateToRecentItems = false);

        /// <summary>
        /// The defaults for updateToRecentItems and isQuickApp are C# call-site values. Proxy
        /// clients must pass both explicitly, and changing a default here does not change what
        /// existing compiled callers send.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentity AddSkin(string sessionId, Skin skin, DataFormat dataFormat, bool updateToRecentItems = false, bool isQuickApp = false);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinNodeEntityCollection GetSkinNodes(string sessionId, ProcessIdentity processIdentity, SkinIdentity skinIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinVariableCollection GetSkinVariables(string sessionId, SkinIdentity skinIdentity, DataFormat dataFormat);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ImportProcessSkin(string sessionId, string skinXML);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsMilestoneInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, ProcessType processType, MilestoneIdentity milestoneIdentity);

        /// <summary>
        /// processType is a short here, while the matching milestone, state and variable checks
        /// take a ProcessType. Callers must pass the numeric value of the type for this operation
        /// only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsRoleInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, short processType, RoleIdentity roleIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string IsSkinLocked(string sessionId, Skin skin);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsStateInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, ProcessType processType, StateIdentity stateIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsVariableInUseAssocProcesses(string sessionId, ProcessIdentity processIdentity, ProcessType processType, VariableIdentity variableIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetProcessVariables(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockSkin(string sessionId, Skin skin);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinSummary2Collection GetSkins(string sessionId, SkinFilter skinFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinCollection GetSkinsByTemplate(string sessionId, string templateId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentityCollection GetSkinVersions(string sessionId, SkinSummary skinSummary);

        /// <summary>
        /// Same input as GetSkinVersions, but this returns summaries instead of identities. Both
        /// remain callable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinSummary2Collection GetSkinVersions2(string sessionId, SkinSummary skinSummary);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsProcessTemplateExists(string sessionId, ProcessTemplate processTemplate);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockProcessForce(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockSkin(string sessionId, Skin skin);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockSkinForce(string sessionId, Skin skin);

        /// <summary>
        /// Budget is written with its full namespace because its namespace is not imported above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBudgetForProcess(string sessionId, ProcessIdentity processIdentity, DalsaTix.Core.Model.Processes.Budget budget);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExpectedCostForProcess(string sessionId, ProcessIdentity processIdentity, double expectedCost);

        /// <summary>
        /// Duration is written with its full namespace because its namespace is not imported above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExpectedDurationForProcess(string sessionId, ProcessIdentity processIdentity, DalsaTix.Core.Model.Targets.Duration duration);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdatePriorityForProcess(string sessionId, ProcessIdentity processIdentity, short priority);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVersion GetLatestProcessVersion(string sessionId, ProcessIdentity processIdentity, ProcessStatusType status, bool includeVersionInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRoles(string sessionId, ProcessIdentity processIdentity, RoleCollection roles, string serverId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ValidateCaseDefinitionCanBeCopied(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// notRetrieveVariables is the last parameter because C# requires optional parameters to
        /// follow the required ones. The suppression covers the analyzer rule against defaults on
        /// public members.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default parameter is required")]
        ProcessViewerData GetJobViewerData(string sessionId, JobIdentity jobIdentity, bool associatedJobs, bool debugJob, DataFormat dataFormat, bool notRetrieveVariables = false);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData GetProcessViewerData(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVariableAssociations GetProcessVariableAssociations(string sessionId, ProcessIdentity processIdentity, string varId, bool isProcessEvent);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsStartNode(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivitiesSummary GetActivitiesSummaryInfo(string sessionId, ProcessActivityIdentityCollection processActivityIdentityCollection);

        /// <summary>
        /// CategoryIdentity is written with its full namespace because its namespace is not
        /// imported above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity AddAlertProcess(string sessionId, DalsaTix.Core.Model.Categories.CategoryIdentity category, string processName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RoleCollection GetProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleFilter roleFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivitySummaryCollection GetActivitiesForProcess(string sessionId, ProcessIdentity processIdentity, ProcessActivityFilter processActivityFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkillLevelProcessRatioCollection GetProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, short ratioType);

        /// <summary>
        /// Both skill-level ratio updates return a DateTime, while the other update operations here
        /// return nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime UpdateProcessSkillLevelRatio(string sessionId, ProcessIdentity processIdentity, SkillLevelProcessRatio skillLevelProcessRatio, bool overwrite);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime UpdateProcessSkillLevelRatios(string sessionId, ProcessIdentity processIdentity, SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetMapHelpText(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// The process type is returned as a raw short, with no enum to constrain it on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetMapProcessType(string sessionId, string processId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetPriorityForMap(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetProcessIdFromProcessName(string sessionId, string processName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProcessNameForIdAndVersion(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsProcessLocked(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockProcess(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReleaseBusinessProcess(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReplaceProcessRoleMembers(string sessionId, ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool PerformSampling(string sessionId, JobIdentity jobIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool PerformChecking(string sessionId, JobIdentity jobIdentity, ResourceIdentity resourceIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockProcess(string sessionId, ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesSkinVariableInUse(string sessionId, string varId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetQualityCounts(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportProcessData GetImportProcessData(string sessionId, ExportedProcess processToImport);

        /// <summary>
        /// The Process argument is passed together with RevertProcessOptions, and the resulting
        /// ProcessVersion is returned to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessVersion RevertProcess(string sessionId, ProcessIdentity processIdentity, RevertProcessOptions revertProcessOptions, Process process);

        /// <summary>
        /// Unlike DeleteMap, this bulk delete returns a DeleteProcessErrorCollection. Each process
        /// is therefore reported on rather than the whole call being a single success or fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeleteProcessErrorCollection DeleteProcesses(string sessionId, ProcessIdentityCollection processes);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLatestProcessNameForId(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateActivitiesAssociatedFile(string sessionId, ProcessActivityAssociatedFileCollection processActivityAssociatedFiles);
        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedForm);

        /// <summary>
        /// This is the only operation in the contract whose first parameter is not a sessionId.
        /// Adding one later changes the message shape, and existing clients would need to be
        /// regenerated.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedProcessDocument ExportProcessDocument(ProcessIdentityCollection processesToExport, ProcessDocumentExportOptions options);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDocument GetProcessDocument(string sessionId, ProcessDocumentSettings processDocumentSettings);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeType GetNodeType(string sessionId, ProcessIdentity processIdentity, short nodeId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetProcessAccessPermission(string sessionId, ProcessIdentity processIdentity, short accessType);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        InputOutputVariables GetInputAndOutputVariablesForActivity(string sessionId, ProcessActivityIdentity processActivityIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetOutputVariablesForActivity(string sessionId, ProcessActivityIdentity processActivityIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetProcessIdentity(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RoleIdentity GetRoleIdentity(string sessionId, RoleIdentity roleIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentity GetSkinIdentity(string sessionId, SkinIdentity skinIdentity);

        /// <summary>
        /// RevertSkin returns the SkinIdentity the call leaves in place, so callers should use the
        /// returned identity rather than the one they passed in.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentity RevertSkin(string sessionId ,SkinIdentity skinIdentity );

        /// <summary>
        /// Unlike most operations here, ImportXpdl declares no FaultContract. A
        /// CustomExceptionDetail thrown from it is not part of its contract, so clients cannot
        /// catch it as a typed FaultException&lt;CustomExceptionDetail&gt; for this call.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "xpdl", Justification = "ok")]
        [OperationContract]
        DalsaTix.Core.Model.Integration.Xpdl.XpdlImportErrorCollection ImportXpdl(string sessionId, string xpdlToImport); 

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessCaptureRuntimeSettings GetProcessCaptureRuntimeSettings(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ActivityNotification GetActivityNotification(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivity GetActivityDetails(string sessionId, ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeCollection GetDocumentTypesForProcess(string sessionId, ProcessIdentity processIdentity);  

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        References.DotNet.DotNetReferenceIdentityCollection GetProcessDotNetAssemblies(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessNoteCollection GetProcessNotes(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProcessNote(string sessionId, ProcessIdentity processIdentity, ProcessNote processNote);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetProcessToDelete(string sessionId, string processId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkinIdentity GetSkinToDelete(string sessionId, string skinId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentProcessRuleCollection GetDocumentProcessRules(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// This operation declares no FaultContract. Clients of GetProcessSettings therefore have
        /// no typed CustomExceptionDetail fault to catch, unlike the operations around it.
        /// </summary>
        [OperationContract]
        BusinessProcessSettings GetProcessSettings(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PrecompileResults PrecompileSyncProcesses(string sessionId, ProcessIdentityCollection syncProcesses);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessActivitiesCollection GetActivitiesForProcesses(string sessionId, ProcessIdentityCollection identities);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetProcessesSummary(string sessionId, ProcessesSummaryFilter processesSummaryFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableAssociationCollection GetAssociatedServerVariables(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Integration.IntegrationSiteIdentityCollection GetAssociatedIntegrations(string sessionId, ProcessIdentity processIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(string sessionId, ProcessIdentity processIdentity, InputOutputVariables inputOutputVariables, ProcessIdentity caseProcessIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CompareProcessOutput CompareProcess(string sessionId, ProcessIdentity process, double versionToCompareWith);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.JsonPayload GenerateSdkJsonPayload(string sessionId, string methodName, ProcessIdentity processIdentity);

        /// <summary>
        /// The CA1054 suppression allows serviceUrl to stay a string, because the value is
        /// relative. Changing it to Uri would change the parameter's wire type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        DalsaTix.Core.Model.Server.JsonPayload GenerateRestSdkJsonPayload(string sessionId, string serviceUrl, ProcessIdentity processIdentity);

        /// <summary>
        /// processingMode is a raw short whose values must match what the server expects.
        /// serviceUrl stays a string for the same relative-URL reason as the method above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        DalsaTix.Core.Model.Server.JsonPayload GenerateRestSdkJsonPayloadForCaptureImport(string sessionId, string serviceUrl, ProcessIdentity processIdentity, short processingMode);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessItemCollection GetProcessUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessItemCollection GetSkinUnusedItems(string sessionId, ProcessIdentity processIdentity, ProcessItemCollection processItems);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsEventInUseInCaseOrFragments(string sessionId, CaseProcesses.CaseIdentity caseIdentity, string eventName);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessMetadataCollection GetProcessMetadata(string sessionId, ProcessIdentityCollection processIdentities);
    }
}
