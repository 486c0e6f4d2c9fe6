/*
 * Imports the individual artifacts of an SPA package (categories, a capture solution with its
 * sample documents, quick apps of three kinds, and resource extension entity definitions). For
 * each artifact it finds the XML entry by its fixed path in the exported item collection,
 * deserializes it with XmlConverter and hands it to the matching reader or writer. Expected
 * conflicts become errors or warnings in the SpaPackageImportResult; version conflicts and
 * unexpected failures are rethrown to the caller. The methods share the class's importedCategories
 * list and importExportHelper. Newly created capture solutions and quick apps are added to the
 * result's rollback log only when the server allows solution rollback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Categories;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Scripting;
using Galtarix.TaldeRo.Install.Common;
using DalsaTix.Core.Model.Document;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// Import from the SPA package
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
    public partial class SpaPackageImport
    {
        #region method CreateOrModifyExistingCategories

  
        /// <summary>
        /// Saves each category of the batch through CreateOrModifyExistingCategory, passing the
        /// whole collection along with each one. Nothing happens for a null or empty collection.
        /// </summary>
        public void CreateOrModifyExistingCategories(CategoryCollection categories,
            SpaPackageImportResult spaPackageImportResult,
            ResourceIdentity lastModifiedResource,
            SpaPackageImportOptions importOptions)
        {
            if (categories != null && categories.Count > 0)
            {
                foreach (Category category in categories)
                {
                    // A category whose id already appears as an ExistingElementId in
                    // importedCategories is skipped, so the same category is never processed
                    // twice.
                    if (importedCategories.FirstOrDefault(x => x.ExistingElementId == category.Identity.Id) != null)
                        continue;

                    // Only a blank LastModifiedUser is filled in; a value already present in the
                    // package is kept, and nothing is filled when no resource is given.
                    if (lastModifiedResource != null && string.IsNullOrEmpty(category.LastModifiedUser))
                    {
                        category.LastModifiedUser = lastModifiedResource.Id;
                    }

                    CreateOrModifyExistingCategory(category, categories,
                        spaPackageImportResult, importOptions);
                }
            }
        }
        #endregion method CreateOrModifyExistingCategories

        #region method ImportCaptureSolutionSampleDocuments

        /// <summary>
        /// Validates both arguments, then imports the capture solution's sample documents from the
        /// exported items. The string returned by ImportQCSolution is passed back unchanged;
        /// InternalImportCaptureSolution stores it as UploadedDocsFolderId.
        /// </summary>
        public string ImportCaptureSolutionSampleDocuments(string sessionId, CaptureSolution captureSolution,SpaExportedItemCollection exportedCaptureSolution)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            ArgumentValidator.ValidateForNotNull("exportedCaptureSolution", exportedCaptureSolution);

            // A new processor is created for each call, so no state carries over between imports.
            var captureCore = new CaptureDocumentProcessor();            
            return captureCore.ImportQCSolution(sessionId, exportedCaptureSolution);
        }
        #endregion method ImportCaptureSolutionSampleDocuments

        #region method CreateOrModifyExistingCaptureSolution

        /// <summary>
        /// Create or modify existing capture solution
        /// </summary>
        /// <param name="captureSolution">Capture solution to be saved.</param>
        /// <param name="spaPackageImportResult">Instance of SpaPackageImportResult will be passed using which we can find out if there were errors encountered while importing.</param>
        /// <param name="lastModifiedResource">last modified user</param>
        /// <param name="importOptions">Import options</param>
        /// <param name="spaPackageImportExportData">Package data holding the forms of the package.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ok")]
        public void CreateOrModifyExistingCaptureSolution(CaptureSolution captureSolution,
            SpaPackageImportResult spaPackageImportResult,
            ResourceIdentity lastModifiedResource,
            SpaPackageImportOptions importOptions, SpaPackageImportExportData spaPackageImportExportData)
        {
            // LastModifiedBy may be absent from the deserialized package, so an empty identity is
            // created before its Id is set.
            if (captureSolution.LastModifiedBy == null)
            {
                captureSolution.LastModifiedBy = new ResourceIdentity();
            }

            // The importing user overwrites any modifier recorded in the package, and the lock is
            // cleared so the saved solution does not appear locked.
            captureSolution.LastModifiedBy.Id = lastModifiedResource.Id;
            captureSolution.LockedBy = null;
            var captureSolutionWriter = new CaptureSolutionWriter();

            // Only the process id is copied into a fresh identity; other fields of the package's
            // process identity are not passed to the writer.
            var processIdentity = new ProcessIdentity();
            processIdentity.Id = captureSolution.ProcessIdentity.Id;
            var forms = spaPackageImportExportData.Forms;

            // Gathers the identities of every form in the package data, in order. A null form list
            // gives an empty collection rather than an error.
            var formIDs = new FormIdentityCollection();
            if (forms != null)
            {
                for (int i = 0; i < forms.Count; i++)
                {
                    formIDs.Add(forms[i].Identity);
                }
            }

            // The identity returned by the save is the one that the rollback log records below.
            CaptureSolutionIdentity newCaptureSolutionId = captureSolutionWriter.SaveCaptureSolutionForImport(lastModifiedResource, captureSolution, processIdentity, formIDs);
            // InitializeNewItems is called before adding, so NewItems exists when the first item
            // is registered. With rollback disabled, or with no log on the result, nothing is
            // recorded.
            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
            {
                spaPackageImportResult.RollbackLog.InitializeNewItems();
                spaPackageImportResult.RollbackLog.NewItems.AddUniqueCaptureSolutions(newCaptureSolutionId);
            }
        }
        #endregion method CreateOrModifyExistingCaptureSolution

        /// <summary>
        /// Adjusts a category identity in place. An id that matches an already imported category
        /// keeps that category. An unknown id that the category reader cannot find, or a missing
        /// id, is replaced by the fixed fallback category id.
        /// </summary>
        public void UpdateCategory(CategoryIdentity categoryIdentity)
        {
            // A null identity or an empty id goes to the else branch and receives the fallback id
            // directly, without any lookup.
            if (categoryIdentity != null && !string.IsNullOrEmpty(categoryIdentity.Id))
            {
                // The lookup uses the ids recorded in importedCategories. A match there means the
                // database check below is skipped.
                ImportedElement existingCatgory = importedCategories.Find(x => x.ExistingElementId == categoryIdentity.Id);
             
                if (existingCatgory != null)
                {
                    // When Replace is set, the id is set to the ExistingElementId of the match.
                    // The match was found by that same id, so the value is unchanged.
                    if (existingCatgory.Replace)
                    {
                        categoryIdentity.Id = existingCatgory.ExistingElementId;
                    }
                }
                else
                {
                    // Reached only for ids not recorded in importedCategories; the category reader
                    // decides whether the id exists in the database.
                    CategoryReader categoryReader = new CategoryReader();
                    if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                    {
                        categoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7"; // if category does not exist then assign it to uncategorised folder
                    }
                }
            }
            else
            {
                // Here the parameter is reassigned to a new local object. The caller's reference
                // is untouched, so only a non-null identity passed in receives the fallback id.
                if (categoryIdentity == null)
                {
                    categoryIdentity = new CategoryIdentity();
                }
                categoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
            }
        }

        #region method InternalImportCaptureSolution

        /// <summary>
        /// Function used to create or modify CaptureSolution present in read spa package with with existing checks
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="exportedCaptureSolution">Read exported CaptureSolution.</param>
        /// <param name="importOptions">Import options.</param>
        /// <param name="spaPackageImportResult">out parameter having import results.</param>
        /// <param name="lastModifiedResource">last modified user</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ok")]
        public void InternalImportCaptureSolution(string sessionId,
            SpaExportedItemCollection exportedCaptureSolution,
            SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult,
            ResourceIdentity lastModifiedResource, SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport, string databaseVersion)
        {
            // The result object is required even when there is nothing to import. Null options, an
            // empty export or missing package data then make the method return without doing
            // anything.
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            if (importOptions != null && exportedCaptureSolution != null && exportedCaptureSolution.Count > 0 && spaPackageImportExportData != null)
            {
                // Import CaptureSolutions
                CaptureSolution captureSolution = (CaptureSolution)XmlConverter.ConvertFromXml(exportedCaptureSolution.Find(x => x.FileName == "/CaptureSolution/CaptureSolution.xml").Xml, typeof(CaptureSolution));

                ProductVersionInfo siteCurrentVersion = DBHelper.GetProductVersionInfo(databaseVersion);

                if (siteCurrentVersion.Compare(new ProductVersionInfo(2025, 1, 0, 0)) == ProductVersionComparisonResult.Equal)
                {
                    importExportHelper.SetDefaultImageForQuickCapture(captureSolution);
                }

                // Both checks are independent, so in principle each upgrade is tried in turn. A
                // site version can equal only one of the two values, though.
                if (siteCurrentVersion.Compare(new ProductVersionInfo(7, 12, 0, 0)) == ProductVersionComparisonResult.Equal)
                {
                    importExportHelper.UpgradeCaptureSolutionTo712(captureSolution);
                }

                // Sample documents are imported before the try block. A failure here propagates
                // unconverted, and the documents are already imported even if the version check
                // below then rejects the solution.
                captureSolution.UploadedDocsFolderId = ImportCaptureSolutionSampleDocuments(sessionId,captureSolution,exportedCaptureSolution);

                try
                {
                    var captureSolutionReader = new CaptureSolutionReader();

                    // The summary stays null when no solution with this id exists. Only the "does
                    // not exist" error code is swallowed; any other UserException leaves the
                    // method through the outer catch, which rethrows it.
                    CaptureSolutionSummary currentCaptureSolutionSummary = null;
                    try
                    {
                        currentCaptureSolutionSummary =
                            captureSolutionReader.GetCaptureSolutionSummary(
                                new CaptureSolutionIdentity() {Id = captureSolution.Id, Version = 0.0});
                    }
                    catch (UserException e)
                    {
                        if (e.ErrorCode != ErrorCode.CaptureSolutionDoesNotExistWithGivenId)
                            throw;
                    }

                    /* While import into lower version solution exists with latest version, EX:8.6 exists in 8.7.1*/
                    if (currentCaptureSolutionSummary != null
                        && currentCaptureSolutionSummary.Id !=null
                        && !string.IsNullOrEmpty(currentCaptureSolutionSummary.Id.Id)
                        && currentCaptureSolutionSummary.Id.Version > captureSolution.Version)
                    {
                        // Rejects importing an older solution over a newer existing one. For
                        // example, an existing version 3.0 against an imported 2.0 throws, while
                        // equal versions go on to the save. This error code is not turned into a
                        // warning below, so it reaches the caller.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CannotImportCaptureSolutionVersion, null);
                    }
                    // The OCR provider name is replaced with the normalized value from
                    // SpaPackageHelper before saving; a solution without a provider identity is
                    // saved as is.
                    if (captureSolution.OCRProviderIdentity != null)
                    {
                        SpaPackageHelper spaPackageHelper = new SpaPackageHelper();
                        captureSolution.OCRProviderIdentity.Name = spaPackageHelper.NormalizeOCRProviderName(captureSolution);
                    }

                    // The lastModifiedResource and importOptions are passed straight through; see
                    // CreateOrModifyExistingCaptureSolution for how the user and rollback log are
                    // applied.
                    CreateOrModifyExistingCaptureSolution(captureSolution,
                        spaPackageImportResult, lastModifiedResource,
                        importOptions, spaPackageImportExportData);

                }
                catch (UserException exception)
                {
                    // The reported identity is rebuilt from the deserialized solution, because the
                    // save may not have produced one.
                    var identity = new CaptureSolutionIdentity()
                    {
                        Id = captureSolution.Id,
                        Name = captureSolution.Name,
                        Version = captureSolution.Version
                    };
                    SpaPackageItemImportError<CaptureSolutionIdentity> captureSolutionImportError = new SpaPackageItemImportError<CaptureSolutionIdentity>();
                    captureSolutionImportError.Identity = identity;
                    // Only the "name already exists but the resave-with-version-change flag is
                    // true" case is softened into a warning stored on the result. Every other
                    // UserException is rethrown below.
                    if (exception.ErrorCode == ErrorCode.CaptureSolutionNameAlreadyExistingForCurrentVersionButTrueValueForFlagResaveWithVersionChangeFlag)
                    {
                        captureSolutionImportError.Warning = new ImportWarningsInfo();
                        captureSolutionImportError.Warning.Warnings.Add(exception.Message);
                        spaPackageImportResult.CaptureSolution = captureSolutionImportError;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        #endregion method InternalImportCaptureSolution

        #region method InternalImportQuickApp

        /// <summary>
        /// Function used to Initialize QuickApp for import. 
        /// </summary>
        /// <param name="sessionId">The sessio nid.</param>
        /// <param name="exportedQuickApp">The exported quick apps.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="databaseVersion"></param>
        /// <param name="quickAppType">Type of the quick app like QuickApp or QuickRPA.</param>
        /// <param name="spaPackageImportResult">The spa package import result.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        public void InternalImportQuickApp(string sessionId,
            SpaExportedItemCollection exportedQuickApp,
            ResourceIdentity lastModifiedResource,
            QuickAppType quickAppType,
            SpaPackageImportResult spaPackageImportResult, string databaseVersion, ProcessImportOptions processImportOptions)
        {
            // All three arguments must be non-null, unlike the capture solution import, which
            // quietly returns when its inputs are missing.
            ArgumentValidator.ValidateForNotNull("exportedQuickApp", exportedQuickApp);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            ArgumentValidator.ValidateForNotNull("processImportOptions", processImportOptions);

            // The XML entry path depends on the quick app type. For any other type quickAppItem
            // stays null.
            SpaExportedItem quickAppItem = null;
            if (quickAppType == QuickAppType.QuickApp)
            {
                quickAppItem =
                    exportedQuickApp.Find(
                        x => x.FileName == "/QuickApp/QuickApp.xml");
            }
            else if (quickAppType == QuickAppType.QuickRpa)
            {
                quickAppItem = exportedQuickApp.Find(
                    x => x.FileName == "/QuickRpa/QuickRpa.xml");
            }
            else if (quickAppType == QuickAppType.QuickAIAgent)
            {
                quickAppItem = exportedQuickApp.Find(
                    x => x.FileName == "/QuickAIAgent/QuickAIAgent.xml");
            }

            // The same QuickApp type is used for all three variants; the variants differ only in
            // their source path and error codes.
            QuickApp quickApp = (QuickApp)XmlConverter.ConvertFromXml(quickAppItem.Xml, typeof(QuickApp));

            // Identity is built before the try block so that the catch can report which quick app
            // failed.
            QuickAppIdentity identity = new QuickAppIdentity();
            identity.Id = quickApp.Id;
            identity.Name = quickApp.Name;
            identity.Version = quickApp.Version;
            ProductVersionInfo siteCurrentVersion = DBHelper.GetProductVersionInfo(databaseVersion);
            if (siteCurrentVersion.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
                importExportHelper.UpdateQuickAppDesignSettings(quickApp);
            }

            if (siteCurrentVersion.Compare(new ProductVersionInfo(7, 12, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
                importExportHelper.UpgradeQuickAppSettingsTo712(quickApp);
            }

            try
            {
                QuickAppReader quickAppResourceReader =new QuickAppReader();

                // An existing quick app matching this identity aborts the import with
                // QuickAppNameAlreadyExists. The catch below turns that into an error on the
                // result rather than an exception.
                if (quickAppResourceReader.DoesQuickAppExist(identity))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.QuickAppNameAlreadyExists, null, identity.Name);
                }
                
                QuickAppIdentity currentQuickAppIdentity=null;
                try
                {
                    // Looked up with version 0.0. A "does not exist" error leaves
                    // currentQuickAppIdentity null and lets the import continue; other error codes
                    // are rethrown to the catch.
                    currentQuickAppIdentity=quickAppResourceReader.GetQuickAppIdentity(new QuickAppIdentity(){Id= identity.Id,Version= 0.0 });
                }
                catch (UserException e)
                {
                    if(e.ErrorCode!= ErrorCode.QuickAppDoesNotExistWithGivenId)
                        throw;
                }

                /* While import into lower version solution exists with latest version, EX:8.6 exists in 8.7.1*/
                if (currentQuickAppIdentity != null
                    && !string.IsNullOrEmpty(currentQuickAppIdentity.Id) 
                    && currentQuickAppIdentity.Version > identity.Version)
                {
                    // The error code is chosen per quick app type so the message names the right
                    // kind of item. ErrorCode.None stays only for a type outside the three handled
                    // ones.
                    ErrorCode errorCode = ErrorCode.None;
                    
                    if (quickAppType == QuickAppType.QuickApp)
                    {
                        errorCode=ErrorCode.CannotImportQuickAppVersion;
                    }
                    else if (quickAppType == QuickAppType.QuickRpa)
                    {
                        errorCode = ErrorCode.CannotImportQuickRpaVersion;
                    }
                    else if (quickAppType == QuickAppType.QuickAIAgent)
                    {
                        errorCode = ErrorCode.CannotImportQuickAIAgentVersion;
                    }

                    // These version errors are rethrown by the catch below, so an older package
                    // never overwrites a newer existing quick app.
                    throw ExceptionHandler.CreateUserException(errorCode, null);
                }

                QuickAppWriter quickAppWriter = new QuickAppWriter();
                // The returned summary supplies the id that is recorded in the rollback log.
                QuickAppSummary summary = quickAppWriter.SaveQuickApp(sessionId,
                    lastModifiedResource, quickApp, true);
               
                // Only the plain QuickApp variant passes its process identity on through
                // processImportOptions, for whatever uses those options afterwards. QuickRpa and
                // QuickAIAgent leave it unchanged.
                if (quickAppType == QuickAppType.QuickApp)
                {
                    processImportOptions.QuickWorkflowProcessIdentity = quickApp.ProcessIdentity;
                }

                // As with capture solutions, NewItems is initialized before the id is added, and
                // nothing is logged when rollback is disabled or no log exists.
                if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                {
                    spaPackageImportResult.RollbackLog.InitializeNewItems();
                    spaPackageImportResult.RollbackLog.NewItems.AddUniqueQuickApps(summary.Id);
                }
            }
            catch (UserException userException)
            {
                // Any caught error replaces spaPackageImportResult.QuickApp with a single entry
                // for this quick app. Steps after the throwing call in the try block, such as
                // rollback logging, do not run.
                SpaPackageItemImportError<QuickAppIdentity> quickAppError = new SpaPackageItemImportError<QuickAppIdentity>();
                quickAppError.Identity = identity;

                // Name conflicts are reported as errors with the formatted message from
                // ErrorStrings, filled with the quick app name.
                if (userException.ErrorCode == ErrorCode.QuickAppNameAlreadyExists)
                {
                    quickAppError.Error = new ImportErrorsInfo();
                    quickAppError.Error.Errors.Add(
                        string.Format(CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.QuickAppNameAlreadyExists), identity.Name));
                    spaPackageImportResult.QuickApp = quickAppError;
                }
                else if (userException.ErrorCode == ErrorCode.ExistingResourceCultureIsDifferentToImportedResourceCulture)
                {
                    // Culture mismatches and missing access-control groups are reported as
                    // warnings rather than errors, each with the message formatted with the quick
                    // app name.
                    quickAppError.Warning = new ImportWarningsInfo();
                    quickAppError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.ExistingResourceCultureIsDifferentToImportedResourceCulture), identity.Name));
                    spaPackageImportResult.QuickApp= quickAppError;
                }
                else if (userException.ErrorCode == ErrorCode.AccessControlCouldNotFindOneOrMoreGroups)
                {
                    quickAppError.Warning = new ImportWarningsInfo();
                    quickAppError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.AccessControlCouldNotFindOneOrMoreGroups), identity.Name));
                    spaPackageImportResult.QuickApp= quickAppError;
                }
                else if (userException.ErrorCode == ErrorCode.ExistingWorkflowCultureIsDifferentToImportedWorkflowCulture)
                {
                    quickAppError.Warning = new ImportWarningsInfo();
                    quickAppError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.ExistingWorkflowCultureIsDifferentToImportedWorkflowCulture), identity.Name));
                    spaPackageImportResult.QuickApp = quickAppError;
                }
                else if (userException.ErrorCode == ErrorCode.CannotImportQuickAppVersion
                         || userException.ErrorCode == ErrorCode.CannotImportQuickRpaVersion
                         || userException.ErrorCode == ErrorCode.CannotImportQuickAIAgentVersion)
                {
                    // Version conflicts from any of the three variants propagate to the caller
                    // instead of being recorded.
                    throw;
                }
                else
                {
                    // Any other UserException is recorded as an error carrying its own message;
                    // exceptions of other types are not caught here.
                    quickAppError.Error = new ImportErrorsInfo();
                    quickAppError.Error.Errors.Add(userException.Message);
                    spaPackageImportResult.QuickApp = quickAppError;
                }
            }
        }
        #endregion method InternalImportQuickApp

        #region method InternalImportCategories

        /// <summary>
        /// Validates the categories of a package and creates them only if none fails: every failure
        /// is added to spaPackageImportResult.Categories, and a non-empty list at the end prevents
        /// any creation.
        /// </summary>
        public void InternalImportCategories(SpaExportedItemCollection exportedCategories,SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult,  ResourceIdentity lastModifiedResource, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // The result must be non-null. Null options, no exported categories or no package data
            // make the method return without any change.
            if (importOptions != null && exportedCategories != null && exportedCategories.Count > 0 && spaPackageImportExportData != null)
            {
              
                // Create the categories
                CategoryCollection manualCaptureBatchClasses = (CategoryCollection)XmlConverter.ConvertFromXml(exportedCategories[0].Xml, typeof(CategoryCollection));
                // Only the first exported item is deserialized, and it holds the whole category
                // collection. tmpCategories collects the categories that passed; successCategories
                // holds their identities for parent lookups.
                CategoryCollection tmpCategories = new CategoryCollection();
                CategoryIdentityCollection successCategories = new CategoryIdentityCollection();
                foreach (Category category in manualCaptureBatchClasses)
                {
                    // Categories for which CanImportItem returns false are skipped entirely and
                    // produce neither an error nor a create.
                    if (CanImportItem(category.Identity.Id, SpaPackageArtifactType.Folder, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        try
                        {
                            CategoryReader categoryReader = new CategoryReader();
                            //Adding categories tp check for existence of categoryname
                            bool check = false;                            
                            // check becomes true when the parent category was already accepted
                            // earlier in this loop. The categories are walked in collection order,
                            // so a parent listed after its child is not found here.
                            if (category.ParentCategory != null)
                            {
                                foreach (CategoryIdentity item in successCategories)
                                {
                                    if (item.Id == category.ParentCategory.Id)
                                    {
                                        check = true;
                                    }
                                }
                            }
                            // The name-existence check runs only when the parent was not accepted
                            // in this run, so children of newly accepted parents skip it.
                            if (!check)
                            {
                                if (categoryReader.DoesCategoryNameExist(category.Identity.Name, category.Identity.Id, true))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryWithTheSamePathAlreadyExists, null, category.Identity.Name);
                                }
                            }
                            // Once any error has been recorded, later categories are no longer
                            // collected. Their checks still run, so their errors are still
                            // reported.
                            if (spaPackageImportResult.Categories.Count == 0)
                            {
                                tmpCategories.AddUniqueCategory(category);
                                successCategories.Add(category.Identity);
                               
                            }
                        }
                        catch (UserException userException)
                        {
                            // Each failing category adds its own error entry, so several failures
                            // in one package are all reported.
                            SpaPackageItemImportError<CategoryIdentity> categoryError = new SpaPackageItemImportError<CategoryIdentity>();
                            categoryError.Identity = category.Identity;

                            // A path conflict is reported with the category name filled into the
                            // error string.
                            if (userException.ErrorCode == ErrorCode.CategoryWithTheSamePathAlreadyExists)
                            {
                                categoryError.Error = new ImportErrorsInfo();
                                categoryError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryWithTheSamePathAlreadyExists), category.Identity.Name));
                                spaPackageImportResult.Categories.Add(categoryError);
                            }
                            else if (userException.ErrorCode == ErrorCode.ExceedMaxLength)
                            {
                                // The generic ExceedMaxLength code is reported with the
                                // category-specific message, which takes no name argument.
                                categoryError.Error = new ImportErrorsInfo();
                                categoryError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ExceedMaxCategoryLength)));
                                spaPackageImportResult.Categories.Add(categoryError); 
                            }
                            else
                            {
                                categoryError.Error = new ImportErrorsInfo();
                                categoryError.Error.Errors.Add(userException.Message);
                                spaPackageImportResult.Categories.Add(categoryError); 
                            }
                        }
                    }
                }
                //Check if any category names have duplicates or already exist in database
                if (spaPackageImportResult.Categories.Count == 0)
                {
                    // Creation happens only when no category failed and at least one was
                    // collected. For example, with three categories, one conflict means none of
                    // the three is created.
                    if (tmpCategories.Count > 0)
                    {
                        // Categories are created in the order they were collected, so an accepted
                        // parent is passed in before its children when the package lists it first.
                        CreateOrModifyExistingCategories(tmpCategories, spaPackageImportResult, lastModifiedResource,
                            importOptions);
                    }
                }
            }
        }
        #endregion method InternalImportCategories
        #region InternalImportResourceExtensionEntity

        /// <summary>
        /// Internals the import resource extension entity.
        /// </summary>
        /// <param name="exportedResources">List of exported resources read from SPA package.</param>
        /// <param name="importOptions">Import options.</param>
        /// <param name="processImporterExporter">The process importer exporter.</param>
        /// <param name="rollbackLog">The rollback log.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "It is required to pass rollbacklog as ref parameter.")]
        public void InternalImportResourceExtensionEntity(SpaExportedItemCollection exportedResources,
            SpaPackageImportOptions importOptions, ProcessesImporterExporter processImporterExporter, ref RollbackLog rollbackLog)
        {
            // Requires a non-empty export and import options that carry resources; otherwise no
            // resource extension is imported.
            if (exportedResources != null && exportedResources.Count > 0 && importOptions != null && importOptions.Resources != null)
            {

                // Only the entry at this fixed path is used; other resource entries in the
                // collection are ignored here.
                SpaExportedItem resourceExtensionPackage = exportedResources.Find(x => x.FileName == "/Resource/ResourceExtensions.xml");

                // When the entry is missing or no importer is supplied, the method ends without
                // error.
                if (resourceExtensionPackage != null && processImporterExporter != null)
                {
                    SPPEntityDefinition entityDefinition =
                          (SPPEntityDefinition)XmlConverter.ConvertFromXml(resourceExtensionPackage.Xml, typeof(SPPEntityDefinition));
                    // The definition is passed with both flags set to true. rollbackLog is passed
                    // by ref, so any log object the callee assigns reaches this method's caller.
                    processImporterExporter.ImportResourceExtensionEntityDefinition(entityDefinition, true, true, ref rollbackLog);
                }
            }
        }
        #endregion
    }
}
