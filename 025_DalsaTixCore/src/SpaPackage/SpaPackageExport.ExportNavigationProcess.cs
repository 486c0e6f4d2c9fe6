using System;
using System.Data;
using System.IO;
using System.Linq;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using Category = DalsaTix.Core.Model.Categories.Category;
using Site = DalsaTix.Core.Model.Forms.Site;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// The class touches a model type for every exportable kind, which is why the coupling warning
    /// is suppressed.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    public partial class SpaPackageExport
    {
        /// <summary>
        /// Export categorios package.
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportCategoriesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // A null helper, a null summary or an empty category list makes this a no-op. The
            // stream is returned unchanged in every case.
            if (spaPackageExportHelper != null && spaPackageExportHelper.Categories.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (Category category in spaPackageExportHelper.Categories)
                {
                    // Duplicates are detected by Identity.Id alone. An entry already in the
                    // package summary, from an earlier call or earlier in this loop, is skipped,
                    // so calling this again with the same helper adds nothing.
                    if (spaPackageImportExportData.Categories.Find(x => x.Identity.Id == category.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<CategoryIdentity> spaPackageImportExportDataCategory = new ImportExportPackageSummary<CategoryIdentity>();
                        spaPackageImportExportDataCategory.Identity = category.Identity;
                        spaPackageImportExportDataCategory.LastModified = category.LastModifiedDate;
                        // Category carries the modifying user as separate id and name fields, so a
                        // ResourceIdentity is built here. The other item kinds copy their
                        // LastModifiedUser directly.
                        spaPackageImportExportDataCategory.LastModifiedBy = new ResourceIdentity { Id = category.LastModifiedUser, Name = category.LastModifiedUserName };

                        spaPackageImportExportData.Categories.Add(spaPackageImportExportDataCategory);
                    }
                }
            }

            // The stream is passed through untouched so calls can be chained. Only the process
            // export writes to it.
            return memoryStream;
        }

        /// <summary>
        /// Export currency codes package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportCurrencyCodesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.CurrencyCodes.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (CurrencyCode currencyCode in spaPackageExportHelper.CurrencyCodes)
                {
                    // Currency codes already in the summary, matched by Code, are skipped.
                    if (spaPackageImportExportData.CurrencyCodes.Find(x => x.Identity.Code == currencyCode.Code) != null)
                    {
                        continue;
                    }

                    ImportExportPackageSummary<CurrencyCode> spaPackageImportExportDataCurrencyCode = new ImportExportPackageSummary<CurrencyCode>();
                    // The whole CurrencyCode object is stored as the identity, not a separate
                    // identity type as the other kinds use.
                    spaPackageImportExportDataCurrencyCode.Identity = currencyCode;
                    spaPackageImportExportDataCurrencyCode.LastModified = currencyCode.LastModifiedDate;
                    spaPackageImportExportDataCurrencyCode.LastModifiedBy = currencyCode.LastModifiedUser;

                    spaPackageImportExportData.CurrencyCodes.Add(spaPackageImportExportDataCurrencyCode);
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export field formatters package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportFieldFormattersPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.Formatters.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (FieldFormatter formatter in spaPackageExportHelper.Formatters)
                {
                    // Formatters already in the summary, matched by Identity.Id, are skipped.
                    if (spaPackageImportExportData.Formatters.Find(x => x.Identity.Id == formatter.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<FormatterIdentity> spaPackageImportExportDataFormatter = new ImportExportPackageSummary<FormatterIdentity>();
                        spaPackageImportExportDataFormatter.Identity = formatter.Identity;
                        spaPackageImportExportDataFormatter.LastModified = formatter.LastModifiedDate;
                        spaPackageImportExportDataFormatter.LastModifiedBy = formatter.LastModifiedUser;

                        spaPackageImportExportData.Formatters.Add(spaPackageImportExportDataFormatter);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export field validators package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportFieldValidatorsPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.FieldValidators.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (GlobalFieldValidator fieldValidator in spaPackageExportHelper.FieldValidators)
                {
                    // Validators already in the summary, matched by Identity.Id, are skipped.
                    if (spaPackageImportExportData.FieldValidators.Find(x => x.Identity.Id == fieldValidator.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<ValidatorIdentity> spaPackageImportExportDataValidator = new ImportExportPackageSummary<ValidatorIdentity>();
                        spaPackageImportExportDataValidator.Identity = fieldValidator.Identity;
                        spaPackageImportExportDataValidator.LastModified = fieldValidator.LastModifiedDate;
                        spaPackageImportExportDataValidator.LastModifiedBy = fieldValidator.LastModifiedUser;

                        spaPackageImportExportData.FieldValidators.Add(spaPackageImportExportDataValidator);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export navigation package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportNavigationPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.Navigations.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (NavigationMenu navigationMenu in spaPackageExportHelper.Navigations)
                {
                    // Menus already in the summary, matched by Identity.Id, are skipped.
                    if (spaPackageImportExportData.Navigations.Find(x => x.Identity.Id == navigationMenu.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<NavigationMenuIdentity> spaPackageImportExportDataNavigation = new ImportExportPackageSummary<NavigationMenuIdentity>();
                        spaPackageImportExportDataNavigation.Identity = navigationMenu.Identity;
                        spaPackageImportExportDataNavigation.LastModified = navigationMenu.LastModifiedDate;
                        spaPackageImportExportDataNavigation.LastModifiedBy = navigationMenu.LastModifiedUser;

                        spaPackageImportExportData.Navigations.Add(spaPackageImportExportDataNavigation);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export theme package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportThemePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.Themes.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (Theme theme in spaPackageExportHelper.Themes)
                {
                    // Themes keep their identity in ThemeIdentity rather than Identity, so the
                    // comparison and the copy both use that property.
                    if (spaPackageImportExportData.Themes.Find(x => x.Identity.Id == theme.ThemeIdentity.Id) == null)
                    {
                        ImportExportPackageSummary<ThemeIdentity> spaPackageImportExportDataTheme = new ImportExportPackageSummary<ThemeIdentity>();
                        spaPackageImportExportDataTheme.Identity = theme.ThemeIdentity;
                        spaPackageImportExportDataTheme.LastModified = theme.LastModifiedDate;
                        spaPackageImportExportDataTheme.LastModifiedBy = theme.LastModifiedUser;

                        spaPackageImportExportData.Themes.Add(spaPackageImportExportDataTheme);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export Site package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportSitePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.Sites.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (Site site in spaPackageExportHelper.Sites)
                {
                    // Sites also use a dedicated SiteIdentity property for the duplicate check and
                    // the stored identity.
                    if (spaPackageImportExportData.Sites.Find(x => x.Identity.Id == site.SiteIdentity.Id) == null)
                    {
                        ImportExportPackageSummary<SiteIdentity> spaPackageImportExportDataSite = new ImportExportPackageSummary<SiteIdentity>();
                        spaPackageImportExportDataSite.Identity = site.SiteIdentity;
                        // Sites expose LastModifiedTime where the other kinds use
                        // LastModifiedDate.
                        spaPackageImportExportDataSite.LastModified = site.LastModifiedTime;
                        spaPackageImportExportDataSite.LastModifiedBy = site.LastModifiedUser;

                        spaPackageImportExportData.Sites.Add(spaPackageImportExportDataSite);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export worktype package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportWorkTypePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.WorkTypes.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (WorkQueueDefinition workQueueDefinition in spaPackageExportHelper.WorkTypes)
                {
                    // Work types already in the summary, matched by Identity.Id, are skipped.
                    if (spaPackageImportExportData.WorkTypes.Find(x => x.Identity.Id == workQueueDefinition.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<WorkQueueDefinitionIdentity> spaPackageImportExportDataWorkQueueDefinition = new ImportExportPackageSummary<WorkQueueDefinitionIdentity>();
                        spaPackageImportExportDataWorkQueueDefinition.Identity = workQueueDefinition.Identity;
                        // Work types record only the change time, from LastModifiedOn.
                        // LastModifiedBy is left at its default.
                        spaPackageImportExportDataWorkQueueDefinition.LastModified = workQueueDefinition.LastModifiedOn;

                        spaPackageImportExportData.WorkTypes.Add(spaPackageImportExportDataWorkQueueDefinition);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export job schedule package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportJobSchedulePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.JobSchedules.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (JobSchedule jobSchedule in spaPackageExportHelper.JobSchedules)
                {
                    // Job schedules are matched on ScheduleId, not Id, because that is the key
                    // JobScheduleIdentity exposes here.
                    if (spaPackageImportExportData.JobSchedules.Find(x => x.Identity.ScheduleId == jobSchedule.Identity.ScheduleId) == null)
                    {
                        ImportExportPackageSummary<JobScheduleIdentity> spaPackageImportExportDataJobSchedule = new ImportExportPackageSummary<JobScheduleIdentity>();
                        spaPackageImportExportDataJobSchedule.Identity = jobSchedule.Identity;
                        // Only the change time is recorded for job schedules. LastModifiedBy stays
                        // unset.
                        spaPackageImportExportDataJobSchedule.LastModified = jobSchedule.LastModifiedDate;

                        spaPackageImportExportData.JobSchedules.Add(spaPackageImportExportDataJobSchedule);
                    }
                }
            }

            return memoryStream;
        }


        /// <summary>
        /// Export capture control layout package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportCaptureControlLayoutPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.CaptureControlLayouts.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (CaptureControlLayout captureControlLayout in spaPackageExportHelper.CaptureControlLayouts)
                {
                    // Layouts already in the summary, matched by Identity.Id, are skipped.
                    if (spaPackageImportExportData.CaptureControlLayouts.Find(x => x.Identity.Id == captureControlLayout.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<CaptureControlLayoutIdentity> spaPackageImportExportDataCaptureControlLayout = new ImportExportPackageSummary<CaptureControlLayoutIdentity>();
                        spaPackageImportExportDataCaptureControlLayout.Identity = captureControlLayout.Identity;
                        // Layouts record only the change time. LastModifiedBy stays unset.
                        spaPackageImportExportDataCaptureControlLayout.LastModified = captureControlLayout.LastModifiedDate;

                        spaPackageImportExportData.CaptureControlLayouts.Add(spaPackageImportExportDataCaptureControlLayout);
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Export process package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportProcessPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Nothing is read or written unless the helper lists at least one process and both
            // arguments are non-null.
            if (spaPackageExportHelper != null && spaPackageExportHelper.Processes.Count > 0 && spaPackageImportExportData != null)
            {
                // The reader is created before the summary loop but used only for the stream write
                // at the end.
                ServerReader serverReader = new ServerReader();
                StringCollection ids = new StringCollection();
                // AddUniqueRange keeps each id once, so a process listed twice in the helper is
                // requested only once.
                ids.AddUniqueRange(spaPackageExportHelper.Processes.Select(x => x.Process.Id));
                // One batched read for every requested id, so the loop below makes no per-process
                // query. The second argument's meaning lies in ProcessReader and is passed through
                // as it stands.
                ProcessSummaryCollection processSummaryCollection = new ProcessReader().GetProcesses(ids, true);
                // With a null or empty result no summaries are added, but the stream write below
                // still runs.
                if (processSummaryCollection != null && processSummaryCollection.Count > 0)
                {
                    // Iterates the helper's list, not the reader's result, so order and duplicates
                    // follow what was chosen for export.
                    foreach (ExportedProcess process in spaPackageExportHelper.Processes)
                    {
                        // Skip export and package action to current package when it is existed, currently, only add to package the action that is not existed in the current package
                        if (spaPackageImportExportData.Processes.Find(x => x.Identity.Id == process.Process.Id) == null)
                        {
                            ImportExportPackageSummary<ProcessIdentity> spaPackageImportExportDataProcess = new ImportExportPackageSummary<ProcessIdentity>();

                            // The match is by id against the reader's result, so identity and last
                            // change come from the stored process rather than from the exported
                            // entry.
                            var processSummary = processSummaryCollection.FirstOrDefault(x => x.Identity.Id == process.Process.Id);

                            // Activities and business rules are never summarized, and neither is
                            // an id the reader did not return. Such an entry still goes into the
                            // stream below, so the summary can list fewer processes than the
                            // package holds.
                            if (processSummary != null && processSummary.ProcessType != ProcessType.Activity &&
                                !Enums.IsBusinessRule(processSummary.ProcessType))
                            {
                                spaPackageImportExportDataProcess.Identity = processSummary.Identity;
                                spaPackageImportExportDataProcess.LastModified = processSummary.LastModifiedDate;
                                spaPackageImportExportDataProcess.LastModifiedBy = processSummary.LastModified;

                                spaPackageImportExportData.Processes.Add(spaPackageImportExportDataProcess);
                            }
                        }
                    }
                }
               
                // This runs whenever the helper lists any process, even when the lookup returned
                // nothing or every entry was filtered out. The package stream gets all requested
                // processes, while the summary lists only the non-activity, non-business-rule
                // ones.
                serverReader.GetProcessPackage((spaPackageExportHelper.Processes), memoryStream);

            }

            return memoryStream;
        }

        /// <summary>
        /// Export DocumentTemplate package
        /// </summary>
        /// <param name="memoryStream">Memory stream.</param>
        /// <param name="spaPackageImportExportData">Spa package import export data.</param>
        /// <param name="spaPackageExportHelper">Spa package export helper.</param>
        /// <return>Stream.</return>
        public Stream ExportDocumentTemplatesPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.DocumentTemplates.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (Asset asset in spaPackageExportHelper.DocumentTemplates)
                {
                    // Document templates are checked against and added to the Assets list, so any
                    // other asset export writing to Assets shares this duplicate check.
                    if (spaPackageImportExportData.Assets.Find(x => x.Identity.Id == asset.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<AssetIdentity> spaPackageImportExportDataAsset = new ImportExportPackageSummary<AssetIdentity>();
                        spaPackageImportExportDataAsset.Identity = asset.Identity;
                        // Only the change time is recorded for templates. LastModifiedBy stays
                        // unset.
                        spaPackageImportExportDataAsset.LastModified = asset.LastModifiedDate;

                        spaPackageImportExportData.Assets.Add(spaPackageImportExportDataAsset);
                    }
                }
            }

            return memoryStream;
        }
    }
}
