#define CODE_ANALYSIS

namespace DalsaTix.Core.Services
{
    using DataModel = DalsaTix.Core.Model.Server.DataModel;
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Linq;
    using System.Xml;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SourceControl;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.SourceControl;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Integration.Factories;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// The core service responsible for implementing the Source Control Service contract.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SourceControlService : DefaultServiceBehavior, ISourceControlService
    {
        /// <summary>
        /// Gets the Working Folders 
        /// </summary>
        public StringCollection GetWorkingFolders(string sessionId)
        {
            try
            {
                // Validation may rewrite sessionId through the ref parameter, so every later call
                // that takes the session gets the normalised value.
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();
                // validateResource is false here, so a caller without a stored access token gets
                // an empty list below instead of the GITResourceIssue error.
                var gitSettings = this.GetGITDetails(resIdentity, false);
                StringCollection folders = new StringCollection();
                // With a blank token the communicator is never contacted and the empty collection
                // created above is returned.
                if (!string.IsNullOrWhiteSpace(gitSettings.TokenSettings.AccessToken))
                {
                    folders = sourceControlCommunicator.GetWorkingFolders(gitSettings);
                }

                return folders; 
            }
            catch (Exception ex)
            {
                // Any failure, including a session validation error, leaves the method only as a
                // fault produced by ExceptionHandler.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds the package
        /// </summary>
        public void AddPackage(string sessionId, SourceControlItem item, DalsaTix.Core.Model.SourceControl.AddPackageOptions addPackageOptions)
        {
            // Adds a package to the repository as a new folder: it rejects bad or duplicate folder
            // names, exports the package and its artifacts into the folder, commits it, and then
            // records the added items. Any failure removes the folder again.
            Logger.LogMessage("Started Adding Package to Git", LogCategory.Information);
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("addPackageOptions", addPackageOptions);

            // Stays empty until the folder path is built, so a failure before that point finds no
            // directory in the catch block and deletes nothing.
            string packagePath = string.Empty;
         
            try
            {
                
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();
                // The requested name becomes a folder name, so characters such as '/' or '@' are
                // rejected before any settings are read or files are written.
                if (CheckFolderNameContainsSpecialCharacters(item.Identity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITSpecialCharactersNotAllowed);
                }

                var gitSettings = this.GetGITDetails(resIdentity);
                
                // Folder names are compared after trimming and upper-casing with the invariant
                // culture, so "Sales " and "sales" count as the same folder and the add is
                // refused.
                foreach(string gitDirectory in (List<string>)sourceControlCommunicator.GetWorkingFolders(gitSettings))
                {
                    if (item.Identity.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim() == gitDirectory.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GITFolderAlreadyExists);
                    }
                }

                SpaPackageIdentity packageIdentity = new SpaPackageIdentity();
                PackageService packageService = new PackageService();

                // The identity is filled only for Package items; for any other type an empty
                // identity goes to GetPackage.
                if (item.Type == SourceControlItemType.Package)
                {
                    packageIdentity.Id = item.Identity.Id;
                    packageIdentity.Name = item.Identity.Name;
                    packageIdentity.Version = item.Identity.Version;
                }

                Stream artifactStream = new MemoryStream();
                // The final argument asks GetPackage for the package together with its data, which
                // the export steps below read from spaPackage.Data.
                var spaPackage = packageService.GetPackage(sessionId, packageIdentity, true);
                // The folder is named after the stored package name, so it is checked as well.
                if (CheckFolderNameContainsSpecialCharacters(spaPackage.SpaPackageIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITSpecialCharactersNotAllowed);
                }

                // This repeats the duplicate check using the stored package name, which can differ
                // from the name the caller sent and is the name used for the folder below.
                foreach (string gitDirectory in (List<string>)sourceControlCommunicator.GetWorkingFolders(gitSettings))
                {
                    if (spaPackage.SpaPackageIdentity.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim() == gitDirectory.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.GITFolderAlreadyExists);
                    }
                }

                // Cleared before the package is serialized into the info XML, so the lock owner is
                // not part of what is written.
                spaPackage.LockedBy = null;
                SpaPackageCollection spaPackageCollections = new SpaPackageCollection();

                //#402090 - For GIT Check In , skin xml need to be exported. Skin exports are controlled by an export option to be sent to SpaPackageService
                spaPackage.Data.ProcessExportOption.ExportTemplateSkins = true;
                // Both export flags must be set before GetSpaPackageData is called, because that
                // call reads the export options.
                spaPackage.Data.ProcessExportOption.IsGitExport = true;

                spaPackageCollections.Add(spaPackage);
                SpaPackageExportHelper spaPackageExportHelper = new SpaPackageExportHelper();
                BaseCollection<SpaPackageExportHelper> spaPackageExportHelperColl = new BaseCollection<SpaPackageExportHelper>();

                // The folder is the repository folder returned by the communicator joined with the
                // stored package name by a backslash, for example a repository folder ending in
                // \Repo and a package named Sales give \Repo\Sales.
                packagePath = sourceControlCommunicator.GetGITFolder(gitSettings) + @"\" + spaPackage.SpaPackageIdentity.Name;
                if (!Directory.Exists(packagePath))
                {
                    Directory.CreateDirectory(packagePath);
                }

                SourceControlItemSummaryCollection summary = new SourceControlItemSummaryCollection();
                // Writes the package's own .xml and .inf files first and puts a CheckedIn Package
                // entry into the summary, which later receives one entry per exported artifact.
                GenerateAndSavePackageInfoXml(spaPackage, packagePath, summary);

                packageService.PopulateVariants(spaPackage);

                // Passing null for the checked-in summaries exports every artifact, as nothing is
                // in source control yet.
                packageService.GetSpaPackageData(sessionId, spaPackage, spaPackageExportHelper, artifactStream, spaPackageCollections, true, null);
                string productVersion = DalsaTix.Common.Utilities.StringHelper.FormatProductDatabaseVersion(new ServerReader().GetProductDatabaseVersion());
                var exportData = new SpaPackageImportExportData();
                // The exported artifacts are gathered into spaPackageExportHelper, which
                // SaveIndividualArtifactXmls reads next; the stream returned here replaces the
                // earlier one.
                artifactStream = packageService.ExportArtifacts(artifactStream, spaPackage, spaPackageExportHelper, false, productVersion, null, exportData);
                spaPackageExportHelperColl.Add(spaPackageExportHelper);

                // checkinItem is false, so every artifact file is written whether or not it
                // exists, and a failure there deletes the whole package folder.
                var pathCollection = this.SaveIndividualArtifactXmls(spaPackageExportHelperColl, packagePath, summary, null, false, false, new List<string>());
                //Need to add the new Package files
                this.AddPackageToGitHub(gitSettings, packageIdentity.Name, item.Comment, packagePath);

                // Runs only after the commit succeeded, so the source-control records are written
                // only for files that reached the repository.
                this.AddItemsToSourceControl(sessionId, summary, spaPackage.SpaPackageIdentity.Name, packageIdentity, resIdentity, gitSettings, addPackageOptions);

                artifactStream.Dispose();

                Logger.LogMessage("Ended Adding Package to Git", LogCategory.Information);
            }
            catch (Exception ex)
            {
                // Cleans up the folder from any step above. Directory.Exists keeps this harmless
                // when AddPackageToGitHub or a helper has already deleted it.
                if (Directory.Exists(packagePath))
                {
                    Directory.Delete(packagePath, true);
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Checkout Item
        /// </summary>
        public void CheckoutItem(string sessionId, SourceControlItem item, bool checkoutAssociatedItems)
        {
            // Checks out a single item outside the file manager. It validates the item, locks it
            // in the platform through lockItem, checks out any associated classification groups,
            // and marks the item as checked out.
            Logger.LogMessage("Started Check out item", LogCategory.Information);
            ArgumentValidator.ValidateForNotNull("item", item);

            try
            {
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                GITSettings gitSettings = this.GetGITDetails(resIdentity);
                // isFileManager is false and refresh is true, so the item XML is validated and
                // fetched and the platform lock is taken before the writer records the checkout.
                this.InternalCheckoutItem(sessionId, gitSettings, resIdentity, item, false, true, checkoutAssociatedItems);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            // Logged only on success, because every failure path throws from the catch block.
            Logger.LogMessage("Ended Check out item", LogCategory.Information);
        }

        /// <summary>
        /// Undo Checkout Item
        /// </summary>
        public void UndoCheckoutItem(string sessionId, SourceControlItem item, bool force)
        {
            ArgumentValidator.ValidateForNotNull("item", item);

            try
            {
                // For a Process item, the source-control entry is keyed by its business rule, so
                // the identity is swapped to the rule's Id when one exists; with no rule the
                // process Id is kept.
                if (item.Type == SourceControlItemType.Process)
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = item.Identity.Id;
                    BusinessRuleIdentity businessRuleIdentity = new ServerReader().GetBusinessRuleIdentityForProcess(processIdentity);

                    if(!string.IsNullOrEmpty(businessRuleIdentity.Id))
                    {
                        item.Identity.Id = businessRuleIdentity.Id;
                    }
                }

                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                GITSettings gitSettings = this.GetGITDetails(resIdentity);
                // The working folder comes from the item's own checkout record rather than from
                // the caller, and the force flag is passed through to that lookup.
                string checkoutWorkingFolder = new SourceControlReader().GetItemCheckoutWorkingFolder(item.Identity, resIdentity, force);
                gitSettings.UserSettings.GitWorkingFolder = checkoutWorkingFolder;
                // validateCheckedOut is false and isUndoCheckOut is true, so the item must be in
                // source control but its checkout in other folders is not checked before the XML
                // is fetched.
                this.validateAndGetItemXml(item, gitSettings, false, true);
                SourceControlWriter sourceControlWriter = new SourceControlWriter();
                sourceControlWriter.UndoCheckoutItem(item, resIdentity, gitSettings, force);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Get latest Item
        /// </summary>
        public void GetLatestItem(string sessionId, SourceControlItem item)
        {
            try
            {
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                GITSettings gitSettings = this.GetGITDetails(resIdentity);
                // isFileManager and getItemXml are both false, so internalGetLatestItem runs the
                // validate-and-fetch path used outside the file manager.
                this.internalGetLatestItem(gitSettings, resIdentity, item, false, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Checkin Item
        /// </summary>
        public void CheckinItem(string sessionId, SourceControlItem item, CheckinOptions checkinOptions)
        {
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("checkinOptions", checkinOptions);

            try
            {
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                // The same Process to business rule identity swap as in UndoCheckoutItem happens
                // here. It runs before the working folder lookup, so the lookup uses the rule Id.
                if (item.Type == SourceControlItemType.Process)
                {
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = item.Identity.Id;
                    BusinessRuleIdentity businessRuleIdentity = new ServerReader().GetBusinessRuleIdentityForProcess(processIdentity);

                    if (!string.IsNullOrEmpty(businessRuleIdentity.Id))
                    {
                        item.Identity.Id = businessRuleIdentity.Id;
                    }
                }

                GITSettings gitSettings = this.GetGITDetails(resIdentity);
                // Unlike UndoCheckoutItem, no force flag is passed, so the lookup uses its default
                // for the checkout record.
                string checkoutWorkingFolder = new SourceControlReader().GetItemCheckoutWorkingFolder(item.Identity, resIdentity);
                gitSettings.UserSettings.GitWorkingFolder = checkoutWorkingFolder;
                this.internalCheckinItem(sessionId, gitSettings, resIdentity, item, checkinOptions, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Gets the source control summary collection on the basis of filter
        /// </summary>
        public SourceControlItemSummaryCollection SearchItems(string sessionId, SourceControlItemFilter sourceControlItemFilter)
        {
            // Starts as an empty collection so that a reader result is the only thing ever
            // returned; failures throw instead of returning.
            SourceControlItemSummaryCollection sourceControlCollection = new SourceControlItemSummaryCollection();
            try
            {
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                sourceControlCollection = new SourceControlReader().SearchItems(resIdentity, sourceControlItemFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sourceControlCollection;
        }

        /// <summary>
        /// Perform Check in , checkout and get latest
        /// </summary>
        public SourceControlImportExportResult PerformAction(string sessionId, SourceControlItemCollection items, SourceControlActionOptions options)
        {
            // Runs one action type over a batch of items and collects each item's failure as a
            // SourceControlError instead of stopping the batch. For checkouts, items that failed
            // only because of unchecked-out associated groups are retried once at the end.
            ArgumentValidator.ValidateForNotNull("items", items);
            ArgumentValidator.ValidateForNotNull("options", options);

            SourceControlImportExportResult sourceControlImportExport = new SourceControlImportExportResult();
            sourceControlImportExport.Errors = new SourceControlErrorCollection();
            try
            {
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                GITSettings gitSettings = this.GetGITDetails(resIdentity);
                // The requested working folder must resolve inside the repository folder. It
                // replaces the folder in the user settings so that every item in the batch uses
                // it.
                this.ValidateWorkingFolder(gitSettings, options.WorkingFolder);
                gitSettings.UserSettings.GitWorkingFolder = options.WorkingFolder;
                // Passed by value, so the retry call below starts again with true even after the
                // first pass has cleared its own copy.
                bool refresh = true;
                bool getItemXml = true;

                /*
                 * This is used to get the Associated Items for get latest action on click of Associated Items
                 */
                if (options.ActionType == SourceControlActionType.GetLatest)
                {
                    // With GetAssociatedItems, the caller's list is discarded and refilled by the
                    // communicator with the items of the working folder. getItemXml becomes false,
                    // so the per-item XML fetch in the file-manager path is skipped.
                    if (options.GetAssociatedItems)
                    {
                        var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();

                        GetItemsFilter getItemsFilter = new GetItemsFilter();
                        getItemsFilter.WorkingFolder = options.WorkingFolder;
                        items = new SourceControlItemCollection();

                        sourceControlCommunicator.GetItems(getItemsFilter, gitSettings, true, items);
                        getItemXml = false;
                    }
                }

                // Classification groups are removed and appended at the end, keeping their
                // relative order; for example [CG1, EG1, CG2] becomes [EG1, CG1, CG2].
                var listOfExtractionGroups = items.FindAll(searchItem => (searchItem.Type == SourceControlItemType.ClassificationGroup));
                bool addFailedExtrationGroups = false;

                if (listOfExtractionGroups.Count > 0)
                {
                    // Set only when the batch holds classification groups; only then are checkout
                    // failures caused by associated items deferred for a retry instead of
                    // reported.
                    addFailedExtrationGroups = true;

                    foreach (var item in listOfExtractionGroups)
                    {
                        var indexValue = items.IndexOf(item);
                        items.RemoveAt(indexValue);
                    }

                    //This is done so that Classification Groups are always at the end of the item list
                    items.AddRange(listOfExtractionGroups);
                }

                // Returns the items whose checkout was deferred. Every other failure has already
                // been added to sourceControlImportExport.Errors.
                SourceControlItemCollection failedItemCollection = this.internalPerformAction(sessionId, items, options, gitSettings, resIdentity, refresh, getItemXml, sourceControlImportExport, addFailedExtrationGroups);

                /*
                 * This is used to retry the checkout of the items that failed because of their associated items
                 */
                if (failedItemCollection.Count > 0)
                {
                    if (options.ActionType == SourceControlActionType.Checkout)
                    {
                        // The retry passes false for the deferral flag, so an item that fails
                        // again is reported as an error instead of being deferred once more.
                        this.internalPerformAction(sessionId, failedItemCollection, options, gitSettings, resIdentity, refresh, getItemXml, sourceControlImportExport, false);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sourceControlImportExport;
        }

        /// <summary>
        /// Get All the Items
        /// </summary>
        public SourceControlItemSummaryCollection GetItems(string sessionId , GetItemsFilter getItemsFilter)
        {
            SourceControlItemSummaryCollection sourceControlItemSummary = new SourceControlItemSummaryCollection();

            try
            {
                ResourceIdentity resIdentity = SessionValidator.Validate(ref sessionId);
                GITSettings gitSettings = this.GetGITDetails(resIdentity);
                if (getItemsFilter != null)
                {
                    this.ValidateWorkingFolder(gitSettings, getItemsFilter.WorkingFolder);
                }

                var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();  
                sourceControlItemSummary = sourceControlCommunicator.GetItems(getItemsFilter , gitSettings , false , null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return sourceControlItemSummary;
        }

        /// <summary>
        /// Internal Perform action
        /// </summary>
        private SourceControlItemCollection internalPerformAction(string sessionId, SourceControlItemCollection items, SourceControlActionOptions options, GITSettings gitSettings, ResourceIdentity resourceIdentity, bool refresh, bool getItemXml, SourceControlImportExportResult sourceControlImportExport, bool addFailedExtrationGroups)
        {
            // Runs the chosen action for each item in turn. A failure of one item is caught and
            // recorded, so the remaining items are still processed.
            SourceControlItemCollection failedItemCollection = new SourceControlItemCollection();

            foreach (var item in items)
            {
                try
                {
                    switch (options.ActionType)
                    {
                        case SourceControlActionType.Checkin:
                            {
                                this.internalCheckinItem(sessionId, gitSettings, resourceIdentity, item, options.CheckinOptions, true, refresh);
                                break;
                            }

                        case SourceControlActionType.Checkout:
                            {
                                this.InternalCheckoutItem(sessionId, gitSettings, resourceIdentity, item, true, refresh, options.CheckoutAssociatedItems);
                                break;
                            }

                        case SourceControlActionType.GetLatest:
                            {
                                this.internalGetLatestItem(gitSettings, resourceIdentity, item, true, getItemXml, refresh);
                                break;
                            }
                    }

                    // Cleared only after an item succeeds, so the first successful item runs with
                    // refresh true and every later item with false. If the first item fails, the
                    // next one still refreshes.
                    refresh = false;
                }
                catch (Exception ex)
                {
                    bool addSourceControlError = true;
                    DalsaTix.Common.ErrorHandling.UserException userException = ex as DalsaTix.Common.ErrorHandling.UserException;
                    if (userException != null)
                    {
                        // A GITCheckoutAssociatedItems user error is deferred into the returned
                        // list only while deferral is enabled; with deferral off, or with any
                        // other error, the item is reported.
                        if (addFailedExtrationGroups && userException.ErrorCode == ErrorCode.GITCheckoutAssociatedItems)
                        {
                            addSourceControlError = false;
                            failedItemCollection.Add(item);
                        }
                    }

                    if (addSourceControlError)
                    {
                        // One error per failed item holds its name, type and the exception
                        // message; the item itself is not retried.
                        SourceControlError sourceControlError = new SourceControlError();
                        sourceControlError.ItemName = item.Identity.Name;
                        sourceControlError.Type = item.Type;
                        sourceControlError.Error = ex.Message;
                        sourceControlImportExport.Errors.Add(sourceControlError);
                    }
                }
            }

            return failedItemCollection;
        }

        /// <summary>
        /// Performs Checkout of items
        /// </summary>
        private void InternalCheckoutItem(string sessionId, GITSettings gitSettings, ResourceIdentity resourceIdentity, SourceControlItem item, bool isFileManager, bool refresh , bool checkoutAssociatedItems)
        {
            // Outside the file manager, the item must already be in source control and not checked
            // out in another working folder, and it is then locked in the platform. In the file
            // manager no platform lock is taken here.
            if (!isFileManager)
            {
                this.validateAndGetItemXml(item, gitSettings, true, false);
                this.lockItem(sessionId, resourceIdentity, item);
            }
            else
            {
                this.fileManagerValidateAndGetItemXml(item, gitSettings, resourceIdentity, SourceControlActionType.Checkout , refresh);
            }

            // Set only for extraction groups and layouts, when an associated classification group
            // is recorded under a different working folder.
            bool resourceMismatch = false;

            /*
             * This is used to perform checkout of Associated Classification Groups
             */
            if(item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.FolderLayout || item.Type == SourceControlItemType.ExtractionLayout)
            {
                 resourceMismatch = this.ValidateAndCheckoutAssociatedClassificationGroups(item, gitSettings, checkoutAssociatedItems, resourceIdentity);
            }

            SourceControlWriter sourceControlWriter = new SourceControlWriter();
            // The checkout is recorded before the mismatch is reported, so on a mismatch the item
            // stays checked out and the caller still gets GITAssociatedItemsLockedDifferently.
            sourceControlWriter.CheckoutItem(item, resourceIdentity, gitSettings, isFileManager);

            if (resourceMismatch)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GITAssociatedItemsLockedDifferently);
            }
        }

        /// <summary>
        /// This performs the validation for Associated Classification Group and accordingly checkout the same if checkoutAssociatedItems is true
        /// </summary>
        public bool ValidateAndCheckoutAssociatedClassificationGroups(SourceControlItem item, GITSettings gitSettings, bool checkoutAssociatedItems, ResourceIdentity resourceIdentity, bool performCheckout = true, bool validateForSavedVersion = false)
        {
            // Checks the classification groups associated with a document group and, when asked,
            // checks out the ones that are still checked in. For checkin validation it is called
            // with performCheckout false, and then only the checks and their checkin-specific
            // error codes apply.
            try
            {
                DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity();
                documentGroupIdentity.Id = item.Identity.Id;
                documentGroupIdentity.Version = item.Identity.Version;
                bool resourceMismatch = false;

                // A null or empty result skips every check, and the method returns false.
                ClassificationGroupIdentityCollection classificationGroupIdentityCollection = new CaptureConfigurationReader().GetAssociatedClassificationGroups(documentGroupIdentity);
                SourceControlItemSummaryCollection sourceControlItemSummary = new SourceControlItemSummaryCollection();

                if (classificationGroupIdentityCollection != null)
                {
                    if (classificationGroupIdentityCollection.Count > 0)
                    {
                        // The status lookup covers only the current working folder's view of each
                        // associated group; groups with no status entry are not looked at.
                        sourceControlItemSummary = new SourceControlReader().GetClassificationGroupsStatusDetails(gitSettings.UserSettings.GitWorkingFolder, classificationGroupIdentityCollection);

                        if (sourceControlItemSummary.Count > 0)
                        {
                            SourceControlItemCollection sourceControlItemCollection = new SourceControlItemCollection();
                            string errorAssociatedClassificationGroups = string.Empty;
                            string errorLockedByAssociatedClassificationGroups = string.Empty;
                            string errorIsSharedNotPublished = string.Empty;

                            var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();
                            // Gathers the groups that are queued for checkout, so that their locks
                            // can be checked against the caller as one set before any checkout is
                            // written.
                            ClassificationGroupIdentityCollection NotShareAssociateddClassificationGroupIdentityCollection = new ClassificationGroupIdentityCollection();

                            foreach (SourceControlItemSummary summaryItem in sourceControlItemSummary)
                            {
                                // The item itself can appear in its own association list and is
                                // skipped.
                                if (summaryItem.SourceControlItemIdentity.Id != item.Identity.Id)
                                {
                                    // A group recorded under another working folder produces no
                                    // error of its own and only sets the mismatch flag returned to
                                    // the caller.
                                    if (summaryItem.WorkingFolder == gitSettings.UserSettings.GitWorkingFolder)
                                    {
                                        bool resourceMatch = true;
                                        // When associated items are not to be checked out, each
                                        // group still checked in is listed as an error. The user
                                        // must then check it out or ask for associated checkout.
                                        if (!checkoutAssociatedItems)
                                        {
                                            if (summaryItem.Status == SourceControlItemStatus.CheckedIn)
                                            {
                                                if (!string.IsNullOrEmpty(errorAssociatedClassificationGroups))
                                                {
                                                    errorAssociatedClassificationGroups += " ,";
                                                }

                                                errorAssociatedClassificationGroups += summaryItem.SourceControlItemIdentity.Name;
                                                resourceMatch = false;
                                            }
                                        }

                                        // A group checked out by a different resource is listed
                                        // whatever the checkoutAssociatedItems flag says, and it
                                        // is not checked out.
                                        if (summaryItem.Status == SourceControlItemStatus.CheckedOut)
                                        {
                                            if (summaryItem.CheckedOutBy.Id != resourceIdentity.Id)
                                            {
                                                if (!string.IsNullOrEmpty(errorLockedByAssociatedClassificationGroups))
                                                {
                                                    errorLockedByAssociatedClassificationGroups += " ,";
                                                }

                                                errorLockedByAssociatedClassificationGroups += summaryItem.SourceControlItemIdentity.Name;
                                                resourceMatch = false;
                                            }
                                        }

                                        /*
                                         * If ClassificationGroup is shared then it needs to be published before adding it to a SavedVersion of Extraction Group
                                         */
                                        if (validateForSavedVersion == true)
                                        {
                                            ClassificationGroupIdentity classificationCollection = new ClassificationGroupIdentity();
                                            classificationCollection.Id = summaryItem.SourceControlItemIdentity.Id;
                                            // A version with a fractional part, for example 2.5
                                            // where Math.Round gives 2, is listed as shared but
                                            // not published; 3.0 passes.
                                            double version = new CaptureConfigurationReader().GetClassificationGroupLatestVersion(classificationCollection);

                                            if (Math.Round(version) != version)
                                            {
                                                if (!string.IsNullOrEmpty(errorIsSharedNotPublished))
                                                {
                                                    errorIsSharedNotPublished += " ,";
                                                }

                                                errorIsSharedNotPublished += summaryItem.SourceControlItemIdentity.Name;
                                            }
                                        }

                                        // A group is queued only if it produced neither of the
                                        // first two errors; a group listed only as not published
                                        // still passes this test.
                                        if (resourceMatch && performCheckout)
                                        {
                                            if (checkoutAssociatedItems)
                                            {
                                                if (summaryItem.Status == SourceControlItemStatus.CheckedIn)
                                                {
                                                    SourceControlItem associatedItem = new SourceControlItem();
                                                    associatedItem.Identity = summaryItem.SourceControlItemIdentity;
                                                    associatedItem.Type = SourceControlItemType.ClassificationGroup;
                                                    // Groups associated with a layout are checked out as
                                                    // shared classification groups; groups associated
                                                    // with an extraction group keep the plain type.
                                                    if (item.Type == SourceControlItemType.ExtractionLayout || item.Type == SourceControlItemType.FolderLayout)
                                                    {
                                                        associatedItem.Type = SourceControlItemType.SharedClassificationGroup;
                                                    }

                                                    new SourceControlReader().ValidateIfItemCheckedOutInOtherWorkingFolder(associatedItem, gitSettings.UserSettings.GitWorkingFolder);
                                                    sourceControlItemCollection.Add(associatedItem);
                                                    // The group's XML is fetched while the loop is still
                                                    // running, but its checkout is written only after
                                                    // all three error lists below come out empty.
                                                    sourceControlCommunicator.GetItemXml(associatedItem, gitSettings, true, false, false);

                                                    ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();
                                                    classificationGroupIdentity.Id = summaryItem.SourceControlItemIdentity.Id;
                                                    classificationGroupIdentity.Name = summaryItem.SourceControlItemIdentity.Name;
                                                    NotShareAssociateddClassificationGroupIdentityCollection.Add(classificationGroupIdentity);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        resourceMismatch = true;
                                    }
                                }
                            }

                            // Names are joined with " ,", so two groups give "CG1 ,CG2". The lists
                            // are checked in a fixed order: unchecked-out groups, then groups
                            // locked by others, then unpublished shared groups, and only the first
                            // non-empty list is reported.
                            if (!string.IsNullOrEmpty(errorAssociatedClassificationGroups))
                            {
                                if (performCheckout)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.GITCheckoutAssociatedItems, null, errorAssociatedClassificationGroups);
                                }
                                else
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.GITCheckinAssociatedItems, null, errorAssociatedClassificationGroups);
                                }
                            }
                            
                            if (!string.IsNullOrEmpty(errorLockedByAssociatedClassificationGroups))
                            {
                                if (performCheckout)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.GITAssociatedItemsLockedError, null, errorLockedByAssociatedClassificationGroups);
                                }
                                else
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.GITAssociatedItemsLockedInWorkingFolder, null, errorLockedByAssociatedClassificationGroups);
                                }
                            }

                            if (!string.IsNullOrEmpty(errorIsSharedNotPublished))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.GITAssociatedClassificationGroupShared, null, errorIsSharedNotPublished);
                            }

                            // The lock check covers every queued group before any is checked out,
                            // so a group locked to another resource stops the whole associated
                            // checkout.
                            if (performCheckout)
                            {
                                new SourceControlReader().ValidateIfAssociatedClassificationGroupsAreLockedToDifferentResource(NotShareAssociateddClassificationGroupIdentityCollection, resourceIdentity);
                                foreach (SourceControlItem item1 in sourceControlItemCollection)
                                {
                                    SourceControlWriter sourceControlWriter = new SourceControlWriter();
                                    sourceControlWriter.CheckoutItem(item1, resourceIdentity, gitSettings, true);
                                }
                            }
                        }
                    }
                }

                // True only if some associated group lives in another working folder. The caller
                // reports this after doing its own checkout.
                return resourceMismatch;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Performs Checkin of Items
        /// </summary>
        private void internalCheckinItem(string sessionId, GITSettings gitSettings, ResourceIdentity resourceIdentity, SourceControlItem item, CheckinOptions checkinOptions, bool isFileManager , bool refresh = true)
        {
            // Inside the file manager, the item must be in source control and must pass the
            // file-manager checks for checkin; no XML is fetched for a checkin.
            if (isFileManager)
            {
                this.fileManagerValidateAndGetItemXml(item, gitSettings, resourceIdentity, SourceControlActionType.Checkin , refresh);
            }

            if (item.Type == SourceControlItemType.Package)
            {
                // Packages take a separate path that re-exports the package and writes its
                // artifact files before the checkin.
                this.CheckinPackageAndAssociatedItem(sessionId, item, checkinOptions, resourceIdentity, gitSettings);
            }
            else
            {
                SourceControlItemSummaryCollection checkinedSummaryItems;
                SourceControlItemSummaryCollection removedSummaryItems;

                /*
                * This is used to perform checkin of Extraction Associated Classification Groups
                */
                if (item.Type == SourceControlItemType.ExtractionGroup || item.Type == SourceControlItemType.FolderLayout || item.Type == SourceControlItemType.ExtractionLayout)
                {
                    bool checkinAssociatedItems = checkinOptions.CheckInAssociatedItems;
                    // This runs the associated-group checks without a checkout.
                    // checkoutAssociatedItems is false, so any associated group still checked in
                    // raises GITCheckinAssociatedItems; asking to check in associated items also
                    // turns on the published-version check.
                    this.ValidateAndCheckoutAssociatedClassificationGroups(item, gitSettings, false, resourceIdentity, false, checkinAssociatedItems);

                    if (checkinOptions.CheckInAssociatedItems)
                    {
                        // The associated groups are checked in before the item itself, so the
                        // item's checkin runs only after theirs succeeded.
                        checkinAssociatedClassificationGroups(gitSettings, resourceIdentity, item, checkinOptions);
                    }
                }

                SourceControlWriter sourceControlWriter = new SourceControlWriter();

                checkinedSummaryItems = new SourceControlItemSummaryCollection();
                removedSummaryItems = new SourceControlItemSummaryCollection();

                // No file paths or removals are passed for a non-package item. The two summary
                // collections are fresh and are not read after the call.
                sourceControlWriter.CheckinItem(item, resourceIdentity, gitSettings, checkinOptions, null, checkinedSummaryItems, removedSummaryItems, null);
            }
        }

        /// <summary>
        /// Performs Check in of Extraction Groups Classification Groups
        /// </summary>
        private void checkinAssociatedClassificationGroups(GITSettings gitSettings, ResourceIdentity resourceIdentity, SourceControlItem item, CheckinOptions checkinOptions)
        {
            // Checks in each associated classification group that this resource has checked out in
            // the current working folder, using the parent item's comment. Groups checked out
            // elsewhere or by others are left alone.
            SourceControlWriter sourceControlWriter = new SourceControlWriter();

            SourceControlItemSummaryCollection checkinedSummaryItems = new SourceControlItemSummaryCollection();
            SourceControlItemSummaryCollection removedSummaryItems = new SourceControlItemSummaryCollection();

            DocumentGroupIdentity documentGroupIdentityForCheckIn = new DocumentGroupIdentity();
            documentGroupIdentityForCheckIn.Id = item.Identity.Id;
            documentGroupIdentityForCheckIn.Version = item.Identity.Version;

            ClassificationGroupIdentityCollection classificationGroupIdentityCollectionForCheckIn = new CaptureConfigurationReader().GetAssociatedClassificationGroups(documentGroupIdentityForCheckIn);

            if (classificationGroupIdentityCollectionForCheckIn != null)
            {
                if (classificationGroupIdentityCollectionForCheckIn.Count > 0)
                {
                    SourceControlItemSummaryCollection sourceControlItemSummaryForCheckIn = new SourceControlReader().GetClassificationGroupsStatusDetails(gitSettings.UserSettings.GitWorkingFolder, classificationGroupIdentityCollectionForCheckIn);

                    // The filter needs all three conditions at once: checked out, by this
                    // resource, and in this working folder. For example, a group checked out by
                    // this resource in another folder is skipped.
                    foreach (SourceControlItemSummary summaryItem in sourceControlItemSummaryForCheckIn.Where(summaryItem => summaryItem.Status == SourceControlItemStatus.CheckedOut && summaryItem.CheckedOutBy.Id == resourceIdentity.Id && summaryItem.WorkingFolder == gitSettings.UserSettings.GitWorkingFolder))
                    {
                        if (summaryItem.SourceControlItemIdentity.Id != item.Identity.Id)
                        {
                            SourceControlItem checkedInItem = new SourceControlItem();
                            checkedInItem.Identity = summaryItem.SourceControlItemIdentity;
                            // Typed as shared when the parent is a layout, matching the type used
                            // when these groups were checked out.
                            checkedInItem.Type = SourceControlItemType.ClassificationGroup;
                            if (item.Type == SourceControlItemType.ExtractionLayout || item.Type == SourceControlItemType.FolderLayout)
                            {
                                checkedInItem.Type = SourceControlItemType.SharedClassificationGroup;
                            }

                            checkedInItem.Comment = item.Comment;
                            sourceControlWriter.CheckinItem(checkedInItem, resourceIdentity, gitSettings, checkinOptions, null, checkinedSummaryItems, removedSummaryItems, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs Get Latest of Items
        /// </summary>
        private void internalGetLatestItem(GITSettings gitSettings, ResourceIdentity resourceIdentity, SourceControlItem item, bool isFileManager, bool getItemXml, bool refresh = true)
        {
            // Outside the file manager the item must be in source control before its XML is
            // fetched. Inside it, the XML is fetched only when getItemXml is true, so the
            // GetAssociatedItems batch skips this step.
            if (!isFileManager)
            {
                this.validateAndGetItemXml(item, gitSettings, false, false);
            }
            else if (isFileManager & getItemXml)
            {
                this.fileManagerValidateAndGetItemXml(item, gitSettings, resourceIdentity, SourceControlActionType.GetLatest, refresh);
            }

            SourceControlWriter sourceControlWriter = new SourceControlWriter();
            // The third argument is false for every get-latest call made here.
            sourceControlWriter.GetLatestItem(item, resourceIdentity, gitSettings, false, isFileManager);
        }

        /// <summary>
        /// Validate the file manager items
        /// </summary>
        private void fileManagerValidateAndGetItemXml(SourceControlItem item, GITSettings gitSettings, ResourceIdentity resourceIdentity, SourceControlActionType sourceControlActionType , bool refresh = true)
        {
            // Applies file-manager checks by action: a checkin must be in source control and pass
            // ValidateFileManagerItem; a checkout passes ValidateFileManagerItem and has its XML
            // fetched with checkout validation; a get-latest only has its XML fetched.
            SourceControlReader sourceControlReader = new SourceControlReader();
            if (sourceControlActionType == SourceControlActionType.Checkin)
            {
                if (!sourceControlReader.ValidateIfItemIsInSourceControl(item.Identity, gitSettings.UserSettings.GitWorkingFolder))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITCheckinItemIssue);
                }
            }

            if (sourceControlActionType != SourceControlActionType.GetLatest)
            {
                sourceControlReader.ValidateFileManagerItem(item.Identity, resourceIdentity, sourceControlActionType, gitSettings.UserSettings.GitWorkingFolder);
            }

            bool validateCheckout = sourceControlActionType == SourceControlActionType.Checkout;
            if(sourceControlActionType != SourceControlActionType.Checkin)
            {
                var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();
                // The second-to-last argument is always false here, and refresh passes on the
                // batch's refresh state so that only the first successful item refreshes.
                sourceControlCommunicator.GetItemXml(item, gitSettings, validateCheckout, false, refresh);
            }
        }

        /// <summary>
        /// Performs Checkin of Package and its associated items
        /// </summary>
        private List<string> CheckinPackageAndAssociatedItem(string sessionId, SourceControlItem item, CheckinOptions checkinOptions, ResourceIdentity resourceIdentity, GITSettings gitSettings)
        {
            // Re-exports a package and rewrites its artifact files for a checkin, then commits
            // them. Existing files are overwritten only when the caller has the matching item
            // checked out; the list of written paths is returned.
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("checkinOptions", checkinOptions);
            List<string> pathCollection = new List<string>();

            try
            {
                SpaPackageIdentity packageIdentity = new SpaPackageIdentity();
                packageIdentity.Id = item.Identity.Id;
                packageIdentity.Name = item.Identity.Name;
                packageIdentity.Version = item.Identity.Version;
                PackageService packageService = new PackageService();

                Stream artifactStream = new MemoryStream();
                var spaPackage = packageService.GetPackage(sessionId, packageIdentity, true);
                // Cleared before the package is serialized, so the lock owner is not part of the
                // package XML written below.
                spaPackage.LockedBy = null;
                // The package XML is captured at this point, so the export flag set next has no
                // effect on what goes into the package's own .xml file.
                string spaPackageXml = XmlConverter.ConvertToXml(spaPackage);
                SpaPackageCollection spaPackageCollections = new SpaPackageCollection();

                //#402090 - For GIT Check In , skin xml need to be exported. Skin exports are controlled by an export option to be sent to SpaPackageService
                spaPackage.Data.ProcessExportOption.ExportTemplateSkins = true;

                spaPackageCollections.Add(spaPackage);
                SpaPackageExportHelper spaPackageExportHelper = new SpaPackageExportHelper();
                BaseCollection<SpaPackageExportHelper> spaPackageExportHelperColl = new BaseCollection<SpaPackageExportHelper>();
                packageService.PopulateVariants(spaPackage);

                SourceControlItemSummaryCollection checkedInSummaryItems = new SourceControlItemSummaryCollection();
                // Holds every item recorded in the package's Git folder. When associated items are
                // checked in, the loops below move this resource's checked-out items into the
                // second collection.
                checkedInSummaryItems = new SourceControlReader().GetAllItemsInWorkingFolder(spaPackage.Data.GitFolderName, resourceIdentity);

                SourceControlItemSummaryCollection checkedOutSummaryItems = new SourceControlItemSummaryCollection();

                // Example: with A checked out by this resource, B checked out by another and C not
                // checked out, the checked-out list becomes [A] and the other list [B, C]. Without
                // CheckInAssociatedItems, the checked-out list stays empty.
                if (checkinOptions.CheckInAssociatedItems)
                {
                    foreach (SourceControlItemSummary summaryItem in checkedInSummaryItems)
                    {
                        // CheckedOutBy is null for items nobody has checked out, which is why it
                        // is tested before its Id is read.
                        if (summaryItem.CheckedOutBy != null && summaryItem.CheckedOutBy.Id == resourceIdentity.Id)
                        {
                            checkedOutSummaryItems.Add(summaryItem);
                        }
                    }

                    // Removed in a second pass because the first loop is enumerating
                    // checkedInSummaryItems and cannot change it.
                    foreach (SourceControlItemSummary summaryItem in checkedOutSummaryItems)
                    {
                        checkedInSummaryItems.Remove(summaryItem);
                    }
                }

                // Unlike AddPackage, the remaining summaries are passed to the export here in
                // place of null.
                packageService.GetSpaPackageData(sessionId, spaPackage, spaPackageExportHelper, artifactStream, spaPackageCollections, true, checkedInSummaryItems);
                string productVersion = StringHelper.FormatProductDatabaseVersion(new ServerReader().GetProductDatabaseVersion());
                var exportData = new SpaPackageImportExportData();
                artifactStream = packageService.ExportArtifacts(artifactStream, spaPackage, spaPackageExportHelper, false, productVersion, null, exportData);
                spaPackageExportHelperColl.Add(spaPackageExportHelper);

                string workingFolderName = SourceControlCommunicatorFactory.CreateCommunicator().GetGITFolder(gitSettings);

                SourceControlItemSummaryCollection summary = new SourceControlItemSummaryCollection();

                // The folder is the package's recorded GitFolderName under the repository folder,
                // not a name built from the package name as in AddPackage.
                string packageFolder = Path.Combine(workingFolderName, spaPackage.Data.GitFolderName);
                // The package XML is always overwritten at checkin. Its .inf file is rewritten
                // only when the package is not kept checked out.
                this.CreatePackageFilesFromString(spaPackage.SpaPackageIdentity.Id + ".xml", spaPackageXml, packageFolder, true);
                pathCollection.Add(Path.Combine(packageFolder, spaPackage.SpaPackageIdentity.Id + ".xml"));

                if (!checkinOptions.KeepCheckedOut)
                {
                    this.CreatePackageFilesFromString(spaPackage.SpaPackageIdentity.Id + ".inf", spaPackage.SpaPackageIdentity.Name, packageFolder, true);
                    pathCollection.Add(Path.Combine(packageFolder, spaPackage.SpaPackageIdentity.Id + ".inf"));
                }

                List<string> fileToRemove = new List<string>();

                // checkinItem is true, so only new files or files of checked-out items are
                // written. On failure, only the files this call created are deleted, and
                // fileToRemove collects stale skin files and stale project folders.
                var pathCollectionForIndividualFiles = this.SaveIndividualArtifactXmls(spaPackageExportHelperColl, packageFolder, summary, checkedOutSummaryItems, true, checkinOptions.KeepCheckedOut, fileToRemove);
                pathCollection.AddRange(pathCollectionForIndividualFiles);

                SourceControlWriter sourceControlWriter = new SourceControlWriter();
                // The checked-out summaries, the new summaries, every written path and the files
                // to remove all go to the writer in one checkin.
                sourceControlWriter.CheckinItem(item, resourceIdentity, gitSettings, checkinOptions, pathCollection, checkedOutSummaryItems, summary, fileToRemove);
                
                artifactStream.Dispose();
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return pathCollection;
        }

        /// <summary>
        /// Adds the Items to Source control
        /// </summary>
        private void AddItemsToSourceControl(string sessionId, SourceControlItemSummaryCollection sourceControlItemSummaries, string workingFolder, SpaPackageIdentity spaPackageIdentity, ResourceIdentity resourceIdentity, GITSettings gitSettings, DalsaTix.Core.Model.SourceControl.AddPackageOptions addPackageOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("sourceControlItemSummaries", sourceControlItemSummaries);
                // The session is validated again, and the updated value stays local to this
                // method.
                SessionValidator.Validate(ref sessionId);
                SourceControlWriter sourceControlWriter = new SourceControlWriter();
                // workingFolder here is the package's folder name, not a path, as passed in by
                // AddPackage.
                sourceControlWriter.AddItemsToSourceControl(sourceControlItemSummaries, workingFolder, spaPackageIdentity, resourceIdentity, gitSettings, addPackageOptions);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Validates and gets the item xml if the item is already added in Source Control to check if item is Checked out
        /// </summary>
        private void validateAndGetItemXml(SourceControlItem item, GITSettings gitSettings, bool validateCheckedOut, bool isUndoCheckOut)
        {
            // Requires the item to be in the current working folder's source control, with a
            // package-specific error when it is a package. Then, when asked, it requires that no
            // other working folder has the item checked out, before the XML is fetched.
            SourceControlReader sourceControlReader = new SourceControlReader();
            if (!sourceControlReader.ValidateIfItemIsInSourceControl(item.Identity, gitSettings.UserSettings.GitWorkingFolder))
            {
                if (item.Type == SourceControlItemType.Package)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITCheckoutIssueForPackage);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GITCheckoutIssue);
                }
            }

            if (validateCheckedOut)
            {
                sourceControlReader.ValidateIfItemCheckedOutInOtherWorkingFolder(item, gitSettings.UserSettings.GitWorkingFolder);
            }

            var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();
            sourceControlCommunicator.GetItemXml(item, gitSettings, validateCheckedOut, isUndoCheckOut);
        }

        /// <summary>
        /// Locks the items
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void lockItem(string sessionId, ResourceIdentity resourceIdentity, SourceControlItem item)
        {
            // Takes the platform lock that matches the item type before a checkout. Item types not
            // listed here take no lock.
            switch (item.Type)
            {
                case SourceControlItemType.Activity:
                case SourceControlItemType.BusinessRuleFragment:
                case SourceControlItemType.Case:
                case SourceControlItemType.ProcessMap:
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = item.Identity.Id;
                        processIdentity.Version = item.Identity.Version;
                        ProcessService processService = new ProcessService();
                        processService.LockProcess(sessionId, processIdentity);
                        break;
                    }

                case SourceControlItemType.Process:
                    {
                        // A Process item is keyed by its business rule, so the rule's summary
                        // supplies the process Id to lock, while the version comes from the item.
                        BusinessRuleSummary businessRuleSummary = new ServerReader().GetBusinessRuleToDelete(item.Identity.Id);
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = businessRuleSummary.ProcessIdentity.Id;
                        processIdentity.Version = item.Identity.Version;
                        ProcessService processService = new ProcessService();
                        processService.LockProcess(sessionId, processIdentity);
                        break;
                    }

                case SourceControlItemType.Form:
                    {
                        FormIdentity formIdentity = new FormIdentity();
                        formIdentity.Id = item.Identity.Id;
                        formIdentity.Version = item.Identity.Version;
                        FormService formService = new FormService();
                        formService.LockForm(sessionId, formIdentity);
                        break;
                    }

                case SourceControlItemType.FormTemplate:
                    {
                        FormTemplateIdentity formTemplateIdentity = new FormTemplateIdentity();
                        formTemplateIdentity.Id = item.Identity.Id;
                        formTemplateIdentity.Version = item.Identity.Version;
                        FormService formService = new FormService();
                        formService.LockFormTemplate(sessionId, formTemplateIdentity);
                        break;
                    }

                case SourceControlItemType.Folder:
                    {
                        // A lock failure for a folder type is swallowed, so the checkout continues
                        // without that lock. The same applies to the two capture cases that
                        // follow.
                        try
                        {
                            FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                            folderTypeIdentity.Id = item.Identity.Id;
                            folderTypeIdentity.Version = item.Identity.Version;
                            CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
                            captureConfigurationService.LockFolderType(sessionId, folderTypeIdentity);
                        }
                        catch
                        {
                        }

                        break;
                    }

                case SourceControlItemType.ExtractionGroup:
                    {
                        try
                        {
                            DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity();
                            documentGroupIdentity.Id = item.Identity.Id;
                            documentGroupIdentity.Version = item.Identity.Version;
                            CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
                            captureConfigurationService.LockDocumentGroup(sessionId, documentGroupIdentity);
                        }
                        catch
                        {
                        }

                        break;
                    }

                case SourceControlItemType.ClassificationGroup:
                    {
                        try
                        {
                            ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();
                            classificationGroupIdentity.Id = item.Identity.Id;
                            classificationGroupIdentity.Version = item.Identity.Version;
                            CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
                            captureConfigurationService.LockClassificationGroup(sessionId, classificationGroupIdentity);
                        }
                        catch
                        {
                        }

                        break;
                    }

                case SourceControlItemType.DataModel:
                    {
                        DataModelIdentity dataModelIdentity = new DataModelIdentity();
                        dataModelIdentity.Id = item.Identity.Id;
                        dataModelIdentity.Version = item.Identity.Version;
                        DataModelService dataModelService = new DataModelService();
                        dataModelService.LockDataModel(sessionId, dataModelIdentity);
                        break;
                    }

                case SourceControlItemType.Package:
                    {
                        SpaPackageIdentity spaPackageIdentity = new SpaPackageIdentity();
                        spaPackageIdentity.Id = item.Identity.Id;
                        spaPackageIdentity.Version = item.Identity.Version;
                        PackageService packageService = new PackageService();
                        packageService.LockPackage(sessionId, spaPackageIdentity);
                        break;
                    }

                case SourceControlItemType.FolderLayout:
                case SourceControlItemType.SharedClassificationGroup:
                case SourceControlItemType.ExtractionLayout:
                    {
                        CaptureProjectWriter writer = new CaptureProjectWriter();
                        // Layout and shared classification group items lock a capture project
                        // through the caller's resource identity, not through the session.
                        writer.LockProject(resourceIdentity, new DalsaTix.Core.Model.Capture.Projects.ProjectIdentity { Id = item.Identity.Id, Version = item.Identity.Version });
                        break;
                    }
            }
        }

        /// <summary>
        /// This is used to add the Import into GIT hub account
        /// </summary>
        private void AddPackageToGitHub(GITSettings gitSettings, string packageName, string comment, string packagePath)
        {
            try
            {
                var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();
                // The package is committed under its folder name with the caller's comment. On
                // failure the folder is deleted before the fault is thrown, and AddPackage's own
                // catch then finds no folder.
                sourceControlCommunicator.AddItem(gitSettings, packageName, comment);
            }
            catch (Exception ex)
            {
                if (Directory.Exists(packagePath))
                {
                    Directory.Delete(packagePath, true);
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Ensures that the working folder lies within the GIT folder
        /// </summary>
        private void ValidateWorkingFolder(GITSettings gitSettings, string workingFolder)
        {
            // An empty or null folder means no folder was requested and is accepted without a
            // check.
            if (string.IsNullOrEmpty(workingFolder))
            {
                return;
            }

            string gitFolder = SourceControlCommunicatorFactory.CreateCommunicator().GetGITFolder(gitSettings);
            // With no repository folder the process's current directory is the base. A trailing
            // separator is forced so that a sibling such as C:\GitOther does not count as inside
            // C:\Git\.
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(gitFolder) ? Directory.GetCurrentDirectory() : gitFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments, and Path.Combine returns a rooted folder
            // unchanged. With base C:\Git\, "Team\A" gives C:\Git\Team\A and is accepted, while
            // "..\Other" or "D:\X" falls outside and throws.
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, workingFolder));

            if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The working folder is not within the GIT folder.", "workingFolder");
            }
        }

        /// <summary>
        /// This is used to check for special characters not allowed for Folders in GIT
        /// </summary>
        private bool CheckFolderNameContainsSpecialCharacters(string folderValue)
        {
            // Example: "Sales/Q1" or "a@b" returns true, while "Sales-Q1" returns false. Spaces
            // and dots are not in the set.
            char[] specialChars = new char[] { '\\', '/', ':', '*', '?', '<', '>', '|' , '~' , '@' , '}' , '{' };
            if (folderValue.IndexOfAny(specialChars) >= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This is used to create the xml and inf files from the string
        /// </summary>
        private void CreatePackageFilesFromString(string fileName, string dataXML, string folderName, bool overwrite = false)
        {
            // Creates the folder when it is missing; an empty folder name skips this, and the file
            // path is still built with a leading backslash.
            if (!string.IsNullOrEmpty(folderName))
            {
                if (!Directory.Exists(folderName))
                {
                    Directory.CreateDirectory(folderName);
                }
            }

            // The file is opened, or created when missing, rather than truncated. The overwrite
            // flag clears any existing content before the text is written.
            using (var fileStream = File.Open(folderName + @"\" + fileName, FileMode.OpenOrCreate))
            {
                byte[] xmlData;
                xmlData = GetBytesFromTextData(dataXML);

                if (overwrite)
                {
                    fileStream.SetLength(0);
                }

                fileStream.Write(xmlData, 0, xmlData.Length);
            }

            // The size check runs after the file is written, so a file that is too large is still
            // on disk when the error is thrown.
            this.CheckFileSize(folderName + @"\" + fileName);
        }

        /// <summary>
        /// This is used to create the file from a byte array
        /// </summary>
        private void CreatePackageFilesFromByteArray(string fileName, byte[] data, string folderName, bool overwrite = false)
        {
            if (!string.IsNullOrEmpty(folderName))
            {
                if (!Directory.Exists(folderName))
                {
                    Directory.CreateDirectory(folderName);
                }
            }

            // Same open, clear and write steps as for text, but the bytes are written unchanged.
            using (var fileStream = File.Open(folderName + @"\" + fileName, FileMode.OpenOrCreate))
            {
                if (overwrite)
                {
                    fileStream.SetLength(0);
                }

                fileStream.Write(data, 0, data.Length);
            }

            this.CheckFileSize(folderName + @"\" + fileName);
        }

        /// <summary>
        /// This checks the size of the file
        /// </summary>
        private void CheckFileSize(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            // Integer division rounds the size down to whole MiB, so the limit is passed only from
            // 101 MiB: 105,906,176 bytes is 101 and throws, while 105,000,000 bytes is 100 and
            // passes.
            if (fileInfo.Length / (1024 * 1024) > 100)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.FileSizeExceeds);
            }
        }

        /// <summary>
        /// This is used to Get the byte data from the text
        /// </summary>
        private byte[] GetBytesFromTextData(string data)
        {
            // Encoding.UTF8.GetBytes emits no byte-order mark, so the files contain only the
            // encoded text.
            return Encoding.UTF8.GetBytes(data);
        }

        /// <summary>
        /// Save individual xml's and its respective inf's of Processes,Business Rule , Custom Service , Data Model , Skin , Extraction Group  , Folder Type , ClassificationGroup ,
        /// </summary>
        private List<string> SaveIndividualArtifactXmls(BaseCollection<SpaPackageExportHelper> spaPackageExportHelperCollection, string packageFolder, SourceControlItemSummaryCollection sourceControlItemSummaries, SourceControlItemSummaryCollection checkoutItemSummaries, bool checkinItem, bool keepCheckout, List<string> fileToRemove)
        {
            // Writes every exported artifact of the aggregated export as XML plus an .inf holding
            // its name, in one folder per type. It returns the written paths and adds a CheckedIn
            // summary entry for each written item that is not checked out. When checkinItem is
            // true, existing files are left untouched unless their item is in
            // checkoutItemSummaries.
            List<string> pathCollection = new List<string>();
            // Despite its name, this holds the full paths of files this call created, so a failed
            // checkin can delete exactly those and leave files that existed before.
            StringCollection allProcessIds = new StringCollection();
            var sourceControlCommunicator = SourceControlCommunicatorFactory.CreateCommunicator();

            if (checkoutItemSummaries == null)
            {
                // A null list becomes empty, so every lookup below simply finds nothing.
                checkoutItemSummaries = new SourceControlItemSummaryCollection();
            }

            try
            {
                // Combine all Processes and business rule together
                SpaPackageExportHelper aggregateObject = spaPackageExportHelperCollection.Aggregate((item1, item2) => item1.GetAggregateObject(item2));
                StringCollection skinIdentityCollection = new StringCollection();

                // Collects the process Ids written as standalone processes. During a checkin, only
                // skins whose template is one of these Ids are written.
                StringCollection idCollectionForCheckin = new StringCollection();

                foreach (ExportedProcess process in aggregateObject.Processes)
                {
                    SourceControlItemSummary summaryItem = new SourceControlItemSummary();

                    string fileType = string.Empty;
                    // The process type picks both the folder name and the summary item type:
                    // Process goes to "Process" as ProcessMap, Case to "CaseDefinition" as Case,
                    // and CaseFragment to "CaseFragment" as BusinessRuleFragment.
                    if (process.ProcessType == ProcessType.Process)
                    {
                        fileType = "Process";
                        summaryItem.ItemType = SourceControlItemType.ProcessMap;
                    }
                    else if (process.ProcessType == ProcessType.Case)
                    {
                        fileType = "CaseDefinition";
                        summaryItem.ItemType = SourceControlItemType.Case;
                    }
                    else if (process.ProcessType == ProcessType.CaseFragment)
                    {
                        fileType = "CaseFragment";
                        summaryItem.ItemType = SourceControlItemType.BusinessRuleFragment;
                    }

                    var businessRulePresent = false;

                    if (aggregateObject.BusinessRules.Count > 0)
                    {
                        // A process owned by a business rule is stored as "<ruleId>_Process.xml"
                        // under BusinessRule. Whether it may be written depends on the rule's own
                        // .xml and on the rule being checked out.
                        string busRuleIdentity = aggregateObject.BusinessRules.Where(z => z.ProcessIdentity.Id == process.Process.Id).Select(z => z.Identity.Id).FirstOrDefault();
                        if (!string.IsNullOrEmpty(busRuleIdentity))
                        {
                            businessRulePresent = true;

                            string storeFileFolder = Path.Combine(packageFolder, "BusinessRule");
                            bool businessRuleXmlPresent = File.Exists(Path.Combine(storeFileFolder, busRuleIdentity + ".xml"));
                            bool businessRuleProcessPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == busRuleIdentity) != null;
                            if (this.canItemBeAddedOrUpdated(checkinItem, businessRuleXmlPresent, businessRuleProcessPresent))
                            {
                                CreatePackageFilesFromString(busRuleIdentity + "_Process.xml", process.Xml, packageFolder + @"\BusinessRule", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, busRuleIdentity + "_Process.xml"));

                                // The _Process.xml path is tracked for rollback only when the
                                // rule's .xml did not exist yet, that is when the rule is new.
                                if (!businessRuleXmlPresent)
                                {
                                    allProcessIds.Add(Path.Combine(storeFileFolder, busRuleIdentity + "_Process.xml"));
                                }
                            }

                            busRuleIdentity = string.Empty;
                        }
                    }

                    if (aggregateObject.CustomServices.Count > 0)
                    {
                        // A process whose Id equals a custom service Id is stored the same way
                        // under CustomService. Either match stops the standalone Process file from
                        // being written.
                        string customServiceID = aggregateObject.CustomServices.Where(z => z.Identity.Id == process.Process.Id).Select(z => z.Identity.Id).FirstOrDefault();
                        if (!string.IsNullOrEmpty(customServiceID))
                        {
                            businessRulePresent = true;

                            string storeFileFolder = Path.Combine(packageFolder, "CustomService");
                            bool customServiceXmlPresent = File.Exists(Path.Combine(storeFileFolder, customServiceID + ".xml"));
                            bool customServiceProcessPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == customServiceID) != null;
                            if (this.canItemBeAddedOrUpdated(checkinItem, customServiceXmlPresent, customServiceProcessPresent))
                            {
                                CreatePackageFilesFromString(customServiceID + "_Process.xml", process.Xml, packageFolder + @"\CustomService", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, customServiceID + "_Process.xml"));

                                if (!customServiceXmlPresent)
                                {
                                    allProcessIds.Add(Path.Combine(storeFileFolder, customServiceID + "_Process.xml"));
                                }
                            }

                            customServiceID = string.Empty;
                        }
                    }

                    if (!businessRulePresent)
                    {
                        string storeFileFolder = Path.Combine(packageFolder, fileType);
                        bool xmlFileAlreadyPresent = File.Exists(Path.Combine(storeFileFolder, process.Process.Id + ".xml"));
                        bool processAlreadyPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == process.Process.Id) != null;
                        if (this.canItemBeAddedOrUpdated(checkinItem, xmlFileAlreadyPresent, processAlreadyPresent))
                        {
                            CreatePackageFilesFromString(process.Process.Id + ".xml", process.Xml, packageFolder + @"\" + fileType, checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, process.Process.Id + ".xml"));
                            // The .inf is written for a new item, or for a checked-out item that
                            // is not being kept checked out. For example, a checked-out item with
                            // keepCheckout true has its .xml rewritten but keeps its old .inf.
                            if (!xmlFileAlreadyPresent || (processAlreadyPresent && !keepCheckout))
                            {
                                CreatePackageFilesFromString(process.Process.Id + ".inf", process.Process.Name, packageFolder + @"\" + fileType, checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, process.Process.Id + ".inf"));
                            }

                            // Items already checked out are already listed with the writer, so
                            // only the others get a new CheckedIn summary.
                            if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == process.Process.Id) == null)
                            {
                                summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                summaryItem.SourceControlItemIdentity.Id = process.Process.Id;
                                summaryItem.SourceControlItemIdentity.Version = process.Process.Version;
                                sourceControlItemSummaries.AddUniqueItem(summaryItem);
                            }

                            idCollectionForCheckin.AddUniqueString(process.Process.Id);

                            if (!xmlFileAlreadyPresent)
                            {
                                allProcessIds.Add(Path.Combine(storeFileFolder, process.Process.Id + ".xml"));
                                allProcessIds.Add(Path.Combine(storeFileFolder, process.Process.Id + ".inf"));
                            }
                        }
                    }
                }

                if (aggregateObject.BusinessRules != null)
                {
                    if (aggregateObject.BusinessRules.Count > 0)
                    {
                        string storeFileFolder = Path.Combine(packageFolder, "BusinessRule");

                        // Business rules themselves are written as "<ruleId>.xml" and summarised
                        // with type Process, matching the identity swap done for Process items at
                        // checkout and checkin.
                        foreach (BusinessRule businessRule in aggregateObject.BusinessRules)
                        {
                            bool businessRuleXmlPresent = File.Exists(Path.Combine(storeFileFolder, businessRule.Identity.Id + ".xml"));
                            bool businessRuleProcessPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == businessRule.Identity.Id) != null;
                            if (this.canItemBeAddedOrUpdated(checkinItem, businessRuleXmlPresent, businessRuleProcessPresent))
                            {
                                CreatePackageFilesFromString(businessRule.Identity.Id + ".xml", XmlConverter.ConvertToXml(businessRule), storeFileFolder, checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, businessRule.Identity.Id + ".xml"));

                                if (!businessRuleXmlPresent || (businessRuleProcessPresent && !keepCheckout))
                                {
                                    CreatePackageFilesFromString(businessRule.Identity.Id + ".inf", businessRule.Identity.Name, storeFileFolder, checkinItem);
                                    pathCollection.Add(Path.Combine(storeFileFolder, businessRule.Identity.Id + ".inf"));
                                }

                                if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == businessRule.Identity.Id) == null)
                                {
                                    SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                    summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                    summaryItem.ItemType = SourceControlItemType.Process;
                                    summaryItem.SourceControlItemIdentity.Id = businessRule.Identity.Id;
                                    summaryItem.SourceControlItemIdentity.Version = businessRule.Identity.Version;
                                    sourceControlItemSummaries.AddUniqueItem(summaryItem);
                                }

                                if (!businessRuleXmlPresent)
                                {
                                    allProcessIds.Add(Path.Combine(storeFileFolder, businessRule.Identity.Id + ".xml"));
                                    allProcessIds.Add(Path.Combine(storeFileFolder, businessRule.Identity.Id + ".inf"));
                                }
                            }
                        }
                    }
                }

                if (aggregateObject.DataModels != null)
                {
                    if (aggregateObject.DataModels.Count > 0)
                    {
                        string storeFileFolder = Path.Combine(packageFolder, "DataModel");
                        foreach (DataModel dataModel in aggregateObject.DataModels)
                        {
                            // Cleared before serialization, so the data model's lock owner is not
                            // part of the XML written.
                            dataModel.LockedBy = null;
                            bool dataModelXmlPresent = File.Exists(Path.Combine(storeFileFolder, dataModel.Identity.Id + ".xml"));
                            bool dataModelCheckedOutPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == dataModel.Identity.Id) != null;

                            if (this.canItemBeAddedOrUpdated(checkinItem, dataModelXmlPresent, dataModelCheckedOutPresent))
                            {
                                CreatePackageFilesFromString(dataModel.Identity.Id + ".xml", XmlConverter.ConvertToXml(dataModel), packageFolder + @"\DataModel", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, dataModel.Identity.Id + ".xml"));

                                if (!dataModelXmlPresent || (dataModelCheckedOutPresent && !keepCheckout))
                                {
                                    CreatePackageFilesFromString(dataModel.Identity.Id + ".inf", dataModel.Identity.Name, packageFolder + @"\DataModel", checkinItem);
                                    pathCollection.Add(Path.Combine(storeFileFolder, dataModel.Identity.Id + ".inf"));
                                }

                                if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == dataModel.Identity.Id) == null)
                                {
                                    SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                    summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                    summaryItem.ItemType = SourceControlItemType.DataModel;
                                    summaryItem.SourceControlItemIdentity.Id = dataModel.Identity.Id;
                                    summaryItem.SourceControlItemIdentity.Version = dataModel.Identity.Version;
                                    sourceControlItemSummaries.AddUniqueItem(summaryItem);
                                }

                                if (!dataModelXmlPresent)
                                {
                                    allProcessIds.Add(Path.Combine(storeFileFolder, dataModel.Identity.Id + ".xml"));
                                    allProcessIds.Add(Path.Combine(storeFileFolder, dataModel.Identity.Id + ".inf"));
                                }
                            }
                        }
                    }
                }

                if (aggregateObject.CustomServices != null)
                {
                    if (aggregateObject.CustomServices.Count > 0)
                    {
                        string storeFileFolder = Path.Combine(packageFolder, "CustomService");
                        foreach (CustomService customService in aggregateObject.CustomServices)
                        {
                            bool customServiceXmlPresent = File.Exists(Path.Combine(storeFileFolder, customService.Identity.Id + ".xml"));
                            bool customServiceProcessPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == customService.Identity.Id) != null;

                            if (this.canItemBeAddedOrUpdated(checkinItem, customServiceXmlPresent, customServiceProcessPresent))
                            {
                                CreatePackageFilesFromString(customService.Identity.Id + ".xml", XmlConverter.ConvertToXml(customService), packageFolder + @"\CustomService", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, customService.Identity.Id + ".xml"));

                                if (!customServiceXmlPresent || (customServiceProcessPresent && !keepCheckout))
                                {
                                    CreatePackageFilesFromString(customService.Identity.Id + ".inf", customService.Identity.Name, packageFolder + @"\CustomService", checkinItem);
                                    pathCollection.Add(Path.Combine(storeFileFolder, customService.Identity.Id + ".inf"));
                                }

                                if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == customService.Identity.Id) == null)
                                {
                                    SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                    summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                    // Custom services are summarised with type Activity.
                                    summaryItem.ItemType = SourceControlItemType.Activity;
                                    summaryItem.SourceControlItemIdentity.Id = customService.Identity.Id;
                                    summaryItem.SourceControlItemIdentity.Version = customService.Identity.Version;
                                    sourceControlItemSummaries.AddUniqueItem(summaryItem);
                                }

                                if (!customServiceXmlPresent)
                                {
                                    allProcessIds.Add(Path.Combine(storeFileFolder, customService.Identity.Id + ".xml"));
                                    allProcessIds.Add(Path.Combine(storeFileFolder, customService.Identity.Id + ".inf"));
                                }
                            }
                        }
                    }
                }

                if (aggregateObject.Skins.Count > 0)
                {
                    foreach (ExportedProcess skin in aggregateObject.Skins)
                    {
                        string skinTemplateID = this.GetSkinTemplateIdentity(skin.Xml);

                        // For an add every skin is written. For a checkin, a skin is written only
                        // when its template process was written above, so skins of untouched
                        // processes stay as they are.
                        if (!checkinItem || (checkinItem && idCollectionForCheckin.Exists(item => item == skinTemplateID)))
                        {
                            string storeFileFolder = packageFolder + @"\Skin";

                            // The clean-up runs once per template Id in each call, and only for
                            // checkins.
                            if (checkinItem && !skinIdentityCollection.Exists(item => item == skinTemplateID))
                            {
                                // So we extract skin, lets check for any and all skin xml's present locally and
                                // Cleanup any that is not there in the imported skin package : we need to remove these unnecessary skin xml's from local files store so that for the checkin skin's, we
                                // actually expect exactly the skins in skin package folder , and not have any more
                                if (Directory.Exists(storeFileFolder))
                                {
                                    DirectoryInfo storeFileDirInfo = new DirectoryInfo(storeFileFolder);
                                    // Skin files are named "<skinId>_<templateId>.xml". For
                                    // example, if A1_T9.xml exists but the export holds only skin
                                    // A2 for T9, A1_T9.xml is queued in fileToRemove for the
                                    // writer to delete.
                                    FileInfo[] processAlreadyPresentJSFileArray = storeFileDirInfo.GetFiles("*_" + skinTemplateID + ".xml");
                                    if (processAlreadyPresentJSFileArray != null)
                                    {
                                        foreach (FileInfo fInfo in processAlreadyPresentJSFileArray)
                                        {
                                            string skinId = fInfo.Name.Substring(0, fInfo.Name.IndexOf("_"));
                                            if (aggregateObject.Skins.Find(item => item.Process.Id == skinId) == null)
                                            {
                                                fileToRemove.Add(fInfo.FullName);
                                            }
                                        }
                                    }
                                }

                                skinIdentityCollection.AddUniqueString(skinTemplateID);
                            }

                            CreatePackageFilesFromString(skin.Process.Id + "_" + skinTemplateID + ".xml", skin.Xml, packageFolder + @"\Skin", checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, skin.Process.Id + "_" + skinTemplateID + ".xml"));
                        }
                    }
                }

                StringCollection extractionIdentityCollection = new StringCollection();

                if (aggregateObject.ExtractionGroups.Count > 0)
                {
                    string storeFileFolder = Path.Combine(packageFolder, "ExtractionGroup");

                    foreach (DalsaTix.Core.Model.Capture.DocumentGroup extractionGroup in aggregateObject.ExtractionGroups)
                    {
                        bool extractionGroupPresent = File.Exists(Path.Combine(storeFileFolder, extractionGroup.Identity.Id + ".xml"));
                        bool extractionGroupCheckedOutPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == extractionGroup.Identity.Id) != null;

                        if (this.canItemBeAddedOrUpdated(checkinItem, extractionGroupPresent, extractionGroupCheckedOutPresent))
                        {
                            DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariantCollection documentTypeVariantCollections = new DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariantCollection();

                            // Keeps only the variants whose document type belongs to this
                            // extraction group; when one variant matches several of its types,
                            // AddUnique stops it from being added twice.
                            if (aggregateObject.DocumentTypeVariantCollection.Count > 0)
                            {
                                foreach (var documentType in extractionGroup.DocumentTypes)
                                {
                                    foreach (DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant documentTypeVariant in aggregateObject.DocumentTypeVariantCollection)
                                    {
                                        if (documentTypeVariant.DocTypeIdentity.Id == documentType.Identity.Id)
                                        {
                                            documentTypeVariantCollections.AddUnique(documentTypeVariant);
                                        }
                                    }
                                }
                            }

                            DalsaTix.Core.Model.Capture.CaptureProjectData captureProjectData = aggregateObject.CaptureProjectDataCollection.Find(item => item.ProjectInfo.Identity.Id == extractionGroup.Identity.Id);

                            // The group's capture project data and its variants XML are
                            // size-checked before any of the group's files are written.
                            sourceControlCommunicator.ValidateExtractionGroupAssociatedItemSize(captureProjectData, XmlConverter.ConvertToXml(documentTypeVariantCollections));

                            CreatePackageFilesFromString(extractionGroup.Identity.Id + ".xml", XmlConverter.ConvertToXml(extractionGroup), packageFolder + @"\ExtractionGroup", checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, extractionGroup.Identity.Id + ".xml"));

                            if (!extractionGroupPresent || (extractionGroupCheckedOutPresent && !keepCheckout))
                            {
                                CreatePackageFilesFromString(extractionGroup.Identity.Id + ".inf", extractionGroup.Identity.Name, packageFolder + @"\ExtractionGroup", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, extractionGroup.Identity.Id + ".inf"));
                            }

                            if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == extractionGroup.Identity.Id) == null)
                            {
                                SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                summaryItem.ItemType = SourceControlItemType.ExtractionGroup;
                                // Shared extraction groups get their own summary type so the
                                // writer can tell them apart.
                                if (extractionGroup.IsShared)
                                {
                                    summaryItem.ItemType = SourceControlItemType.SharedExtractionGroup;
                                }

                                summaryItem.SourceControlItemIdentity.Id = extractionGroup.Identity.Id;
                                summaryItem.SourceControlItemIdentity.Version = extractionGroup.Identity.Version;
                                sourceControlItemSummaries.AddUniqueItem(summaryItem);
                            }

                            // Extraction and classification group Ids written in this call decide
                            // which capture project data is written during a checkin.
                            extractionIdentityCollection.AddUniqueString(extractionGroup.Identity.Id);

                            if (!extractionGroupPresent)
                            {
                                allProcessIds.Add(Path.Combine(storeFileFolder, extractionGroup.Identity.Id + ".xml"));
                                allProcessIds.Add(Path.Combine(storeFileFolder, extractionGroup.Identity.Id + ".inf"));
                            }

                            // The variants file is written only when this group has variants,
                            // named after the group in the DocumentTypeVariant folder.
                            if (documentTypeVariantCollections.Count > 0)
                            {
                                CreatePackageFilesFromString(extractionGroup.Identity.Id + "_Variants.xml", XmlConverter.ConvertToXml(documentTypeVariantCollections), packageFolder + @"\DocumentTypeVariant", checkinItem);
                            }
                        }
                    }
                }

                if (aggregateObject.FolderTypes.Count > 0)
                {
                    string storeFileFolder = Path.Combine(packageFolder, "FolderType");

                    foreach (FolderType folderType in aggregateObject.FolderTypes)
                    {
                        bool folderTypePresent = File.Exists(Path.Combine(storeFileFolder, folderType.Identity.Id + ".xml"));
                        bool folderTypeCheckedOutPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == folderType.Identity.Id) != null;

                        if (this.canItemBeAddedOrUpdated(checkinItem, folderTypePresent, folderTypeCheckedOutPresent))
                        {
                            CreatePackageFilesFromString(folderType.Identity.Id + ".xml", XmlConverter.ConvertToXml(folderType), packageFolder + @"\FolderType", checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, folderType.Identity.Id + ".xml"));

                            if (!folderTypePresent || (folderTypeCheckedOutPresent && !keepCheckout))
                            {
                                CreatePackageFilesFromString(folderType.Identity.Id + ".inf", folderType.Identity.Name, packageFolder + @"\FolderType", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, folderType.Identity.Id + ".inf"));
                            }

                            if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == folderType.Identity.Id) == null)
                            {
                                SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                summaryItem.ItemType = SourceControlItemType.Folder;
                                summaryItem.SourceControlItemIdentity.Id = folderType.Identity.Id;
                                summaryItem.SourceControlItemIdentity.Version = folderType.Identity.Version;
                                sourceControlItemSummaries.AddUniqueItem(summaryItem);
                            }

                            if (!folderTypePresent)
                            {
                                allProcessIds.Add(Path.Combine(storeFileFolder, folderType.Identity.Id + ".xml"));
                                allProcessIds.Add(Path.Combine(storeFileFolder, folderType.Identity.Id + ".inf"));
                            }
                        }
                    }
                }

                if (aggregateObject.ClassificationGroups.Count > 0)
                {
                    string storeFileFolder = Path.Combine(packageFolder, "ClassificationGroup");

                    foreach (DalsaTix.Core.Model.Capture.ClassificationGroup classificationGroup in aggregateObject.ClassificationGroups)
                    {
                        bool classificationGroupPresent = File.Exists(Path.Combine(storeFileFolder, classificationGroup.Identity.Id + ".xml"));
                        bool classificationGroupCheckedOutPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == classificationGroup.Identity.Id) != null;

                        if (this.canItemBeAddedOrUpdated(checkinItem, classificationGroupPresent, classificationGroupCheckedOutPresent))
                        {
                            DalsaTix.Core.Model.Capture.CaptureProjectData captureProjectData = aggregateObject.CaptureProjectDataCollection.Find(item => item.ProjectInfo.Identity.Id == classificationGroup.Identity.Id);
                            // Classification groups are size-checked on their capture project data
                            // alone, with no variants XML.
                            sourceControlCommunicator.ValidateExtractionGroupAssociatedItemSize(captureProjectData, string.Empty);

                            CreatePackageFilesFromString(classificationGroup.Identity.Id + ".xml", XmlConverter.ConvertToXml(classificationGroup), packageFolder + @"\ClassificationGroup", checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, classificationGroup.Identity.Id + ".xml"));

                            if (!classificationGroupPresent || (classificationGroupCheckedOutPresent && !keepCheckout))
                            {
                                CreatePackageFilesFromString(classificationGroup.Identity.Id + ".inf", classificationGroup.Identity.Name, packageFolder + @"\ClassificationGroup", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, classificationGroup.Identity.Id + ".inf"));
                            }

                            // Shared classification groups are still written to disk but get no
                            // summary entry here.
                            if (!classificationGroup.IsShared)
                            {
                                if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == classificationGroup.Identity.Id) == null)
                                {
                                    SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                    summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                    summaryItem.ItemType = SourceControlItemType.ClassificationGroup;
                                    summaryItem.SourceControlItemIdentity.Id = classificationGroup.Identity.Id;
                                    summaryItem.SourceControlItemIdentity.Version = classificationGroup.Identity.Version;
                                    sourceControlItemSummaries.AddUniqueItem(summaryItem);
                                }
                            }

                            extractionIdentityCollection.AddUniqueString(classificationGroup.Identity.Id);

                            if (!classificationGroupPresent)
                            {
                                allProcessIds.Add(Path.Combine(storeFileFolder, classificationGroup.Identity.Id + ".xml"));
                                allProcessIds.Add(Path.Combine(storeFileFolder, classificationGroup.Identity.Id + ".inf"));
                            }
                        }
                    }
                }

                if (aggregateObject.CaptureProjectDataCollection.Count > 0)
                {
                    foreach (DalsaTix.Core.Model.Capture.CaptureProjectData captureProjectData in aggregateObject.CaptureProjectDataCollection)
                    {
                        // For an add, every project is written. For a checkin, only projects whose
                        // extraction or classification group was written above are written.
                        if (!checkinItem || (checkinItem && extractionIdentityCollection.Exists(item => item == captureProjectData.ProjectInfo.Identity.Id)))
                        {
                            CreatePackageFilesFromString(captureProjectData.ProjectInfo.Identity.Id + ".xml", XmlConverter.ConvertToXml(captureProjectData.ProjectInfo), packageFolder + @"\CaptureProjectsData", checkinItem);
                            pathCollection.Add(Path.Combine(packageFolder, "CaptureProjectsData", captureProjectData.ProjectInfo.Identity.Id + ".xml"));

                            // The project folder is "<Id>_<Version>" with the version formatted in
                            // the invariant culture, so the name does not depend on the server's
                            // locale.
                            string fileFolderName = captureProjectData.ProjectInfo.Identity.Id + "_" + Convert.ToString(captureProjectData.ProjectInfo.Identity.Version, CultureInfo.InvariantCulture);
                            string newGITFolder = packageFolder + @"\TransformationProjects\" + fileFolderName;
                            if (checkinItem)
                            {
                                string filesPath = Path.Combine(packageFolder, "TransformationProjects");

                                if (!Directory.Exists(filesPath))
                                {
                                    Directory.CreateDirectory(filesPath);
                                }
                                else
                                {
                                    DirectoryInfo dirInfo = new DirectoryInfo(filesPath);
                                    // Only the first folder whose name starts with the project Id
                                    // is compared. If it differs from the new "<Id>_<Version>"
                                    // folder, ignoring case and after doubled backslashes are
                                    // collapsed, it is queued for removal; the other matches are
                                    // ignored.
                                    DirectoryInfo[] directoryInformation = dirInfo.GetDirectories(captureProjectData.ProjectInfo.Identity.Id + "*.*", SearchOption.TopDirectoryOnly);
                                    if (directoryInformation.Length > 0)
                                    {
                                        if (string.Compare(directoryInformation[0].FullName, newGITFolder.Replace(@"\\", @"\"), StringComparison.OrdinalIgnoreCase) != 0)
                                        {
                                            fileToRemove.Add(directoryInformation[0].FullName);
                                        }
                                    }
                                }
                            }

                            // The project folder path is added to the written paths only when a
                            // project file exists; the zip files below go into the same folder.
                            if (captureProjectData.ProjectFile != null)
                            {
                                this.CreatePackageFilesFromByteArray(fileFolderName + ".fpr", captureProjectData.ProjectFile, newGITFolder, checkinItem);
                                pathCollection.Add(newGITFolder);
                            }

                            if (captureProjectData.ProjectZip != null)
                            {
                                this.CreatePackageFilesFromByteArray(fileFolderName + ".zip", captureProjectData.ProjectZip, newGITFolder, checkinItem);
                            }

                            if (captureProjectData.TrainingSetZip != null)
                            {
                                this.CreatePackageFilesFromByteArray(fileFolderName + "_TrainingSet.zip", captureProjectData.TrainingSetZip, newGITFolder, checkinItem);
                            }
                        }
                    }
                }

                if (aggregateObject.Forms.Count > 0)
                {
                    string storeFileFolder = Path.Combine(packageFolder, "Form");

                    foreach (var exportedForm in aggregateObject.Forms)
                    {
                        // The form's .xml and .inf are handled like the other artifacts; the
                        // summary type is Form.
                        bool processPresent = File.Exists(Path.Combine(storeFileFolder, exportedForm.FormIdentity.Id + ".xml"));
                        bool processCheckedOutPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == exportedForm.FormIdentity.Id) != null;

                        if (this.canItemBeAddedOrUpdated(checkinItem, processPresent, processCheckedOutPresent))
                        {
                            string strFileName = exportedForm.FormIdentity.Id + ".xml";

                            CreatePackageFilesFromString(strFileName, exportedForm.Xml, packageFolder + @"\Form", checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, exportedForm.FormIdentity.Id + ".xml"));

                            if (!processPresent || (processCheckedOutPresent && !keepCheckout))
                            {
                                CreatePackageFilesFromString(exportedForm.FormIdentity.Id + ".inf", exportedForm.FormIdentity.Name, packageFolder + @"\Form", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, exportedForm.FormIdentity.Id + ".inf"));
                            }

                            if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == exportedForm.FormIdentity.Id) == null)
                            {
                                SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                summaryItem.ItemType = SourceControlItemType.Form;
                                summaryItem.SourceControlItemIdentity.Id = exportedForm.FormIdentity.Id;
                                summaryItem.SourceControlItemIdentity.Version = exportedForm.FormIdentity.Version;
                                sourceControlItemSummaries.AddUniqueItem(summaryItem);
                            }

                            if (!processPresent)
                            {
                                allProcessIds.Add(Path.Combine(storeFileFolder, exportedForm.FormIdentity.Id + ".xml"));
                                allProcessIds.Add(Path.Combine(storeFileFolder, exportedForm.FormIdentity.Id + ".inf"));
                            }
                        }
                    }
                }

                if (aggregateObject.FormTemplates.Count > 0)
                {
                    string storeFileFolder = Path.Combine(packageFolder, "FormTemplate");

                    foreach (var exportedFormTemplate in aggregateObject.FormTemplates)
                    {
                        // Form templates follow the same pattern in their own folder, summarised
                        // as FormTemplate.
                        bool exportedFormTemplateProfileXmlPresent = File.Exists(Path.Combine(storeFileFolder, exportedFormTemplate.FormIdentity.Id + ".xml"));
                        bool exportedFormTemplateProfileProcessPresent = checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == exportedFormTemplate.FormIdentity.Id) != null;

                        if (this.canItemBeAddedOrUpdated(checkinItem, exportedFormTemplateProfileXmlPresent, exportedFormTemplateProfileProcessPresent))
                        {
                            string strFileName = exportedFormTemplate.FormIdentity.Id + ".xml";

                            CreatePackageFilesFromString(strFileName, exportedFormTemplate.Xml, packageFolder + @"\FormTemplate", checkinItem);
                            pathCollection.Add(Path.Combine(storeFileFolder, exportedFormTemplate.FormIdentity.Id + ".xml"));

                            if (!exportedFormTemplateProfileXmlPresent || (exportedFormTemplateProfileProcessPresent && !keepCheckout))
                            {
                                CreatePackageFilesFromString(exportedFormTemplate.FormIdentity.Id + ".inf", exportedFormTemplate.FormIdentity.Name, packageFolder + @"\FormTemplate", checkinItem);
                                pathCollection.Add(Path.Combine(storeFileFolder, exportedFormTemplate.FormIdentity.Id + ".inf"));
                            }

                            if (checkoutItemSummaries.Find(item => item.SourceControlItemIdentity.Id == exportedFormTemplate.FormIdentity.Id) == null)
                            {
                                SourceControlItemSummary summaryItem = new SourceControlItemSummary();
                                summaryItem.Status = SourceControlItemStatus.CheckedIn;
                                summaryItem.ItemType = SourceControlItemType.FormTemplate;
                                summaryItem.SourceControlItemIdentity.Id = exportedFormTemplate.FormIdentity.Id;
                                summaryItem.SourceControlItemIdentity.Version = exportedFormTemplate.FormIdentity.Version;
                                sourceControlItemSummaries.AddUniqueItem(summaryItem);
                            }

                            if (!exportedFormTemplateProfileXmlPresent)
                            {
                                allProcessIds.Add(Path.Combine(storeFileFolder, exportedFormTemplate.FormIdentity.Id + ".xml"));
                                allProcessIds.Add(Path.Combine(storeFileFolder, exportedFormTemplate.FormIdentity.Id + ".inf"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an add the whole package folder is deleted. On a checkin only the files this
                // call created are deleted, so files that already existed, even if overwritten
                // here, stay on disk.
                if (!checkinItem && Directory.Exists(packageFolder))
                {
                    Directory.Delete(packageFolder, true);
                }

                if (checkinItem && allProcessIds.Count > 0)
                {
                    foreach (string addedFile in allProcessIds)
                    {
                        File.Delete(addedFile);
                    }
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return pathCollection;
        }

        private bool canItemBeAddedOrUpdated(bool checkinItem, bool fileExists, bool isFileCheckedout)
        {
            // True when not checking in; when checking in, true only if the file is missing or the
            // item is checked out. For example, checkin with an existing file not checked out
            // gives false, and checkin with a missing file gives true.
            if (!checkinItem || (checkinItem && (!fileExists || (fileExists & isFileCheckedout))))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the skin template identity of the skin
        /// </summary>
        private string GetSkinTemplateIdentity(string skinXML)
        {
            // The skin XML needs a root Skin element with a ProcessId child; that child's text is
            // the template process Id used in skin file names.
            XmlDocument skinDoc = new XmlDocument();
            skinDoc.LoadXml(skinXML);

            return skinDoc.SelectSingleNode("Skin/ProcessId").InnerText;
        }

        /// <summary>
        /// This is used to generate and save the package info xml
        /// </summary>
        private void GenerateAndSavePackageInfoXml(SpaPackage spaPackage, string folderName, SourceControlItemSummaryCollection sourceControlItemSummaries)
        {
            try
            {
                // Serialized after AddPackage has cleared the lock owner and set the export flags,
                // so the saved package XML reflects those changes.
                string xml = XmlConverter.ConvertToXml(spaPackage);

                SourceControlItemSummary summary = new SourceControlItemSummary();
                summary.Status = SourceControlItemStatus.CheckedIn;
                summary.ItemType = SourceControlItemType.Package;
                summary.SourceControlItemIdentity.Id = spaPackage.SpaPackageIdentity.Id;
                summary.Category.Id = spaPackage.CategoryIdentity.Id;
                summary.SourceControlItemIdentity.Version = spaPackage.SpaPackageIdentity.Version;

                // overwrite is false, since AddPackage has just created this folder for the
                // package.
                this.CreatePackageFilesFromString(spaPackage.SpaPackageIdentity.Id + ".xml", xml, folderName, false);
                this.CreatePackageFilesFromString(spaPackage.SpaPackageIdentity.Id + ".inf", spaPackage.SpaPackageIdentity.Name, folderName, false);

                // The package entry is the first item in the summary, ahead of every artifact
                // entry added later.
                sourceControlItemSummaries.Add(summary);
            }
            catch (Exception ex)
            {
                // A failure here deletes the whole package folder before the fault is thrown;
                // AddPackage's own catch then finds no folder.
                if (Directory.Exists(folderName))
                {
                    Directory.Delete(folderName, true);
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// This is used to get the GitTokens for the resource and in Global Config and Properties
        /// </summary>
        private GITSettings GetGITDetails(ResourceIdentity resourceIdentity, bool validateResource = true)
        {
            // Builds the Git settings from the integration site registered under the fixed add-in
            // identity below and from the resource's stored Git settings. Only the first site is
            // read, and with no site the settings stay empty.
            Logger.LogMessage("Started getting GIT Details", LogCategory.Information);

            IntegrationAddInIdentity identity = new IntegrationAddInIdentity();
            identity.Id = "CF209CF8EFCB458491D3535AB640CE30";

            IntegrationReader integrationReader = new IntegrationReader();
            ResourceReader resourceReader = new ResourceReader();
            GITSettings gitSettings = new GITSettings();

            IntegrationSiteCollection integrationSiteCollection = integrationReader.GetIntegrationSites(identity, string.Empty);
            if (integrationSiteCollection != null)
            {
                if (integrationSiteCollection.Count > 0)
                {
                    // Branch and BranchId fall back to empty strings when they are missing; the
                    // Repository setting is read without such a fallback.
                    gitSettings.RepositoryURL = integrationSiteCollection[0].IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Repository").Value;
                    var settings = integrationSiteCollection[0].IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Branch");
                    gitSettings.Branch = settings != null ? settings.Value : string.Empty;

                    var tempSettings = integrationSiteCollection[0].IntegrationSiteSettings.FirstOrDefault(x => x.Name == "BranchId");
                    gitSettings.BranchID = tempSettings != null ? tempSettings.Value : string.Empty;

                    ResourceExtraSettings resourceExtraSettings = resourceReader.GetGitExtraSettings(resourceIdentity);

                    // Missing source-control or Git sections are created, so the reads below find
                    // objects instead of nulls.
                    if (resourceExtraSettings.SourceControlSettings == null)
                    {
                        resourceExtraSettings.SourceControlSettings = new SourceControlSettings();
                    }

                    if (resourceExtraSettings.SourceControlSettings.GITSettings == null)
                    {
                        resourceExtraSettings.SourceControlSettings.GITSettings = new GITSettings();
                    }

                    // The token settings object is shared with the resource's extra settings, and
                    // its AccessToken is replaced by the value decrypted with the resource Id and
                    // the global security key.
                    gitSettings.TokenSettings = resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings;

                    gitSettings.TokenSettings.AccessToken = CryptoHelper.Decrypt(resourceExtraSettings.SourceControlSettings.GITSettings.TokenSettings.AccessToken, resourceIdentity.Id, GlobalSettings.SecurityKey);
                    gitSettings.UserSettings = resourceExtraSettings.SourceControlSettings.GITSettings.UserSettings;
                    gitSettings.ResourceName = resourceExtraSettings.SourceControlSettings.GITSettings.ResourceName;

                    // An empty or missing e-mail address becomes "Unknown", so later steps always
                    // receive a value.
                    if (string.IsNullOrEmpty(resourceExtraSettings.SourceControlSettings.GITSettings.EmailAddress))
                    {
                        gitSettings.EmailAddress = "Unknown";
                    }
                    else
                    {
                        gitSettings.EmailAddress = resourceExtraSettings.SourceControlSettings.GITSettings.EmailAddress;
                    }
                }
            }

            // Most callers require a token. GetWorkingFolders skips this step so it can return an
            // empty list instead.
            if (validateResource)
            {
                this.IsResourceAuthorised(gitSettings);
            }

            Logger.LogMessage("Ended getting GIT Details", LogCategory.Information);

            return gitSettings;
        }

        /// <summary>
        /// Validates of the resource is authorised or not
        /// </summary>
        private void IsResourceAuthorised(GITSettings gitSettings)
        {
            // A blank or whitespace-only decrypted token means the resource has no usable Git
            // access, which is reported as a user error.
            if (string.IsNullOrWhiteSpace(gitSettings.TokenSettings.AccessToken))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.GITResourceIssue);
            }
        }
    }
}
