/*
 * Imports job schedules, work queue definitions, themes, sites, thread pools, tags and personas
 * from solution packages by handing each item to a writer. Most methods turn failures into
 * per-item errors or warnings on the shared SpaPackageImportResult, so a failed item is reported
 * rather than stopping the caller. Rollback tracking runs two ways: work queues, themes, sites and
 * thread pools pass the result's RollbackLog by ref to their writers, while SaveSchedule and
 * SavePersona add new or modified entries to the log themselves when the server allows solution
 * rollback. SaveSchedule also rewrites package item associations so they carry the schedule id the
 * server assigned.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Forms;
using Agility.Common.Validation;

namespace DalsaTix.Core.ImportExport
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using DalsaTix.Common;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.JobSchedulers;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Tags;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Personas;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Personas;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Tags;
    using DalsaTix.Core.WorkQueueDefinitions;
    using ResourceType = DalsaTix.Core.Model.Enumerations.ResourceType;

    public partial class ImportExportHelper
    {
        /// <summary>
        /// Adds the schedule to the server, or, on a duplicate with overwrite set, modifies the
        /// existing one found by name and category. On both paths every package holding a
        /// same-named schedule is then re-pointed to the server's ScheduleId. Only exceptions other
        /// than UserException become error entries on JobSchedules.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference",  MessageId = "3#", Justification = "Required to know it will update")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",  Justification = "Required")]
        public void SaveSchedule(JobSchedule jobSchedule, SpaPackageImportResult spaPackageImportResult, Boolean overwrite, ref List<SpaPackageImportExportData> packagesToImport, ref RollbackLog rollbackLog)
        {
            // Checked before the null guard on the other arguments, so the list is validated even
            // when the method would otherwise do nothing.
            ArgumentValidator.ValidateForNotNull("packagesToImport", packagesToImport);
            if (jobSchedule != null && spaPackageImportResult != null)
            {
                // Rollback entries are recorded only when the server setting allows solution
                // rollback and a log was supplied; the same flag is passed to ModifySchedule on
                // the overwrite path.
                bool isRollbackLogEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null;
                ServerWriter serverWriter = new ServerWriter();
                try
                {
                    // The returned identity carries the ScheduleId the server assigned. A
                    // duplicate schedule comes back as a UserException with
                    // DuplicateJobScheduleFound, handled in the first catch below.
                    JobScheduleIdentity identity = serverWriter.AddSchedule(jobSchedule);

                    foreach (var packageToImport in packagesToImport)
                    {
                        // Each package may carry its own copy of this schedule. Names are matched
                        // ignoring case, and only the first match in each package is updated.
                        var scheduleDetails = packageToImport.JobSchedules.FirstOrDefault(sch => sch.Identity.Name.Equals(jobSchedule.Identity.Name, StringComparison.OrdinalIgnoreCase));

                        if (scheduleDetails != null && scheduleDetails.Identity != null)
                        {
                            var exportedJobSchedule = scheduleDetails.Identity;
                            exportedJobSchedule.ScheduleId = identity.ScheduleId;
                            // Associations store the exported Id as an invariant-culture string,
                            // so the exported identity's Id is formatted the same way before
                            // comparing; an exported Id of 42 matches an association Id of "42".
                            var packageItemIndex = packageToImport.PackageItemAssociations.FindIndex(item => item.ItemType == (short)ResourceType.JobSchedule && item.Id == exportedJobSchedule.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            if (packageItemIndex > -1)
                            {
                                // Uses the same predicate as FindIndex above, so packItem is the
                                // element at packageItemIndex.
                                var packItem = packageToImport.PackageItemAssociations.FirstOrDefault(item => item.ItemType == (short)ResourceType.JobSchedule && item.Id == exportedJobSchedule.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                if (packItem != null)
                                {
                                    // The association now holds the server ScheduleId instead of
                                    // the exported Id, then is removed and re-added, which moves
                                    // it to the end of the list.
                                    packItem.Id = exportedJobSchedule.ScheduleId;
                                    packageToImport.PackageItemAssociations.RemoveAt(packageItemIndex);
                                    packageToImport.PackageItemAssociations.Add(packItem);
                                }
                            }
                        }
                    }
                    if (rollbackLog != null && isRollbackLogEnabled)
                    {
                        // The new-items list is initialized before the identity is added; every
                        // rollback entry in this file follows the same initialize-then-add order.
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.AddUniqueJobSchedule(identity);
                    }
                }
                catch (UserException error)
                {
                    // Only duplicate-schedule errors are acted on; any other UserException, or a
                    // duplicate without overwrite, ends the call with no entry on
                    // spaPackageImportResult.
                    if (error.ErrorCode == ErrorCode.DuplicateJobScheduleFound)
                    {
                        if (overwrite)
                        {
                            ServerReader serverReader = new ServerReader();
                            // The existing schedule is looked up by the imported identity and
                            // category; if none is found, nothing further happens for this
                            // schedule.
                            var duplicateJobScheduleIdentity = serverReader.GetJobScheduleIdentityUsingNameAndCategory(jobSchedule.Identity, jobSchedule.Category);
                            if (duplicateJobScheduleIdentity != null)
                            {
                                // ModifySchedule receives the imported definition carrying the
                                // existing record's ScheduleId.
                                jobSchedule.Identity.ScheduleId = duplicateJobScheduleIdentity.ScheduleId;
                                var modifiedSchedule = serverWriter.ModifySchedule(jobSchedule, isRollbackLogEnabled);
                                if (rollbackLog != null && isRollbackLogEnabled)
                                {
                                    rollbackLog.InitializeModifiedItems();
                                    // The schedule already existed, so it is logged under
                                    // ModifiedItems rather than NewItems.
                                    rollbackLog.ModifiedItems.AddUniqueJobSchedule(modifiedSchedule);
                                }
                                // Same re-pointing as the success path, but with the existing
                                // schedule's ScheduleId.
                                foreach (var packageToImport in packagesToImport)
                                {
                                    var scheduleDetails = packageToImport.JobSchedules.FirstOrDefault(sch => sch.Identity.Name.Equals(jobSchedule.Identity.Name, StringComparison.OrdinalIgnoreCase));
                                    if (scheduleDetails == null || scheduleDetails.Identity == null)
                                        continue;
                                    JobScheduleIdentity exportedJobSchedule = scheduleDetails.Identity;
                                    exportedJobSchedule.ScheduleId = duplicateJobScheduleIdentity.ScheduleId;
                                    var packageItemIndex = packageToImport.PackageItemAssociations.FindIndex(item => item.ItemType == (short)ResourceType.JobSchedule && item.Id == exportedJobSchedule.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    if (packageItemIndex > -1)
                                    {
                                        var packItem = packageToImport.PackageItemAssociations.FirstOrDefault(item => item.ItemType == (short)ResourceType.JobSchedule && item.Id == exportedJobSchedule.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                        if (packItem != null)
                                        {
                                            packItem.Id = exportedJobSchedule.ScheduleId;
                                            packageToImport.PackageItemAssociations.RemoveAt(packageItemIndex);
                                            packageToImport.PackageItemAssociations.Add(packItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception error)
                {
                    // Non-UserException failures from AddSchedule or the re-pointing loop are
                    // recorded with their message. Exceptions raised inside the UserException
                    // handler above are not caught here, because sibling catch clauses do not
                    // cover each other, so they propagate to the caller.
                    var importError = new SpaPackageItemImportError<JobScheduleIdentity>();

                    importError.Identity = jobSchedule.Identity;
                    importError.Error = new ImportErrorsInfo();
                    importError.Error.Errors.Add(error.Message);

                    spaPackageImportResult.JobSchedules.Add(importError);
                }
            }
        }

        /// <summary>
        /// Writes each definition in turn. A failing definition is recorded and the loop continues,
        /// so data ends up holding the result of the last successful write. For example, if the
        /// third of three definitions fails, the second one's data is returned. Returns null for a
        /// null collection or result, or when every write fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public ProcessImportItemValidationData SaveWorkQueueDefinitions(WorkQueueDefinitionCollection workQueueCollection, Boolean overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            ProcessImportItemValidationData data = null;

            if (workQueueCollection != null && spaPackageImportResult != null)
            {
                // A local copy passed by ref to each write, so a log the writer substitutes is
                // seen by later iterations; the replacement reaches only this local, not
                // spaPackageImportResult.RollbackLog. SaveTheme, SaveSite and SaveThreadPool use
                // the same pattern.
                var rollbackLog = spaPackageImportResult.RollbackLog;
                WorkQueueDefinitionWriter writer = new WorkQueueDefinitionWriter();

                foreach (WorkQueueDefinition workQueue in workQueueCollection)
                {
                    try
                    {
                        data = writer.AddWorkQueueDefinition(workQueue, isImport: true, overwrite, ref rollbackLog);
                    }
                    catch (System.Exception ex)
                    {
                        // Failures are listed under WorkTypes. This is the only method here that
                        // also logs the exception through ExceptionHandler.
                        var importError = new SpaPackageItemImportError<WorkQueueDefinitionIdentity>();

                        importError.Identity = workQueue.Identity;
                        importError.Error = new ImportErrorsInfo();
                        importError.Error.Errors.Add(ex.Message);

                        spaPackageImportResult.WorkTypes.Add(importError);

                        ExceptionHandler.LogException(ex);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Creates the theme through FormWriter and returns its validation data, or null when an
        /// argument is null or NewTheme throws. Duplicates found during the write are reported as
        /// warnings; an exception is reported as an error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",  MessageId = "0", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",  Justification = "Required")]
        public ProcessImportItemValidationData SaveTheme(Theme theme, SpaPackageImportResult spaPackageImportResult, Boolean isOverwrite)
        {
            ProcessImportItemValidationData data = null;

            if (theme != null && spaPackageImportResult != null)
            {
                var rollbackLog = spaPackageImportResult.RollbackLog;
                try
                {
                    FormWriter SPAFormWriter = new FormWriter();

                    data = SPAFormWriter.NewTheme(theme, import: true, isOverwrite, ref rollbackLog);

                    // Each duplicate item produces its own warning, all carrying the imported
                    // theme's identity; two duplicates give two warnings.
                    if (data != null && data.DuplicateData != null && data.DuplicateData.Count > 0)
                    {
                        foreach (ProcessImportDuplicateItem item in data.DuplicateData)
                        {
                            SpaPackageItemImportError<ThemeIdentity> error = new SpaPackageItemImportError<ThemeIdentity>();

                            error.Identity = theme.ThemeIdentity;
                            error.Warning = new ImportWarningsInfo();
                            // The ThemeNameAlreadyExists message template is filled with the
                            // duplicate item's name using invariant culture.
                            error.Warning.Warnings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ThemeNameAlreadyExists), item.Name));

                            spaPackageImportResult.Themes.Add(error);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    SpaPackageItemImportError<ThemeIdentity> error = new SpaPackageItemImportError<ThemeIdentity>();

                    error.Identity = theme.ThemeIdentity;
                    error.Error = new ImportErrorsInfo();
                    error.Error.Errors.Add(ex.Message);

                    spaPackageImportResult.Themes.Add(error);
                }
            }

            return data;
        }

        /// <summary>
        /// Collects the theme ids used by the desktop, mobile and tablet variants, checks which of
        /// them exist on the server, and substitutes a fixed theme when the desktop one is missing,
        /// before adding the site. Name-exists and homepage-not-found errors become warnings, other
        /// UserExceptions are not reported, and any other exception becomes an error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",  MessageId = "0", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",  Justification = "Required")]
        public void SaveSite(Site site, SpaPackageImportResult spaPackageImportResult, Boolean overwrite)
        {
            if (site != null && spaPackageImportResult != null)
            {
                var rollbackLog = spaPackageImportResult.RollbackLog;
                try
                {
                    // Only non-empty ids are added, so a variant without a theme contributes
                    // nothing. Variants sharing a theme add the same id more than once.
                    StringCollection themeIdCollection = new StringCollection();

                    if (site.Settings.DesktopSite.ThemeIdentity != null && !string.IsNullOrEmpty(site.Settings.DesktopSite.ThemeIdentity.Id))
                        themeIdCollection.Add(site.Settings.DesktopSite.ThemeIdentity.Id);

                    if (site.Settings.MobileSite.ThemeIdentity != null && !string.IsNullOrEmpty(site.Settings.MobileSite.ThemeIdentity.Id))
                        themeIdCollection.Add(site.Settings.MobileSite.ThemeIdentity.Id);

                    if (site.Settings.TabletSite.ThemeIdentity != null && !string.IsNullOrEmpty(site.Settings.TabletSite.ThemeIdentity.Id))
                        themeIdCollection.Add(site.Settings.TabletSite.ThemeIdentity.Id);

                    FormReader SPAFormReader = new FormReader();

                    // Themes requested here but absent from the returned collection count as
                    // missing in the checks below.
                    ThemeCollection themesCollection = SPAFormReader.GetThemes(themeIdCollection, false);

                    // Mobile and tablet are checked only inside this branch. If the desktop theme
                    // exists, missing mobile or tablet themes are left as they are.
                    if (themesCollection.Find(x => x.ThemeIdentity.Id == site.Settings.DesktopSite.ThemeIdentity.Id) == null)
                    {
                        // The desktop theme identity is overwritten in place with a fixed name and
                        // id; mobile and tablet then take that identity when their own theme is
                        // missing.
                        site.Settings.DesktopSite.ThemeIdentity.Name = "TaldeRo Workspace";
                        site.Settings.DesktopSite.ThemeIdentity.Id = "0178FEA2525C4F3D8AC51E3C273D865D";

                        if (themesCollection.Find(x => x.ThemeIdentity.Id == site.Settings.MobileSite.ThemeIdentity.Id) == null)
                            site.Settings.MobileSite.ThemeIdentity = site.Settings.DesktopSite.ThemeIdentity;

                        if (themesCollection.Find(x => x.ThemeIdentity.Id == site.Settings.TabletSite.ThemeIdentity.Id) == null)
                            site.Settings.TabletSite.ThemeIdentity = site.Settings.DesktopSite.ThemeIdentity;
                    }

                    FormWriter writer = new FormWriter();

                    writer.AddSite(site, isImport: true, overwrite, ref rollbackLog);
                }
                catch (UserException ex)
                {
                    // The warning text is the error code's string with no format arguments. Other
                    // UserException codes leave no entry.
                    if (ex.ErrorCode == ErrorCode.SiteNameAlreadyExists || ex.ErrorCode == ErrorCode.HomepageNotFound)
                    {
                        SpaPackageItemImportError<SiteIdentity> error = new SpaPackageItemImportError<SiteIdentity>();

                        error.Identity = site.SiteIdentity;
                        error.Warning = new ImportWarningsInfo();
                        error.Warning.Warnings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ex.ErrorCode)));
                        spaPackageImportResult.Sites.Add(error);
                    }
                }
                catch (System.Exception ex)
                {
                    SpaPackageItemImportError<SiteIdentity> error = new SpaPackageItemImportError<SiteIdentity>();

                    error.Identity = site.SiteIdentity;
                    error.Error = new ImportErrorsInfo();
                    error.Error.Errors.Add(ex.Message);

                    spaPackageImportResult.Sites.Add(error);
                }
            }
        }

        /// <summary>
        /// Renames the default pool's legacy name, then adds the pool with raisePrimaryKeyError
        /// set. Every UserException except ThemeNameAlreadyExists, and every other exception, is
        /// recorded as an error on ThreadPools.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",  Justification = "Required")]
        public void SaveThreadPool(ThreadPool threadPool, SpaPackageImportResult spaPackageImportResult, Boolean overwrite)
        {
            if (threadPool != null && spaPackageImportResult != null)
            {
                var rollbackLog = spaPackageImportResult.RollbackLog;
                // Exact, case-sensitive match: a pool with Id 0 named "Default Threadpool" is
                // renamed, while the same name with Id 5 is left unchanged.
                if (threadPool.Identity.Id == 0 && threadPool.Identity.Name == "Default Threadpool")
                    threadPool.Identity.Name = "Default Thread Pool";

                try
                {
                    ProcessWriter processWriter = new ProcessWriter();

                    processWriter.AddThreadPool(threadPool, raisePrimaryKeyError: true, isImport: true, rollbackLog: ref rollbackLog, overwrite);
                }
                catch (UserException ex)
                {
                    if (ex.ErrorCode != ErrorCode.ThemeNameAlreadyExists)
                    {
                        SpaPackageItemImportError<ThreadPoolIdentity> error = new SpaPackageItemImportError<ThreadPoolIdentity>();

                        error.Identity = threadPool.Identity;
                        error.Error = new ImportErrorsInfo();
                        error.Error.Errors.Add(ex.Message);

                        spaPackageImportResult.ThreadPools.Add(error);
                    }
                }
                catch (System.Exception ex)
                {
                    SpaPackageItemImportError<ThreadPoolIdentity> error = new SpaPackageItemImportError<ThreadPoolIdentity>();

                    error.Identity = threadPool.Identity;
                    error.Error = new ImportErrorsInfo();
                    
                    error.Error.Errors.Add(ex.Message);

                    spaPackageImportResult.ThreadPools.Add(error);
                }
            }
        }

        /// <summary>
        /// Wraps each non-null tag identity in a new Tag and saves it against the resource. A null
        /// or empty collection does nothing. There is no catch, so a writer exception stops the
        /// remaining tags and reaches the caller. The log is passed by ref to each call, so a
        /// replacement from one save is seen by the next save and by the caller.
        /// </summary>
        public void SaveTag(TagIdentityCollection tagIdentities, ResourceIdentity resource, ref RollbackLog rollbackLog)
        {
            if (tagIdentities != null && tagIdentities.Count > 0)
            {
                TagWriter tagWriter = new TagWriter();

                foreach (TagIdentity tag in tagIdentities)
                {
                    if (tag != null)
                    {
                        Tag tagNew = new Tag();
                        tagNew.Identity = tag;

                        tagWriter.SaveTag(tagNew, resource, isImport: true, rollbackLog: ref rollbackLog);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the persona and logs it directly on spaPackageImportResult.RollbackLog instead of
        /// passing the log to the writer. With overwrite, a check-in validation failure leads to an
        /// update, and a missing default page becomes a warning. Without overwrite, and for other
        /// UserException codes, nothing is reported.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",  Justification = "Required")]
        public void SavePersona(Persona persona, ResourceIdentity resource, SpaPackageImportResult spaPackageImportResult, Boolean overwrite)
        {
            if (persona != null && spaPackageImportResult != null)
            {
                try
                {
                    PersonaWriter personaWriter = new PersonaWriter();

                    personaWriter.AddPersona(persona, resource, isImport: true);

                    // Recorded only after AddPersona returns, using the persona's own identity.
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                    {
                        spaPackageImportResult.RollbackLog.InitializeNewItems();
                        spaPackageImportResult.RollbackLog.NewItems.AddUniquePersonas(persona.Identity);
                    }
                }
                catch (UserException ex)
                {
                    SpaPackageItemImportError<PersonaIdentity> error = new SpaPackageItemImportError<PersonaIdentity>();

                    if (ex.ErrorCode == ErrorCode.PersonaCheckInValidationFailed)
                    {
                        if (overwrite)
                        {
                            PersonaWriter personaWriter = new PersonaWriter();

                            // The identity returned by UpdatePersona is the one logged as
                            // modified. Exceptions thrown here propagate past the catch below.
                            var persuma =personaWriter.UpdatePersona(persona, resource, isImport: true);

                            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                            {
                                spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                                spaPackageImportResult.RollbackLog.ModifiedItems.AddUniquePersonas(persuma);
                            }
                        }
                    }
                    else if (ex.ErrorCode == ErrorCode.PersonaDefaultPageNotFound)
                    {
                        if (overwrite)
                        {
                            error.Identity = persona.Identity;
                            error.Warning = new ImportWarningsInfo();
                            error.Warning.Warnings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ex.ErrorCode)));

                            spaPackageImportResult.Personas.Add(error);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any non-UserException failure is recorded with its message under Personas.
                    SpaPackageItemImportError<PersonaIdentity> error = new SpaPackageItemImportError<PersonaIdentity>();

                    error.Identity = persona.Identity;
                    error.Error = new ImportErrorsInfo();
                    error.Error.Errors.Add(ex.Message);

                    spaPackageImportResult.Personas.Add(error);
                }
            }
        }
    }
}
