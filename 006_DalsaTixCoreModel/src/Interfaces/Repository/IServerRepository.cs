/*
 * Declares the data-access contract that server code uses to read and write stored configuration
 * and runtime records. It covers business rules, lookups, currency codes, entity definitions and
 * instances, web services, import connections and sources, formatters and validators, notes,
 * worker tasks, machines, localisation strings and server settings. Single items are chosen by
 * identity objects, sets by filter objects, and batches by collections of id strings. Many write
 * methods share one shape: the item, a ResourceIdentity for the last modifier, and overwrite and
 * isImport flags. Several return a ProcessImportItemValidationData or hand back a prior value or
 * rollback log through a ref parameter.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using TransformationServer = DalsaTix.Core.Model.Server.TransformationServer;
    /// <summary>
    /// The interface pulls types from dozens of model namespaces, which trips the class-coupling
    /// rule, so that rule is suppressed for the whole interface. SuppressMessageAttribute is
    /// conditional on the CODE_ANALYSIS symbol, so this and every suppression below reach the
    /// compiled metadata only when that symbol is defined, and none of them changes runtime
    /// behaviour. The TransformationServer alias just above sits inside the namespace, so it wins
    /// over the file-level using directives and pins every TransformationServer in this interface
    /// to the Server namespace type.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public interface IServerRepository
    {
        /// <summary>
        /// Goes from a BusinessRuleIdentity to a ProcessIdentity; GetBusinessRuleIdentityForProcess
        /// near the end of the interface goes the other way, from a ProcessIdentity to a
        /// BusinessRuleIdentity.
        /// </summary>
        ProcessIdentity GetProcessIdentityForBusinessRule(BusinessRuleIdentity businessRuleIdentity);
        /// <summary>
        /// Takes and returns the same identity type, so the result can be a different or more
        /// complete instance than the argument. A caller that needs the result must read the return
        /// value, because the signature does not say whether the argument itself is changed.
        /// GetServerIdentity, GetWorkAllocationRuleIdentity and GetEntityDefinitionIdentity follow
        /// the same pattern.
        /// </summary>
        BusinessRuleIdentity GetBusinessRuleIdentity(BusinessRuleIdentity businessRuleIdentity);
        /// <summary>
        /// The version is a double, so an exact match depends on passing the same binary value that
        /// was stored: 0.1 + 0.2 evaluates to 0.30000000000000004 and is not equal to 0.3. Pass a
        /// version read back from stored data rather than one computed by arithmetic.
        /// GetBusinessRulesByNameAndCategory, DeleteLocalisationStrings and
        /// AddBaseLanguageLocalisationData take versions as doubles in the same way.
        /// </summary>
        BusinessRuleIdentity GetRuleIdentity(string ruleName, double version);
        /// <summary>
        /// The Does...Exist methods here and further down each answer a single identity with a
        /// bool. That lets a caller test for an item before an add or delete without asking for the
        /// item itself.
        /// </summary>
        bool DoesRegularExpressionExist(RegularExpressionIdentity regularExpressionIdentity);
        bool DoesImportConnectionExist(ImportConnectionIdentity importConnectionIdentity);
        bool DoesImportSourceExist(ImportSourceIdentity importSourceIdentity);
        bool DoesWorkAllocationRuleExist(WorkAllocationRuleIdentity workAllocationRuleIdentity);
        /// <summary>
        /// updateLock defaults to false. Default values of an interface member are copied into each
        /// call site at compile time from the static type being called. A call made through
        /// IServerRepository therefore uses false even if an implementing class declares another
        /// default, and changing the value here reaches a caller only after that caller is
        /// recompiled. The same holds for every optional parameter in this interface.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "In this case it is needed")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ServerSettings GetServerSettings(bool updateLock = false);
        /// <summary>
        /// Takes a StringCollection of .NET reference ids and returns the categories for them as
        /// one CategoryCollection, rather than making one call per reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        CategoryCollection GetCategoriesAssociatedWithReferences(StringCollection dotNetReferenceIds);
        CategoryIdentity GetAssociatedCategoryForNavigation(NavigationMenuIdentity navigationIdentity);
        CategoryIdentity GetAssociatedCategoryForEntityDefinition(EntityIdentity entityIdentity);
        /// <summary>
        /// Needs both a ServerIdentity and a ServerVariablesFilter. UpdateServerVariable,
        /// UpdateServerVariables, AddServerVariable and DeleteServerVariable further down write to
        /// the same variable data.
        /// </summary>
        VariableCollection GetServerVariables(ServerIdentity serverIdentity, ServerVariablesFilter serverVariablesFilter);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        Machine GetMachineDetails();
        bool IsCoreWorkerRunning();
        /// <summary>
        /// raisePrimaryKeyError and isImport are adjacent bools, so swapping them still compiles;
        /// named arguments make the intent visible at the call site. AddWorkerTask has the opposite
        /// polarity: there, true in ignorePrimaryKeyError means ignore, while true here means
        /// raise.
        /// </summary>
        void AddDotNetReference(DotNetReference dotNetReference, bool raisePrimaryKeyError, bool isImport);
        /// <summary>
        /// Takes a resource name and a short log-on type and returns a Session object, not a string
        /// id. The log-on type values are not defined in this interface.
        /// </summary>
        Session GetSessionId(string resourceName, short logOnType);
        ServerIdentity GetServerIdentity(ServerIdentity serverIdentity);
        WorkAllocationRuleIdentity GetWorkAllocationRuleIdentity(WorkAllocationRuleIdentity workAllocationRuleIdentity);
        /// <summary>
        /// The first of five methods that take a PackageArtifactFilter and return identity
        /// collections for categories. The others are GetEntityIdentitiesForCategories,
        /// GetFormatterIdentitiesForCategories, GetGlobalValidatorIdentitiesForCategories and
        /// GetLookupIdentitiesForCategories, so one filter instance can be reused across all five
        /// calls.
        /// </summary>
        WorkAllocationRuleIdentityCollection GetWorkAllocationIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
        /// <summary>
        /// raiseError defaults to true. A caller that passes false must cope with whatever comes
        /// back when nothing matches, because the signature does not say what that is.
        /// </summary>
        WebServiceIdentity GetWebServiceIdentity(WebServiceIdentity webServiceIdentity, bool raiseError = true);
        /// <summary>
        /// Adds a batch of web services and returns a StringCollection, while AddWebService further
        /// down adds a single one and returns nothing.
        /// </summary>
        StringCollection AddWebServices(WebServiceCollection webServices, ResourceIdentity lastModifiedResource);
        /// <summary>
        /// isOverwriteRule and isFromImport are two adjacent bools, so swapping them compiles
        /// silently. The ResourceIdentity comes last here, unlike AddStaticDataLists and AddLookup,
        /// where it comes straight after the item.
        /// </summary>
        ProcessImportItemValidationData AddBusinessRules(BusinessRuleCollection businessRules, bool isOverwriteRule, bool isFromImport, ResourceIdentity resourceIdentity);
        ProcessImportItemValidationData AddStaticDataLists(LookupCollection staticDataLists, ResourceIdentity lastModifiedResource, bool overwrite);
        /// <summary>
        /// currentLookup is passed by ref, so the caller must assign the variable before the call,
        /// and whatever the implementation assigns replaces the caller's variable on return.
        /// MessageId 4# counts parameters from zero: lookup 0, lastModifiedResource 1, isImport 2,
        /// overwrite 3, currentLookup 4. Here isImport comes before overwrite, but UpdateLookup
        /// takes overwrite before isImport. Since both are bool, copying an argument list from one
        /// call to the other compiles and silently swaps the flags.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Required to pass currentLookup as ref parameter.")]
        ProcessImportItemValidationData AddLookup(Lookup lookup, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref Lookup currentLookup);
        /// <summary>
        /// The RollbackLog is passed by ref, so the caller's variable can be replaced during the
        /// call. Like AddLookup, this takes isImport before overwrite, while UpdateCurrencyCode
        /// takes overwrite before isImport.
        /// </summary>
        ProcessImportItemValidationData AddCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref RollbackLog rollbackLog);
        /// <summary>
        /// The batch form takes overwrite but no isImport, while the single form on the next line
        /// takes both flags in the order isImport, overwrite. Both need the DataFormat the
        /// definitions are in.
        /// </summary>
        ProcessImportItemValidationData AddEntityDefinitions(SPPEntityDefinitionCollection entityDefinitions, ResourceIdentity lastModifiedResource, bool overwrite, DataFormat dataFormat, bool isImportingFrom55);
        ProcessImportItemValidationData AddEntityDefinition(SPPEntityDefinition entityDefinition, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, DataFormat dataFormat, bool isImportingFrom55);
        /// <summary>
        /// language defaults to null, so a call that leaves it out passes null, not an empty
        /// string.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
        SPPEntityDefinition GetEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity, DataFormat dataFormat, string language = null);
        /// <summary>
        /// GetEntityDefinitions has two overloads. This one takes an SPPEntityDefinitionsIdentity
        /// and returns full definitions; the one taking an EntityFilter returns only identities.
        /// The argument type alone decides which one a call binds to.
        /// </summary>
        SPPEntityDefinitionCollection GetEntityDefinitions(SPPEntityDefinitionsIdentity entityDefinitionsIdentity, DataFormat dataFormat);
        /// <summary>
        /// Flag order here is overwrite, then DataFormat, then isImport. AddEntityDefinition uses
        /// isImport, overwrite, DataFormat, so the two calls cannot share an argument list.
        /// </summary>
        void UpdateEntityDefinition(SPPEntityDefinition entityDefinition, ResourceIdentity lastModifiedResource, bool overwrite, DataFormat dataFormat, bool isImport);
        /// <summary>
        /// Returns a bool, as do DeleteLookup, DeleteCurrencyCode and DeleteBusinessRule, while
        /// most other Delete methods in this interface return void. Only these give the caller a
        /// result to check.
        /// </summary>
        bool DeleteEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity);
        /// <summary>
        /// Returns the Lookup that was written, so callers can pick up any values set during the
        /// update from the result. The flags are in the order overwrite, isImport, which is the
        /// reverse of AddLookup.
        /// </summary>
        Lookup UpdateLookup(Lookup lookup, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);
        CurrencyCode UpdateCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);
        /// <summary>
        /// UpdateBusinessRule has two overloads with different shapes. This one takes the rule, the
        /// modifier and overwrite, and returns nothing. The other takes a revert flag first and the
        /// rule second, and returns a BusinessRule.
        /// </summary>
        void UpdateBusinessRule(BusinessRule businessRule, ResourceIdentity lastModifiedResource, bool overwrite);
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
        Lookup GetLookup(LookupIdentity lookupIdentity, string language = null);
        CurrencyCode GetCurrencyCode(string currencyCode);
        /// <summary>
        /// throwException defaults to true. A caller passing false must handle whatever the
        /// implementation returns instead of an exception, which this signature does not state.
        /// GetBusinessData further down has the same default.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required. deprecated rule")]
        BusinessRule GetBusinessRule(BusinessRuleIdentity businessRuleIdentity, bool throwException = true);
        /// <summary>
        /// ignoreError has no default, so every caller must choose explicitly.
        /// </summary>
        void DeleteCategory(CategoryIdentity categoryIdentity, bool ignoreError);
        void RemoveServer(string serverId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        MachineCollection GetMachines();
        /// <summary>
        /// Takes an Int32 pool id, while GetThreadPoolIdFromName returns Int16. Int16 widens
        /// implicitly to Int32, so that result can be passed here without a cast, but not the other
        /// way round.
        /// </summary>
        void DeleteThreadPool(Int32 poolId);
        void DeleteNoteType(String noteTypeId);
        void DeleteWebService(String webServiceId);
        /// <summary>
        /// Writes the DateTime that GetLastMonitorRuntime reads back.
        /// </summary>
        void UpdateLastMonitorRuntime(DateTime monitorRuntime);
        /// <summary>
        /// Takes the level as a short, matching the short returned by GetResourceSkillLevelSetting,
        /// so that value passes straight in without conversion.
        /// </summary>
        SkillLevel GetSkillLevel(short level);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        SkillLevelCollection GetSkillLevels();
        /// <summary>
        /// GetNoteTypeFromId and GetIdFromNoteType have opposite shapes: one takes an id string and
        /// returns a NoteType, the other takes a NoteType and returns its id string.
        /// </summary>
        NoteType GetNoteTypeFromId(String noteTypeId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        NoteTypeCollection GetAllNoteTypes();
        /// <summary>
        /// Takes only isImport, while AddNoteType takes overwrite and isImport plus a ref
        /// RollbackLog.
        /// </summary>
        NoteType UpdateNoteType(NoteType noteType, bool isImport);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        String GetServerId();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        BusinessRuleCollection GetAllRules();
        String GetIdFromNoteType(NoteType noteType);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        short GetResourceSkillLevelSetting();
        void UpdateSkillLevel(SkillLevel skillLevel, bool overwrite);
        /// <summary>
        /// The three RAG image getters return plain strings and take no arguments; the format of
        /// the string is not fixed by this interface.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        String GetRagGreenImage();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        String GetRagRedImage();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        String GetRagAmberImage();
        /// <summary>
        /// CA1726 would rename members containing Flag; the suppression keeps the Flag names on
        /// these getters. Each of them returns bool except GetJobViewAccessFlag, which returns a
        /// short.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:Replace the term 'Flag' in member name", Justification = "The word Flag is mandatory here")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        bool GetMultipleLogOnFlag();
        [SuppressMessage("Microsoft.Naming", "CA1726:Replace the term 'Flag' in member name", Justification = "The word Flag is mandatory here")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        bool GetAuditLogFlag();
        [SuppressMessage("Microsoft.Naming", "CA1726:Replace the term 'Flag' in member name", Justification = "The word Flag is mandatory here")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        bool GetAssignFlag();
        /// <summary>
        /// Despite the Flag name this returns a short, so callers compare it against values rather
        /// than using it directly as a condition, which C# would not allow for a numeric type.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:Replace the term 'Flag' in member name", Justification = "The word Flag is mandatory here")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        short GetJobViewAccessFlag();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        DateTime GetLastMonitorRuntime();
        /// <summary>
        /// Returns an Int64. Assigning it to an int needs an explicit cast, and in an unchecked
        /// context a count above 2,147,483,647 wraps to a negative number.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        Int64 GetAutoActivityRetryCount();
        /// <summary>
        /// The interval is an Int32 count of minutes. Converting it to milliseconds as int
        /// arithmetic overflows above 35,791 minutes: 36,000 × 60,000 = 2,160,000,000, which is
        /// above int.MaxValue (2,147,483,647) and wraps negative unless checked. Multiply as long,
        /// or use TimeSpan.FromMinutes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        Int32 GetAutoUpdateIntervalInMinutes();
        /// <summary>
        /// Also an Int32 count of minutes, so the same overflow limit of 35,791 minutes applies
        /// when converting to milliseconds in int arithmetic.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        Int32 GetDownloadIntervalInMins();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetDefaultScriptProgId();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetSystemSessionId();
        /// <summary>
        /// UpdateServerSettings takes the whole ServerSettings plus isImport. UpdateServerSettings2
        /// takes an explicit update time and a ServerSettingsSection, so a caller can pass the time
        /// it wants recorded instead of relying on the implementation's clock.
        /// </summary>
        void UpdateServerSettings(ServerSettings serverSettings, bool isImport);
        void UpdateServerSettings2(ServerSettings serverSettings, DateTime updateTime, ServerSettingsSection section);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        WebServiceCollection GetWebServices();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Ok")]
        WebServiceCollection GetWebServicesSettings();
        WebService GetWebServiceDetails(String webServiceId);
        /// <summary>
        /// GetMonitorInfo returns a MonitorSettings object, while GetMonitorRaisePriorityTimeframe
        /// returns a single short.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        MonitorSettings GetMonitorInfo();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        short GetMonitorRaisePriorityTimeframe();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        bool GetUseBusinessCalendarStatus();
        void EditWebService(WebService webService, ResourceIdentity resourceIdentity);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        bool GetMoveFinishedJobsStatus();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ServerSettings GetEngineParameters();
        /// <summary>
        /// Takes an exception code string and returns a CustomExceptionSummary object, not an id
        /// string.
        /// </summary>
        CustomExceptionSummary GetExceptionMapId(String exceptionCode);
        /// <summary>
        /// Flag order is overwrite, then isImport, the reverse of AddLookup and AddCurrencyCode.
        /// The RollbackLog is passed by ref and must be assigned before the call.
        /// </summary>
        void AddNoteType(NoteType noteType, Boolean overwrite, Boolean isImport, ref RollbackLog rollbackLog);
        String GetLocation(String serverId);
        /// <summary>
        /// GetEngineList returns all known servers, and GetServerDetails returns one KnownServers
        /// entry for a server id string.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        KnownServerCollection GetEngineList();
        KnownServers GetServerDetails(String serverId);
        /// <summary>
        /// The timeout is an Int16 count of minutes, so it can hold at most 32,767 minutes: 32,767
        /// ÷ 1,440 is about 22.75 days.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        Int16 GetSessionTimeoutIntervalInMinutes();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ServerSettings GetServerDataUsedByServicesAndController();
        /// <summary>
        /// Looks a web service up by name and category rather than by id. GetWebService further
        /// down takes an id and a name instead.
        /// </summary>
        WebService GetWebServiceDetailsUsingNameAndCategory(String webServiceName, String webServiceCategory);
        /// <summary>
        /// All three parameters are Strings in the order name, id, category id, so an argument list
        /// in the wrong order still compiles; named arguments avoid that.
        /// </summary>
        bool DoesWebServiceNameExist(String webServiceName, String webServiceId, String webServiceCategoryId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ScriptLanguageCollection GetScriptEngineList();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetHeaderScriptForProgId(string scriptName);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        String GetPasswordEncValueProgId();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        bool CheckAWDatabaseVersion();
        /// <summary>
        /// Returns a List&lt;DateTime&gt; with no filter argument, so the whole set comes back in
        /// one call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        List<DateTime> GetBusinessCalendarData();
        LookupCollection GetLookups(LookupFilter lookupFilter);
        Boolean DeleteLookup(LookupIdentity lookupIdentity);
        CurrencyCodeCollection GetCurrencyCodes();
        Boolean DeleteCurrencyCode(string currencyCode);
        void DeleteReportingStagingData();
        bool UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition);
        /// <summary>
        /// Takes a resource id string first, then the definition, then isImport.
        /// ModifyTargetDefinition, ModifyEventDefinition and ModifyAlertDefinition further down
        /// have the same three-part shape.
        /// </summary>
        TargetDefinition AddTargetDefinition(String resourceId, TargetDefinition targetDefinition, bool isImport);
        void CopyIntegrationGuidDataAndDropTempColumns();
        /// <summary>
        /// isSolutionRollback defaults to false and tags defaults to null. A caller that leaves
        /// tags out therefore passes null, not an empty TagIdentityCollection.
        /// </summary>
        bool DeleteBusinessRule(BusinessRuleIdentity businessRuleIdentity, ResourceIdentity callingResource, bool isSolutionRollback = false, TagIdentityCollection tags = null);
        void DeleteAddIn(AddInIdentity addInRefEntity);
        BusinessRuleIdentityCollection GetBusinessRuleVersions(BusinessRuleIdentity businessRuleIdentity);
        void DeleteDotNetReference(DotNetReferenceIdentity reference);
        void DeleteServerGroup(Grouping entity);
        void DeleteServerVariable(VariableSummary variableSummaryEntity);
        void DeleteWebServiceIdentity(WebServiceIdentity webServiceIdentity);
        Boolean DoesLookupExist(LookupIdentity lookupIdentity);
        bool DoesEntityDefinitionExist(SPPEntityDefinitionIdentity entityDefinitionIdentity);
        /// <summary>
        /// isImport defaults to false, so an ordinary edit call does not need to pass it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "In this case it is required")]
        WebService EditWebServiceReference(WebService webService, bool isImport = false);
        /// <summary>
        /// The CA1702 suppression keeps the casing overWrite. hasEncryptedSecureValue has no
        /// default and must always be given; overWrite and getRollbackLogData both default to
        /// false, in that order.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "In this case it is required")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "overWrite", Justification = "ok")]
        VariableSummary UpdateServerVariable(VariableSummary variableSummary, bool hasEncryptedSecureValue, bool overWrite = false, bool getRollbackLogData = false);
        void UpdateServerVariables(VariableValueCollection updatedVariables);
        void UpdateServerEntity(SPPEntityDefinition entityDefinition);
        void UpdateFlowBusinessRuleVersion();
        SPPEntityDefinition GetTAEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity, DataFormat dataFormat);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        AddInCollection GetAddInCollection();
        /// <summary>
        /// Takes the numeric business rule id as an Int32 and returns its unique id as a String.
        /// </summary>
        String SelectUniqueGuidFromId(Int32 businessRuleId);
        IntegrationSiteIdDetailsCollection RetrieveSiteIdAndGuids();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        SystemSettings GetSystemSettings();
        /// <summary>
        /// The security key comes back as a plain string. EncryptImportConnectionsPassword,
        /// EncryptWebServicesPassword, EncryptSmtpEmailPassword, GetImportConnections2 and
        /// GetImportSources all take key strings, with the old key before the new where both
        /// appear.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
        String GetSecurityKey();
        String GetServerSettingsKey(String keyName);
        /// <summary>
        /// allRules and the RuleType are both required. The signature does not state how the two
        /// combine when allRules is true.
        /// </summary>
        BusinessRuleCollection GetBusinessRules(Boolean allRules, RuleType ruleType);
        BusinessRuleCollection GetBusinessRulesByCategory(BusinessRuleFilter businessRuleFilter);
        BusinessRule GetBusinessRulesByNameAndCategory(String name, String categoryId, Double version);
        DotNetReference GetDotNetReference(DotNetReferenceIdentity referenceInfo);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        DotNetReferenceCollection GetDotNetReferences(DotNetReferenceFilter dotNetReferenceFilter);
        void UpdateBusinessRulesTo42();
        /// <summary>
        /// The revert flag comes before the rule here, while the other UpdateBusinessRule overload
        /// puts the rule first. The different parameter types keep the two overloads apart.
        /// </summary>
        BusinessRule UpdateBusinessRule(bool revert, BusinessRule businessRule);
        void UpdateSecurityQuestion(SecurityQuestion securityQuestion);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needed")]
        SecurityQuestionCollection GetSecurityQuestions();
        void DeleteSecurityQuestion(String securityQuestionId);
        ProcessExceptionCollection GetExceptions(ExceptionFilter exceptionFilter);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        IntegrationActivityDetailsCollection GetIntegrationDotNetActivitiesToUpdate();
        /// <summary>
        /// Both parameters are strings in the order name, category id; reversing them compiles
        /// silently.
        /// </summary>
        string GetLookupId(string lookupName, string categoryId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ActivityVariableEntityCollection GetProcessActivityVariables();
        TargetDefinition ModifyTargetDefinition(String resourceId, TargetDefinition targetDefinition, bool isImport);
        EventDefinition ModifyEventDefinition(String resourceId, EventDefinition eventDefinition, bool isImport);
        DotNetReference ModifyDotNetReferences(DotNetReference reference, bool overwrite, bool isImport);
        AlertDefinition ModifyAlertDefinition(String resourceId, AlertDefinition alertDefinition, bool isImport);
        /// <summary>
        /// LockSchedule and UnlockSchedule take the same resource id and schedule id pair; only
        /// UnlockSchedule adds the force flag.
        /// </summary>
        void LockSchedule(String resourceId, String scheduleId);
        void UnlockSchedule(String resourceId, String scheduleId, Boolean force);
        bool IsWebServiceReferenceInUse(WebServiceIdentity webService);
        bool IsServerVariableInUse(VariableIdentity variableIdentity);
        bool IsBusinessRuleInUse(BusinessRuleIdentity businessRuleIdentity);
        /// <summary>
        /// Unlike the Does...Exist methods, these three checks take a whole definition object
        /// rather than an identity.
        /// </summary>
        Boolean IsBusinessEventExists(EventDefinition eventDefinition);
        Boolean IsAddInInUse(AddInIdentity addInIdentity);
        GroupingCollection GetServerEntities(ServerIdentity serverIdentity);
        Boolean IsBusinessAlertExists(AlertDefinition alertDefinition);
        Boolean IsBusinessTargetExists(TargetDefinition targetDefinition);
        ProcessDetailCollection GetWorkQueueAssociatedMapVersions(ProcessSummary processSummary, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);
        WorkQueueDefinitionIdentity GetWorkQueueForCase(ProcessIdentity processIdentity);
        WebServiceCollection GetWebServiceReferences(WebServiceReferenceFilter webServiceReferenceFilter);
        WebService GetWebServiceReference(WebServiceIdentity webServiceIdentity);
        /// <summary>
        /// The database and product versions come back as strings. Compared as text, "10.0" orders
        /// before "9.0" because '1' is less than '9', so parse them, for example with
        /// System.Version, before comparing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetProductDatabaseVersion();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetSPPVersion();
        SPPEntityDefinition GetSPPEntityDefinitionDetails(string newName, string categoryId);
        /// <summary>
        /// Returns an Int16 pool id; see DeleteThreadPool, which takes the wider Int32.
        /// </summary>
        Int16 GetThreadPoolIdFromName(String poolName);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ThreadPoolCollection GetThreadPools();
        /// <summary>
        /// Filters thread pools by ThreadPoolType. GetThreadPools has a no-argument overload and a
        /// StringCollection overload for fetching pools by id.
        /// </summary>
        ThreadPoolCollection GetThreadPoolsOfType(ThreadPoolType threadPoolType);
        void AddGuidColumnToIntegrationTables();
        EntityRelationshipData GetSPPEntityRelationshipData(SPPEntityDefinitionIdentity sppEntityDefinitionIdentity);
        /// <summary>
        /// All five parameters are Strings in the order creator, owner, note type, subject, text,
        /// so swapped arguments compile. The new note's id is returned as a String.
        /// </summary>
        String AddNote(String creatorId, String ownerId, String noteTypeId, String subject, String noteText);
        void AddSecurityQuestion(SecurityQuestion securityQuestion);
        void AddWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool isImport);
        StringCollection RetrieveReferencePaths(bool serverRef);
        void DeleteNotes(List<string> noteIds);
        /// <summary>
        /// Status is an Int16 here and in GetNoteCount and UpdateNotes, so the same value passes to
        /// all three without a cast.
        /// </summary>
        void DeleteNotesUsingStatus(String ownerId, Int16 status);
        void DeleteWorkAllocationRule(string workAllocationRuleId);
        ProcessImportItemValidationData AddBusinessRule(BusinessRule businessRule, Boolean isFromImport, Boolean overwrite);
        void AddServerGroup(Grouping group);
        void AddServerVariable(VariableSummary variableSummaryEntity);
        SPPEntityDefinition AddTAEntityDefinition(String sessionId, SPPEntityDefinition taldeRoEntityDefinition);
        /// <summary>
        /// Counts notes for the same owner and Int16 status pair that DeleteNotesUsingStatus takes.
        /// </summary>
        Int32 GetNoteCount(String ownerId, Int16 status);
        WorkAllocationRuleEntity GetWorkAllocationRule(string workAllocationRuleId);
        /// <summary>
        /// GetWorkAllocationRules has two overloads. This one takes a session id string, and the
        /// other further down takes a StringCollection of rule ids; the argument type decides which
        /// is called.
        /// </summary>
        WorkAllocationRuleEntityCollection GetWorkAllocationRules(String sessionId);
        WorkAllocationRuleSummaryCollection GetWorkAllocationRulesForCategory(string categoryId);
        NoteCollection GetNotes(String ownerId, NoteFilter noteFilter);
        void UpdateNotes(NoteIdentityCollection noteIds, Int16 status);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needed")]
        PageRenditionCollection GetPageRenditions();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needed")]
        ReportingTagCollection GetReportingTags();
        /// <summary>
        /// Saving takes the modifier first, then the collection, then isImport, and returns a
        /// PageRenditionCollection rather than void.
        /// </summary>
        PageRenditionCollection SavePageRenditions(ResourceIdentity resourceIdentity, PageRenditionCollection pageRenditionCollection, bool isImport);
        PageRenditionCollection DeletePageRenditions(bool isImport);
        void SaveReportingTags(ReportingTagCollection reportingTagCollection);
        /// <summary>
        /// Takes a bool useLastModifiedResource rather than a ResourceIdentity, unlike most other
        /// Update methods here.
        /// </summary>
        WorkAllocationRuleEntity UpdateWorkAllocationRule(WorkAllocationRuleEntity workAllocationRuleEntity, bool useLastModifiedResource, bool isImport);
        void UpdateServerRuntimeSettings(ServerSettings serverSettings);
        WebService GetWebService(String webServiceId, String webServiceName);
        Boolean ProcessDataFieldUsedInEvent(String dataFieldId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        EntitySummaryCollection GetEntitySummaries();
        bool IsWorkQueueDefinitionInUse(string definitionId);
        void AddWebService(WebService webService, ResourceIdentity lastModifiedResource, bool isImport);
        String GetServerLocationForResource(String resourceId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        WorkAllocationAlgorithm GetWorkAllocationAlgorithm();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        WorkAllocationProtocol GetWorkAllocationProtocol();
        void DeleteNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        NavigationControlCollection GetNavigationControls();
        /// <summary>
        /// Returns a DateTime rather than the updated menu. It also takes a new menu id string, so
        /// the menu's id can change during the update.
        /// </summary>
        DateTime UpdateNavigationMenu(NavigationMenu navigationMenu, String newNavigationMenuId, FormIdentityCollection forms, bool isImport);
        NavigationMenuIdentity AddNavigationMenu(NavigationMenu navigationMenu, FormIdentityCollection forms, bool isImport);
        /// <summary>
        /// Returns only identities for a NavigationMenuFilter, while GetNavigationMenus2 takes no
        /// argument and returns full NavigationMenu objects.
        /// </summary>
        NavigationMenuIdentityCollection GetNavigationMenus(NavigationMenuFilter navigationMenuFilter);
        NavigationMenuCollection GetNavigationMenus2();
        /// <summary>
        /// This EntityFilter overload returns identities only; the SPPEntityDefinitionsIdentity
        /// overload above returns full definitions.
        /// </summary>
        SPPEntityDefinitionIdentityCollection GetEntityDefinitions(EntityFilter entityFilter, DataFormat dataFormat);
        bool IsResourceInAdministratorGroup(String sessionId);
        /// <summary>
        /// Every entity-instance method from here to GetEntityInstancesData needs a DataFormat,
        /// apart from GetResourceEntityDef and GetPreviousInstanceForEntity.
        /// </summary>
        SPPEntityInstance AddEntityInstance(SPPEntityInstance entityInstance, DataFormat dataFormat);
        /// <summary>
        /// language defaults to null, as in GetEntityDefinition and GetLookup.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        SPPEntityInstance GetEntityInstance(SPPEntityInstanceIdentity sppEntityInstanceIdentity, DataFormat dataFormat, string language = null);
        SPPEntityInstanceCollection GetEntityInstances(SPPEntityInstancesIdentity sppEntityInstancesIdentity, DataFormat dataFormat);
        void DeleteEntityInstance(SPPEntityInstanceIdentity entityInstanceIdentity, DataFormat dataFormat);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        SPPEntityDefinition GetResourceEntityDef();
        SPPEntityInstance GetPreviousInstanceForEntity(string entityDefinitionID, string instanceId);
        SPPEntityInstanceCollection GetEntityInstancesData(SPPEntityInstanceIdentityCollection sppEntityInstanceIdentities, DataFormat dataFormat);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ChecklistItemIdentityCollection GetChecklistSummaries();
        /// <summary>
        /// getConfiguredLanguages defaults to false, so a plain call leaves the configured
        /// languages out of the request.
        /// </summary>
        NavigationMenu GetNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, Boolean getConfiguredLanguages = false);
        /// <summary>
        /// The overwrite flag comes before the TimeCategory here, unlike most Update methods, where
        /// the item comes first.
        /// </summary>
        void UpdateTimeCategory(Boolean overwrite, TimeCategory timeCategory);
        void DeleteTimeCategory(TimeCategoryEntity timeCategory);
        TimeCategory GetTimeCategory(TimeCategoryEntity timeCategory);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        TimeCategoryCollection GetTimeCategories();
        void AddConnectionString(string connectionString);
        void DeleteTheme(ThemeIdentity themeIdentity);
        /// <summary>
        /// The new connection string comes first and the old one second, which is the reverse of
        /// the Encrypt...Password methods, which take the old key first. Both are strings, so a
        /// swap compiles.
        /// </summary>
        void UpdateConnectionString(string connectionString, string oldConnectionString);
        TimeCategory AddTimeCategory(TimeCategory timeCategory);
        SPPEntityInstance UpdateEntityInstance(SPPEntityInstance entityInstance, bool overwrite, DataFormat dataFormat);
        /// <summary>
        /// raiseNotFoundException defaults to false, so a plain call asks for no exception when the
        /// definition is absent.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
        void DeleteResourceExtensionEntity(SPPEntityDefinitionIdentity entityDefinitionIdentity, bool raiseNotFoundException = false);
        /// <summary>
        /// Returns object, so the caller must cast the result, and a value-type result arrives
        /// boxed and needs unboxing to its exact type.
        /// </summary>
        object GetTargetRuntimeValue(string targetDefinitionId, Frequency userFrequency);
        SiteLanguageCollection RetrieveSiteLanguages(int siteId);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        RegularExpressionCollection GetRegularExpressions();
        /// <summary>
        /// AddRegularExpression and UpdateRegularExpression take isImport and overwrite in the same
        /// order, unlike the lookup pair. AddRegularExpressions further down takes an IEnumerable
        /// and isImport only.
        /// </summary>
        RegularExpression AddRegularExpression(RegularExpression expressionToAdd, bool isImport, bool overwrite);
        RegularExpression UpdateRegularExpression(RegularExpression expressionToUpdate, bool isImport, bool overwrite);
        void DeleteRegularExpression(RegularExpressionIdentity expressionToDelete);
        /// <summary>
        /// Returns void despite the Get name, so any result can reach the caller only through the
        /// objects passed in.
        /// </summary>
        void GetVBDotNetScriptActivity(ProcessData processData, VBDotNetScriptActivity scriptActivity);
        /// <summary>
        /// The flag is called import here rather than isImport, and comes before overwrite. The
        /// RollbackLog is passed by ref and must be assigned before the call.
        /// </summary>
        ProcessImportItemValidationData NewTheme(Theme theme, Boolean import, Boolean overwrite, ref RollbackLog rollbackLog);
        void AddSimpleVariable(SimpleVariable simpleVariable, ProcessData processData);
        ScriptingLanguageCollection GetNormalScriptLanguages(string language);
        Boolean DoesBusinessRuleExist(BusinessRuleIdentity businessRuleIdentity);
        /// <summary>
        /// The three out parameters need no initial value from the caller. The implementation must
        /// assign all of them before it returns normally, so they hold values whether the method
        /// returns true or false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This is as per port")]
        Boolean DoesBusinessRuleProcessExist(String processId, out BusinessRuleData ruleData, out BusinessRuleData wipRuleData, out String ruleId);        
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ScriptingEngine GetScriptSettingDefaults();
        void DeleteConnectionString(string connectionString);
        ProtectedItemSummaryCollection GetProtectedItems(ProtectedItemFilter protectedItemFilter);
        SearchItemResultCollection SearchItems(SearchItem searchItem);
        DotNetReferenceIdentityCollection GetReferencePaths(DotNetReferenceFilter serverReference);
        /// <summary>
        /// previousInstance chooses between the current and the previous data for the same instance
        /// id, matching GetPreviousInstanceForEntity, which takes a definition id as well.
        /// </summary>
        SPPEntity GetEntityInstanceData(string instanceId, bool previousInstance);
        SPPEntityInstanceCollection GetResourceExtensions(ResourceCollection resourceCollection, DataFormat dataFormat);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        LanguageCollection GetServerLanguages();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetLicense();
        /// <summary>
        /// The license is saved as a plain string key and read back by GetLicense as a string.
        /// </summary>
        void SaveLicense(string licenseKey);
        /// <summary>
        /// Returns void and takes the SPPEntity to work on; language defaults to null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
        void ExpandLookup(SPPEntity entityInstance, string language = null);
        /// <summary>
        /// TakeWorkerTasks, GetInMemoryWorkerTasks and GetIntegrationServerWorkerTasks all take a
        /// WorkerTaskFilter and return a WorkerTaskCollection, so one filter can be used with each.
        /// </summary>
        WorkerTaskCollection TakeWorkerTasks(WorkerTaskFilter filter);
        void UpdateBatchSessionTimeout(string batchId, DateTime dueDateTime);
        void SaveBusinessData(BusinessRuleIdentity ruleIdentity, BusinessDataVariable updatedVariable);
        void UpdateBusinessRuleData(BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables);
        /// <summary>
        /// Takes the task to complete and a second WorkerTask, with recordHistory last and no
        /// default, so every caller must decide on history explicitly.
        /// </summary>
        void CompleteWorkerTask(WorkerTask workerTaskToComplete, WorkerTask newWorkerTask, Boolean recordHistory);
        /// <summary>
        /// ignorePrimaryKeyError defaults to false. Note the polarity against AddDotNetReference,
        /// where true in raisePrimaryKeyError asks for the error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is an existing method")]
        void AddWorkerTask(WorkerTask workerTask, Boolean ignorePrimaryKeyError = false);
        void ResetTimedOutWorkerTasks();
        /// <summary>
        /// Takes only the ServiceType, so the machine itself is not passed in by the caller.
        /// </summary>
        void MachineHeartbeat(ServiceType serviceType);
        SPPEntityDefinitionIdentity GetEntityDefinitionIdentity(SPPEntityDefinitionIdentity entityDefinitionIdentity);
        bool IsThemeInUse(ThemeIdentity themeIdentity);
        SPPEntityDefinitionCollection GetEntityDefinitionsList(SPPEntityDefinitionIdentityCollection entityDefinitionsIdentities);
        Sharepoint GetSharePointEntity(String jobId);
        /// <summary>
        /// CA1704 flags the spelling Localisation against its dictionary. Each casing is a separate
        /// MessageId, which is why both Localisation and localisation are listed.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        LocalisationStringsCollection GetLocalisationStrings(LocalisationIdentity localisationIdentity);
        /// <summary>
        /// Takes the owner id, a double version and deleteBaseLanguage.
        /// GetLatestLocalisationVersion returns a double that can be passed straight in as the
        /// version.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        void DeleteLocalisationStrings(String ownerId, Double version, Boolean deleteBaseLanguage);
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localised", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "strings", Justification = "Valid Data")]
        void SaveLocalisationStrings(LocalisationIdentity localisationIdentity, LocalisationStringsCollection localisationStrings);
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        String GetLocalisationStringsForExport(LocalisationIdentity localisationIdentity);
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "strings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        void SaveLocalisationStringsForImport(LocalisationIdentity localisationIdentity, String localisationStringsValue, bool overwrite);
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localised", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        void UpdateLocalisationStringsForSupportingLanguages(LocalisationIdentity localisationIdentity,LocalisedStringCollection localisedStringCollection);
        /// <summary>
        /// MessageId 1# is the zero-based index of staticDataList, the ref parameter. Its value is
        /// replaced on return, while staticDataListIn is passed by value; language defaults to null
        /// and the method returns void.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Ported As in 5.5")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported As in 5.5")]
        void GetStaticDataListItems(Lookup staticDataListIn, ref Lookup staticDataList, string language = null);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
        WebServiceCollection GetWebServiceReferencesToExport();
        /// <summary>
        /// Takes a StringCollection of menu ids and returns full menus.
        /// GetNavigationMenusByIdentities further down has the same signature shape.
        /// </summary>
        NavigationMenuCollection GetNavigationMenuToExport(StringCollection navigationMenuIds);
        bool CheckLocalisationStringsExistsForLanguage(LocalisationIdentity localisationIdentity);
        void UpdateWebServiceExistsWithSameNameWithDifferentId(WebServiceActivitySummary webServiceActivitySummary);
        /// <summary>
        /// This overload takes a plain definition id string and returns a string, while the other
        /// GetEntityDefinition overload takes an identity and a DataFormat and returns an
        /// SPPEntityDefinition.
        /// </summary>
        string GetEntityDefinition(string definitionId);
        FieldFormatter GetFieldFormatter(FormatterIdentity formatterIdentity);
        FieldFormatterCollection GetFieldFormatterUsingIdentities(StringCollection fieldFormatterIds);
        /// <summary>
        /// GetFieldFormatters has two overloads with different results. A
        /// FormatterIdentityCollection returns full FieldFormatters, and a CategoryIdentity returns
        /// FormatterSummaries.
        /// </summary>
        FieldFormatterCollection GetFieldFormatters(FormatterIdentityCollection formatterIdentityCollection);
        FormatterSummaryCollection GetFieldFormatters(CategoryIdentity categoryIdentity);
        void DeleteFieldFormatter(FormatterIdentity formatterToDelete);
        /// <summary>
        /// MessageId 3# is formatterToReturnForRollback: fieldFormatter 0, isImport 1, overwrite 2,
        /// ref parameter 3. UpdateFieldFormatter takes overwrite before isImport, the reverse of
        /// this method.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "It is required to pass FieldFormatter as ref parameter for rollback.")]
        FormatterIdentity AddFieldFormatter(FieldFormatter fieldFormatter, bool isImport, bool overwrite, ref FieldFormatter formatterToReturnForRollback);
        void SaveFieldFormatters(FieldFormatterCollection fieldFormatterCollection, bool isImport);
        FieldFormatter UpdateFieldFormatter(FieldFormatter fieldFormatter, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);
        /// <summary>
        /// MessageId 3# again points at the ref parameter: fieldValidator 0, isImport 1, overwrite
        /// 2, validatorToReturnForRollback 3.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Need to pass validator as a ref parameter.")]
        ValidatorIdentity AddFieldValidator(GlobalFieldValidator fieldValidator, bool isImport, bool overwrite, ref GlobalFieldValidator validatorToReturnForRollback);
        GlobalFieldValidator GetFieldValidator(ValidatorIdentity validatorIdentity);
        GlobalFieldValidator UpdateFieldValidator(GlobalFieldValidator fieldValidator, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);
        void DeleteFieldValidator(ValidatorIdentity validatorToDelete);
        /// <summary>
        /// Needs a resource, a category and a ValidatorIdentityCollection. The signature does not
        /// say how a null collection narrows the result.
        /// </summary>
        ValidatorSummaryCollection GetFieldValidators(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity, ValidatorIdentityCollection specificValidators);
        /// <summary>
        /// isCompare is required here and in GetFieldFormattersByIdentities, and both take a
        /// StringCollection of ids.
        /// </summary>
        GlobalFieldValidatorCollection GetFieldValidatorsByIdentities(StringCollection identityCollection, bool isCompare);
        void SaveFieldValidators(GlobalFieldValidatorCollection fieldValidators, bool isImport);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        NavigationMenuIdentityCollection GetNavigationMenusForImport();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method not property")]
        WorkerTaskSummaryCollection GetSystemTasks();
        SystemTaskSettings GetSystemTaskSettings(WorkerTaskIdentity identity);
        void UpdateSystemTaskSettings(WorkerTaskSummary systemTaskSettings);
        /// <summary>
        /// MessageId 4# is currentImportConnection: importConnection 0, resourceIdentity 1,
        /// overwrite 2, isImport 3, ref parameter 4. Here overwrite comes before isImport, the
        /// reverse of AddLookup.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass import connecton as ref parameter here.")]
        ImportConnectionIdentity AddImportConnection(ImportConnection importConnection, ResourceIdentity resourceIdentity, bool overwrite, bool isImport, ref ImportConnection currentImportConnection);
        void DeleteImportConnection(ImportConnectionIdentity importConnectionIdentity);
        /// <summary>
        /// A call with one bool, such as GetImportConnection(id, true), binds to the overload on
        /// the next lines, not this one: C# prefers the candidate whose parameters all receive
        /// arguments over one that needs a default filled in. That bool is therefore
        /// decryptPassword. Reaching this overload needs both bools, or the named argument
        /// updateDestinationMappings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        ImportConnection GetImportConnection(ImportConnectionIdentity identity, bool updateDestinationMappings, bool decryptPassword = true);
        /// <summary>
        /// GetImportConnection(id) with no bool binds here as well, since the other overload
        /// requires updateDestinationMappings; decryptPassword then defaults to true.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        ImportConnection GetImportConnection(ImportConnectionIdentity identity, bool decryptPassword = true);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ImportConnectionIdentityCollection GetImportConnections();
        /// <summary>
        /// GetImportConnections returns identities only, while GetImportConnections2 takes the old
        /// security key and returns full connections.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ImportConnectionCollection GetImportConnections2(string oldSecurityKey);
        /// <summary>
        /// decryptPassword defaults to true, matching GetImportConnection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        ImportSourceCollection GetImportSources(string importConnectionId, string oldSecurityKey, bool decryptPassword = true);
        ImportSourceCollection GetImportSourcesByImportSourceIds(StringCollection importSourceIds);
        ImportSourceCollection GetImportSourcesByImportConnectionIds(StringCollection importConnectionIds);
        /// <summary>
        /// encryptPassword defaults to true. UpdateImportSource takes the same flag with no
        /// default.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to pass as default parameter.")]
        ImportConnection UpdateImportConnection(ImportConnection importConnection, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport, bool encryptPassword = true);
        /// <summary>
        /// Old key first, new key second, in the three Encrypt...Password methods. Both are
        /// strings, so reversed arguments compile.
        /// </summary>
        void EncryptImportConnectionsPassword(string oldSecurityKey, string newSecurityKey);
        void EncryptWebServicesPassword(string oldSecurityKey, string newSecurityKey);
        void EncryptSmtpEmailPassword(string oldSecurityKey, string newSecurityKey);
        /// <summary>
        /// Two session counts with no arguments; GetLoggedOnUserSessionCountForCategory at the end
        /// of the interface takes a category id.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        int GetLoggedOnUserSessionCount();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        int GetLoggedOnLimitedUserSessionCount();
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider);
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        void UnregisterTransformationServerInstance(string serviceUrl);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        TransformationServer GetTransformationServerInstance(TransServerNodeSyncType transServerNodeSyncType);
        /// <summary>
        /// Takes any ICollection of servers to leave out plus the sync type, so a caller can keep
        /// widening the exclusion list across repeated calls.
        /// </summary>
        TransformationServer GetTransformationServerInstanceWithListToExclude(ICollection<TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType);
        void RemoveTransformationServerInstance(String id);
        void AddRegularExpressions(IEnumerable<RegularExpression> regularExpressions, bool isImport);
        void UpdateProductVersion(string version);
        /// <summary>
        /// RetrieveCurrentExportDocumentId only reads the current value, while
        /// UpdateCurrentExportDocumentId also returns an int from the update; both use int.
        /// </summary>
        int RetrieveCurrentExportDocumentId();
        int UpdateCurrentExportDocumentId();
        WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter);
        WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter);
        /// <summary>
        /// numberToRetain is a short, so the most a caller can ask to keep is 32,767.
        /// </summary>
        BusinessRuleIdentityCollection GetBusinessRulesToDelete(short numberToRetain);
        BusinessRuleSummary GetBusinessRuleToDelete(string uniqueId);
        RegularExpression GetRegularExpression(RegularExpressionIdentity regularExpressionIdentity);
        /// <summary>
        /// The methods from here to GetRegularExpressions take StringCollections of ids and return
        /// full objects in batches, rather than one call per id.
        /// </summary>
        BusinessRuleCollection GetBusinessRuleByIdentities(StringCollection collection);
        SPPEntityDefinitionCollection GetEntityDefinitionsByIdentities(StringCollection identityCollection);
        FieldFormatterCollection GetFieldFormattersByIdentities(StringCollection identityCollection, bool isCompare);
        LookupCollection GetLookupsByIdentities(StringCollection identityCollection);
        NavigationMenuCollection GetNavigationMenusByIdentities(StringCollection collection);
        WorkAllocationRuleEntityCollection GetWorkAllocationRules(StringCollection workAllocationRuleIdCollection);
        ThreadPoolCollection GetThreadPools(StringCollection threadPoolsCollection);
        RegularExpressionCollection GetRegularExpressions(StringCollection regularExpressionIds);
        /// <summary>
        /// Failures are added one at a time, read through a filter, and deleted with no argument at
        /// all.
        /// </summary>
        void AddRetentionPolicyFailure(RetentionPolicyFailure retentionPolicyFailure);
        void DeleteRetentionPolicyFailures();
        RetentionPolicyFailureCollection GetRetentionPolicyFailures(RetentionPolicyFailureFilterCriteria filter);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Method")]
        RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes();
        /// <summary>
        /// GetLocalisedStrings works on one owner, and GetLocalisedStringsCollection takes a
        /// LocalisationIdentityCollection for several owners in one call.
        /// </summary>
        LocalisedStringCollection GetLocalisedStrings(LocalisationIdentity ownerIdentity);
        LocalisationStringsCollection GetLocalisedStringsCollection(LocalisationIdentityCollection ownerIdentityCollection);
        /// <summary>
        /// AddBaseLanguageLocalisationData takes a double version, while UpdateLocalisationData
        /// takes a language string instead of a version.
        /// </summary>
        void AddBaseLanguageLocalisationData(string ownerId, double version, LocalisedStringCollection localisedStringCollection);
        DotNetReferenceCollection GetDotNetReferencesByIdentities(StringCollection collection);
        void UpdateLocalisationData(string ownerId, string language, LocalisedStringCollection localisedStringCollection);
        /// <summary>
        /// Takes the ResourceIdentity making the change rather than the set of users affected.
        /// </summary>
        void ForceAllUsersToChangePasswordOnNextLogon(ResourceIdentity resource);
        void UpdateFederatedAuthenticationSetting(bool useFederatedAuthentication);
        void UpdateUpgradeTimestamp(string upgradeStamp);
        ServerSettingsSummary GetServerSettingsSummary(ServerSettingsFilter serverSettingsFilter);
        SPPEntityDefinitionIdentityCollection GetEntityIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
        FormatterIdentityCollection GetFormatterIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
        ValidatorIdentityCollection GetGlobalValidatorIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
        LookupIdentityCollection GetLookupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
        /// <summary>
        /// The CA1702 suppression keeps the compound HotKey cased as written.
        /// </summary>
        [SuppressMessage("Microsoft.Naming","CA1702:CompoundWordsShouldBeCasedCorrectly",MessageId ="HotKey",Justification = "ok")]
        void UpdateHotKeyMappings(ServerSettings serverSettings);
        /// <summary>
        /// Writes a key name and value pair; GetServerSettingsKey takes the same key name to read
        /// it back.
        /// </summary>
        void UpdateServerSettingsWithNewKey(string keyName, string keyValue);
        bool ArchiveWorkerTaskAlreadyExists();
        /// <summary>
        /// Takes a ProcessIdentity by value, while the CheckIf...Protected methods below take their
        /// identity by ref. With ref, the implementation can assign a different object to the
        /// caller's variable.
        /// </summary>
        bool CheckIfBusinessRuleProtected(ProcessIdentity processIdentity);
        /// <summary>
        /// Takes a collection of profile identities and returns the matching configurations in one
        /// batch.
        /// </summary>
        ScanVrsProfileCollection GetScanVrsProfilesConfiguration(ScanVrsProfileIdentityCollection vrsProfileIdentities);
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Needed")]
        bool CheckIfProcessProtected(ref ProcessIdentity processIdentity);
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Needed")]
        bool CheckIfFormProtected(ref FormIdentity formIdentity);
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Needed")]
        bool CheckIfFormTemplateProtected(ref FormTemplateIdentity formTemplateIdentity);
        /// <summary>
        /// Returns a Machine rather than void, so values set during registration can be taken from
        /// the result.
        /// </summary>
        Machine RegisterMachine(Machine machine, ServiceType serviceType);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method and not a property")]
        short GetMaxMachineId();
        /// <summary>
        /// Read through a resource and a category, and written one RuleLoggingConfig at a time.
        /// </summary>
        RuleLoggingConfigCollection GetLoggingConfig(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity);
        void UpdateLoggingConfig(RuleLoggingConfig logging);
        RuleLoggingStatus GetLoggingStatusForBusinessRule(string businessRuleId);
        BusinessRuleJobDetailsCollection GetBusinessRuleJobs(RuleLoggingConfig ruleLoggingConfig);
        /// <summary>
        /// Maps reference paths, together with a ComponentLoadType, to reference identities.
        /// </summary>
        DotNetReferenceIdentityCollection GetDotNetReferenceIdentitiesFromRefPathsAndType(StringCollection referencePaths, ComponentLoadType loadType);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        LatestImportConnections GetLatestImportConnections();
        /// <summary>
        /// The update takes no timestamp argument, and GetFormsInternalLastModifiedDate reads the
        /// stored DateTime back.
        /// </summary>
        void UpdateFormsInternalLastModifiedDate();
        [SuppressMessage("Microsoft.Design","CA1024:UsePropertiesWhereAppropriate",Justification = "ok")]
        DateTime GetFormsInternalLastModifiedDate();
        /// <summary>
        /// Recent items are read and saved per ResourceIdentity. DeleteRecentItems clears by
        /// resource, while DeleteRecentItem at the end removes one item by its RecentItemIdentity.
        /// </summary>
        RecentItemCollection GetRecentItems(ResourceIdentity resourceIdentity, RecentItemFilter recentItemFilter);
        void DeleteRecentItems(ResourceIdentity resourceIdentity);
        void SaveRecentItem(ResourceIdentity resourceIdentity, RecentItem recentItem);
        /// <summary>
        /// The bool comes first here, unlike most other methods, followed by the ServiceType and
        /// the machine name.
        /// </summary>
        void SetMachineStatus(bool isActive, ServiceType serviceType, string machineName);
        /// <summary>
        /// Flag order is isImport, then overwrite. The update has neither flag but has
        /// getRollbackLogData, defaulting to false.
        /// </summary>
        DocumentTypeCustomZoom AddDocumentTypeCustomZoom(DocumentTypeCustomZoom documentTypeCustomZoom, ResourceIdentity resourceIdentity, bool isImport, bool overwrite);
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "The default parameter is required here.")]
        DocumentTypeCustomZoom UpdateDocumentTypeCustomZoom(DocumentTypeCustomZoom documentTypeCustomZoom, ResourceIdentity resourceIdentity, bool getRollbackLogData = false);
        void DeleteDocumentTypeCustomZoom(string documentTypeId);
        DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string documentTypeId);
        /// <summary>
        /// Takes a List&lt;string&gt; of document type ids rather than the StringCollection that
        /// most batch methods in this interface use.
        /// </summary>
        List<DocumentTypeCustomZoom> GetMultipleDocumentTypeCustomZoom(List<string> documentTypeIds);
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom();
        SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(DocumentGroupFilter documentGroupFilter);
        WorkerTask GetWorkerTask(String taskId);
        FailedNonSystemTasksCollection GetFailedNonSystemTasks();
        /// <summary>
        /// Both take a NonSystemTasksFilter and return a bool.
        /// </summary>
        bool ActivateFailedNonSystemWorkerTask(NonSystemTasksFilter nonSystemTasksFilter);
        bool DeleteFailedNonSystemWorkerTasks(NonSystemTasksFilter nonSystemTasksFilter);        
        /// <summary>
        /// Returns the version as a double, the same type DeleteLocalisationStrings and
        /// AddBaseLanguageLocalisationData take.
        /// </summary>
        double GetLatestLocalisationVersion(LocalisationIdentity identity);
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Needed")]
        bool CheckIfCustomServiceProtected(ref ProcessIdentity processIdentity);

        /// <summary>
        /// The import source methods follow. UpdateImportSource takes the connection id as a
        /// separate string, and ActivateOrDeactivateImportSource needs both the connection and the
        /// source identity plus isActivate.
        /// </summary>
        MachineServiceCollection GetMachineServices(MachineServiceFilter machineServiceFilter);
        ImportSource GetImportSource(ImportSourceIdentity importSourceIdentity);
        ImportSource AddImportSource(ImportSource importSource, bool overwrite, bool isImport);
        ImportSource UpdateImportSource(ImportSource importSource, string importConnectionId, bool encryptPassword, bool overwrite, bool isImport);
        void ActivateOrDeactivateImportSource(ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity, bool isActivate, ResourceIdentity lastModifiedResource);
        void DeleteImportSource(ImportSourceIdentity importSourceIdentity);
        /// <summary>
        /// throwException defaults to true, as in GetBusinessRule.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required. deprecated rule")]
        BusinessDataVariableCollection GetBusinessData(BusinessRuleIdentity ruleIdentity, bool throwException = true);
        /// <summary>
        /// Takes typed AccessType and returns PermissionType, while
        /// GetAccessPermissionForCaptureProfile further down uses shorts for both.
        /// </summary>
        PermissionType GetAccessPermission(BusinessRuleIdentity ruleIdentity, string resourceId, AccessType accessType);
        BusinessRuleIdentity GetBusinessRuleIdentityForProcess(ProcessIdentity processIdentity);
        /// <summary>
        /// The three Filter...ByName methods take a name and a collection already held by the
        /// caller, and return an IEnumerable of matching summaries.
        /// </summary>
        IEnumerable<DocumentGroupSummary> FilterDocumentGroupByName(string searchItemName, DocumentGroupSummaryCollection collection);
        IEnumerable<FolderTypeSummary> FilterFolderTypeByName(string searchItemName, FolderTypeSummaryCollection collection);
        IEnumerable<ClassificationGroupSummary> FilterClassificationGroupByName(string searchItemName, ClassificationGroupSummaryCollection collection);
        TextCode GetTextCode(string textCodeID);
        /// <summary>
        /// localize has no default, so each caller chooses whether the value is localised.
        /// </summary>
        TextCode GetErrorCodeValueUsingTextCodeId(string textCodeId, bool localize);
        TextCodeCollection GetTextCodes(TextCodeFilter textCodeFilter);
        /// <summary>
        /// getRollbackLogData is required here, while UpdateDocumentTypeCustomZoom and
        /// UpdateServerVariable default it to false.
        /// </summary>
        TextCode UpdateTextCode(TextCode textCode, ResourceIdentity lastModifiedResource, bool overwrite, bool getRollbackLogData);
        /// <summary>
        /// Returns void; its only output is through the ref RollbackLog. Flag order is overwrite,
        /// then isImport, the same as SaveTextCodes.
        /// </summary>
        void AddTextCode(TextCode textCode, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport, ref RollbackLog rollbackLog);
        void DeleteTextCode(string textCodeId);
        /// <summary>
        /// AddRequestToken returns one token string and AddRequestTokens a StringCollection.
        /// DeleteRequestToken returns a bool for a single token.
        /// </summary>
        string AddRequestToken();
        StringCollection AddRequestTokens();
        bool DeleteRequestToken(string requestToken);
        /// <summary>
        /// The timeout is an int count of minutes; the same limit of 35,791 minutes applies if it
        /// is turned into milliseconds with int arithmetic.
        /// </summary>
        void DeleteRequestTokensExceededTimeout(int requestTokenTimeoutIntervalInMinutes);
        void SaveTextCodes(ResourceIdentity resourceIdentity, TextCodeCollection textCodes, bool overwrite, bool isImport, ref RollbackLog rollbackLog);
        CertificateSettings GetCertificateSettingsForWebService(WebServiceIdentity identity);
        void UpdateServerSettingsWithCustomProcesses(CustomSecureStorageProcesses customSecureStorageProcesses);
        void UpdateQuickAppProcessSettings(AllowedProcess allowedProcess, QuickAppProcessSettings quickAppProcessSettings, BusinessRuleIdentity associatedBusinessRule);
        bool DoesThemeExist(ThemeIdentity themeIdentity);
        bool DoesLookupNameAlreadyExist(LookupIdentity lookupIdentity, string categoryId);
        bool DoesReportingTagExist(ReportingTag reportingTag);
        /// <summary>
        /// The current time is passed in, so a caller controls the reference point, and the
        /// retention interval is a short.
        /// </summary>
        void UpdateInactiveMachinesBasedOnRetentionInterval(DateTime currentDateTime, short inactiveMachineRetentionInterval);
        /// <summary>
        /// Tokens are added per profile id, and DeleteCaptureProfileResourceAccessTokens removes
        /// them by the same profile id.
        /// </summary>
        void AddCaptureProfileAccessTokens(string profileId, ResourceAccessCollection resourceAccessTokens);
        /// <summary>
        /// Both checks take the same identity type: one reports on the version and the other on the
        /// name.
        /// </summary>
        bool BusinessRuleVersionExists(BusinessRuleIdentity businessRuleIdentity);
        bool BusinessRuleNameExists(BusinessRuleIdentity businessRuleIdentity);
        AzureBlobsCollection DeleteTimedOutOcrResults();
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this must be a method")]
        int GetOutstandingOcrWorkerTasks();
        bool DoesNavigationExist(NavigationMenuIdentity navigationMenuIdentity, string categoryId);
        void UpdateDocumentTypeRetentionPolicies();
        void DeleteCaptureProfileResourceAccessTokens(string profileId);
        /// <summary>
        /// Both the access type and the result are shorts, so callers must convert any enum values
        /// themselves.
        /// </summary>
        short GetAccessPermissionForCaptureProfile(string profileId, string resourceId, short accessType);
        /// <summary>
        /// History records are added and updated as whole objects but deleted through a
        /// JobScheduleIdentity.
        /// </summary>
        void AddDeploymentScheduleHistory(DeploymentScheduleHistory deploymentHistory);
        void UpdateDeploymentScheduleHistory(DeploymentScheduleHistory deploymentScheduleHistory);
        void DeleteDeploymentScheduleHistory(JobScheduleIdentity scheduleIdentity);
        /// <summary>
        /// verifyTimeoutPeriod has no default, so every caller states whether the timeout applies.
        /// </summary>
        bool IsDeploymentScheduleAlreadyRunning(JobScheduleIdentity scheduleIdentity, bool verifyTimeoutPeriod);
        /// <summary>
        /// Two bools come first, then the old key string; swapping the bools compiles silently.
        /// </summary>
        void UpdateUseSecurityKeyForResourcePasswords(bool useSecurityKeyForResourcePasswords, bool updateUseSecurityKeyValue, string oldSecurityKey);
        /// <summary>
        /// The status is an int here, while UpdateWorkerTaskStatus further down takes typed enums.
        /// </summary>
        void UpdateMonitorReportingTaskActiveStatus(int status);
        MonitorReportingCountCollection GetMonitorReportingCounts();
        int GetMonitorReportingCount();
        /// <summary>
        /// Returns an int rather than a bool, so it must be compared with a value before being used
        /// as a condition.
        /// </summary>
        int IsDailyThresholdExceeded();
        /// <summary>
        /// The parameter names are PascalCase, and named arguments must match them exactly, for
        /// example MaxSingleIncrease: 5, because C# names are case-sensitive.
        /// </summary>
        int IsConsecutiveIncreasesExceeded(int MaxSingleIncrease, short ConsecutiveIncreases);
        void AddMonitorReportingDetails(MonitorReportingCount monitorReportingCount);
        MonitorReportingCount GetMonitorReportingCountDetails();
        void DeleteMonitorReportingRecord();
        void UpdateWorkerTaskStatus(WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus);
        /// <summary>
        /// The settings are read and written as a single XML string, with no parsing in either
        /// signature.
        /// </summary>
        string GetCEBPMSettingsXml();
        void UpdateCEBPMSettings(string cebpmSettings);
        void DeleteRecentItem(RecentItemIdentity recentItemIdentity);
        int GetLoggedOnUserSessionCountForCategory(string categoryId);
    }
}
