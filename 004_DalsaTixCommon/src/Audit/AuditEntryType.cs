using System.Runtime.Serialization;

namespace DalsaTix.Common.Audit
{
	/// <summary>
	/// Represents audit entry type.
	/// </summary>
	[DataContract]
	public enum AuditEntryType {
		/// <summary>
		/// Represents audit entry type none.
		/// </summary>
		[EnumMember] None = -1,
		/// <summary>
		/// Represents audit entry type log on.
		/// </summary>
		[EnumMember] LogOn = 0,
		/// <summary>
		/// Represents audit entry type log on fail.
		/// </summary>
		[EnumMember] LogOnFail = 1,
		/// <summary>
		/// Represents audit entry type create job.
		/// </summary>
		[EnumMember] CreateJob = 2,
		/// <summary>
		/// Represents audit entry type create job fail.
		/// </summary>
		[EnumMember] CreateJobFail = 3,
		/// <summary>
		/// Represents audit entry type log off.
		/// </summary>
		[EnumMember] LogOff = 4,
		/// <summary>
		/// Represents audit entry type log off fail.
		/// </summary>
		[EnumMember] LogOffFail = 5,
		/// <summary>
		/// Represents audit entry type get activity.
		/// </summary>
		[EnumMember] GetActivity = 6,
		/// <summary>
		/// Represents audit entry type get activity fail.
		/// </summary>
		[EnumMember] GetActivityFail = 7,
		/// <summary>
		/// Represents audit entry type cancel activity.
		/// </summary>
		[EnumMember] CancelActivity = 8,
		/// <summary>
		/// Represents audit entry type cancel activity fail.
		/// </summary>
		[EnumMember] CancelActivityFail = 9,
		/// <summary>
		/// Represents audit entry type new resource.
		/// </summary>
		[EnumMember] NewResource = 10,
		/// <summary>
		/// Represents audit entry type new resource fail.
		/// </summary>
		[EnumMember] NewResourceFail = 11,
		/// <summary>
		/// Represents audit entry type resource modify.
		/// </summary>
		[EnumMember] ResourceModify = 12,
		/// <summary>
		/// Represents audit entry type resource modify fail.
		/// </summary>
		[EnumMember] ResourceModifyFail = 13,
		/// <summary>
		/// Represents audit entry type process save.
		/// </summary>
		[EnumMember] ProcessSave = 14,
		/// <summary>
		/// Represents audit entry type process save fail.
		/// </summary>
		[EnumMember] ProcessSaveFail = 15,
		/// <summary>
		/// Represents audit entry type activity complete.
		/// </summary>
		[EnumMember] ActivityComplete = 16,
		/// <summary>
		/// Represents audit entry type activity complete fail.
		/// </summary>
		[EnumMember] ActivityCompleteFail = 17,
		/// <summary>
		/// Represents audit entry type activity incomplete.
		/// </summary>
		[EnumMember] ActivityIncomplete = 18,
		/// <summary>
		/// Represents audit entry type activity incomplete fail.
		/// </summary>
		[EnumMember] ActivityIncompleteFail = 19,
		/// <summary>
		/// Represents audit entry type terminate job.
		/// </summary>
		[EnumMember] TerminateJob = 20,
		/// <summary>
		/// Represents audit entry type suspend job.
		/// </summary>
		[EnumMember] SuspendJob = 21,
		/// <summary>
		/// Represents audit entry type reactivate.
		/// </summary>
		[EnumMember] Reactivate = 22,
		/// <summary>
		/// Represents audit entry type process list transfer fail.
		/// </summary>
		[EnumMember] ProcessListTransferFail = 23,
		/// <summary>
		/// Represents audit entry type process list sync fail.
		/// </summary>
		[EnumMember] ProcessListSyncFail = 24,
		/// <summary>
		/// Represents audit entry type resource list transfer fail.
		/// </summary>
		[EnumMember] ResourceListTransferFail = 25,
		/// <summary>
		/// Represents audit entry type resource list sync fail.
		/// </summary>
		[EnumMember] ResourceListSyncFail = 26,
		/// <summary>
		/// Represents audit entry type library list sync fail.
		/// </summary>
		[EnumMember] LibraryListSyncFail = 27,
		/// <summary>
		/// Represents audit entry type library list transfer fail.
		/// </summary>
		[EnumMember] LibraryListTransferFail = 28,
		/// <summary>
		/// Represents audit entry type pass job fail.
		/// </summary>
		[EnumMember] PassJobFail = 29,
		/// <summary>
		/// Represents audit entry type save remote job fail.
		/// </summary>
		[EnumMember] SaveRemoteJobFail = 30,
		/// <summary>
		/// Represents audit entry type remove local job fail.
		/// </summary>
		[EnumMember] RemoveLocalJobFail = 31,
		/// <summary>
		/// Represents audit entry type disconnect server fail.
		/// </summary>
		[EnumMember] DisconnectServerFail = 32,
		/// <summary>
		/// Represents audit entry type remote library list create fail.
		/// </summary>
		[EnumMember] RemoteLibListCreateFail = 33,
		/// <summary>
		/// Represents audit entry type remote sync library fail.
		/// </summary>
		[EnumMember] RemoteSyncLibFail = 34,
		/// <summary>
		/// Represents audit entry type remote library transfer fail.
		/// </summary>
		[EnumMember] RemoteLibraryTransferFail = 35,
		/// <summary>
		/// Represents audit entry type library sync success.
		/// </summary>
		[EnumMember] LibrarySyncSuccess = 36,
		/// <summary>
		/// Represents audit entry type remote process list create fail.
		/// </summary>
		[EnumMember] RemoteProcListCreateFail = 37,
		/// <summary>
		/// Represents audit entry type remote sync process fail.
		/// </summary>
		[EnumMember] RemoteSyncProcFail = 38,
		/// <summary>
		/// Represents audit entry type remote process transfer fail.
		/// </summary>
		[EnumMember] RemoteProcessTransferFail = 39,
		/// <summary>
		/// Represents audit entry type process sync successful.
		/// </summary>
		[EnumMember] ProcessSyncSuccess = 40,
		/// <summary>
		/// Represents audit entry type library duplicate found.
		/// </summary>
		[EnumMember] LibraryDuplicateFound = 41,
		/// <summary>
		/// Represents audit entry type job complete.
		/// </summary>
		[EnumMember] JobComplete = 42,
		/// <summary>
		/// Represents audit entry type offer time exceeded.
		/// </summary>
		[EnumMember] OfferTimeExceeded = 43,
		/// <summary>
		/// Represents audit entry type non nt user attempted to log on.
		/// </summary>
		[EnumMember] NonNTUserAttemptedToLogOn = 44,
		/// <summary>
		/// Represents audit entry type declined offered activity.
		/// </summary>
		[EnumMember] DeclinedOfferedActivity = 45,
		/// <summary>
		/// Represents audit entry type activity offered.
		/// </summary>
		[EnumMember] ActivityOffered = 46,
		/// <summary>
		/// Represents audit entry type offer failed.
		/// </summary>
		[EnumMember] OfferFailed = 47,
		/// <summary>
		/// Represents audit entry type com object failed.
		/// </summary>
		[EnumMember] ComObjectFailed = 48,
		/// <summary>
		/// Represents audit entry type resource deleted.
		/// </summary>
		[EnumMember] ResourceDeleted = 49,
		/// <summary>
		/// Represents audit entry type process deleted.
		/// </summary>
		[EnumMember] ProcessDelete = 50,
		/// <summary>
		/// Represents audit entry type process modified.
		/// </summary>
		[EnumMember] ProcessModify = 51,
		/// <summary>
		/// Represents audit entry type overdue activity.
		/// </summary>
		[EnumMember] OverdueActivity = 52,
		/// <summary>
		/// Represents audit entry type user defined.
		/// </summary>
		[EnumMember] UserDefined = 53,
		/// <summary>
		/// Represents audit entry type script activity failed.
		/// </summary>
		[EnumMember] ScriptActivityFailed = 54,
		/// <summary>
		/// Represents audit entry type job recovery succeeded.
		/// </summary>
		[EnumMember] JobRecoverySucceeded = 55,
		/// <summary>
		/// Represents audit entry type job recovery failed.
		/// </summary>
		[EnumMember] JobRecoveryFailed = 56,
		/// <summary>
		/// Represents audit entry type library save.
		/// </summary>
		[EnumMember] LibrarySave = 57,
		/// <summary>
		/// Represents audit entry type library modify.
		/// </summary>
		[EnumMember] LibraryModify = 58,
		/// <summary>
		/// Represents audit entry type automatic activity required resource.
		/// </summary>
		[EnumMember] AutoActivityRequiredResource = 59,
		/// <summary>
		/// Represents audit entry type Engine Shutdown.
		/// </summary>
		[EnumMember] EngineShutdown = 60,
		/// <summary>
		/// Represents audit entry type EngineShutdown Failed.
		/// </summary>
		[EnumMember] EngineShutdownFailed = 61,
		/// <summary>
		/// Represents audit entry type Take Activity From Job.
		/// </summary>
		[EnumMember] TakeActivityFromJob = 62,
		/// <summary>
		/// Represents audit entry type Take Any Activity.
		/// </summary>
		[EnumMember] TakeAnyActivity = 63,
		/// <summary>
		/// Represents audit entry type Perform Action.
		/// </summary>
		[EnumMember] PerformAction = 64,
		/// <summary>
		/// Represents audit entry type Get User Count.
		/// </summary>
		[EnumMember] GetUserCount = 65,
		/// <summary>
		/// Represents audit entry type Get Job Props.
		/// </summary>
		[EnumMember] GetJobProps = 66,
		/// <summary>
		/// Represents audit entry type Add Note.
		/// </summary>
		[EnumMember] AddNote = 67,
		/// <summary>
		/// Represents audit entry type Disconnect.
		/// </summary>
		[EnumMember] Disconnect = 68,
		/// <summary>
		/// Represents audit entry type Get List of Initial Variables.
		/// </summary>
		[EnumMember] GetInitVarList = 69,
		/// <summary>
		/// Represents audit entry type Get Activities In Job With Status.
		/// </summary>
		[EnumMember] GetActivitiesInJobWithStatus = 70,
		/// <summary>
		/// Represents audit entry type Get Jobs Using Search Criteria.
		/// </summary>
		[EnumMember] GetJobsUsingSearchCriteria = 71,
		/// <summary>
		/// Represents audit entry type Get Number Of Activities Using Criteria.
		/// </summary>
		[EnumMember] GetNumberOfActivitiesUsingCriteria = 72,
		/// <summary>
		/// Represents audit entry type Get Work Queue.
		/// </summary>
		[EnumMember] GetWorkQueue = 73,
		/// <summary>
		/// Represents audit entry type Take Pending Activity.
		/// </summary>
		[EnumMember] TakePendingActivity = 74,
		/// <summary>
		/// Represents audit entry type Get Minimum Maps For User.
		/// </summary>
		[EnumMember] GetMinMapsForUser = 75,		
		/// <summary>
		/// Represents audit entry type VerifyNTUserAndPassword.
		/// </summary>
		[EnumMember] VerifyNTUserAndPassword = 77,
		/// <summary>
		/// Represents audit entry type RecoverJob.
		/// </summary>
		[EnumMember] RecoverJob = 78,
		/// <summary>
		/// Represents audit entry type RecoverJobs.
		/// </summary>
		[EnumMember] RecoverJobs = 79,
		/// <summary>
		/// Represents audit entry type GetVariables.
		/// </summary>
		[EnumMember] GetVariables = 80,
		/// <summary>
		/// Represents audit entry type GetMapsForUser.
		/// </summary>
		[EnumMember] GetMapsForUser = 81,
		/// <summary>
		/// Represents audit entry type GetEngineList.
		/// </summary>
		[EnumMember] GetEngineList = 82,
		/// <summary>
		/// Represents audit entry type GetWorkersForServer.
		/// </summary>
		[EnumMember] GetWorkersForServer = 83,
		/// <summary>
		/// Represents audit entry type GetWorkerGroupsForServer.
		/// </summary>
		[EnumMember] GetWorkerGroupsForServer = 84,
		/// <summary>
		/// Represents audit entry type GetMembersInGroupForServer.
		/// </summary>
		[EnumMember] GetMembersInGroupForServer = 85,
		/// <summary>
		/// Represents audit entry type GetTrustedDomains.
		/// </summary>
		[EnumMember] GetTrustedDomains = 86,
		/// <summary>
		/// Represents audit entry type GetServerId.
		/// </summary>
		[EnumMember] GetServerId = 87,
		/// <summary>
		/// Represents audit entry type added schedule entry.
		/// </summary>
		[EnumMember] AddedScheduleEntry = 88,
		/// <summary>
		/// Represents audit entry type deleted schedule entry.
		/// </summary>
		[EnumMember] DeletedScheduleEntry = 89,
		/// <summary>
		/// Represents audit entry type map resource updated.
		/// </summary>
		[EnumMember] MapResourcesUpdated = 90,
		/// <summary>
		/// Represents audit entry type Get job variables values.
		/// </summary>
		[EnumMember] GetJobVariablesValues = 91,
		/// <summary>
		/// Represents audit entry type Get server variables values.
		/// </summary>
		[EnumMember] GetServerVariablesValues = 92,
		/// <summary>
		/// Represents audit entry type Modified Schedule Entry.
		/// </summary>
		[EnumMember] ModifiedScheduleEntry = 93,
		/// <summary>
		/// Represents audit entry type Retrieved Schedule Entry
		/// </summary>
		[EnumMember] RetrieveScheduleEntry = 94,
		/// <summary>
		/// Represents audit entry type Retrieved Page
		/// </summary>
		[EnumMember] RetrievePage = 95,
		/// <summary>
		/// Represents audit entry type Get Map Control Data
		/// </summary>
		[EnumMember] GetMapControlData = 96,
		/// <summary>
		/// Represents audit entry type Get XML Retrieved Map
		/// </summary>
		[EnumMember] XmlRetrieveMap = 97,
		/// <summary>
		/// Represents audit entry type XML Save Map
		/// </summary>
		[EnumMember] XmlSaveMap = 98,
		/// <summary>
		/// Represents audit entry type ST Node Failed
		/// </summary>
		[EnumMember] STNodeFailed = 99,
		/// <summary>
		/// Represents audit entry type Get Logged On Users
		/// </summary>
		[EnumMember] GetLoggedOnUsers = 100,		
		/// <summary>
		/// Represents audit entry type GetActivitiesUsingSearchCriteria
		/// </summary>
		[EnumMember] GetActivitiesUsingSearchCriteria = 101,
		/// <summary>
		/// Represents audit entry type ReassignActivityToResource
		/// </summary>
		[EnumMember] ReassignActivityToResource = 102,
		/// <summary>
		/// Represents audit entry type RemoveAllAuditLogEntries
		/// </summary>
		[EnumMember] RemoveAllAuditLogEntries = 103,
		/// <summary>
		/// Represents audit entry type RemoveAuditLogEntries
		/// </summary>
		[EnumMember] RemoveAuditLogEntries = 104,
		/// <summary>
		/// Represents audit entry type RemoveCompletedJobs
		/// </summary>
		[EnumMember] RemoveCompletedJobs = 105,
		/// <summary>
		/// Represents audit entry type BPRevertToPrevious
		/// </summary>
		[EnumMember] BPRevertToPrevious = 106,
		/// <summary>
		/// Represents audit entry type dotnet object function failed.
		/// </summary>
		[EnumMember] DotNetObjectFailed = 107,
		/// <summary>
		/// Represents audit entry type web service failed.
		/// </summary>
		[EnumMember] WebServiceFailed = 108,
		/// <summary>
		/// Represents audit entry type reassign live activity to resource
		/// </summary>
		[EnumMember] ReassignLiveActivityToResource = 109,
		/// <summary>
		/// Represents audit entry type reassign activity to resource with server id
		/// </summary>
		[EnumMember] ReassignActivityToResourceWithServerId = 110,
		/// <summary>
		/// Represents audit entry added a new delegation. 
		/// </summary>
		[EnumMember] DelegationNew = 111,
		/// <summary>
		/// Represents audit entry modified a delegation.
		/// </summary>
		[EnumMember] DelegationModified = 112,
		/// <summary>
		/// Represents audit entry deleted a delegation.
		/// </summary>
		[EnumMember] DelegationDeleted = 113,
		/// <summary>
		/// Represents audit entry restarted a job.
		/// </summary>
		[EnumMember] JobRestarted = 114,
		/// <summary>
		/// Represents audit entry, that XML function failed.
		/// </summary>
		[EnumMember] XmlObjectFailed = 115,
		/// <summary>
		/// Represents audit entry, that Sharp activity failed.
		/// </summary>
		[EnumMember] SharpScriptActivityFailed = 116,
		/// <summary>
		/// Represents audit entry, that VB.NET Script activity failed.
		/// </summary>
		[EnumMember] VBNetScriptActivityFailed = 117,
		/// <summary>
		/// Represents audit entry Data Access activity failed.
		/// </summary>
		[EnumMember] DataAccessActivityFailed = 118,
		/// <summary>
		/// Represents audit entry GetJobVariableHistory.
		/// </summary>
		[EnumMember] GetJobVariableHistory = 119,
		/// <summary>
		/// Represents audit entry GetMapVersions.
		/// </summary>
		[EnumMember] GetMapVersions = 120,
		/// <summary>
		/// Represents audit entry, that Design activity failed.
		/// </summary>
		[EnumMember] DesignActivityFailed = 121,
		/// <summary>
		/// Represents audit entry, that Synch activity failed.
		/// </summary>
		[EnumMember] SynchActivityFailed = 122,
		/// <summary>
		/// Represents audit entry, that Sleep activity failed.
		/// </summary>
		[EnumMember] SleepActivityFailed = 123,
		/// <summary>
		/// Represents audit entry, that Nodes activity failed.
		/// </summary>
		[EnumMember] NodesActivityFailed = 124,
		/// <summary>
		/// Represents audit entry to indication that job was put on HOLD.
		/// </summary>
		[EnumMember] HoldJob = 125,
		/// <summary>
		/// Represents audit entry to indication that job was ROLLED BACK.
		/// </summary>
		[EnumMember] RollbackJob = 126,
		/// <summary>
		/// Represents audit entry LibraryDelete.
		/// </summary>
		[EnumMember] LibraryDelete = 127,
        /// <summary>
        /// Represents audit entry ResourceSkillUpdated.
        /// </summary>
        [EnumMember] ResourceSkillUpdated = 128,
        /// <summary>
        /// Represents audit entry ResourceSkillForProcessRemoved.
        /// </summary>
        [EnumMember] ResourceSkillForProcessRemoved = 129,
        /// <summary>
        /// Represents audit entry ResourceSkillRemoved.
        /// </summary>
        [EnumMember] ResourceSkillRemoved = 130,
        /// <summary>
        /// Represents audit entry AutomaticActivityAssign.
        /// </summary>
        [EnumMember] AutomaticActivityAssign = 131,
        /// <summary>
        /// Represents audit entry ActivityAllocated.
        /// </summary>
        [EnumMember] ActivityAllocated = 132,
        /// <summary>
        /// Represents audit entry ActivitySaved.
        /// </summary>
        [EnumMember] ActivitySaved = 133,
        /// <summary>
        /// Represents audit entry SaveActivityFail.
        /// </summary>
        [EnumMember] SaveActivityFail = 134,
        /// <summary>
        /// Represents audit entry JobUpgraded.
        /// </summary>
        [EnumMember] JobUpgraded = 135,
        /// <summary>
        /// Represents audit entry BusinessRuleReleased.
        /// </summary>
        [EnumMember] BusinessRuleReleased = 136,
        /// <summary>
        /// Represents audit entry ProcessPropertyUpdated.
        /// </summary>
        [EnumMember] ProcessPropertyUpdated = 137,
        /// <summary>
        /// Represents audit entry ActivityPropertyUpdated.
        /// </summary>
        [EnumMember] ActivityPropertyUpdated = 138,
        /// <summary>
        /// Represents audit entry JobPropertyUpdated.
        /// </summary>
        [EnumMember] JobPropertyUpdated = 139,
        /// <summary>
        /// Represents audit entry ActivityAssociatedFileUpdated.
        /// </summary>
        [EnumMember] ActivityAssociatedFileUpdated = 140,
        /// <summary>
        /// Represents audit entry ActivityPartiallyCompleted.
        /// </summary>
        [EnumMember] ActivityPartiallyCompleted = 141,
        /// <summary>
        /// Represents audit entry ActivityFailedPartialCompletion.
        /// </summary>
        [EnumMember] ActivityFailedPartialCompletion = 142,
        /// <summary>
        /// Represents audit entry DeleteJob.
        /// </summary>
        [EnumMember] DeleteJob = 143,
        /// <summary>
        /// Represents audit entry DeleteClassificationGroup.
        /// </summary>
        [EnumMember] DeleteClassificationGroup = 144,
        /// <summary>
        /// Represents audit entry DeleteExtractionGroup.
        /// </summary>
        [EnumMember] DeleteExtractionGroup = 145,
        /// <summary>
        /// Represents audit entry DeleteForm.
        /// </summary>
        [EnumMember] DeleteForm = 146,
        /// <summary>
        /// Represents audit entry DeleteBusinessRule.
        /// </summary>
        [EnumMember] DeleteBusinessRule = 147,
        /// <summary>
        /// Represents audit entry DeleteSkin.
        /// </summary>
        [EnumMember] DeleteSkin = 148,
        /// <summary>
        /// Represents audit entry DeleteDocument.
        /// </summary>
        [EnumMember] DeleteDocument = 149,
        /// <summary>
        /// Represents audit entry JobsUpgrade.
        /// </summary>
        [EnumMember] JobsUpgrade = 150,
        /// <summary>
        /// Represents audit entry JobUpgradeFailed.
        /// </summary>
        [EnumMember] JobUpgradeFailed = 151,
        /// <summary>
        /// Represents audit entry ArchiveJobFailed.
        /// </summary>
        [EnumMember] ArchiveJobFailed = 152,
        /// <summary>
        /// Represents audit entry CaseReferenceUpdated.
        /// </summary>
        [EnumMember] CaseReferenceUpdated = 153,
        /// <summary>
        /// Represents audit entry PackageSaved.
        /// </summary>
        [EnumMember] PackageSaved = 154,
        /// <summary>
        /// Represents audit entry PackageDeleted.
        /// </summary>
        [EnumMember] PackageDeleted = 155,
        /// <summary>
        /// Represents audit entry PurgeJobs.
        /// </summary>
        [EnumMember] PurgeJobs = 156,
        /// <summary>
        /// Represents audit entry ActivitiesReset.
        /// </summary>
        [EnumMember] ActivitiesReset = 157,
        /// <summary>
        /// Represents audit entry ProcessRevertFail.
        /// </summary>
        [EnumMember] ProcessRevertFail = 158,
        /// <summary>
        /// Represents audit entry FormRevertFail.
        /// </summary>
        [EnumMember] FormRevertFail = 159,
        /// <summary>
        /// Represents audit entry CaptureSolutionSaved.
        /// </summary>
        [EnumMember] CaptureSolutionSaved = 160,
        /// <summary>
        /// Represents audit entry CaptureSolutionPublished.
        /// </summary>
        [EnumMember] CaptureSolutionPublished = 161,
        /// <summary>
        /// Represents audit entry CaptureSolutionDeleted.
        /// </summary>
        [EnumMember] CaptureSolutionDeleted = 162,
        /// <summary>
        /// Represents audit entry FormSave.
        /// </summary>
        [EnumMember] FormSave = 163,
        /// <summary>
        /// Represents audit entry FormSaveFailed.
        /// </summary>
        [EnumMember] FormSaveFailed = 164,
        /// <summary>
        /// Represents audit entry FormDeleteFailed.
        /// </summary>
        [EnumMember] FormDeleteFailed = 165,
        /// <summary>
        /// Represents audit entry FormTemplateSave.
        /// </summary>
        [EnumMember] FormTemplateSave = 166,
        /// <summary>
        /// Represents audit entry FormTemplateSaveFailed.
        /// </summary>
        [EnumMember] FormTemplateSaveFailed = 167,
        /// <summary>
        /// Represents audit entry FormTemplateDelete.
        /// </summary>
        [EnumMember] FormTemplateDelete = 168,
        /// <summary>
        /// Represents audit entry FormTemplateDeleteFailed.
        /// </summary>
        [EnumMember] FormTemplateDeleteFailed = 169,
        /// <summary>
        /// Represents audit entry CustomServiceRelease.
        /// </summary>
        [EnumMember] CustomServiceRelease = 170,
        /// <summary>
        /// Represents audit entry CustomServiceDelete.
        /// </summary>
        [EnumMember] CustomServiceDelete = 171,
        /// <summary>
        /// Represents audit entry DeleteFolder.
        /// </summary>
        [EnumMember] DeleteFolder = 172,
        /// <summary>
        /// Represents audit entry QuickAppSaved.
        /// </summary>
        [EnumMember] QuickAppSaved = 173,
        /// <summary>
        /// Represents audit entry QuickAppPublished.
        /// </summary>
        [EnumMember] QuickAppPublished = 174,
        /// <summary>
        /// Represents audit entry QuickAppDeleted.
        /// </summary>
        [EnumMember] QuickAppDeleted = 175,
        /// <summary>
        /// Represents audit entry BusinessDataUpdated.
        /// </summary>
        [EnumMember] BusinessDataUpdated = 176,
        /// <summary>
        /// Represents audit entry DeploymentServerAdded.
        /// </summary>
        [EnumMember] DeploymentServerAdded = 177,
        /// <summary>
        /// Represents audit entry DeploymentServerUpdated.
        /// </summary>
        [EnumMember] DeploymentServerUpdated = 178,
        /// <summary>
        /// Represents audit entry DeploymentServerDeleted.
        /// </summary>
        [EnumMember] DeploymentServerDeleted = 179,
        /// <summary>
        /// Represents audit entry PackageDeployment.
        /// </summary>
        [EnumMember] PackageDeployment = 180,
        /// <summary>
        /// Represents audit entry PackageImport.
        /// </summary>
        [EnumMember] PackageImport = 181,
        /// <summary>
        /// Represents audit entry BusinessRuleSave.
        /// </summary>
        [EnumMember] BusinessRuleSave = 182,
        /// <summary>
        /// Represents audit entry ProcessRelease.
        /// </summary>
        [EnumMember] ProcessRelease = 183,
        /// <summary>
        /// Represents audit entry BusinessRuleSaveFail.
        /// </summary>
        [EnumMember] BusinessRuleSaveFail = 184,
        /// <summary>
        /// Represents audit entry ProcessReleaseFail.
        /// </summary>
        [EnumMember] ProcessReleaseFail = 185,
        /// <summary>
        /// Represents audit entry BusinessRuleReleaseFail.
        /// </summary>
        [EnumMember] BusinessRuleReleaseFail = 186,
        /// <summary>
        /// Represents audit entry PackageRollback.
        /// </summary>
        [EnumMember] PackageRollback = 187,
        /// <summary>
        /// Represents audit entry PackageRollbackFail.
        /// </summary>
        [EnumMember] PackageRollbackFail = 188,
        /// <summary>
        /// Represents audit entry DigitalAssistantActivityComplete.
        /// </summary>
        [EnumMember] DigitalAssistantActivityComplete = 189,
        /// <summary>
        /// Represents audit entry DigitalAssistantReassignActivity.
        /// </summary>
        [EnumMember] DigitalAssistantReassignActivity = 190,
        /// <summary>
        /// Represents audit entry RetentionPolicyForms.
        /// </summary>
        [EnumMember] RetentionPolicyForms = 191,
        /// <summary>
        /// Represents audit entry RetentionPolicyProcesses.
        /// </summary>
        [EnumMember] RetentionPolicyProcesses = 192,
        /// <summary>
        /// Represents audit entry RetentionPolicyBusinessRules.
        /// </summary>
        [EnumMember] RetentionPolicyBusinessRules = 193,
        /// <summary>
        /// Represents audit entry RetentionPolicyClassificationGroups.
        /// </summary>
        [EnumMember] RetentionPolicyClassificationGroups = 194,
        /// <summary>
        /// Represents audit entry RetentionPolicyExtractionGroups.
        /// </summary>
        [EnumMember] RetentionPolicyExtractionGroups = 195,
        /// <summary>
        /// Represents audit entry RetentionPolicyInternalUsers.
        /// </summary>
        [EnumMember] RetentionPolicyInternalUsers = 196,
        /// <summary>
        /// Represents audit entry RetentionPolicyExternalUsers.
        /// </summary>
        [EnumMember] RetentionPolicyExternalUsers = 197,
        /// <summary>
        /// Represents audit entry RetentionPolicyAuditLogEntries.
        /// </summary>
        [EnumMember] RetentionPolicyAuditLogEntries = 198,
        /// <summary>
        /// Represents audit entry RetentionPolicyKCMPacks.
        /// </summary>
        [EnumMember] RetentionPolicyKCMPacks = 199,
        /// <summary>
        /// Represents audit entry RetentionPolicyRetainDocuments.
        /// </summary>
        [EnumMember] RetentionPolicyRetainDocuments = 200,
        /// <summary>
        /// Represents audit entry RetentionPolicyRetentionChunkSize.
        /// </summary>
        [EnumMember] RetentionPolicyRetentionChunkSize = 201,
        /// <summary>
        /// Represents audit entry RetentionPolicyMaximumJobs.
        /// </summary>
        [EnumMember] RetentionPolicyMaximumJobs = 202,
        /// <summary>
        /// Represents audit entry RetentionPolicyInternalUsersIndefinitely.
        /// </summary>
        [EnumMember] RetentionPolicyInternalUsersIndefinitely = 203,
        /// <summary>
        /// Represents audit entry RetentionPolicyExternalUsersIndefinitely.
        /// </summary>
        [EnumMember] RetentionPolicyExternalUsersIndefinitely = 204,
        /// <summary>
        /// Represents audit entry RetentionPolicyAuditLogEntriesIndefinitely.
        /// </summary>
        [EnumMember] RetentionPolicyAuditLogEntriesIndefinitely = 205,
        /// <summary>
        /// Represents audit entry RetentionPolicyKCMPacksIndefinitely.
        /// </summary>
        [EnumMember] RetentionPolicyKCMPacksIndefinitely = 206,
        /// <summary>
        /// Represents audit entry RetentionPolicyRetainDocumentsIndefinitely.
        /// </summary>
        [EnumMember] RetentionPolicyRetainDocumentsIndefinitely = 207,
        /// <summary>
        /// Represents audit entry RetentionPolicySpecificDocumentsIndefinitely.
        /// </summary>
        [EnumMember] RetentionPolicySpecificDocumentsIndefinitely = 208,
        /// <summary>
        /// Represents audit entry RetentionPolicySpecificDocumentsCustom.
        /// </summary>
        [EnumMember] RetentionPolicySpecificDocumentsCustom = 209,
        /// <summary>
        /// Represents audit entry RetentionPolicySpecificDocumentsDeleted.
        /// </summary>
        [EnumMember] RetentionPolicySpecificDocumentsDeleted = 210,
        /// <summary>
        /// Represents audit entry RetentionPolicySpecificDocumentChanged.
        /// </summary>
        [EnumMember] RetentionPolicySpecificDocumentChanged = 211,
        /// <summary>
        /// Represents audit entry RetentionPolicySpecificDocumentPeriodChanged.
        /// </summary>
        [EnumMember] RetentionPolicySpecificDocumentPeriodChanged = 212,
        /// <summary>
        /// Represents audit entry RetentionPolicySpecificDocumentModeChanged.
        /// </summary>
        [EnumMember] RetentionPolicySpecificDocumentModeChanged = 213,
        /// <summary>
        /// Represents audit entry RemoveFinishedJobs.
        /// </summary>
        [EnumMember] RemoveFinishedJobs = 214,
        /// <summary>
        /// Represents audit entry AuditEntriesRemoved.
        /// </summary>
        [EnumMember] AuditEntriesRemoved = 215,
        /// <summary>
        /// Represents audit entry DeleteQuery.
        /// </summary>
        [EnumMember] DeleteQuery = 216,
        /// <summary>
        /// Represents audit entry DeploymentScheduleDeleted.
        /// </summary>
        [EnumMember] DeploymentScheduleDeleted = 217,
        /// <summary>
        /// Represents audit entry DeploymentScheduleUpdated.
        /// </summary>
        [EnumMember] DeploymentScheduleUpdated = 218,
        /// <summary>
        /// Represents audit entry DeploymentScheduleAdded.
        /// </summary>
        [EnumMember] DeploymentScheduleAdded = 219,
        /// <summary>
        /// Represents audit entry RemoveAllFinishedJobs.
        /// </summary>
        [EnumMember] RemoveAllFinishedJobs = 220,
        /// <summary>
        /// Represents audit entry AuditEntriesRemovedForSpecificPeriod.
        /// </summary>
        [EnumMember] AuditEntriesRemovedForSpecificPeriod = 221,
        /// <summary>
        /// Represents audit entry DeploymentScheduleExecuted.
        /// </summary>
        [EnumMember] DeploymentScheduleExecuted = 222,
        /// <summary>
        /// Represents audit entry AIGenerateItem.
        /// </summary>
        [EnumMember] AIGenerateItem = 223,
        /// <summary>
        /// Represents audit entry AIExecutePrompt.
        /// </summary>
        [EnumMember] AIExecutePrompt = 224,
        /// <summary>
        /// Represents audit entry LocatorExecuted.
        /// </summary>
        [EnumMember] LocatorExecuted = 225,
        /// <summary>
        /// Represents audit entry DeploymentScheduleExecutionFailed.
        /// </summary>
        [EnumMember] DeploymentScheduleExecutionFailed = 226,
        /// <summary>
        /// Represents audit entry PredefinedDocumentTypeLocatorExecuted.
        /// </summary>
        [EnumMember] PredefinedDocumentTypeLocatorExecuted = 227,
        /// <summary>
        /// Represents audit entry AccessCheckFailed.
        /// </summary>
        [EnumMember] AccessCheckFailed = 228,
        /// <summary>
        /// Represents audit entry GroupModified.
        /// </summary>
        [EnumMember] GroupModified = 229,
        /// <summary>
        /// Represents audit entry AclUpdated.
        /// </summary>
        [EnumMember] AclUpdated = 230,
        /// <summary>
        /// Represents audit entry AIChatControl.
        /// </summary>
        [EnumMember] AIChatControl = 231,
        /// <summary>
        /// Represents audit entry AddImportConnection.
        /// </summary>
        [EnumMember] AddImportConnection = 232,
        /// <summary>
        /// Represents audit entry UpdateImportConnection.
        /// </summary>
        [EnumMember] UpdateImportConnection = 233,
        /// <summary>
        /// Represents audit entry DeleteImportConnection.
        /// </summary>
        [EnumMember] DeleteImportConnection = 234,
        /// <summary>
        /// Represents audit entry AddMessageConnector.
        /// </summary>
        [EnumMember] AddMessageConnector = 235,
        /// <summary>
        /// Represents audit entry UpdateMessageConnector.
        /// </summary>
        [EnumMember] UpdateMessageConnector = 236,
        /// <summary>
        /// Represents audit entry DeleteMessageConnector.
        /// </summary>
        [EnumMember] DeleteMessageConnector = 237,
        /// <summary>
        /// Represents audit entry AddImportSource.
        /// </summary>
        [EnumMember] AddImportSource = 238,
        /// <summary>
        /// Represents audit entry UpdateImportSource.
        /// </summary>
        [EnumMember] UpdateImportSource = 239,
        /// <summary>
        /// Represents audit entry DeleteImportSource.
        /// </summary>
        [EnumMember] DeleteImportSource = 240,
        /// <summary>
        /// Represents audit entry QuickRPASaved.
        /// </summary>
        [EnumMember]QuickRPASaved = 241,
        /// <summary>
        /// Represents audit entry QuickRPAPublished.
        /// </summary>
        [EnumMember]QuickRPAPublished = 242,
        /// <summary>
        /// Represents audit entry QuickRPADeleted.
        /// </summary>
        [EnumMember]QuickRPADeleted = 243,
        /// <summary>
        /// Represents audit entry QuickAIAgentSaved.
        /// </summary>
        [EnumMember]QuickAIAgentSaved = 244,
        /// <summary>
        /// Represents audit entry QuickAIAgentPublished.
        /// </summary>
        [EnumMember]QuickAIAgentPublished = 245,
        /// <summary>
        /// Represents audit entry QuickAIAgentDeleted.
        /// </summary>
        [EnumMember]QuickAIAgentDeleted = 246,
        /// <summary>
        /// Represents audit entry AclAdded.
        /// </summary>
        [EnumMember]AclAdded = 247,
        /// <summary>
        /// Represents audit entry AclRemoved.
        /// </summary>
		[EnumMember]AclRemoved = 248,
        /// <summary>
        /// Represents audit entry GroupResourceAdded.
        /// </summary>
        [EnumMember]GroupResourceAdded = 249,
        /// <summary>
        /// Represents audit entry WorkerResourceAdded.
        /// </summary>
        [EnumMember]WorkerResourceAdded = 250,
        /// <summary>
        /// Represents audit entry GroupResourceRemoved.
        /// </summary>
        [EnumMember]GroupResourceRemoved = 251,
        /// <summary>
        /// Represents audit entry WorkerResourceRemoved.
        /// </summary>
        [EnumMember]WorkerResourceRemoved = 252,
        /// <summary>
        /// Represents audit entry TestScript.
        /// </summary>
        [EnumMember]TestScript = 253,
        /// <summary>
        /// Represents audit entry WorkerResourceGroupMembershipReset.
        /// </summary>
        [EnumMember]WorkerResourceGroupMembershipReset = 254,
        /// <summary>
        /// Represents audit entry WordCloudExecutePrompt.
        /// </summary>
        [EnumMember] WordCloudExecutePrompt = 255,
        /// <summary>
        /// Represents audit entry KBIndexLicenseVolumeUsed.
        /// </summary>
        [EnumMember] KBIndexLicenseVolumeUsed = 256,
        /// <summary>
        /// Represents audit entry ImagingLicenseVolumeUsed.
        /// </summary>
        [EnumMember] ImagingLicenseVolumeUsed = 257,
        /// <summary>
        /// Represents audit entry TransformationLicenseVolumeUsed.
        /// </summary>
        [EnumMember] TransformationLicenseVolumeUsed = 258,
        [EnumMember] AIChatCompletion = AIChatControl,
        [EnumMember] AIChatControlPromptExecuted = AIChatControl,
        [EnumMember] AIExecuteDataBasedGeneratePrompt = AIExecutePrompt,
        [EnumMember] AIGenerateItemPrompt = AIGenerateItem,
        [EnumMember] AccessDenied = 263,
        [EnumMember] ActivityReAssigned = 267,
        [EnumMember] Activity_Reset = 270,
        [EnumMember] AddCaptureSolution = 271,
        [EnumMember] AddGroupToOtherGroup = 272,
        [EnumMember] AddResourceToGroup = 273,
        [EnumMember] AdvancedResourceOperationFailure = 274,
        [EnumMember] AiProductConfiguratorGenerate = AIGenerateItem,
        [EnumMember] AiProductConfiguratorUpdate = AIExecutePrompt,
        [EnumMember] AutoAssignActivity = 277,
        [EnumMember] AutoComplete = 278,
        [EnumMember] BusinessRule_Deleted = 280,
        [EnumMember] C = 281,
        [EnumMember] CallMapActivityFailed = 282,
        [EnumMember] CaptureDocDelete = 283,
        [EnumMember] CaptureFolDelete = 284,
        [EnumMember] Case_PropertyUpdated = 285,
        [EnumMember] ChangeWorkingGroup = 286,
        [EnumMember] CheckinErrorProcess = 287,
        [EnumMember] CreateNewJobQuickAppWasDeleted = 288,
        [EnumMember] CreateNewJobQuickAppWasPublished = 289,
        [EnumMember] CreateNewJobQuickAppWasSaved = 290,
        [EnumMember] Creation = 291,
        [EnumMember] CustomActivityTypeDelete = 292,
        [EnumMember] Delete = 294,
        [EnumMember] DeleteCapturedDocument = 296,
        [EnumMember] DeleteResource = 299,
        [EnumMember] DepoloyScheduleForBatch = 302,
        [EnumMember] DepoloyScheduleSuccessForBatch = 303,
        [EnumMember] DigitalAssistantActivity = 304,
        [EnumMember] DotNetActivityFailed = 307,
        [EnumMember] Edit = 308,
        [EnumMember] FormDeleted = 309,
        [EnumMember] ImportConnectorAdded = 310,
        [EnumMember] ImportConnectorDeleted = 311,
        [EnumMember] ImportConnectorImportSourceAdded = 312,
        [EnumMember] ImportConnectorImportSourceDeleted = 313,
        [EnumMember] ImportConnectorImportSourceUpdated = 314,
        [EnumMember] ImportConnectorUpdated = 315,
        [EnumMember] JobMarkedAsFailedDueToActivityFailure = 318,
        [EnumMember] JobMarkedAsFailedDueToCreateNewJobActivityFailure = 319,
        [EnumMember] JobMarkedAsFailedWhileWaitingForCorrelationRemark = 320,
        [EnumMember] JobPurge = 321,
        [EnumMember] JobTakenFromQueue = 322,
        [EnumMember] JobVariableInfoActivityFailed = 323,
        [EnumMember] KnowledgeBaseVolumeUsed = 324,
        [EnumMember] Live_Activity_Resource_Replaced = 325,
        [EnumMember] Live_Activity_Resource_Replaced_DA = 326,
        [EnumMember] Maintenance_AuditLogAllDelete = None,
        [EnumMember] Maintenance_LogRemove = 330,
        [EnumMember] Maintenance_LogRemoveDates = 331,
        [EnumMember] ManagerReAssignedActivity = 332,
        [EnumMember] MapSubJobActivityFailed = 333,
        [EnumMember] NewPackageVersion = 334,
        [EnumMember] Notifications_ActivityOverdue = 335,
        [EnumMember] PendingChangesForResourceReset = 336,
        [EnumMember] ProcessAdministration = 338,
        [EnumMember] ProcessJob = 339,
        [EnumMember] QuickAppGenAIDeleted = 345,
        [EnumMember] QuickAppGenAIPublished = 346,
        [EnumMember] QuickAppGenAISaved = 347,
        [EnumMember] ReAssignActivity = 351,
        [EnumMember] ReAssignDelegatedActivity = 352,
        [EnumMember] RemoveGroupFromOtherGroup = 355,
        [EnumMember] RemoveGroupMember = 356,
        [EnumMember] RemoveResourceFromGroup = 357,
        [EnumMember] ResourceDelegated = 359,
        [EnumMember] ResourceInfoActivityFailed = 360,
        [EnumMember] ResourceSavedActivity = 363,
        [EnumMember] ResourceUndelegated = 366,
        [EnumMember] RetentionPolicyAddSpecificDocumentKeepForever = 368,
        [EnumMember] RetentionPolicyAddSpecificDocumentRetention = 369,
        [EnumMember] RetentionPolicyAuditLogRetentionPeriod = 370,
        [EnumMember] RetentionPolicyAuditLogRetentionPeriodIndefinitely = 371,
        [EnumMember] RetentionPolicyBusinessProcessVersions = 372,
        [EnumMember] RetentionPolicyBusinessRuleVersions = 373,
        [EnumMember] RetentionPolicyCCMPackRetentionPeriod = 374,
        [EnumMember] RetentionPolicyCCMPackRetentionPeriodIndefinitely = 375,
        [EnumMember] RetentionPolicyClassificationGroupVersions = 376,
        [EnumMember] RetentionPolicyDefaultDocumentRetentionDuration = 377,
        [EnumMember] RetentionPolicyDefaultDocumentRetentionDurationIndefinitely = 378,
        [EnumMember] RetentionPolicyDefaultRetentionChunkSize = 379,
        [EnumMember] RetentionPolicyExternalUserRetentionPeriod = 380,
        [EnumMember] RetentionPolicyExternalUserRetentionPeriodIndefinitely = 381,
        [EnumMember] RetentionPolicyExtractionGroupVersions = 382,
        [EnumMember] RetentionPolicyFormVersions = 383,
        [EnumMember] RetentionPolicyInternalUserRetentionPeriod = 384,
        [EnumMember] RetentionPolicyInternalUserRetentionPeriodIndefinitely = 385,
        [EnumMember] RetentionPolicyMaxNumberJobsToDelete = 386,
        [EnumMember] RetentionPolicyRemoveSpecificDocumentSettings = 387,
        [EnumMember] RevertErrorProcess = 388,
        [EnumMember] RunCaptureLocator = LocatorExecuted,
        [EnumMember] S = 390,
        [EnumMember] SPPDocumentDefinitionMigration = PredefinedDocumentTypeLocatorExecuted,
        [EnumMember] SaveFormTemplate = 394,
        [EnumMember] SaveFormTemplateFailed = 395,
        [EnumMember] SaveProcess = 396,
        [EnumMember] Script = 397,
        [EnumMember] SecurityChanged = 398,
        [EnumMember] SkinDelete = 399,
        [EnumMember] SubMapActivityFailed = 400,
        [EnumMember] TypeChangesDescription = 401,
        [EnumMember] TypeUserLogin = LogOn,
        [EnumMember] TypeValidateEntryDescription = 403,
        [EnumMember] UpdateResource = 404,
        [EnumMember] UpdatedResourcesToProcess = 405,
        [EnumMember] UpgradeJobVersion = 406,
        [EnumMember] UpgradeJobVersionFailure = JobUpgradeFailed,
        [EnumMember] UpgradeJobs = 408,
        [EnumMember] WebServiceActivityFailed = 409,
        [EnumMember] WordCloudControlAnalysis = WordCloudExecutePrompt,
        [EnumMember]
        ActivityPartiallyCompleteError = 411,
        [EnumMember] SolutionRollbackSucceeded = 412,
        [EnumMember] SolutionRollbackFailed = 413,
        [EnumMember] PackageDeploySucceeded = 414,
	}
}
