/*
 * Provides the package service operations for building association data for package items,
 * searching package artifacts, saving and loading import options, reading the package info entry
 * from an uploaded package stream, comparing a package with the system, and collecting role
 * members for processes and business rules. Most public methods check their arguments and validate
 * the session against an ACL type and permission. They then hand the work to reader, writer or
 * association helpers. Each method turns any exception raised inside its try block into a service
 * fault through ExceptionHandler.ProcessExceptionAsFault. ComparePackageWithSystem builds on
 * GetPackageInfo. GetPackageDataForAssociations sends each item id to a type-specific helper, and
 * one process id collection is shared across all of those calls.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Security;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Core.Users;


    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Gets the package data for associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="spaPackageItems">The spa package items.</param>
        /// <param name="itemAssociations">The item associations.</param>
        /// <param name="isExportCall">if set to <c>true</c> if the call is made for export.</param>
        /// <param name="spaPackageData">The spa package data.</param>
        /// <param name="isPackageItemTypeConversionNeeded">if set to <c>true</c> if conversion for Legacy and SPA based package item type is needed.</param>
        /// <returns>SpaPackageData summary</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public SpaPackageData GetPackageDataForAssociations(string sessionId,
            SpaPackageItemCollection spaPackageItems,
            ItemAssociationsOptions itemAssociations,
            bool isExportCall = false,
            SpaPackageData spaPackageData = null,
            bool isPackageItemTypeConversionNeeded = false)
        {
            AclTypeCollection types = new AclTypeCollection { AclType.ProcessRead, AclType.AssetRead };

            // The session must carry both ProcessRead and AssetRead rights with Read permission.
            // This check runs before the try block, so whatever it throws does not pass through
            // ProcessExceptionAsFault.
            ResourceIdentity context = SessionValidator.Validate(ref sessionId, types, false, PermissionType.Read);

            // A caller may pass an existing SpaPackageData for results to accumulate into;
            // otherwise a fresh one is used. This object, not spaPackageAssociations, is the one
            // finally returned.
            if (spaPackageData == null)
            {
                spaPackageData = new SpaPackageData();
            }

            SpaPackageData spaPackageAssociations = new SpaPackageData();
            // One SpaPackageItem instance is reused for every id. Its ItemIds and ItemType are
            // overwritten on each pass, so every helper receives an item holding a single id.
            SpaPackageItem spaPackageItem = new SpaPackageItem();
            spaPackageItem.ItemIds = new StringCollection();
            // This is used only after the loop, to narrow the collected assets through
            // GetDotNetAssets.
            SpaPackageItemAssociations spaPackageAssociation = new SpaPackageItemAssociations();

            // A null options argument is replaced so that the helpers and the SpaPackageType
            // checks below never see null.
            if (itemAssociations == null)
            {
                itemAssociations = new ItemAssociationsOptions();
            }

            // The same collection is passed to every helper for every item and id, so whatever one
            // helper records here is visible to later calls within the same request.
            StringCollection processIds = new StringCollection();

            try
            {
                // With a null or empty item collection, the method returns spaPackageData
                // untouched, or an empty one if none was passed.
                if (spaPackageItems != null && spaPackageItems.Count > 0)
                {
                    foreach (var item in spaPackageItems)
                    {
                        foreach (string id in item.ItemIds)
                        {
                            // Null or empty ids are skipped. For a single item {Process, ["a", "",
                            // "b"]}, the body runs twice, first for "a" and then for "b".
                            if (!string.IsNullOrEmpty(id))
                            {
                                // A new ItemIds collection on each pass keeps the previous id from
                                // lingering in the reused item.
                                spaPackageItem.ItemIds = new StringCollection();
                                spaPackageItem.ItemIds.Add(id);
                                spaPackageItem.ItemType = item.ItemType;
                                // A fresh container per id keeps each helper's output separate
                                // until it is merged into spaPackageData.
                                spaPackageAssociations = new SpaPackageData();
                                PackageItemAssociation packageAssociation = new PackageItemAssociation();
                                packageAssociation.AssociatedItems = new AssociatedItemCollection();
                                packageAssociation.Id = id;
                                // When conversion is requested, the SPA item type is mapped
                                // through Enums.GetPackageItemTypeForSpaPackageItemType before
                                // being stored as a short; otherwise the SPA enum value is stored
                                // directly.
                                packageAssociation.ItemType = isPackageItemTypeConversionNeeded ? (short)Enums.GetPackageItemTypeForSpaPackageItemType(item.ItemType) : (short)item.ItemType;

                                // Each item type goes to its own association helper. A type with
                                // no case here gets no lookup, but its packageAssociation is still
                                // merged below when the package type is Default.
                                switch (item.ItemType)
                                {
                                    case SpaPackageItemType.Process:
                                        this.GetProcessAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations, isExportCall);
                                        break;
                                    case SpaPackageItemType.Form:
                                        // Forms and form templates share GetFormAssociations. The
                                        // form case passes spaPackageData.Forms with a null
                                        // template collection and false; the template case passes
                                        // the reverse with true.
                                        this.GetFormAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations, spaPackageData.Forms, null, false);
                                        break;
                                    case SpaPackageItemType.FormTemplate:
                                        this.GetFormAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations, null, spaPackageData.FormTemplates, true);
                                        break;
                                    case SpaPackageItemType.Skin:
                                        this.GetSkinAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.BusinessRule:
                                        this.GetBusinessRuleAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.CustomService:
                                        this.GetCustomServiceAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.CustomServiceGroup:
                                        // Unlike the other cases, this helper receives neither the
                                        // context, the shared process ids nor the options.
                                        this.InternalGetCustomServiceGroupAssociations(spaPackageAssociations, spaPackageItem);
                                        break;
                                    case SpaPackageItemType.Category:
                                        this.GetCategoryAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.ExtractionGroup:
                                        this.GetExtractionGroupAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.ClassificationGroup:
                                        this.GetClassificationGroupAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.FolderType:
                                        this.GetFolderTypeAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Query:
                                        this.GetQueryAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.WorkAllocationRule:
                                        this.GetWorkAllocationRuleAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Site:
                                        this.GetSiteAssociations(spaPackageAssociations, spaPackageItem, context, itemAssociations, processIds);
                                        break;
                                    case SpaPackageItemType.Lookup:
                                        this.GetLookupAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Document:
                                    case SpaPackageItemType.TransientDocument:
                                        // Persisted and transient documents are both handled by
                                        // the asset helper.
                                        this.GetAssetAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Navigation:
                                        this.GetNavigationAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Dll:
                                        this.GetDllAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Persona:
                                        this.GetPersonaAssociations(spaPackageAssociations, spaPackageItem, context, itemAssociations, processIds);
                                        break;
                                    case SpaPackageItemType.Theme:
                                        this.GetThemeAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Localization:
                                        this.GetResourceAssociations(spaPackageAssociations, spaPackageItem, processIds, context, itemAssociations);
                                        break;
                                    case SpaPackageItemType.DataModel:
                                        this.GetDataModelAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.AgilityPackage:
                                        this.GetPackageAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.ImportConnection:
                                        this.GetImportConnectionAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.ImportSource:
                                        this.GetImportSourceAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.FieldFormatter:
                                        this.GetFieldFormatterAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.Alert:
                                        this.GetAlertAssociations(spaPackageAssociations, spaPackageItem, context, itemAssociations, processIds);
                                        break;
                                    case SpaPackageItemType.Event:
                                        this.GetEventAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.IntegrationTarget:
                                        this.GetTargetAssociations(spaPackageAssociations, spaPackageItem, processIds, itemAssociations);
                                        break;
                                    case SpaPackageItemType.ScheduledTask:
                                        this.GetJobSchedulesAssociations(spaPackageAssociations, spaPackageItem, context, processIds, itemAssociations);
                                        break;
                                }

                                // Merging happens only for the Default package type. For other
                                // types the helpers still run, and spaPackageData receives nothing
                                // here, although the form cases hand its Forms or FormTemplates
                                // collections to the helper directly.
                                if (itemAssociations.SpaPackageType == SpaPackageType.Default)
                                {
                                    // spaPackageData is passed by ref, so PopulateAssociationsData
                                    // may replace the instance that this method finally returns.
                                    this.PopulateAssociationsData(ref spaPackageData, spaPackageAssociations, packageAssociation, isExportCall);
                                }
                            }
                        }
                    }

                    // After all ids are processed, a non-empty asset list is replaced by the
                    // result of GetDotNetAssets, again only for the Default package type.
                    if (spaPackageData.Assets != null && spaPackageData.Assets.Count > 0 && itemAssociations.SpaPackageType == SpaPackageType.Default)
                    {
                        spaPackageData.Assets = spaPackageAssociation.GetDotNetAssets(spaPackageData.Assets);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure inside the try block, including failures from the per-type helpers,
                // reaches the service caller as a fault.
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return spaPackageData;
        }

        /// <summary>
        /// Searches the package artifacts.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>SpaPackageData of filtered artifacts.</returns>
        public SpaPackageData SearchPackageArtifacts(string sessionId, PackageArtifactFilter packageArtifactFilter)
        {
            // The filter is checked before the session, so a null filter fails before any session
            // validation is attempted.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            ResourceIdentity context = SessionValidator.Validate(ref sessionId, false, AclType.ProcessRead, PermissionType.Read);

            // Despite its name, this is the SpaPackageData result that SearchArtifacts fills and
            // that the method returns.
            SpaPackageData processIds = new SpaPackageData();

            try
            {
                SpaPackageItemAssociations spaPackageAssociation = new SpaPackageItemAssociations();
                // The filter's modified dates are adjusted in place before the search, so the
                // search runs on the updated values and the caller's filter object is changed as a
                // side effect.
                this.UpdatePackageArtifcatFilterModifiedDates(packageArtifactFilter);
                spaPackageAssociation.SearchArtifacts(processIds, context, packageArtifactFilter);
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return processIds;
        }

        /// <summary>
        /// Save Package Import Options
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="spaPackageImportOptions">SpaPackageImportOptions</param>
        /// <returns>SpaPackageImportOptions id</returns>
        public string SavePackageImportOptions(string sessionId, SpaPackageImportOptions spaPackageImportOptions)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportOptions", spaPackageImportOptions);

            string importOptionsId = null;

            try
            {
                // Here session validation runs inside the try block, so its exceptions also go
                // through ProcessExceptionAsFault. Saving requires Export permission on
                // AclType.All.
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Export);
                // The writer returns the id under which the options were stored, and that id is
                // passed straight back to the caller.
                importOptionsId = new SpaPackageWriter().SavePackageImportOptions(spaPackageImportOptions);
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return importOptionsId;
        }

        /// <summary>
        /// Get the Package import options
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="id">Spa Package Import Options Id</param>
        /// <param name="locale">The locale.</param>
        /// <returns>Spa package import options object</returns>
        public SpaPackageImportOptions GetPackageImportOptions(string sessionId, string id, string locale)
        {
            ArgumentValidator.ValidateForNotNull("id", id);

            SpaPackageImportOptions spaPackageImportOptions = null;
            // The culture is captured before any change so the finally block can restore the
            // thread even when validation, culture creation or the read throws.
            System.Globalization.CultureInfo previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Export);
                SpaPackageReader spaPackageReader = new SpaPackageReader();

                // A null, empty or whitespace locale leaves the thread culture as it is. A name
                // such as "fr-FR" makes the reader run under that culture. An unknown name makes
                // the CultureInfo constructor throw, which the catch turns into a fault. Only
                // CurrentCulture changes; CurrentUICulture is left alone.
                if (!string.IsNullOrWhiteSpace(locale))
                {
                    // This sets the culture on the service thread itself. The previous culture is
                    // restored when this call returns.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(locale);
                }

                spaPackageImportOptions = spaPackageReader.GetPackageImportOptions(id);
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = previousCulture;
            }

            return spaPackageImportOptions;
        }

        /// <summary>
        /// Gets the data from package import Stream
        /// </summary>
        /// <param name="streamData">stream data</param>
        /// <returns>returns package data</returns>
        public SpaPackageImportExportData GetPackageDataFromStream(Stream streamData)
        {
            try
            {
                // No session is checked here. The stream is read by GetPackageImportDataFromStream
                // using the PackageInfo.xml entry name.
                return this.GetPackageImportDataFromStream(streamData, "PackageInfo.xml");
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// Gets the package info from stream
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Package info xml</returns>
        public string GetPackageInfo(Stream packageData)
        {
            try
            {
                string packageInfoXml = string.Empty;

                // The reader is asked for the details of the PackageInfo.xml entry in the stream
                // and returns them as a dictionary.
                Dictionary<string, string> data = new SpaPackageReader().GetDetailsFromPackage(packageData, "PackageInfo.xml");

                if (data != null && data.Count > 0)
                {
                    // If the dictionary holds several entries, only the value of the first one
                    // enumerated is kept, and that value may itself be empty.
                    packageInfoXml = data.FirstOrDefault().Value;
                }
                else
                {
                    // Exception: File not in Agility Export format
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValidatorFileNotInAgilityExportFormat, null);
                }

                return packageInfoXml;
            }
            catch (Exception exc)
            {
                // Both the user exception thrown above and any failure from the reader are
                // converted here.
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// Compares the package with system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageData">The package data.</param>
        /// <returns>Comparison summary of the package and the system</returns>
        public SpaPackageComparisonSummary2 ComparePackageWithSystem(string sessionId, Stream packageData)
        {
            try
            {
                // When the package lacks an info entry, GetPackageInfo throws an exception it has
                // already processed as a fault, and that exception passes through this method's
                // catch as well.
                string packageInfoXml = this.GetPackageInfo(packageData);

                // This check still matters because GetPackageInfo can return an empty string when
                // the entry exists but its value is empty.
                if (!string.IsNullOrEmpty(packageInfoXml))
                {
                    // Session handling is left to ComparePackagesUsingManifest, which receives the
                    // session id, the info XML and null for its third argument. Its result is
                    // wrapped in the SpaPackageComparisonSummary2 type.
                    SpaPackageComparisonSummary2 comparisonSummary = new SpaPackageComparisonSummary2(ComparePackagesUsingManifest(sessionId, packageInfoXml, null));
                    // The info XML is attached to the summary so the caller receives it together
                    // with the comparison.
                    comparisonSummary.PackageInfoXml = packageInfoXml;
                    return comparisonSummary;
                }
                else
                {
                    // Exception: File not in Agility Export format
                    throw ExceptionHandler.CreateUserException(ErrorCode.ValidatorFileNotInAgilityExportFormat, null);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }
        }

        /// <summary>
        /// Gets the role members from business rules.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="spaPackageItemCollection">The spa package item collection.</param>
        /// <returns>ResourceIdentityCollection which contains role members</returns>
        public ResourceIdentityCollection GetRoleMembers(string sessionId, SpaPackageItemCollection spaPackageItemCollection)
        {
            // Only null is rejected. An empty collection is allowed and leads to a role-member
            // lookup with no process ids.
            ArgumentValidator.ValidateForNotNull("spaPackageItemCollection", spaPackageItemCollection);

            ResourceIdentityCollection roleMembers = new ResourceIdentityCollection();

            try
            {
                ResourceIdentity context = SessionValidator.Validate(ref sessionId, false, AclType.ProcessRead, PermissionType.Read);

                // A null context skips all lookups and returns the empty collection created above.
                if (context != null)
                {
                    ResourceReader resourceReader = new ResourceReader();
                    ServerReader serverReader = new ServerReader();
                    StringCollection processIdCollection = new StringCollection();
                    StringCollection processResourceIdentityCollection = new StringCollection();
                    StringCollection resourceIdCollection = new StringCollection();

                    if (spaPackageItemCollection.Count > 0)
                    {
                        foreach (SpaPackageItem item in spaPackageItemCollection)
                        {
                            // Only Process and BusinessRule items contribute; items of every other
                            // type are ignored.
                            switch (item.ItemType)
                            {
                                case SpaPackageItemType.Process:
                                    // AddUniqueRange keeps a single copy of an id that appears in
                                    // several Process items.
                                    processIdCollection.AddUniqueRange(item.ItemIds);
                                    break;
                                case SpaPackageItemType.BusinessRule:
                                    resourceIdCollection.AddUniqueRange(item.ItemIds);
                                    break;
                            }
                        }

                        ////adding processIdentityCollection along with businessRule processIdentityCollection with no duplicate entry
                        if (processIdCollection.Count > 0)
                        {
                            processResourceIdentityCollection.AddUniqueRange(processIdCollection);
                        }

                        ////adding businessRule processIdentityCollection along with processIdentityCollection with no duplicate entry
                        if (resourceIdCollection.Count > 0)
                        {
                            // Each business rule is loaded to find its process. For Process ["p1",
                            // "p2"] and BusinessRule ["r1"] where r1 belongs to p1, the combined
                            // collection ends as ["p1", "p2"].
                            foreach (string id in resourceIdCollection)
                            {
                                BusinessRule businessRule = null;
                                BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity { Id = id };
                                businessRule = serverReader.GetBusinessRule(businessRuleIdentity);

                                // Rules that cannot be found are skipped rather than failing the
                                // call.
                                if (businessRule != null)
                                {
                                    processResourceIdentityCollection.AddUniqueString(businessRule.ProcessIdentity.Id);
                                }
                            }
                        }
                    }

                    // Role members are read for all combined process ids in a single call.
                    roleMembers = resourceReader.GetRoleMembers(processResourceIdentityCollection);
                }
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc);
            }

            return roleMembers;
        }
    }
}
