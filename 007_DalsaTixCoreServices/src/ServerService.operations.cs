/*
 * Implements the server contract's operations as thin methods of the partial ServerService class.
 * Each method checks the caller's session through SessionValidator, passes its arguments to a
 * newly created reader, writer or helper, and returns that object's result unchanged. Read
 * operations need only a live session, write operations ask for AclType.System with
 * PermissionType.Write, and the methods that take no session id do no check at all. The
 * ResourceIdentity that validation returns is reused where the caller's identity must travel on:
 * it is stamped onto filters, recorded as last modifier, or handed to the writer. No state is kept
 * between calls here, and each method converts any exception, a rejected session included, into
 * the fault that ExceptionHandler.ProcessExceptionAsFault builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Document;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Tenants;
using DocumentFieldCollection = DalsaTix.Core.Model.Integration.DocumentFieldCollection;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The server operations of the contract that hand straight on to the server reader and writer.
    /// </summary>
    public partial class ServerService
    {
        /// <summary>
        /// Needs System write permission. The filter goes to the writer as given, so the writer
        /// alone decides which tasks the call acts on.
        /// </summary>
        public void ActivateFailedNonSystemTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter)
        {
            try
            {
                // Validate takes the id by ref, so afterwards the local sessionId holds whatever
                // value the validator left in it. Every write operation in this file passes the
                // same false flag with AclType.System and PermissionType.Write.
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().ActivateFailedNonSystemTasks(nonSystemTasksFilter);
            }
            catch (System.Exception ex)
            {
                // ProcessExceptionAsFault returns the exception to raise rather than raising it
                // itself. This throw replaces the original exception, so callers see only the
                // converted fault, whether the failure came from the session check or from the
                // writer.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Records the validated caller's Id as LastModifiedUser on the passed rule before the
        /// writer sees it, so any value the client put there is overwritten. The isFromImport and
        /// overwrite flags go through untouched, and the writer's validation data is returned as
        /// is.
        /// </summary>
        public ProcessImportItemValidationData AddBusinessRule(string sessionId, BusinessRule businessRule, bool isFromImport, bool overwrite)
        {
            try
            {
                businessRule.LastModifiedUser = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write).Id;
                return new ServerWriter().AddBusinessRule(businessRule, isFromImport, overwrite);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission and returns nothing, so a rejection by the writer reaches
        /// the caller only as a fault.
        /// </summary>
        public void AddServerGroup(string sessionId, Grouping group)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddServerGroup(group);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the VariableSummary that DeleteServerVariable and UpdateServerVariable also take.
        /// IsServerVariableInUse works from a VariableIdentity instead.
        /// </summary>
        public void AddServerVariable(string sessionId, VariableSummary variableSummaryEntity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddServerVariable(variableSummaryEntity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This is a read-only check. The one-argument Validate overload only asks for a live
        /// session, and the bool comes straight from the reader.
        /// </summary>
        public bool CheckAWDatabaseVersion(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().CheckAWDatabaseVersion();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method does not call IsAddInInUse first. A caller that wants that check must call
        /// it before deleting.
        /// </summary>
        public void DeleteAddIn(string sessionId, AddInIdentity addInRefEntity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteAddIn(addInRefEntity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the writer's bool unchanged. The code goes on as a raw string, with no trimming
        /// or null check in this method.
        /// </summary>
        public bool DeleteCurrencyCode(string sessionId, string currencyCode)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().DeleteCurrencyCode(currencyCode);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the same DotNetReferenceIdentity that GetDotNetReference reads by, so a reference
        /// can be fetched and then deleted with one identity object.
        /// </summary>
        public void DeleteDotNetReference(string sessionId, DotNetReferenceIdentity reference)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteDotNetReference(reference);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Unlike most deletes here, this one returns the writer's bool instead of returning void.
        /// </summary>
        public bool DeleteEntityDefinition(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().DeleteEntityDefinition(entityDefinitionIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Uses the same NonSystemTasksFilter type as ActivateFailedNonSystemTasks, so one filter
        /// can select the tasks for either call.
        /// </summary>
        public void DeleteFailedNonSystemWorkerTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteFailedNonSystemWorkerTasks(nonSystemTasksFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes an identity of the type that GetImportConnections returns items of, so an identity
        /// from that list can be passed straight in.
        /// </summary>
        public void DeleteImportConnection(string sessionId, ImportConnectionIdentity importConnectionIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteImportConnection(importConnectionIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the writer's bool. The matching GetLookup further down takes no session id at
        /// all.
        /// </summary>
        public bool DeleteLookup(string sessionId, LookupIdentity lookupIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().DeleteLookup(lookupIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the whole NoteType rather than an identity. The writer reads whichever of its
        /// fields it needs.
        /// </summary>
        public void DeleteNoteType(string sessionId, NoteType noteType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteNoteType(noteType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes a RegularExpressionIdentity, while UpdateRegularExpression and
        /// AddRegularExpression take the full RegularExpression.
        /// </summary>
        public void DeleteRegularExpression(string sessionId, RegularExpressionIdentity identity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteRegularExpression(identity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no argument, so the writer alone decides the scope of what is removed.
        /// </summary>
        public void DeleteReportingStagingData(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteReportingStagingData();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The interval goes on unchecked, so zero or a negative value is not rejected here. This
        /// cleanup needs System write permission, although the AddRequestToken calls that create
        /// tokens need no session.
        /// </summary>
        public void DeleteRequestTokensExceededTimeout(string sessionId, int requestTokenTimeoutIntervalInMinutes)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteRequestTokensExceededTimeout(requestTokenTimeoutIntervalInMinutes);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the same Grouping type as AddServerGroup.
        /// </summary>
        public void DeleteServerGroup(string sessionId, Grouping entity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteServerGroup(entity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission. Any in-use check has to be made separately through
        /// IsServerVariableInUse.
        /// </summary>
        public void DeleteServerVariable(string sessionId, VariableSummary variableSummaryEntity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteServerVariable(variableSummaryEntity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the text code's string id, the same key that GetTextCode reads by.
        /// </summary>
        public void DeleteTextCode(string sessionId, string textCodeID)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteTextCode(textCodeID);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no argument, so what counts as timed out is decided by the writer.
        /// </summary>
        public void DeleteTimedOutOcrResults(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteTimedOutOcrResults();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission. IsWebServiceInUse, further down, can be asked first with
        /// the same identity type.
        /// </summary>
        public void DeleteWebServiceIdentity(string sessionId, WebServiceIdentity webServiceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteWebServiceIdentity(webServiceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session, and the reader's bool is returned unchanged.
        /// </summary>
        public bool DoesBusinessRuleExist(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().DoesBusinessRuleExist(businessRuleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The category goes with the identity to the reader, so the existence check is made
        /// against both values.
        /// </summary>
        public bool DoesWebServiceNameExist(string sessionId, WebServiceIdentity webServiceIdentity, CategoryIdentity category)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().DoesWebServiceNameExist(webServiceIdentity, category);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The ResourceIdentity comes from the client argument and is handed to the writer. The
        /// identity that Validate returns is discarded here.
        /// </summary>
        public void EditWebService(string sessionId, WebService webService, ResourceIdentity resource)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().EditWebService(webService, resource);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// An export, but it only reads, so a live session without write permission is enough.
        /// </summary>
        public ExportedLocalisationStringsCollection ExportLocalisationStrings(string sessionId, LocalisationIdentityCollection localisationIdentityCollection)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().ExportLocalisationStrings(localisationIdentityCollection);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's collection unchanged, with no filter argument.
        /// </summary>
        public AddInCollection GetAddInCollection(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetAddInCollection();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no filter. GetIdFromNoteType and GetNoteTypeFromId look up single entries.
        /// </summary>
        public NoteTypeCollection GetAllNoteTypes(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetAllNoteTypes();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments, while GetBusinessRules narrows the list by its flag and rule type.
        /// </summary>
        public BusinessRuleCollection GetAllRules(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetAllRules();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The parameter carries a BarcodePatchcodeProfileIdentity whatever its name says, and that
        /// identity is what the reader receives.
        /// </summary>
        public BarcodePatchcodeProfile GetBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfileIdentity separationProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBarcodePatchcodeProfile(separationProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's result, which need not be the object passed in. GetServerIdentity
        /// and the other methods below that return their own argument work differently.
        /// </summary>
        public BusinessRuleIdentity GetBusinessRuleIdentity(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBusinessRuleIdentity(businessRuleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Looks the rule up by its uniqueId string rather than by a BusinessRuleIdentity.
        /// </summary>
        public BusinessRuleSummary GetBusinessRuleToDelete(string sessionId, string uniqueId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBusinessRuleToDelete(uniqueId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Both allRules and ruleType pass to the reader unchanged. Which one takes priority is
        /// decided there.
        /// </summary>
        public BusinessRuleCollection GetBusinessRules(string sessionId, bool allRules, RuleType ruleType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBusinessRules(allRules, ruleType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Stamps the caller's identity onto the filter with no null check. A null filter therefore
        /// raises a NullReferenceException, which the catch turns into a fault like any other.
        /// </summary>
        public BusinessRuleCollection GetBusinessRulesByCategory(string sessionId, BusinessRuleFilter businessRuleFilter)
        {
            try
            {
                businessRuleFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBusinessRulesByCategory(businessRuleFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads by the same raw string key that DeleteCurrencyCode uses.
        /// </summary>
        public CurrencyCode GetCurrencyCode(string sessionId, string currencyCode)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetCurrencyCode(currencyCode);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session, and the reader's string comes back as is.
        /// </summary>
        public string GetDefaultScriptProgId(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetDefaultScriptProgId();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// History is keyed by a JobScheduleIdentity, the type also used by IsJobScheduleLocked and
        /// GetJobScheduleDetails.
        /// </summary>
        public DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(string sessionId, JobScheduleIdentity jobScheduleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetDeploymentScheduleHistory(jobScheduleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the profile itself. GetDocumentConversionProfileAssociations, further down,
        /// reads its associations through ProcessReader.
        /// </summary>
        public DocumentConversionProfile GetDocConversionProfile(string sessionId, DocumentConversionProfileIdentity profileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetDocConversionProfile(profileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads a single reference by the same identity type that DeleteDotNetReference takes.
        /// </summary>
        public DotNetReference GetDotNetReference(string sessionId, DotNetReferenceIdentity referenceInfo)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetDotNetReference(referenceInfo);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Stamps the caller's identity onto the filter without a null check, so a null filter
        /// fails here and surfaces as a fault.
        /// </summary>
        public DotNetReferenceCollection GetDotNetReferences(string sessionId, DotNetReferenceFilter dotNetReferenceFilter)
        {
            try
            {
                dotNetReferenceFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetDotNetReferences(dotNetReferenceFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Declares System.String, which is the same type as string, for the session id.
        /// </summary>
        public KnownServerCollection GetEngineList(String sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetEngineList();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The dataFormat and language arguments reach the reader untouched, and no default is
        /// filled in here.
        /// </summary>
        public SPPEntityDefinition GetEntityDefinition(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity, DataFormat dataFormat, string language)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetEntityDefinition(entityDefinitionIdentity, dataFormat, language);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's identity, which may differ from the object passed in.
        /// </summary>
        public SPPEntityDefinitionIdentity GetEntityDefinitionIdentity(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetEntityDefinitionIdentity(entityDefinitionIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The identity collection returned here is the type that GetEntityDefinitionsList accepts,
        /// so the two calls chain from a list of identities to full definitions.
        /// </summary>
        public SPPEntityDefinitionIdentityCollection GetEntityDefinitions(String sessionId, EntityFilter entityFilter)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // The stamp is skipped for a null filter, so the reader receives null unchanged.
                // The caller's identity travels only on a filter that exists.
                if (entityFilter != null)
                {
                    entityFilter.ResourceIdentity = resourceIdentity;
                }

                return new ServerReader().GetEntityDefinitions(entityFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Turns a collection of identities, such as the one from GetEntityDefinitions, into the
        /// full definitions.
        /// </summary>
        public SPPEntityDefinitionCollection GetEntityDefinitionsList(string sessionId, SPPEntityDefinitionIdentityCollection entityDefinitionsIdentities)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetEntityDefinitionsList(entityDefinitionsIdentities);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The exception code goes to the reader as a raw string.
        /// </summary>
        public CustomExceptionSummary GetExceptionMap(string sessionId, string exceptionCode)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetExceptionMap(exceptionCode);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The filter is passed through without being stamped, unlike the filters in
        /// GetBusinessRulesByCategory and GetDotNetReferences.
        /// </summary>
        public ProcessExceptionCollection GetExceptions(string sessionId, ExceptionFilter exceptionFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetExceptions(exceptionFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no filter, unlike the activate and delete operations that take a
        /// NonSystemTasksFilter.
        /// </summary>
        public FailedNonSystemTasksCollection GetFailedNonSystemTasks(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetFailedNonSystemTasks();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments, and the reader's settings object is returned as is.
        /// </summary>
        public GenAIControlStyleSettings GetGenAIControlStyleSettings(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetGenAIControlStyleSettings();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The reader receives scriptName under this method's name. No mapping happens here.
        /// </summary>
        public string GetHeaderScriptForProgId(string sessionId, string scriptName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetHeaderScriptForProgId(scriptName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Both this method and GetNoteTypeFromId take and return a NoteType. Which fields each
        /// reads and fills is decided by the reader.
        /// </summary>
        public NoteType GetIdFromNoteType(string sessionId, NoteType noteType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetIdFromNoteType(noteType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns identities only. GetImportSource and GetLatestImportConnections give fuller
        /// data.
        /// </summary>
        public ImportConnectionIdentityCollection GetImportConnections(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetImportConnections();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads a single source by its ImportSourceIdentity.
        /// </summary>
        public ImportSource GetImportSource(string sessionId, ImportSourceIdentity importSourceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetImportSource(importSourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's short unchanged. Its values are not interpreted here.
        /// </summary>
        public short GetInstallationType(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetInstallationType();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's DateTime as is, with no conversion of time zone or kind in this
        /// method.
        /// </summary>
        public DateTime GetLastMonitorRuntime(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetLastMonitorRuntime();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session, and takes no arguments.
        /// </summary>
        public LatestImportConnections GetLatestImportConnections(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetLatestImportConnections();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns strings for a single LocalisationIdentity, while ExportLocalisationStrings takes
        /// a collection.
        /// </summary>
        public LocalisationStringsCollection GetLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetLocalisationStrings(localisationIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The server id is forwarded as a raw string.
        /// </summary>
        public String GetLocation(string sessionId, string serverId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetLocation(serverId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The filter reaches the reader without the caller's identity being stamped on it.
        /// </summary>
        public MachineServiceCollection GetMachineServices(string sessionId, MachineServiceFilter machineServiceFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetMachineServices(machineServiceFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments, and the reader's MonitorSettings are returned unchanged.
        /// </summary>
        public MonitorSettings GetMonitorInfo(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetMonitorInfo();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments, and the counts collection comes straight from the reader.
        /// </summary>
        public MonitorReportingCountCollection GetMonitorReportingCounts(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetMonitorReportingCounts();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session.
        /// </summary>
        public NavigationControlCollection GetNavigationControls(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetNavigationControls();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The getConfiguredLanguages flag passes to the reader unchanged.
        /// </summary>
        public NavigationMenu GetNavigationMenu(string sessionId, NavigationMenuIdentity navigationMenuIdentity, bool getConfiguredLanguages)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetNavigationMenu(navigationMenuIdentity, getConfiguredLanguages);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// A null filter skips the stamp below and reaches the reader as null. The identities
        /// returned here are the input type of GetNavigationMenus2.
        /// </summary>
        public NavigationMenuIdentityCollection GetNavigationMenus(string sessionId, NavigationMenuFilter navigationMenuFilter)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                if (navigationMenuFilter != null)
                {
                    navigationMenuFilter.ResourceIdentity = resourceIdentity;
                }

                return new ServerReader().GetNavigationMenus(navigationMenuFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Turns a NavigationMenuIdentityCollection, such as the one GetNavigationMenus returns,
        /// into full menus.
        /// </summary>
        public NavigationMenuCollection GetNavigationMenus2(string sessionId, NavigationMenuIdentityCollection navigationMenus)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetNavigationMenus2(navigationMenus);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The language argument goes straight to the reader.
        /// </summary>
        public ScriptingLanguageCollection GetNormalScriptLanguages(string sessionId, ScriptLanguage language)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetNormalScriptLanguages(language);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Pairs with GetIdFromNoteType: both take and return a NoteType, and the reader fills in
        /// the lookup result.
        /// </summary>
        public NoteType GetNoteTypeFromId(string sessionId, NoteType noteType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetNoteTypeFromId(noteType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's int count as is.
        /// </summary>
        public int GetOutstandingOcrWorkerTasks(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetOutstandingOcrWorkerTasks();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the profile itself, while GetPdfGenerationProfileAssociations reads its
        /// associations through ProcessReader.
        /// </summary>
        public PdfGenerationProfile GetPdfGenerationProfile(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetPdfGenerationProfile(pdfGenerationProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// DeleteBusinessRule makes this same reader call to fill in the process id and version
        /// before it deletes.
        /// </summary>
        public ProcessIdentity GetProcessIdentityForBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetProcessIdentityForBusinessRule(businessRuleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session.
        /// </summary>
        public string GetProductDatabaseVersion(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetProductDatabaseVersion();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The filter passes through unstamped. DeleteProtectedItem takes a summary of the type
        /// that this collection holds.
        /// </summary>
        public ProtectedItemSummaryCollection GetProtectedItems(string sessionId, ProtectedItemFilter protectedItemFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetProtectedItems(protectedItemFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The serverRef flag goes straight to the reader, which decides which list it selects.
        /// </summary>
        public StringCollection GetReferences(string sessionId, bool serverRef)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetReferences(serverRef);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads a single expression by the identity type that DeleteRegularExpression also takes.
        /// </summary>
        public RegularExpression GetRegularExpression(string sessionId, RegularExpressionIdentity regularExpressionIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetRegularExpression(regularExpressionIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no filter, and returns every expression the reader yields.
        /// </summary>
        public RegularExpressionCollection GetRegularExpressions(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetRegularExpressions();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments.
        /// </summary>
        public RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetRetentionPolicyFailureTypes();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The filter criteria reach the reader unchanged.
        /// </summary>
        public RetentionPolicyFailureCollection GetRetentionPolicyFailures(string sessionId, RetentionPolicyFailureFilterCriteria filter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetRetentionPolicyFailures(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's version string.
        /// </summary>
        public string GetSPPVersion(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSPPVersion();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads a single profile by its identity.
        /// </summary>
        public ScanVrsProfile GetScanVrsProfile(string sessionId, ScanVrsProfileIdentity profileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetScanVrsProfile(profileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments, whereas GetNormalScriptLanguages takes a language.
        /// </summary>
        public ScriptLanguageCollection GetScriptEngineList(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetScriptEngineList();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the profile itself. GetSeparationProfileAssociations reads its associations
        /// separately.
        /// </summary>
        public SeparationProfile GetSeparationProfile(string sessionId, SeparationProfileIdentity separationProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSeparationProfile(separationProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads the groupings for the given server identity.
        /// </summary>
        public GroupingCollection GetServerEntities(string sessionId, ServerIdentity serverIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetServerEntities(serverIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// GetServerId2, further down, makes the same reader call without any session check.
        /// </summary>
        public string GetServerId(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetServerId();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The variable id goes on as a raw string, and the reader's Variable is returned.
        /// </summary>
        public Variable GetServerVariableValue(string sessionId, String variableId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetServerVariableValue(variableId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns void, so its only output is whatever the reader changes on the passed collection
        /// object.
        /// </summary>
        public void GetServerVariablesValues(string sessionId, VariableCollection variableCollection)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new ServerReader().GetServerVariablesValues(variableCollection);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's int as is.
        /// </summary>
        public int GetSessionTimeoutIntervalInMinutes(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSessionTimeoutIntervalInMinutes();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads by the jobId string.
        /// </summary>
        public Sharepoint GetSharePointEntity(string sessionId, string jobId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSharePointEntity(jobId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session, not System write permission.
        /// </summary>
        public string GetSystemSessionId(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSystemSessionId();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads the settings for a single worker task identity.
        /// </summary>
        public SystemTaskSettings GetSystemTaskSettings(string sessionId, WorkerTaskIdentity identity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSystemTaskSettings(identity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns summaries of the type that UpdateSystemTaskSettings accepts back.
        /// </summary>
        public WorkerTaskSummaryCollection GetSystemTasks(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetSystemTasks();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads by the same string id that DeleteTextCode takes.
        /// </summary>
        public TextCode GetTextCode(string sessionId, string textCodeID)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetTextCode(textCodeID);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The filter passes through without a stamp.
        /// </summary>
        public TextCodeCollection GetTextCodes(string sessionId, TextCodeFilter coreTextCodeFilter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetTextCodes(coreTextCodeFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns every pool, while GetThreadPoolsOfType narrows the result by ThreadPoolType.
        /// </summary>
        public ThreadPoolCollection GetThreadPools(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetThreadPools();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The pool type passes to the reader unchanged.
        /// </summary>
        public ThreadPoolCollection GetThreadPoolsOfType(string sessionId, ThreadPoolType threadPoolType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetThreadPoolsOfType(threadPoolType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads by identity with a session check. GetWebServiceReference, further down, reads by
        /// identity with no session and has a decrypt flag.
        /// </summary>
        public WebService GetWebService(string sessionId, WebServiceIdentity webServiceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWebService(webServiceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The name and category strings go to the reader unchanged.
        /// </summary>
        public WebService GetWebServiceDetailsUsingNameAndCategory(string sessionId, String name, String categoryName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWebServiceDetailsUsingNameAndCategory(name, categoryName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's identity, which need not be the object passed in.
        /// </summary>
        public WebServiceIdentity GetWebServiceIdentity(string sessionId, WebServiceIdentity webService)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWebServiceIdentity(webService);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Stamps the caller's identity onto the filter with no null check, so a null filter
        /// surfaces as a fault.
        /// </summary>
        public WebServiceCollection GetWebServiceReferences(string sessionId, WebServiceReferenceFilter webServiceReferenceFilter)
        {
            try
            {
                webServiceReferenceFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWebServiceReferences(webServiceReferenceFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no filter.
        /// </summary>
        public WebServiceCollection GetWebServices(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWebServices();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments.
        /// </summary>
        public WorkAllocationAlgorithm GetWorkAllocationAlgorithm(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWorkAllocationAlgorithm();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments.
        /// </summary>
        public WorkAllocationProtocol GetWorkAllocationProtocol(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWorkAllocationProtocol();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Both the process summary and the queue identity go on to the reader.
        /// </summary>
        public ProcessDetailCollection GetWorkQueueAssociatedMapVersions(string sessionId, ProcessSummary processSummary, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWorkQueueAssociatedMapVersions(processSummary, workQueueDefinitionIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Maps a process identity to the identity of its work queue, as returned by the reader.
        /// </summary>
        public WorkQueueDefinitionIdentity GetWorkQueueForCase(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetWorkQueueForCase(processIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session. DeleteAddIn does not call this method itself.
        /// </summary>
        public bool IsAddInInUse(string sessionId, AddInIdentity addInIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsAddInInUse(addInIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes the whole AlertDefinition to the reader for the existence check.
        /// </summary>
        public bool IsBusinessAlertExists(string sessionId, AlertDefinition alertDefinition)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsBusinessAlertExists(alertDefinition);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes the whole EventDefinition, the type that ModifyEventDefinition also takes.
        /// </summary>
        public bool IsBusinessEventExists(string sessionId, EventDefinition eventDefinition)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsBusinessEventExists(eventDefinition);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session, and the reader's bool is returned unchanged.
        /// </summary>
        public bool IsBusinessRuleInUse(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsBusinessRuleInUse(businessRuleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes the whole TargetDefinition, the type that ModifyTargetDefinition also takes.
        /// </summary>
        public bool IsBusinessTargetExists(string sessionId, TargetDefinition targetDefinition)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsBusinessTargetExists(targetDefinition);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a ResourceIdentity rather than a bool. What it holds for an unlocked schedule is
        /// decided by the reader.
        /// </summary>
        public ResourceIdentity IsJobScheduleLocked(string sessionId, JobScheduleIdentity scheduleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsJobScheduleLocked(scheduleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes a VariableIdentity, while the server variable writes take a VariableSummary.
        /// </summary>
        public bool IsServerVariableInUse(string sessionId, VariableIdentity variableIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsServerVariableInUse(variableIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission. The lock is taken for the given resource or, failing
        /// that, for the caller.
        /// </summary>
        public void LockSchedule(string sessionId, string resourceId, string scheduleId)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // Null or empty resourceId falls back to the validated caller's Id. For example,
                // "" locks the schedule for the caller, while "r1" locks it for "r1" as given.
                new ServerWriter().LockSchedule(string.IsNullOrEmpty(resourceId) ? resourceIdentity.Id : resourceId, scheduleId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The page size goes on unchecked, so zero or a negative value is not rejected here.
        /// </summary>
        public JobSchedules RetrieveSchedulePage(string sessionId, JobScheduleIdentity jobSchedulerIdentity, int pageSize)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().RetrieveSchedulePage(jobSchedulerIdentity, pageSize);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission. GetSecurityKeyUsingCustomProcess reads with a process
        /// template.
        /// </summary>
        public void SaveCustomSecurityStorageSettings(string sessionId, CustomSecureStorageProcesses customSecureStorageProcesses)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().SaveCustomSecurityStorageSettings(customSecureStorageProcesses);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the reader's results for the given search item.
        /// </summary>
        public SearchItemResultCollection SearchItems(string sessionId, SearchItem searchItem)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().SearchItems(searchItem);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes an int business rule id and returns the reader's string.
        /// </summary>
        public string SelectUniqueGuidFromId(string sessionId, int businessRuleId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().SelectUniqueGuidFromId(businessRuleId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Uses the same fallback as LockSchedule, and force goes to the writer unchanged.
        /// </summary>
        public void UnlockSchedule(string sessionId, string resourceId, string scheduleId, bool force)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // For example, a null resourceId unlocks for the caller's own Id, while "r1"
                // unlocks for "r1", with force deciding in the writer.
                new ServerWriter().UnlockSchedule(string.IsNullOrEmpty(resourceId) ? resourceIdentity.Id : resourceId, scheduleId, force);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes one of two paths. A rule with logic outcomes is rebuilt through LogicRuleConvertor
        /// and returned without a ServerWriter call, while any other rule goes to the writer with
        /// revert. The validated identity is kept for the converter.
        /// </summary>
        public BusinessRule UpdateBusinessRule(string sessionId, bool revert, BusinessRule businessRule)
        {
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);

                // The SDK's rule always carries WIP data (028 BusinessRule makes it empty, and a read fills it only from a rule's WIP
                // data), which 017 stores in place of the release data: empty WIP data is none, as 017's own caller hands null for it.
                if (businessRule.WIPRuleData != null && (businessRule.WIPRuleData.Inputs?.Count ?? 0) == 0 && (businessRule.WIPRuleData.Outcomes?.Count ?? 0) == 0)
                {
                    // For example, WIP data with null Inputs and an empty Outcomes gives 0 and 0
                    // and is cleared. WIP data with one input and no outcomes is kept.
                    businessRule.WIPRuleData = null;
                }

                // A logic rule (its outcomes) is the process that LogicRuleConvertor builds when it is added or imported: an update
                // builds it again as the rule's next released version, whose save writes the rule's row.
                BusinessRuleData data = businessRule.WIPRuleData ?? businessRule.ReleaseRuleData;
                // When the WIP data was cleared above, data falls back to ReleaseRuleData. A null
                // data, or one with no outcomes, counts as 0 and goes to the writer path.
                if ((data?.Outcomes?.Count ?? 0) > 0)
                {
                    // The converter reads the rule's own calculations, which a rule read back (028 BusinessRuleData) has none of.
                    data.BusinessRuleCalculations = data.BusinessRuleCalculations ?? new BusinessRuleCalculationCollection();
                    // The chosen data becomes the release data, so the converter reads the same
                    // outcomes that the test above found.
                    businessRule.ReleaseRuleData = data;
                    // Floors the identity's version and adds one, writing the result to both
                    // version fields. For example, 2.4 becomes 3 and 3 becomes 4.
                    businessRule.Version = businessRule.Identity.Version = Math.Floor(businessRule.Identity.Version) + 1;
                    // The converter is given the validated caller's identity together with the
                    // updated rule.
                    new DalsaTix.Core.Upgrade.LogicRuleConvertor(businessRule, resource).ConvertLogicRule();
                    // Returns the same rule object the caller passed in, changed above. revert
                    // plays no part on this path.
                    return businessRule;
                }

                // Only rules without logic outcomes reach here, with revert and the rule as given
                // apart from any cleared WIP data.
                return new ServerWriter().UpdateBusinessRule(revert, businessRule);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The flag goes on as given.
        /// </summary>
        public void UpdateFederatedAuthenticationSetting(string sessionId, bool useFederatedAuthentication)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateFederatedAuthenticationSetting(useFederatedAuthentication);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no arguments beyond the session.
        /// </summary>
        public void UpdateFlowBusinessRuleVersion(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateFlowBusinessRuleVersion();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The three arguments go on to the writer together.
        /// </summary>
        public void UpdateQuickAppProcessSettings(string sessionId, AllowedProcess allowedProcess, QuickAppProcessSettings quickAppProcessSettings, BusinessRuleIdentity associatedBusinessRule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateQuickAppProcessSettings(allowedProcess, quickAppProcessSettings, associatedBusinessRule);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the full expression. The identity for deletion is a separate type.
        /// </summary>
        public void UpdateRegularExpression(string sessionId, RegularExpression expressionToUpdate)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateRegularExpression(expressionToUpdate);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the full definition, unlike DeleteEntityDefinition, which takes an identity.
        /// </summary>
        public void UpdateServerEntity(string sessionId, SPPEntityDefinition entityDefinition)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateServerEntity(entityDefinition);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the same VariableSummary type as the add and delete operations.
        /// </summary>
        public void UpdateServerVariable(string sessionId, VariableSummary variableSummary)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateServerVariable(variableSummary);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a single level. UpdateSkillLevels loops this same writer call over a collection.
        /// </summary>
        public void UpdateSkillLevel(string sessionId, SkillLevel skillLevel, bool overwrite)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateSkillLevel(skillLevel, overwrite);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes a WorkerTaskSummary, the item type of GetSystemTasks.
        /// </summary>
        public void UpdateSystemTaskSettings(string sessionId, WorkerTaskSummary systemTaskSettings)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateSystemTaskSettings(systemTaskSettings);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The validated identity is handed to the writer alongside the text code.
        /// </summary>
        public void AddTextCode(string sessionId, TextCode coreTextCode)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddTextCode(coreTextCode, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The category and the validated identity go with the menu identity to the writer.
        /// </summary>
        public void DeleteNavigationMenu(string sessionId, NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteNavigationMenu(navigationMenuIdentity, categoryIdentity, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The writer receives the validated identity first, then the item.
        /// </summary>
        public void DeleteProtectedItem(string sessionId, ProtectedItemSummary itemToDelete)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteProtectedItem(resourceIdentity, itemToDelete);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no argument beyond the session. The validated identity is the only input the
        /// writer receives.
        /// </summary>
        public void DeleteRecentItems(string sessionId)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteRecentItems(resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission, and the validated identity is the writer's only input.
        /// </summary>
        public void ForceAllUsersToChangePasswordOnNextLogon(string sessionId)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().ForceAllUsersToChangePasswordOnNextLogon(resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The identity is passed beside the filter rather than stamped onto it.
        /// </summary>
        public RecentItemCollection GetRecentItems(string sessionId, RecentItemFilter recentItemFilter)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetRecentItems(resourceIdentity, recentItemFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    

        /// <summary>
        /// Routed to VariableWriter rather than ServerWriter. isImport passes through.
        /// </summary>
        public void AddSessionVariable(string sessionId, SessionVariable sessionVariable, bool isImport)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Variables.VariableWriter().AddSessionVariable(sessionVariable, isImport);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Routed to VariableWriter and keyed by SessionVariableIdentity.
        /// </summary>
        public void DeleteSessionVariable(string sessionId, SessionVariableIdentity sessionVariableIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Variables.VariableWriter().DeleteSessionVariable(sessionVariableIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through AuditReader.
        /// </summary>
        public AuditTypeCollection GetAuditEntryTypes(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Audit.AuditReader().GetAuditEntryTypes();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Associations come from ProcessReader, not ServerReader.
        /// </summary>
        public BarcodePatchcodeProfileAssociations GetBarcodePatchcodeProfileAssociations(string sessionId, BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Processes.ProcessReader().GetBarcodePatchcodeProfileAssociations(barcodePatchcodeProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through ProcessReader.
        /// </summary>
        public DocumentConversionProfileAssociations GetDocumentConversionProfileAssociations(string sessionId, DocumentConversionProfileIdentity docConversionProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Processes.ProcessReader().GetDocumentConversionProfileAssociations(docConversionProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through TenantReader.
        /// </summary>
        public MessageConnectorPool GetMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Tenants.TenantReader().GetMessageConnectorPool(poolIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The identities returned here are the input type of GetMessageConnectorPool.
        /// </summary>
        public MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Tenants.TenantReader().GetMessageConnectorPoolIdentities();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through ProcessReader.
        /// </summary>
        public PdfGenerationProfileAssociations GetPdfGenerationProfileAssociations(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Processes.ProcessReader().GetPdfGenerationProfileAssociations(pdfGenerationProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through ProcessReader.
        /// </summary>
        public SeparationProfileAssociations GetSeparationProfileAssociations(string sessionId, SeparationProfileIdentity separationProfileIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Processes.ProcessReader().GetSeparationProfileAssociations(separationProfileIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through VariableReader.
        /// </summary>
        public VariableAssociationCollection GetServerVariableAssociations(string sessionId, VariableIdentity variableIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Variables.VariableReader().GetServerVariableAssociations(variableIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// A null filter skips the stamp and reaches VariableReader as null. Any other filter
        /// carries the caller's identity.
        /// </summary>
        public SessionVariableCollection GetSessionVariables(string sessionId, SessionVariableFilter sessionVariableFilter)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                if (sessionVariableFilter != null)
                {
                    sessionVariableFilter.ResourceIdentity = resourceIdentity;
                }

                return new DalsaTix.Core.Variables.VariableReader().GetSessionVariables(sessionVariableFilter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through VariableReader, by variable identity.
        /// </summary>
        public VariableScope GetVariableOwnerType(string sessionId, VariableIdentity variableIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Variables.VariableReader().GetVariableOwnerType(variableIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no argument, so AuditWriter decides the scope of the removal.
        /// </summary>
        public void RemoveAllAuditLogEntries(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Audit.AuditWriter().RemoveAllAuditLogEntries();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no argument beyond the session.
        /// </summary>
        public void RemoveAllCompletedJobs(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Jobs.JobWriter().RemoveAllCompletedJobs();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The dates go on unchecked, so a fromDate later than toDate is not rejected here.
        /// </summary>
        public void RemoveAuditLogEntries(string sessionId, AuditEntryType auditType, DateTime fromDate, DateTime toDate)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Audit.AuditWriter().RemoveAuditLogEntries(auditType, fromDate, toDate);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The date range passes unchecked to JobWriter.
        /// </summary>
        public void RemoveCompletedJobs(string sessionId, DateTime dateFrom, DateTime dateTo)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Jobs.JobWriter().RemoveCompletedJobs(dateFrom, dateTo);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Routed to VariableWriter. isImport passes through as in AddSessionVariable.
        /// </summary>
        public void UpdateSessionVariable(string sessionId, SessionVariable sessionVariable, bool isImport)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Variables.VariableWriter().UpdateSessionVariable(sessionVariable, isImport);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission. The code and server name go to ProductLicenseHelper.
        /// </summary>
        public void ActivateProductLicense(string sessionId, string activationCode, string serverName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Licensing.ProductLicenseHelper().ActivateProductLicense(activationCode, serverName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// All four values go to ProductLicenseHelper unchanged.
        /// </summary>
        public void ActivateProductLicenseAutomatically(string sessionId, string serialNumber, string productCode, string machineId, string serverName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new DalsaTix.Core.Licensing.ProductLicenseHelper().ActivateProductLicenseAutomatically(serialNumber, productCode, machineId, serverName);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id and does no validation. Its result comes straight from the writer.
        /// </summary>
        public string AddRequestToken()
        {
            try
            {
                return new ServerWriter().AddRequestToken();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id, like AddRequestToken, and returns the writer's collection.
        /// </summary>
        public StringCollection AddRequestTokens()
        {
            try
            {
                return new ServerWriter().AddRequestTokens();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. The writer's bool is returned as is.
        /// </summary>
        public bool DeleteRequestToken(string requestToken)
        {
            try
            {
                return new ServerWriter().DeleteRequestToken(requestToken);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. The web service goes straight to the writer.
        /// </summary>
        public void EditWebServiceReference(WebService webService)
        {
            try
            {
                new ServerWriter().EditWebServiceReference(webService);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs System write permission even though it only generates a payload.
        /// </summary>
        public DalsaTix.Core.Model.Server.JsonPayload GenerateSdkJsonPayload(string sessionId, ClrComponentMethod componentMethod)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new DalsaTix.Core.JsonPayload.JsonPayloadGenerator().GenerateSdkJsonPayload(componentMethod);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The method name and rule identity go on to JsonPayloadGenerator.
        /// </summary>
        public DalsaTix.Core.Model.Server.JsonPayload GenerateSdkJsonPayloadForBusinessRule(String sessionId, String methodName, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new DalsaTix.Core.JsonPayload.JsonPayloadGenerator().GenerateSdkJsonPayloadForBusinessRule(methodName, ruleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. The filter goes straight to the reader.
        /// </summary>
        public WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter)
        {
            try
            {
                return new ServerReader().GetInMemoryWorkerTasks(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id, like GetInMemoryWorkerTasks.
        /// </summary>
        public WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter)
        {
            try
            {
                return new ServerReader().GetIntegrationServerWorkerTasks(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Needs only a live session.
        /// </summary>
        public string GetLicenseServerVersion(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().GetLicenseServerVersion();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id.
        /// </summary>
        public string GetLicenseTier()
        {
            try
            {
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().GetLicenseTier();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id, and the reader's int is returned.
        /// </summary>
        public int GetLoggedOnLimitedUserSessionCount()
        {
            try
            {
                return new ServerReader().GetLoggedOnLimitedUserSessionCount();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. DeleteLookup above needs System write permission.
        /// </summary>
        public Lookup GetLookup(LookupIdentity lookupIdentity)
        {
            try
            {
                return new ServerReader().GetLookup(lookupIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session.
        /// </summary>
        public string GetMachineId(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().GetMachineId();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The serial number, product code and machine id pass unchanged.
        /// </summary>
        public string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().GetProductLicenseActivationCode(serialNumber, productCode, machineId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. DoesSecurityKeyExist makes the same reader call after a session
        /// check.
        /// </summary>
        public String GetSecurityKey()
        {
            try
            {
                return new ServerReader().GetSecurityKey();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through CustomSecureStorageHelper with the given process template.
        /// </summary>
        public string GetSecurityKeyUsingCustomProcess(string sessionId, ProcessIdentity processTemplate)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.CustomSecureStorage.CustomSecureStorageHelper().GetSecurityKeyUsingCustomProcess(processTemplate);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the same object that was passed in.
        /// </summary>
        public ServerIdentity GetServerIdentity(string sessionId, ServerIdentity serverIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The reader's return value, if any, is discarded. The caller gets back whatever
                // the reader changed on serverIdentity.
                new ServerReader().GetServerIdentity(serverIdentity);
                return serverIdentity;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns its own argument after VariableReader has seen it, the same pattern as
        /// GetServerIdentity.
        /// </summary>
        public SessionVariableIdentity GetSessionVariableIdentity(string sessionId, SessionVariableIdentity sessionVariableIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new DalsaTix.Core.Variables.VariableReader().GetSessionVariableIdentity(sessionVariableIdentity);
                return sessionVariableIdentity;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id, and is routed to ServerWriter despite its Get name.
        /// </summary>
        public DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstance(TransServerNodeSyncType transServerNodeSyncType)
        {
            try
            {
                return new ServerWriter().GetTransformationServerInstance(transServerNodeSyncType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The exclusion list and sync type go to the writer unchanged.
        /// </summary>
        public DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstanceWithListToExclude(ICollection<global::DalsaTix.Core.Model.Server.TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType)
        {
            try
            {
                return new ServerWriter().GetTransformationServerInstanceWithListToExclude(listToExclude, transServerNodeSyncType);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. The isDecryptPassword flag passes to the reader unchanged.
        /// </summary>
        public WebService GetWebServiceReference(WebServiceIdentity webServiceIdentity, bool isDecryptPassword)
        {
            try
            {
                return new ServerReader().GetWebServiceReference(webServiceIdentity, isDecryptPassword);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns its own argument after the reader has seen it. Any reader return value is
        /// discarded.
        /// </summary>
        public WorkAllocationRuleIdentity GetWorkAllocationRuleIdentity(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new ServerReader().GetWorkAllocationRuleIdentity(workAllocationRuleIdentity);
                return workAllocationRuleIdentity;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The int license id goes on unchanged.
        /// </summary>
        public bool IsFeatureLicenseAvailable(string sessionId, int licenseId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().IsFeatureLicenseAvailable(licenseId);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. The URL and both flags go straight to the writer.
        /// </summary>
        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider)
        {
            try
            {
                new ServerWriter().RegisterTransformationServerInstance(serviceUrl, pushActivityProvider, captureDesignProvider);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes by id, while UnregisterTransformationServerInstance works by service URL.
        /// </summary>
        public void RemoveTransformationServerInstance(string id)
        {
            try
            {
                new ServerWriter().RemoveTransformationServerInstance(id);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id.
        /// </summary>
        public void UnregisterTransformationServerInstance(string serviceUrl)
        {
            try
            {
                new ServerWriter().UnregisterTransformationServerInstance(serviceUrl);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// raisePrimaryKeyError passes through, and a fixed false is added as the writer's third
        /// argument.
        /// </summary>
        public void AddDotNetReference(string sessionId, DotNetReference dotNetReference, bool raisePrimaryKeyError)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddDotNetReference(dotNetReference, raisePrimaryKeyError, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The collection form of AddDotNetReference, with the same fixed false third argument.
        /// </summary>
        public void AddDotNetReferences(string sessionId, DotNetReferenceCollection dotNetReferences, bool raisePrimaryKeyError)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddDotNetReferences(dotNetReferences, raisePrimaryKeyError, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the writer's new identity, and passes a fixed false.
        /// </summary>
        public NavigationMenuIdentity AddNavigationMenu(string sessionId, NavigationMenu navigationMenu)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().AddNavigationMenu(navigationMenu, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds two fixed false arguments before handing on to the writer.
        /// </summary>
        public void AddRegularExpression(string sessionId, RegularExpression expressionToAdd)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddRegularExpression(expressionToAdd, false, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The sessionId handed to the writer is the value Validate left in the variable through
        /// ref, not necessarily the one the caller sent.
        /// </summary>
        public SPPEntityDefinition AddTAEntityDefinition(string sessionId, SPPEntityDefinition taldeRoEntityDefinition)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().AddTAEntityDefinition(sessionId, taldeRoEntityDefinition);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes a fixed false with the rule entity.
        /// </summary>
        public void AddWorkAllocationRule(string sessionId, WorkAllocationRuleEntity workAllocationRule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().AddWorkAllocationRule(workAllocationRule, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes a fixed true with the identity.
        /// </summary>
        public void DeleteResourceExtensionEntity(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().DeleteResourceExtensionEntity(entityDefinitionIdentity, true);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes a fixed true to the reader with the rule identity.
        /// </summary>
        public BusinessDataVariableCollection GetBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBusinessData(ruleIdentity, true);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes a fixed false with the schedule.
        /// </summary>
        public void ModifySchedule(string sessionId, JobSchedule jobSchedule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().ModifySchedule(jobSchedule, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Passes a fixed false with the note type.
        /// </summary>
        public void UpdateNoteType(string sessionId, NoteType noteType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateNoteType(noteType, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id, and passes a fixed false.
        /// </summary>
        public void UpdateWebServiceReference(WebService webService)
        {
            try
            {
                new ServerWriter().UpdateWebServiceReference(webService, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id. The lastModifiedUser comes from the client and is not taken from a
        /// validated session.
        /// </summary>
        public void AddWebServiceReference(WebService webService, ResourceIdentity lastModifiedUser)
        {
            try
            {
                new ServerWriter().AddWebServiceReference(webService, lastModifiedUser, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The validated identity and a fixed false go with the settings to the writer.
        /// </summary>
        public void UpdateServerSettings2(string sessionId, ServerSettings2 serverSettings2)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateServerSettings2(serverSettings2, resourceIdentity, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The short is cast straight to ServerSettingsSection. A C# enum cast accepts any value,
        /// so an undefined number is not rejected here.
        /// </summary>
        public string UpdateServerSettings4(string sessionId, ServerSettings2 serverSettings2, short settingsSection)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().UpdateServerSettings4(serverSettings2, resourceIdentity, (ServerSettingsSection)settingsSection);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The validated identity and the overwrite flag go on with the text code.
        /// </summary>
        public void UpdateTextCode(string sessionId, TextCode coreTextCode, bool overwrite)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateTextCode(coreTextCode, resourceIdentity, overwrite);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// overwrite passes through, followed by a fixed false.
        /// </summary>
        public DotNetReference ModifyDotNetReferences(string sessionId, DotNetReference reference, bool overwrite)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().ModifyDotNetReferences(reference, overwrite, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the writer's definition. The validated identity leads the arguments.
        /// </summary>
        public EventDefinition ModifyEventDefinition(string sessionId, EventDefinition eventDefinition)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().ModifyEventDefinition(resourceIdentity, eventDefinition, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same shape as ModifyEventDefinition, for a TargetDefinition.
        /// </summary>
        public TargetDefinition ModifyTargetDefinition(string sessionId, TargetDefinition targetDefinition)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().ModifyTargetDefinition(resourceIdentity, targetDefinition, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The validated identity, localisation identity and strings go on with a fixed false.
        /// </summary>
        public void SaveLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity, LocalisationStringsCollection localisationStrings)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().SaveLocalisationStrings(resourceIdentity, localisationIdentity, localisationStrings, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Stamps the validated caller as last modifier on the connection and on each of its
        /// sources before handing it to the writer.
        /// </summary>
        public ImportConnectionIdentity AddImportConnection(string sessionId, ImportConnection importConnection)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // Passed by ref as null. Whatever the writer sets on it is discarded when the
                // method returns.
                ImportConnection currentImportConnection = null;
                importConnection.LastModifiedResource = resourceIdentity;
                // A null ImportSources list is skipped by the null-conditional, so the connection
                // alone gets the stamp.
                importConnection.ImportSources?.ForEach(importSource => importSource.LastModifiedResource = resourceIdentity);
                return new ServerWriter().AddImportConnection(importConnection, resourceIdentity, false, false, ref currentImportConnection);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Does not stamp LastModifiedResource itself. The validated identity is passed to the
        /// writer instead.
        /// </summary>
        public void UpdateImportConnection(string sessionId, ImportConnection importConnection, bool overwrite)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateImportConnection(importConnection, resourceIdentity, overwrite, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Changes the caller's identity object in place before the delete.
        /// </summary>
        public void DeleteBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                // The delete needs the rule's process and version, looked up as the solution rollback does.
                ProcessIdentity process = new ServerReader().GetProcessIdentityForBusinessRule(businessRuleIdentity);
                // If the reader returns null, this line raises a NullReferenceException, which
                // becomes a fault, and nothing is deleted.
                businessRuleIdentity.ProcessId = process.Id;
                businessRuleIdentity.Version = process.Version;
                // The delete receives the validated identity, a fixed false and a null argument.
                new ServerWriter().DeleteBusinessRule(businessRuleIdentity, resourceIdentity, false, null);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session, and the rule comes straight from the reader.
        /// </summary>
        public BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, bool ignoreACLCheck = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetBusinessRule(businessRuleIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The short goes to the reader as is, while UpdateServerSettings4 casts it to
        /// ServerSettingsSection first.
        /// </summary>
        public ServerSettings2 GetServerSettings3(string sessionId, short settingsSection, bool ignoreACLCheck = false)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetServerSettings3(settingsSection);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// When validateSession is false, the session check is skipped entirely.
        /// </summary>
        public Machine GetMachineDetails(string sessionId, bool validateSession)
        {
            try
            {
                if (validateSession)
                    SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetMachineDetails();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The new menu id goes on with a fixed false.
        /// </summary>
        public void UpdateNavigationMenu(string sessionId, NavigationMenu navigationMenu, string newNavigationMenuId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().UpdateNavigationMenu(navigationMenu, newNavigationMenuId, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session. The node is executed with a fixed false.
        /// </summary>
        public VariableCollection ExecuteCalculationNode(string sessionId, DalsaTix.Core.Model.Calculations.CalculationNode calculationNode)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.CalculationNode.CalculationNodeExecutor().ExecuteCalculationNode(calculationNode, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Read through AuditReader's GetAuditEntries.
        /// </summary>
        public AuditEntryCollection GetAuditEntries2(string sessionId, AuditEntriesFilter filter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Audit.AuditReader().GetAuditEntries(filter);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Shares one writer method with DeactivateImportSource. The true flag is the only
        /// difference between them.
        /// </summary>
        public void ActivateImportSource(string sessionId, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().ActivateOrDeactivateImportSource(importConnectionIdentity, importSourceIdentity, true, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Calls ActivateOrDeactivateImportSource with false.
        /// </summary>
        public void DeactivateImportSource(string sessionId, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                new ServerWriter().ActivateOrDeactivateImportSource(importConnectionIdentity, importSourceIdentity, false, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Handed to the writer's AddSchedule, whose identity is returned.
        /// </summary>
        public JobScheduleIdentity AddJobSchedule(string sessionId, JobSchedule jobSchedule)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                return new ServerWriter().AddSchedule(jobSchedule);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Calls the reader's GetScheduleDetails with a fixed false.
        /// </summary>
        public JobSchedule GetJobScheduleDetails(string sessionId, JobScheduleIdentity jobScheduleIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().GetScheduleDetails(jobScheduleIdentity, false);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The same reader call as GetServerId, made without any session id.
        /// </summary>
        public string GetServerId2()
        {
            try
            {
                return new ServerReader().GetServerId();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Routed to the reader's IsWebServiceReferenceInUse.
        /// </summary>
        public bool IsWebServiceInUse(string sessionId, WebServiceIdentity webServiceIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ServerReader().IsWebServiceReferenceInUse(webServiceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Shares one writer across the loop. A null collection fails at the foreach, and an empty
        /// one writes nothing after the session check.
        /// </summary>
        public void UpdateSkillLevels(string sessionId, SkillLevelCollection skillLevelCollection, bool overwrite)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Write);
                ServerWriter serverWriter = new ServerWriter();
                // The levels are written in collection order. If one fails, the loop stops and the
                // levels before it have already gone to the writer.
                foreach (SkillLevel skillLevel in skillLevelCollection)
                    serverWriter.UpdateSkillLevel(skillLevel, overwrite);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs a live session. GetProductLicenseServers2 makes the same call with no session.
        /// </summary>
        public LicenseServers GetProductLicenseServers(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().GetLicenseServers();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes no session id, and uses the same helper call as GetProductLicenseServers.
        /// </summary>
        public LicenseServers GetProductLicenseServers2()
        {
            try
            {
                return new DalsaTix.Core.Licensing.ProductLicenseHelper().GetLicenseServers();
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Needs only a live session. The key itself is not returned.
        /// </summary>
        public bool DoesSecurityKeyExist(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // True only when the reader's key is neither null nor empty.
                return !string.IsNullOrEmpty(new ServerReader().GetSecurityKey());
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
