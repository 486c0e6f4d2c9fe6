/*
 * Imports four kinds of package content into the system: AI providers, job schedules, work
 * allocation rules and event definitions. Each method converts the first exported item's XML into
 * a typed collection and walks it. Except for AI providers, each item must pass CanImportItem,
 * then existence checks, before being saved through importExportHelper or a writer. Expected
 * failures arrive as UserException and become per-item error or warning entries on
 * spaPackageImportResult, whose RollbackLog and Categories list the methods share.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Categories;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// SpaPackage Generic Import Class
    /// </summary>
    public partial class SpaPackageImport
    {
        /// <summary>
        /// Writes every AI provider from the package through AIWriter and records clashes or other
        /// UserExceptions in spaPackageImportResult.AIAgentProviders. Unlike the other imports
        /// here, items are not filtered through CanImportItem. A provider that saves without a
        /// UserException leaves no entry at all.
        /// </summary>
        public void InternalImportAIProviders(SpaExportedItemCollection exportedAIAgentProviders, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);
            ArgumentValidator.ValidateForNotNull("exportedAIAgentProviders", exportedAIAgentProviders);
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

            // An empty exported collection means there is nothing to import, and no result entry
            // is added.
            if (exportedAIAgentProviders.Count > 0)
            {
                
                // Only the first exported item's XML is converted, and it yields the full provider
                // collection that the loop walks.
                AIProviderCollection aiProviders = (AIProviderCollection)XmlConverter.ConvertFromXml(exportedAIAgentProviders[0].Xml, typeof(AIProviderCollection));

                AIProviderIdentity aiProviderIdentity = new AIProviderIdentity();

                foreach (AIProvider aiProvider in aiProviders)
                {
                    try
                    {
                        // A new writer is made for each provider, and the catch is inside the
                        // loop, so one failing provider does not stop the rest.
                        AIWriter aiWriter = new AIWriter();
                        aiWriter.AddAIProvider(aiProvider);
                    }
                    catch (UserException userException)
                    {

                        SpaPackageItemImportError<AIProviderIdentity> spaImportErrors = new SpaPackageItemImportError<AIProviderIdentity>();
                        spaImportErrors.Identity = aiProvider.Summary.Identity;

                        // A name clash is recorded as an error, while an Id clash in the next
                        // branch is only a warning. Both use the AIProviderAlreadyExists text
                        // formatted with the provider name.
                        if (userException.ErrorCode == ErrorCode.AIProviderNameAlreadyExists)
                        {
                            spaImportErrors.Error = new ImportErrorsInfo();
                            spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AIProviderAlreadyExists), spaImportErrors.Identity.Name));
                            spaPackageImportResult.AIAgentProviders.Add(spaImportErrors);

                        }
                        else if (userException.ErrorCode == ErrorCode.AIProviderIdAlreadyExists)
                        {
                            spaImportErrors.Warning = new ImportWarningsInfo();
                            spaImportErrors.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AIProviderAlreadyExists), spaImportErrors.Identity.Name));
                            spaPackageImportResult.AIAgentProviders.Add(spaImportErrors);
                        }
                        else
                        {
                            // Any other UserException is kept with its own message. Exceptions of
                            // other types are not caught here, so they leave the method and skip
                            // the providers that remain.
                            spaImportErrors.Error = new ImportErrorsInfo();
                            spaImportErrors.Error.Errors.Add(userException.Message);
                            spaPackageImportResult.AIAgentProviders.Add(spaImportErrors);
                        }


                    }
                }

            }

        }

        #region InternalImportJobSchedules

        /// <summary>
        /// Imports job schedules that pass CanImportItem. Before saving, it checks for a duplicate
        /// schedule, a missing business process and a missing category, in that order. Each failure
        /// becomes an error entry in spaPackageImportResult.JobSchedules. A schedule is saved only
        /// when all three checks pass.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public void InternalImportJobSchedules(
            SpaExportedItemCollection exportedJobSchedules,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport)
        {
            #region From Import

            // Reassigned for every schedule in the loop, so no value carries over from one item to
            // the next.
            string jobScheduleId = string.Empty;

            // If any of these arguments is null, or no items were exported, the method returns
            // without recording anything. childPackagesToImport is not checked here, and AddRange
            // throws ArgumentNullException if it is null.
            if (importOptions != null && 
                exportedJobSchedules != null && exportedJobSchedules.Count > 0 &&
                spaPackageImportResult != null &&
                spaPackageImportExportData != null)
            {
                // The shared rollback log is taken from the result and passed by ref into
                // SaveSchedule.
                RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
                ProcessReader processReader = new ProcessReader();
                CategoryReader categoryReader = new CategoryReader();
                // The list holds the parent package first, followed by its children, and is passed
                // by ref to SaveSchedule with each schedule.
                List<SpaPackageImportExportData> packagesToImport = new List<SpaPackageImportExportData>();
                packagesToImport.Add(spaPackageImportExportData);
                packagesToImport.AddRange(childPackagesToImport);

                JobScheduleCollection jobSchedules = (JobScheduleCollection)XmlConverter.ConvertFromXml(exportedJobSchedules[0].Xml, typeof(JobScheduleCollection));

                foreach (JobSchedule jobSchedule in jobSchedules)
                {
                    // Prefers ScheduleId and falls back to Id. For example, ScheduleId "S1" gives
                    // "S1". An empty ScheduleId with Id "7" gives "7". If both are empty the
                    // result is "", and that value is what CanImportItem receives.
                    jobScheduleId =
                        !string.IsNullOrEmpty(Convert.ToString(jobSchedule.Identity.ScheduleId, CultureInfo.InvariantCulture)) ?
                        jobSchedule.Identity.ScheduleId :
                        (!string.IsNullOrEmpty(Convert.ToString(jobSchedule.Identity.Id, CultureInfo.InvariantCulture)) ? Convert.ToString(jobSchedule.Identity.Id, CultureInfo.InvariantCulture) : "");

                    if (this.CanImportItem(jobScheduleId, SpaPackageArtifactType.JobSchedule, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string categoryId = jobSchedule.Category.Id;
                        // The process identity is built from the schedule's own process id and
                        // name, so the process-existence check looks for the process the schedule
                        // refers to.
                        ProcessIdentity bpIdentity = new ProcessIdentity();
                        bpIdentity.Id = jobSchedule.BusinessProcessId;
                        bpIdentity.Name = jobSchedule.BusinessProcessName;

                        try
                        {
                            IJobSchedulerRepository jobScheduleRepository = RepositoryFactory.CreateJobSchedulerRepository();

                            // Protect against empty ScheduleId
                            jobSchedule.Identity.ScheduleId = string.IsNullOrEmpty(jobSchedule.Identity.ScheduleId) ? BinaryConverter.GenerateGuid() : jobScheduleId;

                            // Only the first failing check throws, so a schedule that is both a
                            // duplicate and missing its process reports only the duplicate error.
                            if (jobScheduleRepository.DoesJobScheduleExist(jobSchedule.Identity, categoryId))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.JobScheduleDefinitionAlreadyExists, null, jobSchedule.Identity.Name);
                            }
                            else if (!processReader.DoesProcessMapExists(bpIdentity))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessDoesNotExist, null);
                            }
                            else if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                            {
                                // This branch, which includes the save, runs only when the
                                // category id is absent from spaPackageImportResult.Categories.
                                // Here the category must already exist in the store, otherwise
                                // CategoryDoesNotExist is thrown and the schedule is not saved.
                                if (!categoryReader.CheckCategoryIdExists(new CategoryIdentity() { Id = categoryId }))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryDoesNotExist, null);
                                }

                                // Save Schedule
                                this.importExportHelper.SaveSchedule(jobSchedule, spaPackageImportResult, importOptions.OverwriteNonVersionedItems,
                                    ref packagesToImport, ref rollbackLog);
                            }
                        }
                        catch (UserException userException)
                        {
                            // The recorded identity carries the ScheduleId assigned above, which
                            // may be a newly generated GUID rather than the value in the package.
                            SpaPackageItemImportError<JobScheduleIdentity> spaImportErrors = new SpaPackageItemImportError<JobScheduleIdentity>();
                            spaImportErrors.Identity = jobSchedule.Identity;
                            // Only the duplicate message is formatted with the schedule name. The
                            // process and category messages take no argument, and a missing
                            // category is reported with the ImportCategoryDoesNotExist text.
                            if (userException.ErrorCode == ErrorCode.JobScheduleDefinitionAlreadyExists)
                            {
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.JobScheduleDefinitionAlreadyExists), jobSchedule.Identity.Name));
                                spaPackageImportResult.JobSchedules.Add(spaImportErrors);
                            }
                            else if (userException.ErrorCode == ErrorCode.ProcessDoesNotExist)
                            {
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessDoesNotExist)));
                                spaPackageImportResult.JobSchedules.Add(spaImportErrors);
                            }
                            else if (userException.ErrorCode == ErrorCode.CategoryDoesNotExist)
                            {
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportCategoryDoesNotExist)));
                                spaPackageImportResult.JobSchedules.Add(spaImportErrors);
                            }
                            else
                            {
                                // Other UserExceptions keep their own message. Any other exception
                                // type propagates out and ends the loop over the remaining
                                // schedules.
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(userException.Message);
                                spaPackageImportResult.JobSchedules.Add(spaImportErrors);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        #endregion

        #region Work Allocation

        /// <summary>
        /// Imports the <see cref="WorkAllocationRule"/> from the given SpaPackage.
        /// </summary>
        /// <param name="exportedWorkAllocationRules">Exported Work Allocation Rules as found in the SpaPackage.</param>
        /// <param name="importOptions">Import options.</param>
        /// <param name="spaPackageImportResult">Results container to which import results will be appended.</param>
        public void InternalImportWorkAllocationRules(
            SpaExportedItemCollection exportedWorkAllocationRules,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport,
            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection)
        {
            // Every one of these must be non-null, and at least one rule must be exported, or the
            // method does nothing.
            if (exportedWorkAllocationRules != null &&
                exportedWorkAllocationRules.Count > 0 &&
                spaPackageImportExportData != null &&
                importOptions != null &&
                importOptions.WorkAllocationRules != null &&
                spaPackageImportResult != null)
            {
                CategoryReader categoryReader = new CategoryReader();
                // Only the first exported item's XML is converted, and it yields the whole rule
                // collection.
                WorkAllocationRuleEntityCollection collection = (WorkAllocationRuleEntityCollection)XmlConverter.ConvertFromXml(exportedWorkAllocationRules[0].Xml, typeof(WorkAllocationRuleEntityCollection));
                // process each imported rule
                foreach (WorkAllocationRuleEntity entity in collection)
                {
                    // Rules refused by CanImportItem are skipped entirely, including the work type
                    // collection at the end of the loop body.
                    if (this.CanImportItem(entity.Identity.Id, SpaPackageArtifactType.WorkAllocationRule, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // Stays null unless the save ran and reported a failure through its return
                        // value rather than by throwing.
                        WorkAllocationRuleImportError importError = null;

                        // The category check and the save both run only when the rule's category
                        // is absent from spaPackageImportResult.Categories. When the category is
                        // present, nothing is saved and importError stays null.
                        if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == entity.CategoryID) == -1)
                        {
                            try
                            {
                                if (!categoryReader.CheckCategoryIdExists(new CategoryIdentity() { Id = entity.CategoryID }))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryDoesNotExist, null);
                                }

                                // The result's rollback log is passed by ref into
                                // SaveWorkAllocationRule.
                                RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;

                                // Save Work Allocation Rule
                                importError = importExportHelper.SaveWorkAllocationRule(entity, importOptions.OverwriteNonVersionedItems, ref rollbackLog);
                            }
                            catch (UserException userException)
                            {
                                SpaPackageItemImportError<WorkAllocationRuleIdentity> spaImportErrors = new SpaPackageItemImportError<WorkAllocationRuleIdentity>();
                                spaImportErrors.Identity = new WorkAllocationRuleIdentity();
                                spaImportErrors.Identity = entity.Identity;

                                // A missing category is recorded with the import category error.
                                // Any other UserException thrown inside this try block is
                                // recorded with its own message.
                                if (userException.ErrorCode == ErrorCode.CategoryDoesNotExist)
                                {
                                    spaImportErrors.Error = new ImportErrorsInfo();
                                    spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportCategoryDoesNotExist)));
                                    spaPackageImportResult.WorkAllocationRules.Add(spaImportErrors);
                                }
                                else
                                {
                                    spaImportErrors.Error = new ImportErrorsInfo();
                                    spaImportErrors.Error.Errors.Add(userException.Message);
                                    spaPackageImportResult.WorkAllocationRules.Add(spaImportErrors);
                                }
                            }
                        }

                        // A failure returned by the save is recorded with the identity taken from
                        // the returned error, not from the entity. A new StringCollection holds
                        // its single message.
                        if (importError != null)
                        {
                            SpaPackageItemImportError<WorkAllocationRuleIdentity> spaImportErrors = new SpaPackageItemImportError<WorkAllocationRuleIdentity>();
                            spaImportErrors.Identity = new WorkAllocationRuleIdentity();
                            spaImportErrors.Identity = importError.WorkAllocationRuleIdentity;
                            spaImportErrors.Error = new ImportErrorsInfo();
                            spaImportErrors.Error.Errors = new StringCollection();
                            spaImportErrors.Error.Errors.Add(importError.Error);
                            spaPackageImportResult.WorkAllocationRules.Add(spaImportErrors);
                        }

                        // Work type ids are gathered for every rule that passed CanImportItem,
                        // whether its save succeeded, failed or never ran. AddUnique adds each id
                        // to the caller's collection. That collection is not null-checked, so it
                        // must be non-null whenever a rule carries a work type id.
                        foreach (WorkAllocationRuleData wrd in entity.RuleData)
                        {
                            // The null-conditional skips rule data that has no WorkType, or whose
                            // Id is null or empty.
                            if (!string.IsNullOrEmpty(wrd.WorkType?.Id))
                            {
                                workQueueDefinitionIdentityCollection.AddUnique(new WorkQueueDefinitionIdentity() { Id = wrd.WorkType.Id });
                            }
                        }
                    }
                }
            }
        }

        #endregion Work Allocation

        #region InternalImportEvents
        
        /// <summary>
        /// Imports event definitions that pass CanImportItem into the store through
        /// importExportHelper.ImportEvent. A duplicate name, a missing category or another
        /// UserException becomes an error entry in spaPackageImportResult.Events. An event imported
        /// without error gets a warning entry instead.
        /// </summary>
        public void InternalImportEvents(string sessionId,
            SpaExportedItemCollection exportedEvents,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport)
        {
            #region From Import

            // A null argument or an empty exported collection makes the method return without any
            // result entries.
            if (importOptions != null &&
                exportedEvents != null && exportedEvents.Count > 0 &&
                spaPackageImportResult != null &&
                spaPackageImportExportData != null)
            {
                CategoryReader categoryReader = new CategoryReader();
                // Only the first exported item's XML is converted, and it yields the whole
                // collection of events with their targets.
                ExportTargetsAndEventsCollection collection = (ExportTargetsAndEventsCollection)XmlConverter.ConvertFromXml(exportedEvents[0].Xml, typeof(ExportTargetsAndEventsCollection));

                foreach (ExportTargetsAndEvents ete in collection)
                {
                    if (this.CanImportItem(ete.EventDefinition.Identity.Id, SpaPackageArtifactType.Event, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string categoryId = ete.EventDefinition.CategoryId;
                        RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
                        // errorFound is set either from ImportEvent's return value or in the
                        // catch. categoryFound is set only once the category check has passed.
                        // Together they decide whether the warning below is added.
                        bool errorFound = false;
                        bool categoryFound = false;
                        BusinessEventReader eventReader = new BusinessEventReader();
                        try
                        {
                            // The name check comes before the category check, so an event with a
                            // duplicate name is reported for that alone.
                            if (eventReader.DoesEventDefinitionNameAlreadyExist(ete.EventDefinition.Identity))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.EventDefinitionIdentityNameExists, null, ete.EventDefinition.Identity.Name);
                            }
                            // As with the other imports, the import runs only when the category id
                            // is absent from spaPackageImportResult.Categories and exists in the
                            // store.
                            if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                            {
                                if (!categoryReader.CheckCategoryIdExists(new CategoryIdentity() { Id = categoryId }))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryDoesNotExist, null);
                                }

                                categoryFound = true;
                                // Save Event
                                errorFound = importExportHelper.ImportEvent(sessionId, ete.EventDefinition, importOptions.OverwriteNonVersionedItems,
                                    ref rollbackLog);
                            }
                        }
                        catch (UserException userException)
                        {
                            // Every branch sets errorFound, which stops the warning below from
                            // being added for an event that already has an error entry.
                            SpaPackageItemImportError<EventDefinitionIdentity> spaImportErrors = new SpaPackageItemImportError<EventDefinitionIdentity>();
                            spaImportErrors.Identity = ete.EventDefinition.Identity;
                            // Only the duplicate-name message is formatted with the event name. A
                            // missing category uses the ImportCategoryDoesNotExist text.
                            if (userException.ErrorCode == ErrorCode.EventDefinitionIdentityNameExists)
                            {
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.EventDefinitionIdentityNameExists), ete.EventDefinition.Identity.Name));
                                spaPackageImportResult.Events.Add(spaImportErrors);
                                errorFound = true;
                            }
                            else if (userException.ErrorCode == ErrorCode.CategoryDoesNotExist)
                            {
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportCategoryDoesNotExist)));
                                spaPackageImportResult.Events.Add(spaImportErrors);
                                errorFound = true;
                            }
                            else
                            {
                                spaImportErrors.Error = new ImportErrorsInfo();
                                spaImportErrors.Error.Errors.Add(userException.Message);
                                spaPackageImportResult.Events.Add(spaImportErrors);
                                errorFound = true;
                            }
                        }

                        // The warning is added only when the category branch ran and ImportEvent
                        // returned false. For example, an event whose category appears in
                        // spaPackageImportResult.Categories leaves categoryFound false, so no
                        // entry is added for it at all. The warning text is formatted with the
                        // event name.
                        if (!errorFound && categoryFound)
                        {
                            SpaPackageItemImportError<EventDefinitionIdentity> spaImportErrors = new SpaPackageItemImportError<EventDefinitionIdentity>();
                            spaImportErrors.Identity = ete.EventDefinition.Identity;
                            spaImportErrors.Warning = new ImportWarningsInfo();
                            spaImportErrors.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.EventsRoutingsNeedsCsHtmlModifications), ete.EventDefinition.Identity.Name));
                            spaPackageImportResult.Events.Add(spaImportErrors);
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
