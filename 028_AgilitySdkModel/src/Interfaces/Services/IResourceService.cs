/*
 * Declares a WCF service contract for resource operations. Each method marked OperationContract
 * becomes a request-reply operation whose wire name is the method name, and most of them also
 * declare CustomExceptionDetail as a typed fault that clients can catch as FaultException of that
 * type. Every operation takes a session identifier string as its first argument, and most then
 * name their target by a ResourceIdentity or by a filter or identity object from the imported
 * model namespaces. WCF does not allow overloaded operation names, so newer variants sit beside
 * the earlier ones under numeric suffixes and each stays separately callable.
 */
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Productivity;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.WorkAllocation;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Namespace and Name fix the contract's identity in metadata and in messages. Renaming or
    /// moving the interface therefore leaves the wire contract unchanged, but editing either value
    /// breaks clients built against the current contract.
    /// </summary>
    [ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "IResourceService")]
    public interface IResourceService
    {
        /// <summary>
        /// The FaultContract here and on most operations lets the service send a fault carrying
        /// CustomExceptionDetail, which clients generated from this contract receive as a typed
        /// FaultException. Other failures reach those clients only as untyped faults.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string GetResourceName(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Same parameter and return types as GetCategoryForResource further down. Because WCF
        /// dispatches by operation name, the two cannot be merged without changing every client
        /// that calls either one.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategoryIdentity GetWorkingCategory(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Returns the whole matching set in a single reply. GetResources2 takes ResourceFilter2
        /// instead, and GetResources3 adds paging.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetResources(string sessionId, ResourceFilter resourceFilter, ResourceIconSettings resourceIconSettings);

        /// <summary>
        /// Paged variant that returns a ResourcesResult rather than a plain collection. The
        /// contract does not say whether pageIndex counts from zero or one, or what initialFetch
        /// changes, so callers must follow the service's convention.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourcesResult GetResources3(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings, int pageIndex, bool initialFetch);

        /// <summary>
        /// Takes the same ResourceFilter as GetResources but no icon settings. It returns
        /// identities only, in a ResourceIdentity4Collection.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity4Collection GetResourceIdentities(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// SynchronizeWithLdap, ProcessLdapSynchronizationErrors and
        /// GetFailedToSynchLdapResourcesFromXml each exchange their own result and error types, so
        /// a client has to use the type each one declares.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        LdapSynchronizationResult SynchronizeWithLdap(string sessionId, LdapSynchronizationSettings settings);

        /// <summary>
        /// A void result does not make this one-way, because OperationContract defaults IsOneWay to
        /// false. The caller blocks until the service finishes and can receive the declared fault.
        /// Both arguments are ResourceIdentity, so only their order tells the resource from the
        /// working group.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateResourceWorkingGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity workingGroup);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        LdapSynchonizationErrors ProcessLdapSynchronizationErrors(string sessionId, LdapSynchronizationData synchronizationData);

        #region Resources

        /// <summary>
        /// GetWorkerResource2 returns the newer WorkerResource2 shape for the same ResourceIdentity
        /// argument.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        WorkerResource GetWorkerResource(string sessionId, ResourceIdentity resourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        WorkerGroupResource GetWorkerGroupResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Returns WorkerGroupResource3 although the operation suffix is 2. The operation and data
        /// type suffixes here are numbered separately and do not line up.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        WorkerGroupResource3 GetWorkerGroupResource2(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// GetMembersOfGroup also lists group members but takes a flag for the manual work
        /// allocation exclusion, which this operation lacks.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetGroupResourceMembers(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Returns a ResourceIdentity. AddWorkerResource2 returns nothing, while AddWorkerResource3
        /// and AddWorkerResource4 return one again, so callers that need the identity must choose a
        /// variant that gives it back.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddWorkerResource(string sessionId, WorkerResource resource);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddWorkerGroupResource(string sessionId, WorkerGroupResource resource);

        /// <summary>
        /// The overwrite flag has no default in the contract, so every caller must pass a value
        /// explicitly.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkerResource(string sessionId, WorkerResource resource, bool overwrite);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkerGroupResource(string sessionId, WorkerGroupResource resource, bool overwrite);

        /// <summary>
        /// The parameter types match UpdateWorkerGroupResource, so the operation name alone decides
        /// which of the two the service runs.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateExternalWorkerGroupResource(string sessionId, WorkerGroupResource resource, bool overwrite);


        /// <summary>
        /// checkMaps and overrideSupervisorCheck are both positional bools, and swapping them still
        /// compiles. Named arguments at call sites keep them apart.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DeleteResource(string sessionId, ResourceIdentity resourceIdentity, bool checkMaps, bool overrideSupervisorCheck);

        /// <summary>
        /// Takes a single resource and returns the groups as ResourceSummary items, the same
        /// element type GetResources returns.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetAssociatedGroups(string sessionId, ResourceIdentity resourceIdentity);

        #endregion

        #region Organization

        /// <summary>
        /// Returns a SubordinateCollection, while GetSupervisors2 takes the same SupervisorFilter
        /// and returns a SupervisorCollection. Callers get a different result type depending on the
        /// variant they pick.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SubordinateCollection GetSupervisors(string sessionId, SupervisorFilter supervisorFilter);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SupervisorCollection GetSupervisors2(string sessionId, SupervisorFilter supervisorFilter);

        #endregion

        #region Category

        /// <summary>
        /// Same signature shape as GetWorkingCategory.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CategoryIdentity GetCategoryForResource(string sessionId, ResourceIdentity resourceIdentity);

        #endregion

        /// <summary>
        /// Returns a single ResourceSummary, the element type of the collections that the listing
        /// operations return.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummary GetResourceSummary(string sessionId, ResourceIdentity resourceIdentity);

        #region Work Allocation

        /// <summary>
        /// GetWorkAllocationRuleForGroup, AssignWorkAllocationRuleToGroup and
        /// RemoveWorkAllocationRuleFromGroup all take the group as a ResourceIdentity. Assign and
        /// Remove also take the rule as a WorkAllocationRuleIdentity.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRule GetWorkAllocationRuleForGroup(string sessionId, ResourceIdentity groupIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AssignWorkAllocationRuleToGroup(string sessionId, ResourceIdentity groupIdentity, WorkAllocationRuleIdentity ruleIdentity);

        /// <summary>
        /// The case participant operations take different shapes. This one and
        /// UpdateCaseParticipant take WorkerResource, AddCaseParticipant2 takes CaseParticipant,
        /// and AddCaseParticipant3 and AddCaseParticipant4 take CaseParticipant2.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddCaseParticipant(string sessionId, WorkerResource resource);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCaseParticipant(string sessionId, WorkerResource resource);

        /// <summary>
        /// Filters by a ResourceSearchFilter, a type separate from the ResourceFilter used by
        /// GetResources.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetResourcesUsingSearchCriteria(string sessionId, ResourceSearchFilter resourceSearchFilter);

        /// <summary>
        /// GetSubordinates2 takes SubordinateFilter2 with the same resource argument and return
        /// type.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SubordinateCollection GetSubordinates(string sessionId, ResourceIdentity resource, SubordinateFilter subordinateFilter);

        /// <summary>
        /// recursiveGroups is a bare bool, and the contract does not define how deep the service
        /// goes when it is true.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SubordinateCollection GetSubordinateGroups(string sessionId, ResourceIdentity groupResource, bool recursiveGroups);

        /// <summary>
        /// Takes one resource identity, like RemoveExclusionFromManualWorkAllocation, but is a
        /// separate operation with its own name on the wire.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RemoveSubordinatesExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// SuppressMessage is conditional on the CODE_ANALYSIS symbol and only silences analysis
        /// warnings. It has no effect on the service contract or on runtime behaviour.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void DelegateFromTo(string sessionId, ResourceIdentity delegator, ResourceIdentity delegatee, DelegationOptions options);

        /// <summary>
        /// Excludes the specified resource from manual work allocation.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void ExcludeFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Takes days, hours, minutes and seconds as separate ints. The single-unit operations
        /// below take one amount each. The GetPastDate operations have the same parameter lists, so
        /// switching direction only means changing the method name.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// Takes whole working days only, so it cannot express part of a day. For mixed units,
        /// GetFutureDateUsingWorkingTimeForResource takes all four amounts at once.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int hours);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int minutes);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int seconds);

        /// <summary>
        /// Counterpart of GetFutureDateUsingWorkingTimeForResource, with the same four int amounts.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days, int hours, int minutes, int seconds);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int days);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int hours);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int minutes);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, int seconds);

        /// <summary>
        /// useOnLoanGroupResourceId and onLoanGroupResourceIdentity are passed together in every
        /// between-dates count operation, so callers supply a group identity even when the flag is
        /// false.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingDaysBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingHoursBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingMinutesBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// The result is an int, which caps the count at 2,147,483,647 seconds, roughly 68 years.
        /// Very long ranges cannot be represented in this result type.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingSecondsBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity);

        /// <summary>
        /// Returns the loaned time as an int of seconds, while GetLoanedTimeForResourceBetweenDates
        /// takes the same arguments and returns it as a TimePeriod.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetLoanedSecondsForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetLoanedTimeForResourceBetweenDates(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity);

        /// <summary>
        /// The breakdown operations take only an amount and no date, so the TimePeriod they return
        /// cannot depend on a particular start date.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingHoursBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int hours);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingMinutesBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int minutes);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingSecondsBreakdownForResource(string sessionId, ResourceIdentity resourceIdentity, int seconds);

        /// <summary>
        /// Checks a specific date and time, while IsWorkingDayForResource takes the same DateTime
        /// argument and asks about the day.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkingDateTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkingDayForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime dateToCheck);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SkillLevel GetSkillLevelOfResourceForProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        /// <summary>
        /// Returns a bool, and ApplySkillLevelToResourceAndProcess returns a DateTime. Both take a
        /// free-text comments string.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool RemoveSkillLevelForResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity, string comments);

        /// <summary>
        /// The process parameter here is named processId, unlike processIdentity elsewhere, so
        /// callers using named arguments must use that exact name.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DateTime ApplySkillLevelToResourceAndProcess(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processId, SkillLevel skillLevel, string comments, bool overwrite);

        /// <summary>
        /// GetResourceSkillLevelsForProcess and GetProcessSkillLevelsForResource return the same
        /// ResourceProcessSkillLevelCollection type, filtered by process and by resource
        /// respectively.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceProcessSkillLevelCollection GetResourceSkillLevelsForProcess(string sessionId, ProcessIdentity processIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceProcessSkillLevelCollection GetProcessSkillLevelsForResource(string sessionId, ResourceIdentity resourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        AvailableResources GetAvailableResourcesWithSkillLevelForActivities(string sessionId, ProcessActivityIdentityCollection activities, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Same as the operation above except that it takes JobActivityIdentityCollection rather
        /// than ProcessActivityIdentityCollection.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        AvailableResources GetAvailableResourcesWithSkillLevelForActivities2(string sessionId, JobActivityIdentityCollection activities, DateTime startDate, DateTime endDate);

        /// <summary>
        /// The skill level here is a raw short rather than the SkillLevel type used by the other
        /// skill operations. It returns a ResourceAvailabilityCollection, not AvailableResources.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceAvailabilityCollection GetAvailableResourcesWithSkillLevelForProcess(string sessionId, ResourceIdentity onLoanGroupResourceIdentity, ProcessIdentity processIdentity, short skillLevel, DateTime startDate, DateTime endDate);

        #endregion

        #region Delegations

        /// <summary>
        /// Takes a whole DelegateInfo plus the overwrite flag, while DelegateFromTo builds a
        /// delegation from two identities and DelegationOptions.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDelegation(string sessionId, DelegateInfo delegateInfo, bool overwrite);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UnDelegate(string sessionId, ResourceIdentity delegator);

        /// <summary>
        /// Takes no filter beyond the session, so the reply covers whatever delegations the service
        /// returns for that session.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        DelegateInfoCollection GetDelegations(string sessionId);
        #endregion

        #region Resource Members

        /// <summary>
        /// Differs from GetGroupResourceMembers only by the useManualWorkAllocationExclusion flag.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetMembersOfGroup(string sessionId, ResourceIdentity groupResourceId, bool useManualWorkAllocationExclusion);

        #endregion

        #region OnLoan

        /// <summary>
        /// The on-loan group is the last argument here, after the date range.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(string sessionId, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup);

        #endregion

        /// <summary>
        /// GetLoanedTimeForResourcesBetweenDates has the same parameter types and also returns
        /// NetTimeForResource. Only the operation name and the last parameter's name tell them
        /// apart.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        NetTimeForResource GetNetTimeBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupIdentity);

        /// <summary>
        /// The return type is fully qualified because the file imports both System and this model
        /// namespace, so a bare Delegate would be ambiguous with System.Delegate and fail to
        /// compile.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1711:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
        [SuppressMessage("Microsoft.Naming", "CA1716:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        Agility.Sdk.Model.Resources.Delegate GetDelegation(string sessionId, ResourceIdentity delegatorResource);

        /// <summary>
        /// Takes the group first and then the member. RemoveResourceFromGroup and IsResourceInGroup
        /// take the resource first and the group second, so the argument order differs between
        /// these operations.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkerGroupResourceMember(string sessionId, ResourceIdentity groupResource, ResourceIdentity memberResource);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool DoesResourceExist(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Takes and returns a ResourceIdentity. GetResourceIdFromResourceIdentity2 accepts a
        /// ResourceIdentity2 and returns the same type as this one.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity GetResourceIdFromResourceIdentity(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Handles one resource and returns a string. GetResourcesEmailAddresses takes a collection
        /// and returns a ResourceIdentity2Collection.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string GetResourceEmailAddress(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// UpdateResourceSupervisor writes the value this operation reads, with both sides passed
        /// as ResourceIdentity.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity GetResourceSupervisor(string sessionId, ResourceIdentity resourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity GetResourceWorkingGroup(string sessionId, ResourceIdentity resourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentityCollection GetAssociatedProcesses(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// The role is passed as a ResourceIdentity, the same type used for workers and groups.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentityCollection GetRoleMembers(string sessionId, ResourceIdentity roleIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity2Collection GetResourcesEmailAddresses(string sessionId, ResourceIdentityCollection resources);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateResourceSupervisor(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity supervisorIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RemoveWorkAllocationRuleFromGroup(string sessionId, ResourceIdentity groupIdentity, WorkAllocationRuleIdentity ruleIdentity);

        /// <summary>
        /// Gets report data about team members' SLA and Workload conformance.
        /// </summary>
        /// <returns>TeamProductivityInfo</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        TeamProductivityInfo GetProductivityForTeamResources(string sessionId, ResourceIdentity team);        

        /// <summary>
        /// Returns a string rather than a NoteIdentity, while UpdateNotesStatus takes a
        /// NoteIdentityCollection.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        string AddNote(string sessionId, ResourceIdentity ownerId, string subject, string noteText);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        NoteCollection GetNotes(string sessionId, ResourceIdentity ownerId, NoteFilter noteFilter);

        /// <summary>
        /// The status is a raw short here and in UpdateNotesStatus, so the contract places no check
        /// on its range.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        int GetResourceNoteCount(string sessionId, ResourceIdentity ownerId, short status);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNotesStatus(string sessionId, NoteIdentityCollection noteIdCollection, short status);

        /// <summary>
        /// Keyed by both resource and process, like GetSkillLevelOfResourceForProcess.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SkillLevelHistoryCollection GetSkillLevelHistory(string sessionId, ResourceIdentity resourceIdentity, ProcessIdentity processIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        NetTimeForResource GetLoanedTimeForResourcesBetweenDates(string sessionId, ResourceIdentity resourceIdentity, int workloadInSeconds, DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroup);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsResourceInGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Takes a WorkerGroupResource and returns nothing, unlike AddWorkerGroupResource, which
        /// returns a ResourceIdentity.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "valid to pass worker group resource")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddExternalWorkerGroupResource(string sessionId, WorkerGroupResource groupResource);

        /// <summary>
        /// Takes the delegatee, while DoesResourceHaveADelegatee takes the delegator. Both are
        /// ResourceIdentity, so calling the wrong one still compiles.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool DoesResourceHaveDelegators(string sessionId, ResourceIdentity delegatee);

        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool DoesResourceHaveADelegatee(string sessionId, ResourceIdentity delegator);


        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetResources2(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings);

        /// <summary>
        /// Returns a long, unlike the int counts returned by the working-time operations.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        long GetNumberOfActivitiesAssignedToResource(string sessionId, ResourceActivityFilter resourceActivityFilter);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RemoveResourceFromGroup(string sessionId, ResourceIdentity resourceIdentity, ResourceIdentity groupIdentity);

        /// <summary>
        /// Read-side counterpart of ExcludeFromManualWorkAllocation and
        /// RemoveExclusionFromManualWorkAllocation, which all take one resource identity.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        bool IsExcludedFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void RemoveExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        ///    Gets the members of a supervisor
        /// </summary>
        /// <param name="sessionId">Session id string for the current session</param>
        /// <param name="resource">Resource for which to get the members</param>
        /// <param name="subordinateFilter">Subordinate Filter</param>
        /// <returns>Returns the Subordinate collection</returns>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        SubordinateCollection GetSubordinates2(string sessionId, ResourceIdentity resource, SubordinateFilter2 subordinateFilter);        

        /// <summary>
        /// Accepts a ResourceIdentity2 and returns a plain ResourceIdentity.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity GetResourceIdFromResourceIdentity2(string sessionId, ResourceIdentity2 resourceIdentity);

        /// <summary>
        /// Takes all of its inputs in one ResourceTimeFilter object, unlike the between-dates
        /// operations, which take them as separate parameters.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingTimeBetweenDatesForResource(string sessionId, ResourceTimeFilter resourceTimeFilter);        

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddCaseParticipant2(string sessionId, CaseParticipant caseParticipant);

        /// <summary>
        /// Takes errors as a raw XML string, so the client passes the text itself and not a parsed
        /// object.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        LdapResourceCollection GetFailedToSynchLdapResourcesFromXml(string sessionId, string errorsXml);

        #region Resources V2-V3

        /// <summary>
        /// Returns nothing. AddWorkerResource3 takes the same WorkerResource2 and returns the new
        /// ResourceIdentity.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkerResource2(string sessionId, WorkerResource2 resource);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkerResource2(string sessionId, WorkerResource2 resource, bool overwrite);

        /// <summary>
        /// Group changes go in two separate collections alongside the resource, so a single call
        /// can both add the resource to groups and remove it from others.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkerResource3(string sessionId, WorkerResource2 resource, ResourceIdentityCollection addToGroups, ResourceIdentityCollection removeFromGroups, bool overwrite);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        WorkerResource2 GetWorkerResource2(string sessionId, ResourceIdentity resource);

        /// <summary>
        /// Returns nothing, while AddCaseParticipant4 takes the same CaseParticipant2 and returns a
        /// ResourceIdentity.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void AddCaseParticipant3(string sessionId, CaseParticipant2 resource);

        /// <summary>
        /// Updates take UpdatedCaseParticipant, while GetCaseParticipant returns CaseParticipant2,
        /// so a fetched value has a different type from the one passed to an update.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCaseParticipant2(string sessionId, UpdatedCaseParticipant resource, bool overwrite);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        CaseParticipant2 GetCaseParticipant(string sessionId, ResourceIdentity resource);

        [OperationContract]
        void UpdateWorkerGroupResource2(string sessionId, WorkerGroupResource2 resource, bool overwrite);

        /// <summary>
        /// Member changes go in addMembers and removeMembers alongside the group itself, mirroring
        /// the addToGroups and removeFromGroups pair in UpdateWorkerResource3.
        /// </summary>
        [OperationContract]
        void UpdateWorkerGroupResource3(string sessionId, WorkerGroupResource2 resource, ResourceIdentityCollection addMembers, ResourceIdentityCollection removeMembers, bool overwrite);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddWorkerResource3(string sessionId, WorkerResource2 resource);

        /// <summary>
        /// Same as AddWorkerResource3 plus the groups to join, supplied as a
        /// ResourceIdentityCollection in the same call.
        /// </summary>
        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddWorkerResource4(string sessionId, WorkerResource2 resource, ResourceIdentityCollection addToGroups);

        [OperationContract, FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity AddCaseParticipant4(string sessionId, CaseParticipant2 resource);
        #endregion

    }
}
