/*
 * Builds package export streams and system comparison summaries for the package service. For
 * export, GetSpaPackageDataStream opens a temporary file stream or a memory stream. It then runs
 * each package in the set through GetSpaPackageData and ExportArtifacts, which write into that one
 * shared stream, and finishes with SaveIndividualArtifactXmls, which receives every per-package
 * helper. BuildSystemPackageComparisonSummary turns exported package data into a
 * SpaPackageComparisonSummary, one artifact category per call, and then copies deployment, device,
 * association and option flags across. AddErrorsAndWarnings and CreateImportResult turn per-item
 * import outcomes into ImportItemResult entries.
 */
namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    #region Using Directives

    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;

    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Personas;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.SourceControl;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Server;
    using Agility.Sdk.Model.Common;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel.Activation;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Common.Logging;
    using System.IO.Packaging;

    #endregion

    /// <summary>
    ///  The Package Service Class.
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Adds the errors.
        /// </summary>
        /// <typeparam name="T"> Generic type param.</typeparam>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="item">The item.</param>
        /// <param name="importResults">The import results.</param>

        private void AddErrorsAndWarnings<T>(string itemId, string itemName, SpaPackageItemImportError<T> item, ImportItemResultCollection importResults)
        {
            // Errors take precedence over warnings: when the item has any error, one result is
            // added per error string and the method returns, so that item's warnings are never
            // reported. With two errors and three warnings, exactly two results are added.
            if (item.Error.Errors.Count > 0)
            {
                // The failed reason is read once and placed into every error message for this
                // item, so all results for one item share the same headline and differ only in the
                // individual error text.
                string errorDescription = item.Error.FailedReason;

                // Each error string produces its own result with version 0 and artifact type
                // Unknown, because the item's real version and type are not known at this point.
                item.Error.Errors.ForEach(delegate (String errors)
                {
                    // The formatted message names the item and the failure reason, and the
                    // individual error string is passed as a further argument alongside it.
                    importResults.Add(CreateImportResult(itemId, itemName, 0, SpaPackageArtifactType.Unknown, string.Format(CultureInfo.CurrentCulture, Resources.MESSAGE_AN_OBJECT_HAS_FAILED_TO_IMPORT_BECAUSE_OF_ERROR, itemName, errorDescription), errors));
                });
                // Returning here is what keeps warnings from being added for an item that already
                // failed.
                return;
            }

            // Only reached when there are no errors, so warnings are reported only for items that
            // imported.
            if (item.Warning.Warnings.Count > 0)
            {
                // One result per warning string, again with version 0 and type Unknown.
                item.Warning.Warnings.ForEach(delegate (String warnings)
                {
                    // The headline message takes only the item name, and each warning string is
                    // passed as a further argument.
                    importResults.Add(CreateImportResult(itemId, itemName, 0, SpaPackageArtifactType.Unknown, string.Format(CultureInfo.CurrentCulture, Resources.MESSAGE_AN_OBJECT_GOT_IMPORTED_WITH_ERRORS, itemName), warnings));
                });
            }
        }

        /// <summary>
        /// Creates the import result.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="version">The version.</param>
        /// <param name="artifactType">The artifact type.</param>
        /// <param name="message">The message.</param>
        /// <returns>A reference to the newly created Import Result</returns>
        private ImportItemResult CreateImportResult(string id, string name, double version, SpaPackageArtifactType artifactType, string message)
        {
            // Only the five given values are set on the new result; any other properties keep
            // their defaults.
            return new ImportItemResult() { Id = id, Name = name, Version = version, ItemType = artifactType, Message = message };
        }

        #region Export

        /// <summary>
        /// Gets the spa package data stream.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="packageIdentity">The package identity.</param>
        /// <param name="deploymentIdentity">The deployment identity.</param>
        /// <param name="useFileStream">if set to <c>true</c> [use file stream].</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="allPackages">All packages.</param>
        /// <param name="cachedBusinessRules">cachedBusinessRules.</param> 
        /// <returns>StreamReturns the spa package data stream</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned to client hence should not be closed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned to client hence should not be closed")]
        internal Stream GetSpaPackageDataStream(String sessionId, SpaPackageIdentity packageIdentity, PackageDeploymentIdentity deploymentIdentity, Boolean useFileStream, DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity, SpaPackageCollection allPackages = null, BusinessRuleCollection cachedBusinessRules = null)
        {
            #region Variable Declarations/Initializations...

            // The output folder is created on demand, so the first export on a fresh server does
            // not fail on a missing directory.
            var tempPath = FileAccessor.GetOutputFolder;
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            // A new GUID gives each call its own file name, so concurrent exports in the same
            // folder do not collide.
            string tempFile = Path.Combine(tempPath, System.Guid.NewGuid().ToString());
            Stream stream;
            // The caller chooses the backing store: a file for exports that may be large, or
            // memory otherwise.
            if (useFileStream)
            {
                // FileShare.None keeps other handles off the file while it is written.
                // DeleteOnClose removes the file once the stream is disposed, so the caller that
                // receives the stream controls when the file goes away.
                stream = new FileStream(tempFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
            }
            else
            {
                // The memory stream keeps the whole export in process memory until the caller
                // disposes it.
                stream = new MemoryStream();
            }

            #endregion

            try
            {
                // A caller that already holds the package set can pass it in and skip the lookup;
                // otherwise the packages are fetched for the session and identity.
                if (allPackages == null)
                {
                    allPackages = this.GetSpaPackages(sessionId, packageIdentity);
                }

                // The root is the package whose id matches the requested identity; every other
                // package in the set is exported as a child of it.
                var rootPackage = allPackages.FirstOrDefault(x => x.SpaPackageIdentity.Id == packageIdentity.Id);
                // Only snapshot roots have their package associations fetched and updated before
                // export, so the association data written below is current.
                if (rootPackage.SpaPackageType == SpaPackageType.Snapshot)
                {
                    this.GetAndUpdatePackageAssociationsOnExport(sessionId, rootPackage);
                }

                // The product database version is read once, before the loop, and the same
                // formatted value is passed to ExportArtifacts for every package.
                var productDatabaseVersion = StringHelper.FormatProductDatabaseVersion(new ServerReader().GetProductDatabaseVersion());

                BaseCollection<SpaPackageExportHelper> helperCollection = new BaseCollection<SpaPackageExportHelper>();
                foreach (SpaPackage package in allPackages)
                {
                    // Training sets are included by default. They are excluded only when a
                    // deployment identity is given, the package has deployments, and the matching
                    // deployment sets the exclude flag.
                    bool excludeProjectTrainingSets = false;
                    PopulateVariants(package);

                    // Each package gets its own helper; GetSpaPackageData fills it, and
                    // ExportArtifacts then reads from it.
                    SpaPackageExportHelper spaPackageExportHelper = new SpaPackageExportHelper();

                    if (package.Data.Deployments != null && deploymentIdentity != null)
                    {
                        // The deployment is matched by id within this package's own deployments,
                        // so a package without that deployment keeps the default.
                        PackageDeployment deployment = package.Data.Deployments.FirstOrDefault(x => x.Identity.Id == deploymentIdentity.Id);
                        if (deployment != null)
                        {
                            excludeProjectTrainingSets = deployment.PackageDeploymentItems.ExcludeCaptureProjectTrainingSets;
                        }
                    }

                    spaPackageExportHelper.SpaPackageType = package.SpaPackageType;
                    // The shared stream, the full package set and any cached business rules are
                    // passed in so that all packages write into one output and can reuse the same
                    // rule cache.
                    this.GetSpaPackageData(sessionId, package, spaPackageExportHelper, stream, allPackages, cachedBusinessRules, false, excludeCaptureTrainingSets: excludeProjectTrainingSets);

                    // A fresh import/export data object is created for each package and handed to
                    // ExportArtifacts, so no package's data carries into the next.
                    var spaPackageImportExportData = new SpaPackageImportExportData();

                    // The stream returned by ExportArtifacts replaces the current one, and later
                    // packages and the final save all use that returned stream. The Boolean is
                    // true for every package except the root, which marks the package as a child
                    // in the export.
                    stream = ExportArtifacts(stream, package, spaPackageExportHelper, rootPackage.SpaPackageIdentity.Id != package.SpaPackageIdentity.Id, productDatabaseVersion, deploymentIdentity, spaPackageImportExportData);

                    // Helpers are collected in loop order, so the final save sees the packages in
                    // the same order as the package set.
                    helperCollection.Add(spaPackageExportHelper);
                }

                // This runs only after every package has been exported, because it needs the
                // complete helper collection together with the root package and the resource
                // identity.
                SaveIndividualArtifactXmls(stream, helperCollection, rootPackage, sessionId, resourceIdentity);
            }
            catch (Exception exception)
            {
                // Any failure is converted into a service fault for the WCF caller. The stream is
                // disposed first, which also deletes a file-backed stream's temporary file.
                stream.Dispose();
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            // The flush pushes buffered writes to the backing store before the stream is handed to
            // the caller, who then owns it and must dispose it.
            stream.Flush();

            return stream;
        }

        /// <summary>
        /// Build the summary
        /// </summary>
        /// <param name="leftSpaPackageImportExportData">Left Spa package export import data</param>
        /// <param name="isCompare">isCompare</param>
        /// <param name="isAssetDataRequired">Asset Data Required</param>
        /// <returns>SpaPackageComparisonSummary</returns>
        internal SpaPackageComparisonSummary BuildSystemPackageComparisonSummary(SpaPackageImportExportData leftSpaPackageImportExportData, bool isCompare, bool isAssetDataRequired)
        {
            // The summary describes only the exported package data passed in. Each call below
            // fills one artifact category of it from that same data.
            SpaPackageComparisonSummary summary = new SpaPackageComparisonSummary();
            PopulateSystemComparisonAlerts(leftSpaPackageImportExportData, summary);
            // Asset details depend on isAssetDataRequired, which is passed to this call only.
            PopulateSystemComparisonAssets(leftSpaPackageImportExportData, summary, isAssetDataRequired);
            PopulateSystemComparisonDotNetReferences(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonBusinessRules(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonCategories(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonCaptureControlLayouts(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonChecklistItems(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonChecklists(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisionClassificationGroups(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonCustomServices(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonCustomServiceGroups(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisionFolderTypes(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonEntities(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonEvents(leftSpaPackageImportExportData, summary);
            // isCompare reaches only the global field validator call and the formatter call that
            // follows it; no other category receives it.
            PopulateSystemComparisonGlobalFieldValidators(leftSpaPackageImportExportData, summary, isCompare);
            PopulateSystemComparisonFormatters(leftSpaPackageImportExportData, summary, isCompare);
            PopulateSystemComparisonForms(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonFormTemplates(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonGlobalVariables(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonJobSchedules(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonLookups(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonNavigations(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonProfiles(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonPersonas(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonProcesses(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonSkins(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonRegularExpressions(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonResources(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonServerVariables(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonSites(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonTargets(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonThemes(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonThreadPools(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonWorkAllocationRules(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonWorkTypes(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonQueries(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonMiscellaneousFiles(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonChildPackages(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonWebServices(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonDeviceOverridableSettings(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonExportConnectorMappings(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonImportSettings(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonOAuthServers(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisionDataModels(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisionCurrencyCodes(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonQuickAppSolutions(leftSpaPackageImportExportData, summary);
            PopulateSystemComparisonAIAgentProviders(leftSpaPackageImportExportData, summary);

            // After the categories are filled, deployment, device inclusion flags and package item
            // associations are copied directly from the export data.
            summary.Deployment = leftSpaPackageImportExportData.Deployment;
            summary.ContainsDeviceProfiles = leftSpaPackageImportExportData.IncludeDeviceProfiles;
            summary.ContainsDevices = leftSpaPackageImportExportData.IncludeDevices;
            summary.PackageItemAssociations = leftSpaPackageImportExportData.PackageItemAssociations;

            // The form options are copied only when the summary already holds a form import
            // options object. Each export flag becomes the matching import flag, and the global
            // variable export flag becomes the overwrite-existing flag for global variables.
            if (summary.FormImportOptions != null)
            {
                summary.FormImportOptions.ImportRoleMembers = leftSpaPackageImportExportData.FormExportOptions.ExportRoleMembers;
                summary.FormImportOptions.ImportSecurityRoles = leftSpaPackageImportExportData.FormExportOptions.ExportSecurityRoles;
                summary.FormImportOptions.ImportSecurityTokens = leftSpaPackageImportExportData.FormExportOptions.ExportSecurityTokens;
                summary.FormImportOptions.ImportWebServices = leftSpaPackageImportExportData.FormExportOptions.ExportWebServices;
                summary.FormImportOptions.OverwriteExistingGlobalVariables = leftSpaPackageImportExportData.FormExportOptions.ExportGlobalVariables;
            }

            // The same pattern applies to system options: the five include flags are copied only
            // when the summary already holds a system export options object.
            if (summary.SystemExportOptions != null)
            {
                summary.SystemExportOptions.IncludeHotKeys = leftSpaPackageImportExportData.SystemExportOptions.IncludeHotKeys;
                summary.SystemExportOptions.IncludePageRenditions = leftSpaPackageImportExportData.SystemExportOptions.IncludePageRenditions;
                summary.SystemExportOptions.IncludeNodeColors = leftSpaPackageImportExportData.SystemExportOptions.IncludeNodeColors;
                summary.SystemExportOptions.IncludeReportingTags = leftSpaPackageImportExportData.SystemExportOptions.IncludeReportingTags;
                summary.SystemExportOptions.IncludeErrorCodes = leftSpaPackageImportExportData.SystemExportOptions.IncludeErrorCodes;
            }

            summary.PackageItemAssociations = leftSpaPackageImportExportData.PackageItemAssociations;

            // The capture solution is passed through as is, and the finished summary is returned
            // to the caller.
            summary.CaptureSolution = leftSpaPackageImportExportData.CaptureSolution;

            return summary;
        }
        #endregion
    }
}
