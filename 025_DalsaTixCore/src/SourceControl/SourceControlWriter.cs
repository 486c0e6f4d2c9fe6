/*
 * Moves process-model items between the database and a Git-backed working folder. Checkout, undo
 * checkout and checkin first act on the files through the Files communicator. They then update the
 * item's status row and its lock in the database, mostly inside transaction scopes. Get latest and
 * checkout run the item's XML through per-type import helpers, which compare the XML version with
 * the database version: an older XML version throws, a newer one is imported, and an equal one is
 * left alone. Checkin runs the per-type export helpers to fill the item's XML, version, name and
 * associated items before the files are written. When called from the file manager, an item can be
 * found missing from source control, and then a new source control row is added for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;

namespace DalsaTix.Core.SourceControl
{
    /// <summary>
    /// This class provides an interface for writing data in the process model.
    /// </summary>
    public class SourceControlWriter
    {
       
        #region Publics
        /// <summary>
        /// Adds items to source control.
        /// </summary>
        /// <param name="sourceControlItemSummaryCollection">The identity of the source control item to be checked out.</param>
        /// <param name="workingFolder">The Working folder.</param>
        /// <param name="spaPackageIdentity">Store the working folder in package table for package</param>
        /// <param name="resourceIdentity">Resource unique identifier.</param>
        /// <param name="gitSettings">Gits` settings.</param>
        /// <param name="addPackageOptions">Add Package options.</param>
        public void AddItemsToSourceControl(
            SourceControlItemSummaryCollection sourceControlItemSummaryCollection,
            string workingFolder,
            SpaPackageIdentity spaPackageIdentity,
            ResourceIdentity resourceIdentity,
            DalsaTix.Core.Model.Server.GITSettings gitSettings, AddPackageOptions addPackageOptions)
        {
            // Only the options are checked here, because SetAsWorkingFolder is read from them
            // below. The collection, folder and identities are handed to the repository and to
            // SetWorkingfolder unchecked.
            ArgumentValidator.ValidateForNotNull("addPackageOptions", addPackageOptions);
            // The source control rows, the package's Git folder name and the optional
            // working-folder update share one transaction scope, so they commit together only when
            // Complete is reached.
            using (TransactionScope tran = TransactionFactory.CreateTransaction())
            {
                // The same repository instance records the summaries against the working folder
                // and then stamps the package with its Git folder name.
                ISourceControlRepository sourceControlWriter = RepositoryFactory.CreateSourceControlRepository();
                sourceControlWriter.AddItemsToSourceControl(sourceControlItemSummaryCollection, workingFolder);
                sourceControlWriter.AddGitFolderNameToPackage(spaPackageIdentity);
                //Set the working folder as package name if the SetAsWorkingFolder is true in add package options
                if (addPackageOptions.SetAsWorkingFolder)
                {
                    // SetWorkingfolder also overwrites GitWorkingFolder on the caller's
                    // gitSettings object, so later use of that object sees the new folder.
                    SetWorkingfolder(resourceIdentity, workingFolder, gitSettings);
                }
                // Without this call the scope rolls back on disposal, which undoes the rows added
                // above.
                tran.Complete();
            }
        }

        /// <summary>
        /// Checkouts an item from source control.
        /// </summary>
        /// <param name="item">The source control item to be checked out.</param>
        /// <param name="resourceIdentity">Resource unique identifier.</param>
        /// <param name="gitSettings">Gits' settings.</param>
        /// <param name="isFileManager">is the call to checkout code from File manager</param>
        /// <remarks>This function checkouts is an item from source control.</remarks>
        public void CheckoutItem(SourceControlItem item, ResourceIdentity resourceIdentity,
            DalsaTix.Core.Model.Server.GITSettings gitSettings, bool isFileManager)
        {
            // resourceIdentity gets its Name overwritten below. gitSettings.UserSettings is
            // dereferenced for the working folder, so all three arguments must be present.
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            // The name is looked up from the database and written back into the caller's
            // resourceIdentity before the communicator uses it for the file-side checkout.
            ResourceReader resourceReader = new ResourceReader();
            //Get the resource name for checkout
            resourceIdentity.Name = resourceReader.GetResourceName(resourceIdentity);
            // The Files communicator performs the working-folder side of the checkout. This
            // happens before any database change, which is why the catch below has to reverse it.
            ISourceControlCommunicator sourceControlCommunicator =
                SourceControlCommunicatorFactory.CreateCommunicator(SourceControlCommunicatorType.Files);

            sourceControlCommunicator.CheckoutItem(item, resourceIdentity, gitSettings);

            // canCheckout ends up true only when addSelectedItemDB has just inserted a new
            // CheckedOut source control row for an item that was not yet tracked. It is false for
            // every call that is not from the file manager.
            bool canCheckout = false;
            //if it is a new item, then it does not exist in MSV_GIT_ITEM table
            try
            {
                // The two false flags make addSelectedItemDB treat this as a checkout, so any
                // newer XML is imported and locked for this resource. The database version is
                // compared against the XML version first.
                canCheckout = addSelectedItemDB(item, resourceIdentity, false, false,
                    gitSettings.UserSettings.GitWorkingFolder, isFileManager);
                // An item that was already tracked has an existing row, so its status and lock
                // owner are updated in their own transaction instead of a row being inserted.
                if (!canCheckout)
                {
                    using (TransactionScope tran = TransactionFactory.CreateTransaction())
                    {
                        RepositoryFactory.CreateSourceControlRepository().UpdateItemStatusAndLockedBy(item.Identity,
                            SourceControlItemStatus.CheckedOut,
                            resourceIdentity, gitSettings.UserSettings.GitWorkingFolder);
                        tran.Complete();
                    }
                }
            }
            catch
            {
                // The file-side checkout is reversed so the working folder does not stay checked
                // out while the database import or status update has failed. The original
                // exception is then rethrown.
                sourceControlCommunicator.UndoCheckoutItem(item, gitSettings);
                throw;
            }
        }

        /// <summary>
        /// Undo checkouts an item from source control.
        /// </summary>
        /// <param name="item">The source control item to be undo checked out.</param>
        /// <param name="resourceIdentity">Resource unique identifier.</param>
        /// <param name="gitSettings">Gits' settings.</param>
        /// <param name="force">U can use it to define whether the current item should be forcefully unlocked</param>
        /// <remarks>This function undo checkouts an item from source control.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "force", Justification = "ok")]
        public void UndoCheckoutItem(SourceControlItem item, ResourceIdentity resourceIdentity,
            DalsaTix.Core.Model.Server.GITSettings gitSettings, bool force)
        {
            // The same three arguments are required as for checkout, because the name lookup and
            // the working-folder read below depend on them.
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            ResourceReader resourceReader = new ResourceReader();
            // The resolved resource name replaces the Name on the caller's object.
            resourceIdentity.Name = resourceReader.GetResourceName(resourceIdentity);
            ISourceControlCommunicator sourceControlCommunicator =
                SourceControlCommunicatorFactory.CreateCommunicator(SourceControlCommunicatorType.Files);

            // Undoing on the file side comes first, and nothing reverses it if the database update
            // below fails.
            sourceControlCommunicator.UndoCheckoutItem(item, gitSettings);

            try
            {
                // The status change and the type-specific unlock share one scope, so an unlock
                // failure also rolls back the CheckedIn status.
                using (TransactionScope tran = TransactionFactory.CreateTransaction())
                {
                    // The row goes back to CheckedIn against the user's working folder before the
                    // owning object itself is unlocked.
                    RepositoryFactory.CreateSourceControlRepository().UpdateItemStatusAndLockedBy(item.Identity, SourceControlItemStatus.CheckedIn,
                        resourceIdentity, gitSettings.UserSettings.GitWorkingFolder);
                    //If the item is a shared clf/doctype/extraction, then need to unlock doctypes as well
                    unlockItem(item.Identity, item.Type, resourceIdentity, force);
                    tran.Complete();
                }
            }
            catch
            {
                // The exception propagates unchanged. The transaction scope has already been
                // disposed without Complete, so its writes are rolled back.
                throw;
            }
        }

        /// <summary>
        /// Unlock an item
        /// </summary>
        /// <param name="itemIdentity">The identity of the source control item to be check-in.</param>
        /// <param name="itemType">Type of the source control item to be check-in.</param>
        /// <param name="resourceIdentity">Resource unique identifier.</param>
        /// <param name="force">U can use it to define whether the current item should be forcefully unlocked</param>
        private void unlockItem(SourceControlItemIdentity itemIdentity, SourceControlItemType itemType, ResourceIdentity resourceIdentity, bool force)
        {
            // Each type's lock lives on a different object. Types with no case here, such as Skin
            // or the removed and shared-child types, are left as they are. With force, the plain
            // unlock keyed by resource is swapped for a forced variant.
            switch (itemType)
            {
                case SourceControlItemType.Process:
                case SourceControlItemType.Map:
                case SourceControlItemType.SubProcess:
                case SourceControlItemType.CustomService:
                    // Process-like items are unlocked on the process itself, keyed by both Id and
                    // Version taken from the source control identity.
                    var processIdentity = new ProcessIdentity();
                    processIdentity.Id = itemIdentity.Id;
                    processIdentity.Version = itemIdentity.Version;

                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                    if (force)
                    {
                        processRepository.UnlockProcessForce(processIdentity);
                    }
                    else
                    {
                        processRepository.UnlockProcess(processIdentity, resourceIdentity);
                    }
                    break;
                case SourceControlItemType.BusinessRule:
                    // A business rule has no lock of its own here. The owning process is found
                    // through GetBusinessRuleToDelete, and that process is unlocked by Id alone.
                    var businessRuleToDelete = new ServerReader().GetBusinessRuleToDelete(itemIdentity.Id);
                    ProcessIdentity businessRuleProcessIdentity = new ProcessIdentity();
                    businessRuleProcessIdentity.Id = businessRuleToDelete.ProcessIdentity.Id;

                    IProcessRepository businessRuleProcessRepository = RepositoryFactory.CreateProcessRepository();
                    if (force)
                    {
                        businessRuleProcessRepository.UnlockProcessForce(businessRuleProcessIdentity);
                    }
                    else
                    {
                        businessRuleProcessRepository.UnlockProcess(businessRuleProcessIdentity, resourceIdentity);
                    }
                    break;
                case SourceControlItemType.Form:
                    // Forms are unlocked by Id only. The force flag is passed to the repository
                    // instead of choosing a separate method.
                    var formIdentity = new FormIdentity();
                    formIdentity.Id = itemIdentity.Id;
                    RepositoryFactory.CreateFormRepository().UnLockForm(formIdentity, force, resourceIdentity);
                    break;
                case SourceControlItemType.FormTemplate:
                    // Form templates carry the Version as well. Note that the argument order
                    // differs from UnLockForm, with resourceIdentity before force.
                    var formTemplateIdentity = new FormTemplateIdentity();
                    formTemplateIdentity.Id = itemIdentity.Id;
                    formTemplateIdentity.Version = itemIdentity.Version;
                    RepositoryFactory.CreateFormRepository().UnLockFormTemplate(formTemplateIdentity, resourceIdentity, force);
                    break;
                case SourceControlItemType.FolderType:
                    // Folder types go through the capture configuration repository, keyed by Id
                    // and Version.
                    var folderTypeIdentity = new FolderTypeIdentity();
                    folderTypeIdentity.Id = itemIdentity.Id;
                    folderTypeIdentity.Version = itemIdentity.Version;
                    var transConfigRepositoryFt = RepositoryFactory.CreateCaptureConfigurationRepository();
                    if (force)
                    {
                        transConfigRepositoryFt.ForceUnlockFolderType(folderTypeIdentity);
                    }
                    else
                    {
                        transConfigRepositoryFt.UnlockFolderType(resourceIdentity, folderTypeIdentity);
                    }
                    break;
                case SourceControlItemType.Doctype:
                    // A Doctype item is unlocked as a document group by Id.
                    var docGroupIdentity = new DocumentGroupIdentity();
                    docGroupIdentity.Id = itemIdentity.Id;
                    var transConfigRepositoryEg = RepositoryFactory.CreateCaptureConfigurationRepository();
                    if (force)
                    {
                        transConfigRepositoryEg.ForceUnlockDocumentGroup(docGroupIdentity);
                    }
                    else
                    {
                        transConfigRepositoryEg.UnlockDocumentGroup(resourceIdentity, docGroupIdentity);
                    }
                    break;
                case SourceControlItemType.Clf:
                    // A Clf item is unlocked as a classification group by Id.
                    var classificationGroupIdentity = new ClassificationGroupIdentity();
                    classificationGroupIdentity.Id = itemIdentity.Id;
                    var transConfigRepositoryClf = RepositoryFactory.CreateCaptureConfigurationRepository();
                    if (force)
                    {
                        transConfigRepositoryClf.ForceUnlockClassificationGroup(classificationGroupIdentity);
                    }
                    else
                    {
                        transConfigRepositoryClf.UnlockClassificationGroup(resourceIdentity, classificationGroupIdentity);
                    }
                    break;
                case SourceControlItemType.Extraction:
                case SourceControlItemType.Transform:
                case SourceControlItemType.DocumentPlugin:
                    // Extraction, Transform and DocumentPlugin items are unlocked as capture
                    // projects whose Id equals the item's Id.
                    var captureProjectWriter = new CaptureProjectWriter();
                    if (force)
                        captureProjectWriter.ForceUnlockProject(new ProjectIdentity { Id = itemIdentity.Id });
                    else
                        captureProjectWriter.UnlockProject(resourceIdentity, new ProjectIdentity { Id = itemIdentity.Id });
                    break;
                case SourceControlItemType.DataObject:
                    // Data objects are unlocked through the data model repository, which takes the
                    // force flag directly.
                    var dataModelIdentity = new DataModelIdentity();
                    dataModelIdentity.Id = itemIdentity.Id;
                    RepositoryFactory.CreateDataModelRepository().UnlockDataModel(dataModelIdentity, resourceIdentity, force);
                    break;
                case SourceControlItemType.PackageItem:
                    // Packages are unlocked by Id alone, with a separate forced path.
                    var packageIdentity = new SpaPackageIdentity();
                    packageIdentity.Id = itemIdentity.Id;

                    var packageRepository = RepositoryFactory.CreateSpaPackageRepository();
                    if (force)
                    {
                        packageRepository.UnlockPackageByForce(packageIdentity);
                    }
                    else
                    {
                        packageRepository.UnlockPackage(packageIdentity, resourceIdentity);
                    }

                    break;
            }
        }

        /// <summary>
        /// If item not in SCC add its in database and lock it
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="itemType">source control item type</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="workingFolder">Working Folder</param>
        /// <param name="isCheckout">if it is checkout call</param>
        /// <returns></returns>
        private bool validateIfItemInSourceControlAndlockItem(SourceControlItem item,
            SourceControlItemType itemType, ResourceIdentity resourceIdentity, string workingFolder, bool isCheckout)
        {
            // The method returns whether the item must be inserted into source control as a new
            // row. As a side effect it sets item.Identity.Version to the current database version,
            // which the later per-type import compares against the XML version.
            bool isNewItem = false;
            switch (itemType)
            {
                // For process-like items the latest stored version becomes the item's version, so
                // a version of 0 marks the item as new without any source control query.
                case SourceControlItemType.Process:
                case SourceControlItemType.SubProcess:
                case SourceControlItemType.Map:
                case SourceControlItemType.CustomService:
                    //Get the latest version of process
                    var processIdentity = new ProcessIdentity();
                    processIdentity.Id = item.Identity.Id;

                    ProcessVersion processVersion = new ProcessReader().GetProcessLatestVersion(processIdentity);
                    item.Identity.Version = processVersion.LatestVersion;

                    isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                    //if it is a checkin operation no need to lock it
                    if (item.Identity.Version > 0 && isCheckout)
                    {
                        var processWriter = new ProcessWriter();
                        processWriter.LockProcess(processIdentity, resourceIdentity);
                    }

                    break;
                case SourceControlItemType.BusinessRule:
                    // Only the Id is known up front. The full identity, including Version, is read
                    // from the server.
                    var businessRuleIdentity = new BusinessRuleIdentity();
                    businessRuleIdentity.Id = item.Identity.Id;
                    try
                    {
                        businessRuleIdentity = new ServerReader().GetBusinessRuleIdentity(businessRuleIdentity);
                    }
                    catch (DalsaTix.Common.ErrorHandling.SystemException ex)
                    {
                        // A not-found error is the one expected failure, since the business rule
                        // may exist only in the working folder. Any other error propagates.
                        if ((ex.ErrorCode) == unchecked((ErrorCode) ErrorNumber.Internal.ObjectNotFound))
                        {
                            isNewItem = true;
                        }
                        else
                        {
                            throw ex;
                        }
                    }

                    // The version read above then decides the source control check, as for the
                    // other types.
                    item.Identity.Version = businessRuleIdentity.Version;
                    isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                    //if it is a checkin operation no need to lock it
                    if (item.Identity.Version > 0 && isCheckout)
                    {
                        // Checking out a business rule locks its owning process, found through the
                        // same lookup that unlockItem uses.
                        var businessRuleToDelete = new ServerReader().GetBusinessRuleToDelete(item.Identity.Id);

                        var processIdentity2 = new ProcessIdentity();
                        processIdentity2.Id = businessRuleToDelete.ProcessIdentity.Id;
                        var processWriter = new ProcessWriter();
                        processWriter.LockProcess(processIdentity2, resourceIdentity);
                    }
                    break;
                case SourceControlItemType.Form:
                    var formIdentity = new FormIdentity();
                    formIdentity.Id = item.Identity.Id;
            
                    // The latest stored form version drives both the new-item check and the lock
                    // decision.
                    double formTemplateVersion = new FormReader().GetLatestFormVersion(formIdentity);
                    item.Identity.Version = formTemplateVersion;
                    isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                    //if it is a checkin operation no need to lock it
                    if (item.Identity.Version > 0 && isCheckout)
                    {
                        var formWriter = new FormWriter();
                        formWriter.LockForm(formIdentity,resourceIdentity);
                    }

                    break;
                case SourceControlItemType.FormTemplate:
                    var formTemplateIdentity = new FormTemplateIdentity();
                    formTemplateIdentity.Id = item.Identity.Id;

                    // Form templates use the same pattern, reading the latest template version.
                    double formVersion = new FormReader().GetLatestFormTemplateVersion(formTemplateIdentity);
                    item.Identity.Version = formVersion;
                    isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                    //if it is a checkin operation no need to lock it
                    if (item.Identity.Version > 0 && isCheckout)
                    {
                        RepositoryFactory.CreateFormRepository().LockFormTemplate(formTemplateIdentity, resourceIdentity);
                    }

                    break;
                case SourceControlItemType.FolderType:
                    var getfolderTypeIdentity = new FolderTypeIdentity();
                    getfolderTypeIdentity.Id = item.Identity.Id;
                    // The folder type lookup uses a Version of -1 on the identity. The version
                    // actually stored is then copied from the returned folder type.
                    getfolderTypeIdentity.Version = -1;
                    var isf = RepositoryFactory.CreateCaptureConfigurationRepository();
                    try
                    {
                        var folderType = isf.GetFolderType(getfolderTypeIdentity);
                        item.Identity.Version = folderType.Identity.Version;
                        isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                        // The folder type is locked again only when it is not already locked by
                        // this same resource, so a repeat checkout by the owner does not re-lock.
                        if (isCheckout)
                        {
                            //if not locked by current user 
                            if (folderType.LockedBy == null ||
                                (folderType.LockedBy != null && folderType.LockedBy.Id != resourceIdentity.Id))
                            {
                                isf.LockFolderType(resourceIdentity, getfolderTypeIdentity);
                            }
                        }
                    }
                    catch (UserException ex)
                    {
                        // A missing folder type marks the item as new and leaves its version as it
                        // was on entry.
                        if ((ex.ErrorCode) == unchecked((ErrorCode) ErrorNumber.CaptureConfiguration.FolderTypeNotFound))
                        {
                            isNewItem = true;
                        }
                        else
                        {
                            throw ex;
                        }
                    }

                    break;
                case SourceControlItemType.Doctype:
                    var getDgIdentity = new DocumentGroupIdentity();
                    getDgIdentity.Id = item.Identity.Id;
                    // The document group path mirrors the folder type path: fetch with Version -1,
                    // copy the version, and lock only if another resource or nobody holds it.
                    getDgIdentity.Version = -1;
                    var docGroupRepository = RepositoryFactory.CreateCaptureConfigurationRepository();
                    try
                    {
                        var docGroup = docGroupRepository.GetDocumentGroup(getDgIdentity);
                        item.Identity.Version = docGroup.Identity.Version;
                        isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                        if (isCheckout)
                        {
                            //if not locked by current user 
                            if (docGroup.LockedBy == null ||
                                (docGroup.LockedBy != null && docGroup.LockedBy.Id != resourceIdentity.Id))
                            {
                                docGroupRepository.LockDocumentGroup(resourceIdentity, getDgIdentity);
                            }
                        }
                    }
                    catch (UserException ex)
                    {
                        // DocumentGroupNotFound means the document group exists only in source
                        // control, so the item is treated as new.
                        if ((ex.ErrorCode) == unchecked((ErrorCode) ErrorNumber.CaptureConfiguration.DocumentGroupNotFound))
                        {
                            isNewItem = true;
                        }
                        else
                        {
                            throw ex;
                        }
                    }

                    break;
                case SourceControlItemType.Clf:
                    var getCLFIdentity = new ClassificationGroupIdentity();
                    getCLFIdentity.Id = item.Identity.Id;
                    // Classification groups follow the same fetch, copy the version, then
                    // conditional-lock sequence.
                    getCLFIdentity.Version = -1;
                    var clfRepository = RepositoryFactory.CreateCaptureConfigurationRepository();
                    try
                    {
                        var clfGroup = clfRepository.GetClassificationGroup(getCLFIdentity);
                        item.Identity.Version = clfGroup.Identity.Version;
                        isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                        if (isCheckout)
                        {
                            //if not locked by current user 
                            if (clfGroup.LockedBy == null ||
                                (clfGroup.LockedBy != null && clfGroup.LockedBy.Id != resourceIdentity.Id))
                            {
                                clfRepository.LockClassificationGroup(resourceIdentity, getCLFIdentity);
                            }
                        }
                    }
                    catch (UserException ex)
                    {
                        // ClassificationGroupNotFound is treated as a new item, and any other user
                        // error propagates.
                        if ((ex.ErrorCode) == unchecked((ErrorCode) ErrorNumber.CaptureConfiguration.ClassificationGroupNotFound))
                        {
                            isNewItem = true;
                        }
                        else
                        {
                            throw ex;
                        }
                    }

                    break;
                case SourceControlItemType.DataObject:
                    var DOIdentity = new DataModelIdentity();
                    DOIdentity.Id = item.Identity.Id;

                    // The latest stored data model version drives both the new-item check and the
                    // lock decision.
                    double dataModelVersion = new DataModelReader().GetLatestDataModelVersion(DOIdentity);
                    item.Identity.Version = dataModelVersion;
                    isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                    //if it is a checkin operation no need to lock it
                    if (item.Identity.Version > 0 && isCheckout)
                    {
                        var dataModelWriter = new DataModelWriter();
                        dataModelWriter.LockDataModel(DOIdentity, resourceIdentity);
                    }

                    break;
                case SourceControlItemType.PackageItem:
                    var packageIdentity = new SpaPackageIdentity();
                    packageIdentity.Id = item.Identity.Id;
                    try
                    {
                        // The package identity returned here carries the stored Version that is
                        // copied onto the item below.
                        packageIdentity = new SpaPackageReader().GetPackageIdentity(packageIdentity);
                    }
                    catch (UserException ex)
                    {
                        // A missing package is new. Because isNewItem is then already true, the
                        // source control lookup below is skipped.
                        if ((ex.ErrorCode) == unchecked((ErrorCode) ErrorNumber.SpaPackage.PackageNotFound))
                        {
                            isNewItem = true;
                        }
                        else
                        {
                            throw;
                        }
                    }

                    item.Identity.Version = packageIdentity.Version;
                    // Only a package that exists in the database is checked against the source
                    // control table.
                    if (!isNewItem)
                    {
                        isNewItem = checkIfItemNeedsToBeAddedToSourceControl(item, workingFolder);
                    }

                    //if it is a checkin operation no need to lock it
                    if (item.Identity.Version > 0 && isCheckout)
                    {
                        // Packages are locked through SpaPackageWriter, using the identity read
                        // from the database.
                        var packageWriter = new SpaPackageWriter();
                        packageWriter.LockPackage(packageIdentity, resourceIdentity);
                    }

                    break;
            }

            return isNewItem;
        }

        /// <summary>
        /// Gets the oldest(older than last checkin version) XML of the selected item.
        /// </summary>
        /// <param name="item">The item for which the older versions needs to be fetched.</param>
        /// <param name="resourceIdentity">The current resource identity.</param>
        /// <param name="gitSettings">Gits' settings.</param>
        /// <param name="isUndoCheckout">Indicates whether the operation is UndoCheckout or Not</param>
        /// <param name="isFileManager"></param>
        /// <exception cref="UserException">UserException</exception>
        public void GetLatestItem(SourceControlItem item, ResourceIdentity resourceIdentity, DalsaTix.Core.Model.Server.GITSettings gitSettings, bool isUndoCheckout, bool isFileManager)
        {
            // gitSettings.UserSettings supplies the working folder below, so it must not be null.
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);

            ResourceReader resourceReader = new ResourceReader();
            // The resolved name replaces the Name on the caller's resourceIdentity.
            resourceIdentity.Name = resourceReader.GetResourceName(resourceIdentity);

            // isGetlatest is always true here, so addSelectedItemDB raises one of the
            // AlreadyLatest errors when the stored version is newer. The flag picks the
            // undo-checkout variant. The returned flag is not used.
            addSelectedItemDB(item, resourceIdentity, true, isUndoCheckout, gitSettings.UserSettings.GitWorkingFolder, isFileManager);
        }

        /// <summary>
        /// Checkin a source control item.
        /// </summary>
        /// <param name="item">The source control item which is being checkned in.</param>
        /// <param name="resourceIdentity">The identity of user who initiated the checkin operation.</param>
        /// <param name="gitSettings">Gits' settings.</param>
        /// <param name="checkinOptions">The checkin options.</param>
        /// <param name="packageItemsPath">The package items path.</param>
        /// <param name="checkedOutItemSummaries">Sourve control item summary collection.</param>
        /// <param name="newItemSummaries">New item collection.</param>
        /// <param name="fileToRemove"></param>
        /// <remarks>This function checkins a source control item.</remarks>
        public void CheckinItem(SourceControlItem item, ResourceIdentity resourceIdentity, DalsaTix.Core.Model.Server.GITSettings gitSettings,
            CheckinOptions checkinOptions, List<string> packageItemsPath, SourceControlItemSummaryCollection checkedOutItemSummaries,
            SourceControlItemSummaryCollection newItemSummaries, List<string> fileToRemove)
        {
            // newItemSummaries, packageItemsPath and fileToRemove are not checked here. They go
            // straight to the communicator and the repository.
            ArgumentValidator.ValidateForNotNull("item", item);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("gitSettings", gitSettings);
            ArgumentValidator.ValidateForNotNull("checkinOptions", checkinOptions);
            ArgumentValidator.ValidateForNotNull("checkedOutItemSummaries", checkedOutItemSummaries);
            //Do not read package Xml
            if (item.Type != SourceControlItemType.PackageItem)
            {
                getSelectedItemDB(item, resourceIdentity);
            }

            // Files are written and committed through the Files communicator before the database
            // changes, and nothing reverses that if the transaction below fails.
            ISourceControlCommunicator sourceControlCommunicator =
                SourceControlCommunicatorFactory.CreateCommunicator(SourceControlCommunicatorType.Files);

            sourceControlCommunicator.CheckinItem(item, gitSettings, checkinOptions, packageItemsPath, fileToRemove);
         
            // The status updates, the unlocks and the insertion of new items share one
            // transaction.
            using (TransactionScope tran = TransactionFactory.CreateTransaction())
            {
                ISourceControlRepository sourceControlRepository = RepositoryFactory.CreateSourceControlRepository();

                // With KeepCheckedOut the item stays CheckedOut and locked. Only the new-item rows
                // at the end are still written.
                if (!checkinOptions.KeepCheckedOut)
                {
                    sourceControlRepository.UpdateItemStatusAndLockedBy(item.Identity, SourceControlItemStatus.CheckedIn,
                        resourceIdentity, gitSettings.UserSettings.GitWorkingFolder);

                    // The force flag is false, so the unlock goes through each repository's
                    // per-resource path.
                    unlockItem(item.Identity, item.Type, resourceIdentity, false);

                    // Checking in a package also checks in and unlocks each item listed in
                    // checkedOutItemSummaries, using each summary's own type for the unlock.
                    if (item.Type == SourceControlItemType.PackageItem)
                    {
                        foreach (var checkedOutItem in checkedOutItemSummaries)
                        {
                            sourceControlRepository.UpdateItemStatusAndLockedBy(checkedOutItem.SourceControlItemIdentity,
                                SourceControlItemStatus.CheckedIn,
                                resourceIdentity, gitSettings.UserSettings.GitWorkingFolder);
                            unlockItem(checkedOutItem.SourceControlItemIdentity, checkedOutItem.ItemType, resourceIdentity, false);
                        }
                    }
                }

                // New items are recorded under the resource's Git working folder, whether or not
                // the item stays checked out.
                sourceControlRepository.AddItemsToSourceControl(newItemSummaries, gitSettings.UserSettings.GitWorkingFolder);
                tran.Complete();
            }
        }
        #endregion

        #region Privates

        /// <summary>
        /// Sets the working folder in the resource's git settings.
        /// </summary>
        /// <param name="resourceIdentity">resource id.</param>
        /// <param name="folderName">folder name.</param>
        /// <param name="gitSettings">git settings.</param>
        private void SetWorkingfolder(ResourceIdentity resourceIdentity, string folderName, DalsaTix.Core.Model.Server.GITSettings gitSettings)
        {
            // The caller's settings object is changed first, so the folder name it carries matches
            // what is persisted.
            gitSettings.UserSettings.GitWorkingFolder = folderName;
            ResourceWriter resourceWriter = new ResourceWriter();
            // UpdateResourceGITUserSettings returns the resource's extra settings, which are
            // wrapped in a summary with the resource and saved through the resource repository.
            var resourceExtraSettings = resourceWriter.UpdateResourceGITUserSettings(resourceIdentity, gitSettings.UserSettings);
            ResourceExtraSettingsSummary resourceExtraSettingsSummary = new ResourceExtraSettingsSummary();
            resourceExtraSettingsSummary.ResourceExtraSettings = resourceExtraSettings;
            resourceExtraSettingsSummary.Resource = resourceIdentity;

            RepositoryFactory.CreateResourceRepository().UpdateResourceExtraSettings(resourceExtraSettingsSummary);
        }
        /// <summary>
        /// Adds the selected item to the database.
        /// </summary>
        /// <param name="item">The item for which the versions needs to be fetched.</param>
        /// <param name="resourceIdentity">The current resource identity.</param>
        /// <param name="isGetlatest">indicates whether the operation is a get latest.</param>
        /// <param name="isUndoCheckout">indicates whether the operation is a undo checkout</param>
        /// <param name="workingFolder">Working Folder.</param>
        /// <param name="isFileManager">if the call is made from File Manager Code to save in DB.</param>
        /// <exception cref="UserException">UserException</exception>
        private bool addSelectedItemDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, string workingFolder, bool isFileManager)
        {
            // fromFileSystem is true only when the file manager path finds the item absent from
            // source control. It decides whether a source control row is inserted at the end and
            // is the method's return value.
            bool fromFileSystem = false;
            // isDocType is set only for the capture project types, from the group's IsShared flag,
            // and turns the inserted row into a SharedChildDoctype.
            bool isDocType = false;
            //get lock status
            bool isCheckout = (!isGetlatest && !isUndoCheckout);
            // Outside the file manager, item.Identity.Version keeps the value the caller supplied
            // and is what the per-type import compares against.
            if (isFileManager)
            {
                // This both records the current database version on the item and may lock it. For
                // example, stored version 3 makes the import below skip XML at 3, import XML at 5,
                // and reject XML at 2.
                fromFileSystem = validateIfItemInSourceControlAndlockItem(item, item.Type, resourceIdentity,
                    workingFolder, isCheckout);
                if (item.Identity.Version > 0 && isGetlatest)
                {
                    // For a file manager get latest on a stored item, the reader decides whether
                    // the result should still count as a checkout, which changes whether imported
                    // items get locked.
                    isCheckout = new SourceControlReader().ValidateIfGetLatestCanBePerformedAndReturnIsCheckedOut(item.Identity, resourceIdentity);
                }
            }


            // Each type gets its own import helper. Custom services are handled apart from the
            // other process types because they also register the service before importing its
            // process.
            switch (item.Type)
            {
                case SourceControlItemType.Process:
                case SourceControlItemType.SubProcess:
                case SourceControlItemType.Map:
                    ImportProcessMap(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.BusinessRule:
                    addBusinessRuleToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.Form:
                    addFormToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.FormTemplate:
                    addFormTemplateToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.FolderType:
                    addFolderTypeToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.Doctype:
                    // Doctype, Extraction and DocumentPlugin items all go through the document
                    // group import, whose result marks the group as shared or not.
                    isDocType = addExtractionGroupToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.Extraction:
                case SourceControlItemType.DocumentPlugin:
                    isDocType = addExtractionGroupToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.Clf:
                case SourceControlItemType.Transform:
                    // Transform items are imported as classification groups here, alongside Clf
                    // items.
                    addClassificationGroupToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.DataObject:
                    addDataObjectToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.CustomService:
                    addCustomServiceToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout);
                    break;
                case SourceControlItemType.PackageItem:
                    addPackageToDB(item, resourceIdentity, isGetlatest, isUndoCheckout, isCheckout, workingFolder);
                    break;
                case SourceControlItemType.Skin:
                    // Skins have no import of their own here. They come in as associated items of
                    // a process.
                    break;
            }

            //Add new item to the source control if not in sourcecontrol
            if (fromFileSystem)
            {
                // The flag is recomputed from the two input flags, so the file manager reader's
                // answer above does not affect the status stored on the new row.
                isCheckout = (!isGetlatest && !isUndoCheckout);
                SourceControlItemSummary sourceControlItemSummary = new SourceControlItemSummary();
                sourceControlItemSummary.SourceControlItemIdentity = item.Identity;
                sourceControlItemSummary.ItemType = item.Type;
                // A checkout inserts the row as CheckedOut by this resource. Get latest and undo
                // checkout insert it as CheckedIn with no owner.
                sourceControlItemSummary.Status = isCheckout ? SourceControlItemStatus.CheckedOut : SourceControlItemStatus.CheckedIn;
                sourceControlItemSummary.CheckedOutBy = isCheckout ? resourceIdentity : null;
                if (isDocType)
                {
                    sourceControlItemSummary.ItemType = SourceControlItemType.SharedChildDoctype;
                }

                // The insert runs in its own transaction scope, after the per-type import has
                // already been written.
                using (TransactionScope tran = TransactionFactory.CreateTransaction())
                {
                    RepositoryFactory.CreateSourceControlRepository().AddItemToSourceControl(sourceControlItemSummary, workingFolder);
                    tran.Complete();
                }
            }

            return fromFileSystem;
        }

        /// <summary>
        /// Check if the item needs to be added to source control. Introduced in 
        /// file manager. To add the item to source control if item is not in source control
        /// </summary>
        /// <param name="item">item to checked.</param>
        /// <param name="workingFolder">Working Folder.</param>
        /// <returns></returns>
        private bool checkIfItemNeedsToBeAddedToSourceControl(SourceControlItem item, string workingFolder)
        {
            bool isNewItem = false;
            //if item is created and not yet saved then it is not in source control. Have to add it to source control
            if (item.Identity.Version == 0)
            {
                isNewItem = true;
            }
            else
            {
                // Otherwise the item is new when the reader finds no row for its identity under
                // this working folder.
                isNewItem = !new SourceControlReader().ValidateIfItemIsInSourceControl(item.Identity, workingFolder);
            }

            return isNewItem;
        }

        /// <summary>
        /// Gets the XML of the selected item for checkin.
        /// </summary>
        /// <param name="item">The item for which the XML needs to be fetched.</param>
        /// <param name="resourceIdentity">The current resource identity.</param>
        private void getSelectedItemDB(SourceControlItem item, ResourceIdentity resourceIdentity)
        {
            // Each export helper fills item.ItemXml and, when the incoming version is 0, the
            // version. Package, Skin, removed and shared-child items produce no XML here.
            switch (item.Type)
            {
                case SourceControlItemType.Process:
                case SourceControlItemType.SubProcess:
                case SourceControlItemType.Map:
                    // Process-like items export their own latest version, with no business rule
                    // process.
                    exportProcess(item, resourceIdentity, false, null);
                    break;
                case SourceControlItemType.BusinessRule:
                    exportBusinessRule(item, resourceIdentity);
                    break;
                case SourceControlItemType.Form:
                    exportForm(item, resourceIdentity);
                    break;
                case SourceControlItemType.FormTemplate:
                    // Forms and form templates share exportForm, which uses the item type to pick
                    // template-only export.
                    exportForm(item, resourceIdentity);
                    break;
                case SourceControlItemType.FolderType:
                    exportFolderType(item);
                    break;
                case SourceControlItemType.Doctype:
                case SourceControlItemType.Extraction:
                case SourceControlItemType.DocumentPlugin:
                    exportExtractionGroup(item);
                    break;
                case SourceControlItemType.Clf:
                case SourceControlItemType.Transform:
                    exportClassificationGroup(item);
                    break;
                case SourceControlItemType.DataObject:
                    exportDataObjects(item);
                    break;
                case SourceControlItemType.CustomService:
                    exportCustomService(item, resourceIdentity);
                    break;
                case SourceControlItemType.PackageItem:
                    //Do not add package Xml to file system or to database
                    break;
                case SourceControlItemType.Skin:
                    break;
                case SourceControlItemType.RemovedItem:
                case SourceControlItemType.RemovedPackage:
                case SourceControlItemType.SharedChildExtraction:
                case SourceControlItemType.SharedChildDoctype:                       
                    break;
            }
        }
        /// <summary>
        /// Add or update Folder Type
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addFolderTypeToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // The item's XML is deserialized into a FolderType, whose version is compared with
            // item.Identity.Version, the database version set earlier.
            var folderType =
                   (FolderType)XmlConverter.ConvertFromXml(item.ItemXml, typeof(FolderType));

            var transaction = new CaptureConfigurationWriter();

            //Throw exception if already latest version exists
            if (folderType.Identity.Version < item.Identity.Version)
            {
                // The error depends on the operation. A checkout gets
                // ItemNotInCorrectCheckedOutState, get latest after undo gets the undo-checkout
                // variant, and plain get latest gets the get-latest variant. The XML's version is
                // passed as the message argument.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, folderType.Identity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (folderType.Identity.Version > item.Identity.Version)
            {
                // A newer XML version is imported as a one-item capture export. An equal version
                // skips the import and the lock.
                var captureDataExport = new CaptureDataExport();
                captureDataExport.FolderTypes.Add(folderType);
                transaction.Import(captureDataExport);
                // The lock is taken through the repository after the import, using the identity
                // read from the XML.
                if (isCheckout) //Lock it only for Check Out operation
                    RepositoryFactory.CreateCaptureConfigurationRepository().LockFolderType(resourceIdentity, folderType.Identity);
            }

            // The item leaves with the XML's version, which is the version now in the database
            // after an import.
            item.Identity.Version = folderType.Identity.Version;
        }

        /// <summary>
        /// Add extraction group for Extraction/DocumentGroup/DocumentPlugin
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        /// <returns></returns>
        private bool addExtractionGroupToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // The XML holds a DocumentGroup, shared by the Doctype, Extraction and DocumentPlugin
            // items.
            var extractionGroup =
                (DocumentGroup)XmlConverter.ConvertFromXml(item.ItemXml, typeof(DocumentGroup));

            var transaction = new CaptureConfigurationWriter();

            //Throw exception if already latest version exists
            if (extractionGroup.Identity.Version < item.Identity.Version)
            {
                // The same three-way error choice as the other import helpers is made when the
                // stored group is newer than the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, extractionGroup.Identity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (extractionGroup.Identity.Version > item.Identity.Version)
            {
                // On checkout, the lock owner is written into the group before import and then
                // locked again through the repository after import.
                if (isCheckout)
                {
                    extractionGroup.LockedBy = resourceIdentity;
                }

                var captureDataExport = new CaptureDataExport();
                captureDataExport.DocumentGroups.Add(extractionGroup);
                var captureProjectDataCollection = new CaptureProjectDataCollection();
                // The item's CaptureProject, filled by exportExtractionGroup during checkin,
                // travels with the group in the same import.
                captureProjectDataCollection.Add(item.CaptureProject);
                captureDataExport.CaptureProjects = captureProjectDataCollection;
                // A shared group brings its classification group with it, taken from the first
                // associated item tagged ClfXml, so both are imported together.
                if (extractionGroup.IsShared && item.AssociatedItems.Exists(data => data.AssociatedItemType == AssociatedItemType.ClfXml))
                {
                    var clfXml = item.AssociatedItems.Find(data => data.AssociatedItemType == AssociatedItemType.ClfXml).ItemXml;
                    var clfGroup = (ClassificationGroup)XmlConverter.ConvertFromXml(clfXml, typeof(ClassificationGroup));
                    captureDataExport.ClassificationGroups.Add(clfGroup);
                }

                var captureImportResults = transaction.Import(captureDataExport);
                // Only the first import result is inspected. A Failed result aborts with its
                // message before any lock or variant save.
                if (captureImportResults.Count > 0 && captureImportResults[0].ResultType == ImportResultType.Failed)
                {
                    throw ExceptionHandler.CreateUserExceptionWithErrorMessage(unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInImportSourceControlItem),
                        null, captureImportResults[0].Message);
                }
                if (isCheckout) //Lock it only for Check Out operation
                    RepositoryFactory.CreateCaptureConfigurationRepository().LockDocumentGroup(resourceIdentity, extractionGroup.Identity);

                // The variants are restored only after the group import succeeds, from the
                // associated item tagged Variant.
                if (item.AssociatedItems.Exists(data => data.AssociatedItemType == AssociatedItemType.Variant))
                {
                    var docTypeVariants = XmlConverter.ConvertFromXml<DocumentTypeVariantCollection>(item.AssociatedItems.Find(
                             data => data.AssociatedItemType == AssociatedItemType.Variant).ItemXml);
                    foreach (var docTypevariant in docTypeVariants)
                    {
                        var maxDbVariantVersion = DocumentTypeVariantReader.GetMaximumVariantVersion(docTypevariant.VariantIdentity);
                        // Only variants newer than the highest stored version are saved. For
                        // example, a variant at 3 against a stored maximum of 2 is saved, and one
                        // at 2 is skipped.
                        if (docTypevariant.VariantIdentity.Version > maxDbVariantVersion)
                        {
                            new DocumentTypeVariantWriter().SaveDocumentTypeVariant(docTypevariant, resourceIdentity, new DocumentVariantOptions(), true);
                        }
                    }
                }
            }
            // The version is written back even when nothing was imported.
            item.Identity.Version = extractionGroup.Identity.Version;

            // The return value marks a shared group, which addSelectedItemDB records as a
            // SharedChildDoctype row.
            return extractionGroup.IsShared;
        }

        /// <summary>
        /// Add Classification group to DB
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addClassificationGroupToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // The XML is deserialized into a ClassificationGroup and compared against the database
            // version in item.Identity.Version.
            var classificationGroup =
                            (ClassificationGroup)XmlConverter.ConvertFromXml(item.ItemXml, typeof(ClassificationGroup));

            var transaction = new CaptureConfigurationWriter();

            //Throw exception if already latest version exists
            if (classificationGroup.Identity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored group is newer than the
                // XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, classificationGroup.Identity.Version);
            }
            else if (classificationGroup.Identity.Version > item.Identity.Version)
            {
                // The classification group is imported together with the item's capture project.
                var captureDataExport = new CaptureDataExport();
                captureDataExport.ClassificationGroups.Add(classificationGroup);
                captureDataExport.CaptureProjects.Add(item.CaptureProject);
                var captureImportResults = transaction.Import(captureDataExport);
                // A Failed first result stops the operation before the lock is taken.
                if (captureImportResults.Count > 0 && captureImportResults[0].ResultType == ImportResultType.Failed)
                {
                    throw ExceptionHandler.CreateUserExceptionWithErrorMessage(unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInImportSourceControlItem),
                        null, captureImportResults[0].Message);
                }

                // The lock is applied only on checkout, after a successful import.
                if (isCheckout) //Lock it only for Check Out operation
                    RepositoryFactory.CreateCaptureConfigurationRepository().LockClassificationGroup(resourceIdentity, classificationGroup.Identity);
            }

            item.Identity.Version = classificationGroup.Identity.Version;
        }

        /// <summary>
        /// Add Data Model to DB
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addDataObjectToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // The XML is deserialized as the Server data model type and compared against the
            // database version.
            var dataModel = (DalsaTix.Core.Model.Server.DataModel)XmlConverter.ConvertFromXml(item.ItemXml, typeof(DalsaTix.Core.Model.Server.DataModel));

            var dataModelWriter = new DataModelWriter();

            //Throw exception if already latest version exists
            if (dataModel.Identity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored data model is newer than
                // the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, dataModel.Identity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (dataModel.Identity.Version > item.Identity.Version)
            {
                var bIsTemp = false;
                // A Temporary status is handed to SaveDataModel as its own flag, and every other
                // status passes false.
                if (dataModel.Status == DataModelStatus.Temporary)
                {
                    bIsTemp = true;
                }
                // On checkout, the saved model records this resource as both last modifier and
                // lock owner. Other operations keep whatever the XML carried.
                if (isCheckout)
                {
                    dataModel.LastModifiedBy = resourceIdentity;
                    dataModel.LockedBy = resourceIdentity;
                }
                // OwnerId is reset to this server's id before saving, whatever the XML held.
                dataModel.OwnerId = GlobalSettings.ServerId;
                dataModelWriter.SaveDataModel(dataModel, bIsTemp, false);
            }

            item.Identity.Version = dataModel.Identity.Version;
        }

        /// <summary>
        /// Add Custom Service
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addCustomServiceToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // Custom service XML holds the service itself. Its process XML travels as the first
            // associated item, which importProcess reads.
            var customService = (CustomService)XmlConverter.ConvertFromXml(item.ItemXml, typeof(CustomService));
            var processIdentity = new ProcessIdentity();
            processIdentity.Id = customService.Identity.Id;

            var customActivityTypeWriter = new CustomActivityTypeWriter();
            //Throw exception if already latest version exists
            if (customService.Identity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored custom service is newer
                // than the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, customService.Identity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (customService.Identity.Version > item.Identity.Version)
            {
                // The service definition is stored first and its process afterwards. A process
                // import error still throws after the service has been added.
                customActivityTypeWriter.AddCustomService(customService, resourceIdentity, true);
                importProcess(item, resourceIdentity, true, isGetlatest, isCheckout);
            }

            item.Identity.Version = customService.Identity.Version;
        }

        /// <summary>
        /// Add BusinessRule to DB
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addBusinessRuleToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // Business rule XML holds the rule. The rule's process XML is the first associated
            // item, added by exportBusinessRule.
            var businessRule = (BusinessRule)XmlConverter.ConvertFromXml(item.ItemXml, typeof(BusinessRule));
            var processIdentity = new ProcessIdentity();
            processIdentity.Id = businessRule.ProcessIdentity.Id;
            processIdentity.Version = businessRule.ProcessIdentity.Version;

            var serverWriter = new ServerWriter();
            //Throw exception if already latest version exists

            if (businessRule.Identity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored business rule is newer
                // than the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, businessRule.Identity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (businessRule.Identity.Version > item.Identity.Version)
            {
                // The rule is saved first and then its process is imported from the first
                // associated item, with the same lock flag.
                serverWriter.AddBusinessRule(businessRule, false, true);
                importProcess(item, resourceIdentity, true, isGetlatest, isCheckout);
            }

            item.Identity.Version = businessRule.Identity.Version;
        }

        /// <summary>
        /// Add Package To DB
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        /// <param name="workingFolder">Working Folder.</param>
        private void addPackageToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout, string workingFolder)
        {

            // The package XML is deserialized, and its SpaPackageIdentity.Version is compared with
            // the database version.
            var package =
                (DalsaTix.Core.Model.SpaPackages.SpaPackage)XmlConverter.ConvertFromXml(item.ItemXml, typeof(DalsaTix.Core.Model.SpaPackages.SpaPackage));

            var transaction = new SpaPackageWriter();

            //Throw exception if already latest version exists
            if (package.SpaPackageIdentity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored package is newer than
                // the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, package.SpaPackageIdentity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (package.SpaPackageIdentity.Version > item.Identity.Version)
            {
                // On checkout the saved package carries this resource as its lock owner.
                if (isCheckout)
                {
                    package.LockedBy = resourceIdentity;
                }
                // An XML package with no Git folder name takes the current working folder before
                // it is saved.
                if (string.IsNullOrEmpty(package.Data.GitFolderName))
                {
                    package.Data.GitFolderName = workingFolder;
                }
                transaction.SavePackage(package, resourceIdentity, true);
            }
            else if (package.SpaPackageIdentity.Version == item.Identity.Version)
            {
                // In this case, the shared doctype/extraction might be added to package
                // so need to update package' folder name in the database if folder name is empty.
                ISourceControlRepository sourceControlWriter = RepositoryFactory.CreateSourceControlRepository();
                // Equal versions mean nothing is imported. The working folder is carried in the
                // identity's Name, and the folder name is written only when the repository reports
                // none for this package.
                ISpaPackageRepository spaPackageRepository = RepositoryFactory.CreateSpaPackageRepository();
                var packageIdentity = new SpaPackageIdentity();
                packageIdentity.Id = package.SpaPackageIdentity.Id;
                packageIdentity.Version = package.SpaPackageIdentity.Version;
                packageIdentity.Name = workingFolder;
                if (string.IsNullOrEmpty(spaPackageRepository.GetPackageWorkingFolder(packageIdentity)))
                {
                    sourceControlWriter.AddGitFolderNameToPackage(packageIdentity);
                }
            }

            item.Identity.Version = package.SpaPackageIdentity.Version;
        }

        /// <summary>
        /// Add form to DB
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addFormToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // The form XML is wrapped unchanged for import. Its identity is read directly from the
            // XML instead of a full deserialization.
            var exportedForm = new ExportedForm();
            exportedForm.Xml = item.ItemXml;

            var xmlData = new XmlData(exportedForm.Xml);
            // The FormIdentity node under the root supplies the Id and Version. A missing node
            // would fail on the following lines.
            var identityNode = xmlData.Document.DocumentElement.SelectSingleNode("FormIdentity");
            var formIdentity = new FormIdentity();
            formIdentity.Id = identityNode.SelectSingleNode("Id").InnerText;
            // The invariant culture makes a version such as "2.5" parse the same on every server
            // locale.
            formIdentity.Version = Convert.ToDouble(identityNode.SelectSingleNode("Version").InnerText, CultureInfo.InvariantCulture);

            //Throw exception if already latest version exists
            if (formIdentity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored form is newer than the
                // XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, formIdentity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (formIdentity.Version > item.Identity.Version)
            {
                var formImportOptions = new FormImportOptions();
                var formImporterExporter = new FormImporterExporter(resourceIdentity);
                var exportedFormInfo = new ExportedFormInfo();
                exportedFormInfo.ExportedForms = new ExportedFormCollection();
                exportedFormInfo.ExportedForms.Add(exportedForm);

                RollbackLog rollbackLog = null;
                // The sixth argument is false here and true for form templates. isCheckout is
                // passed through so the importer can lock the imported form.
                FormImportErrorCollection formImportErrorCollection = formImporterExporter.ImportForms(exportedFormInfo,
                    resourceIdentity, formImportOptions, false, null, false, ref rollbackLog, isCheckout);

                // Import problems are gathered into one message, and only a non-blank message
                // aborts the operation.
                if (formImportErrorCollection.Count > 0)
                {
                    string errorMessage = string.Empty;
                    foreach (FormImportError formImportError in formImportErrorCollection)
                    {
                        if (!string.IsNullOrWhiteSpace(formImportError.Error))
                        {
                            errorMessage = errorMessage + formImportError.Error + "\r\n";
                        }
                        // Display only Unmapped security group/ and Unsupported element deactivations
                        // this needs to stop the getLatest and Undo Checkout as insert/update did not happen due to the issue
                        if (formImportError.Warnings != null && formImportError.Warnings.Count > 0)
                        {
                            foreach (FormsImportWarningsInfo formImportWarningsInfo in formImportError.Warnings)
                            {
                                // Of the warnings, only ActionButtonNotSupported and
                                // SecurityGroupNotMapped are added to the message. Any other
                                // warning type lets the operation proceed.
                                if (formImportWarningsInfo.ImportWarningType == FormsImportWarningType.ActionButtonNotSupported ||
                                    formImportWarningsInfo.ImportWarningType == FormsImportWarningType.SecurityGroupNotMapped)
                                {
                                    foreach (String warning in formImportWarningsInfo.Warnings)
                                    {
                                        errorMessage = errorMessage + warning + "\r\n";
                                    }
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        // The error code depends on the operation: get latest gets
                        // ErrorInGetLatestSourceControlItem, and checkout gets
                        // ErrorInImportSourceControlItem.
                        throw ExceptionHandler.CreateUserException(isGetlatest ? unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInGetLatestSourceControlItem) :
                            unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInImportSourceControlItem),
                            null, errorMessage);
                    }
                }
            }

            // The item leaves with the version parsed from the XML.
            item.Identity.Version = formIdentity.Version;
        }

        /// <summary>
        /// Add Form template to DB
        /// </summary>
        /// <param name="item">source control item</param>
        /// <param name="resourceIdentity">user resource</param>
        /// <param name="isGetlatest">get latest flag</param>
        /// <param name="isUndoCheckout">Undo Check out flag</param>
        /// <param name="isCheckout">checkout flag</param>
        private void addFormTemplateToDB(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // Form templates are parsed the same way as forms, from the FormIdentity node of the
            // XML.
            var exportedForm = new ExportedForm();
            exportedForm.Xml = item.ItemXml;

            var xmlData = new XmlData(exportedForm.Xml);
            var identityNode = xmlData.Document.DocumentElement.SelectSingleNode("FormIdentity");
            var formTemplateIdentity = new FormTemplateIdentity();
            formTemplateIdentity.Id = identityNode.SelectSingleNode("Id").InnerText;
            // The invariant culture keeps the version parse independent of the server locale.
            formTemplateIdentity.Version = Convert.ToDouble(identityNode.SelectSingleNode("Version").InnerText, CultureInfo.InvariantCulture);

            //Throw exception if already latest version exists
            if (formTemplateIdentity.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored form template is newer
                // than the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, formTemplateIdentity.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (formTemplateIdentity.Version > item.Identity.Version)
            {
                var formImportOptions = new FormImportOptions();
                var formImporterExporter = new FormImporterExporter(resourceIdentity);
                var exportedFormInfo = new ExportedFormInfo();
                exportedFormInfo.ExportedForms = new ExportedFormCollection();
                exportedFormInfo.ExportedForms.Add(exportedForm);

                RollbackLog rollbackLog = null;
                // The template import differs from the form import only in passing true as the
                // sixth argument to ImportForms.
                FormImportErrorCollection formImportErrorCollection = formImporterExporter.ImportForms(exportedFormInfo,
                    resourceIdentity, formImportOptions, false, null, true, ref rollbackLog, isCheckout);

                if (formImportErrorCollection.Count > 0)
                {
                    string errorMessage = string.Empty;
                    foreach (FormImportError formImportError in formImportErrorCollection)
                    {
                        if (!string.IsNullOrWhiteSpace(formImportError.Error))
                        {
                            errorMessage = errorMessage + formImportError.Error + "\r\n";
                        }

                        // Display Unmapped security group/ and Unsupported element deactivations
                        // this needs to stop the getLatest and Undo Checkout as insert/update did not happen due to the issue
                        if (formImportError.Warnings != null && formImportError.Warnings.Count > 0)
                        {
                            foreach (FormsImportWarningsInfo formImportWarningsInfo in formImportError.Warnings)
                            {
                                // Only the two blocking warning types are added to the error
                                // message. Other warnings are ignored.
                                if (formImportWarningsInfo.ImportWarningType == FormsImportWarningType.ActionButtonNotSupported ||
                                    formImportWarningsInfo.ImportWarningType == FormsImportWarningType.SecurityGroupNotMapped)
                                {
                                    foreach (String warning in formImportWarningsInfo.Warnings)
                                    {
                                        errorMessage = errorMessage + warning + "\r\n";
                                    }
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        // A non-blank message aborts with the get-latest or import error code,
                        // depending on the operation.
                        throw ExceptionHandler.CreateUserException(isGetlatest ? unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInGetLatestSourceControlItem) :
                            unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInImportSourceControlItem),
                            null, errorMessage);
                    }
                }
            }

            // The item leaves with the version parsed from the template XML.
            item.Identity.Version = formTemplateIdentity.Version;
        }

        /// <summary>
        /// Importing Process Data to DB
        /// </summary>
        /// <param name="item"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="isBusinessRuleOrCustomeService"></param>
        /// <param name="isGetlatest"></param>
        /// <param name="isCheckout"></param>
        private void importProcess(SourceControlItem item, ResourceIdentity resourceIdentity, bool isBusinessRuleOrCustomeService, bool isGetlatest, bool isCheckout)
        {
            // Business rules are not ignored for forms, and categories are imported along with the
            // process.
            var processImportOptions = new ProcessImportOptions();
            processImportOptions.IgnoreBusinessRulesForForms = false;
            processImportOptions.ImportCategories = true;
            // isCheckout is passed to the importer so an imported process can be locked for this
            // resource on checkout.
            var processesImporterExporter = new ProcessesImporterExporter(resourceIdentity, true, isCheckout);
            var exportedProcess = new ExportedProcess();
            // Business rules and custom services store their process XML in the first associated
            // item. For every other type the item's own XML is the process.
            exportedProcess.Xml = !isBusinessRuleOrCustomeService ? item.ItemXml : item.AssociatedItems[0].ItemXml;

            ProcessImportError processImportError = processesImporterExporter.InternalImportMap(exportedProcess, processImportOptions, null, true);
            // Each non-blank FailedReason is joined into one message, and a non-blank message
            // aborts with the get-latest or import error code.
            if (processImportError.Errors.Count > 0)
            {
                string errorMessage = string.Empty;
                foreach (var error in processImportError.Errors)
                {
                    if (!string.IsNullOrWhiteSpace(error.FailedReason))
                    {
                        errorMessage = errorMessage + error.FailedReason + "\r\n";
                    }
                }
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    throw ExceptionHandler.CreateUserException(isGetlatest ? unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInGetLatestSourceControlItem) :
                                unchecked((ErrorCode)ErrorNumber.SourceControl.ErrorInImportSourceControlItem),
                                null, errorMessage);
                }
            }
            // For plain processes, every associated item is treated as a skin, which matches the
            // skins that exportProcess attaches. They are imported after the process.
            if (!isBusinessRuleOrCustomeService && item.AssociatedItems.Count > 0)
            {
                var skinCollection = new ExportedProcessCollection();
                foreach (var skin in item.AssociatedItems)
                {
                    var exportedSkin = new ExportedProcess();
                    exportedSkin.Xml = skin.ItemXml;
                    skinCollection.Add(exportedSkin);
                }
                var errorOnSkinImport = new ProcessImportErrorCollection();

                var helper = new ImportExportHelper();
                RollbackLog rollbackLog = null;
                helper.ImportSkins(skinCollection, errorOnSkinImport, ref rollbackLog);
            }
        }

        /// <summary>
        /// Import Map and Skins
        /// </summary>
        /// <param name="item"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="isGetlatest"></param>
        /// <param name="isUndoCheckout"></param>
        /// <param name="isCheckout"></param>
        private void ImportProcessMap(SourceControlItem item, ResourceIdentity resourceIdentity, bool isGetlatest, bool isUndoCheckout, bool isCheckout)
        {
            // The parsed XML's ParentProcess.Version is the process version compared with the
            // database version.
            var version = new ProcessReader().GetMapsAndInfoInXml(item.ItemXml, false);

            //Throw exception if already latest version exists
            if (version.ParentProcess.Version < item.Identity.Version)
            {
                // The same three-way error choice is made when the stored process is newer than
                // the XML.
                ErrorCode error = !isGetlatest
                                ? ErrorNumber.SourceControl.ItemNotInCorrectCheckedOutState
                                : (isUndoCheckout
                                       ? ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterUndoCheckout
                                       : ErrorNumber.SourceControl.ItemVersionAlreadyLatestAfterGetLatest);

                throw ExceptionHandler.CreateUserException(error,
                                                                null, version.ParentProcess.Version);
            }
            //save if it is new item checkedout in another pc or if its get latest when pc does not have that item
            else if (version.ParentProcess.Version > item.Identity.Version)
            {
                // Skins are imported together with the process, since
                // isBusinessRuleOrCustomeService is false here.
                importProcess(item, resourceIdentity, false, isGetlatest, isCheckout);
            }

            // The item leaves with the version parsed from the XML.
            item.Identity.Version = version.ParentProcess.Version;
        }

        /// <summary>
        /// Export process
        /// </summary>
        /// <param name="item"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="isBusinessRuleOrCustomServiceExport"></param>
        /// <param name="businessRuleProcess"></param>
        private void exportProcess(SourceControlItem item, ResourceIdentity resourceIdentity, bool isBusinessRuleOrCustomServiceExport, ProcessIdentity businessRuleProcess)
        {
            // The exported process is either the item's own latest version or the business rule or
            // custom service process passed in.
            var processIdentity = new ProcessIdentity();
            //Get the latest version of process
            if (!isBusinessRuleOrCustomServiceExport)
            {
                processIdentity.Id = item.Identity.Id;

                var processVersion = new ProcessReader().GetProcessLatestVersion(processIdentity);
                processIdentity.Version = processVersion.LatestVersion;
            }
            else
            {
                processIdentity = businessRuleProcess;
            }
            // A caller-supplied non-zero version is kept. Only an item at version 0 takes the
            // version of the exported process.
            item.Identity.Version = item.Identity.Version == 0 ? processIdentity.Version : item.Identity.Version;
            var processExportOptions = new ProcessExportOptions();
            // These options make the export an SPA export without server variables or extraction
            // and classification data, driven by the chosen process identity.
            processExportOptions.IsSpaExport = true;
            processExportOptions.ExportServerVariables = false;
            processExportOptions.ExportExtractionClassificationData = false;
            processExportOptions.SpaPackageExportHelper = new SpaPackageExportHelper();
            processExportOptions.ProcessIdentity = processIdentity;
            var processDataXml = new XmlData();

            // The importer-exporter writes the process XML into processDataXml using the options,
            // including the process identity set above.
            XmlConverter.ConvertToXml(new ProcessesImporterExporter(resourceIdentity, false, true), processDataXml, processExportOptions);

            if (!isBusinessRuleOrCustomServiceExport)
            {
                // The item type is re-derived from the ProcessType on the options after export, so
                // a Process item can come back as a Map or SubProcess.
                item.Type = Enums.GetSourceControlItemTypeFromProcessType(processExportOptions.ProcessType);
                item.ItemXml = processDataXml.Xml;
                var processExportData = new ProcessReader().GetMapsAndInfoInXml(item.ItemXml, false);
                // The name comes from the parent process in the exported XML.
                item.Identity.Name = processExportData.ParentProcess.Name;

                //Get Skin
                var processTemplate = new ProcessTemplate();
                processTemplate.Id = item.Identity.Id;
                var reader = new ProcessReader();
                // Skins are collected only when a process template exists with the item's Id. Each
                // one is exported and attached as a Skin associated item.
                if (reader.IsProcessTemplateExists(processTemplate))
                {
                    var skins = reader.GetSkinsByTemplate(processTemplate.Id);
                    foreach (Skin skin in skins)
                    {
                        var skinData = new SourceControlAssociatedItem();
                        var skinXml = reader.ExportProcessSkin(skin);
                        skinData.ItemXml = skinXml;
                        skinData.Id = skin.SkinId;
                        skinData.AssociatedItemType = AssociatedItemType.Skin;
                        item.AssociatedItems.Add(skinData);
                    }
                }
            }
            else
            {
                // For business rules and custom services, the process XML becomes an untyped
                // associated item. importProcess later reads it as AssociatedItems[0].
                var customServiceData = new SourceControlAssociatedItem();
                customServiceData.ItemXml = processDataXml.Xml;
                customServiceData.Id = businessRuleProcess.Id;
                item.AssociatedItems.Add(customServiceData);
            }
        }

        /// <summary>
        /// Export Form Template/Form.
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="resourceIdentity">resource id.</param>
        /// <exception cref="DalsaTix.Common.ErrorHandling.UserException">User exception.</exception>
        private void exportForm(SourceControlItem item, ResourceIdentity resourceIdentity)
        {
            // Only the Id is set, so the exporter picks the version to export.
            var formIdentities = new FormIdentityCollection();
            var formIdentity = new FormIdentity();
            formIdentity.Id = item.Identity.Id;
            formIdentities.Add(formIdentity);

            // The same export serves forms and form templates, and the item type decides whether
            // only the template is exported.
            var formTemplateOnly = (item.Type == SourceControlItemType.FormTemplate);

            var formImporterExporter = new FormImporterExporter(resourceIdentity, true);
            var formExportOptions = new FormExportOptions();
            formExportOptions.IsSpaExport = true;

            var exportFormInfo = new ExportedFormInfo();
            try
            {
                formImporterExporter.InternalExportForms(formIdentities, formExportOptions, exportFormInfo, formTemplateOnly);

                // Only the first exported form is used, for its XML and name, and for its version
                // when the item's version is 0.
                item.ItemXml = exportFormInfo.ExportedForms[0].Xml;
                item.Identity.Version = item.Identity.Version == 0 ? exportFormInfo.ExportedForms[0].FormIdentity.Version : item.Identity.Version;
                item.Identity.Name = exportFormInfo.ExportedForms[0].FormIdentity.Name;
            }
            catch (UserException ex)
            {
                // FormHasCustomerInformation is replaced by the same fixed error code that
                // validateIfItemIsSaved raises. Every other user error propagates unchanged.
                if ((ex.ErrorCode) == unchecked((ErrorCode)ErrorNumber.Forms.FormHasCustomerInformation))
                {
                    throw ExceptionHandler.CreateUserException(unchecked((ErrorCode)(-2147198012)), null);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Export Folder Type
        /// </summary>
        /// <param name="item">item</param>
        private void exportFolderType(SourceControlItem item)
        {
            var captureConfigurationReader = new CaptureConfigurationReader();
            var folderTypeIdentity = new FolderTypeIdentity();
            folderTypeIdentity.Id = item.Identity.Id;
            // The lookup identity uses Version -1 and the item's name. Export returns the folder
            // type in FolderTypes[0].
            folderTypeIdentity.Version = -1;
            folderTypeIdentity.Name = item.Identity.Name;
            var folderTypeIdentityCollection = new FolderTypeIdentityCollection();
            folderTypeIdentityCollection.Add(folderTypeIdentity);
            var captureData = captureConfigurationReader.Export(null, null, folderTypeIdentityCollection, null, false, true, false);

            // A folder type whose status is New is rejected by validateIfItemIsSaved before its
            // XML is taken.
            bool isSaved = captureData.FolderTypes[0].Status == CaptureItemStatus.New;
            validateIfItemIsSaved(isSaved);

            item.ItemXml = XmlConverter.ConvertToXml(captureData.FolderTypes[0]);
            // A caller-supplied non-zero version is kept, and the exported version is used only
            // for version 0.
            item.Identity.Version = item.Identity.Version == 0 ? captureData.FolderTypes[0].Identity.Version : item.Identity.Version;
            item.Identity.Name = captureData.FolderTypes[0].Identity.Name;
        }

        /// <summary>
        /// Export Extraction Group.
        /// </summary>
        /// <param name="item">item</param>
        private void exportExtractionGroup(SourceControlItem item)
        {
            var captureConfigurationReader = new CaptureConfigurationReader();
            var documentGroupIdentity = new DocumentGroupIdentity();
            documentGroupIdentity.Id = item.Identity.Id;
            documentGroupIdentity.Version = -1;
            documentGroupIdentity.Name = item.Identity.Name;
            // The group is read first so its status, version, name and document types are known
            // before the export.
            var documentGroup = captureConfigurationReader.GetDocumentGroup(documentGroupIdentity);
            var isSaved = documentGroup.Status == CaptureItemStatus.New;
            validateIfItemIsSaved(isSaved);
            item.Identity.Version = item.Identity.Version == 0 ? documentGroup.Identity.Version : item.Identity.Version;
            item.Identity.Name = documentGroup.Identity.Name;

            // Export all of the associated items
            var documentTypeIdentities = new DocumentTypeIdentityCollection();
            var documentTypeVariants = new DocumentTypeVariantCollection();
            // Only document types with a non-empty Id are exported. For each, its latest active
            // and later variants are gathered for a Variant associated item.
            if (documentGroup != null && documentGroup.DocumentTypes != null && documentGroup.DocumentTypes.Count > 0)
            {
                foreach (var documentType in documentGroup.DocumentTypes)
                {
                    if (documentType.Identity != null && !string.IsNullOrEmpty(documentType.Identity.Id))
                    {
                        documentTypeIdentities.Add(documentType.Identity);
                        foreach (var documentTypeVariant in DocumentTypeVariantReader.GetLatestActiveAndAboveDocTypeVariants(documentType.Identity.Id))
                        {
                            documentTypeVariants.Add(documentTypeVariant);
                        }
                    }
                }
            }
            Stream documentImageVariants = new MemoryStream();

            // The export is driven by the group's document type identities, with image variants
            // going into an in-memory stream. DocumentGroups[0] becomes the item XML.
            var captureData = captureConfigurationReader.Export(null, documentTypeIdentities, null, documentImageVariants, false, false, false);

            item.ItemXml = XmlConverter.ConvertToXml(captureData.DocumentGroups[0]);
            if (captureData.CaptureProjects != null)
            {
                // The capture project whose Id matches the group's Id is attached for
                // addExtractionGroupToDB to import with the group.
                item.CaptureProject = captureData.CaptureProjects.Find(captureItem => captureItem.ProjectInfo.Identity.Id == documentGroup.Identity.Id);
            }
            // The Variant associated item is added only when at least one variant was found, and
            // addExtractionGroupToDB checks for it by type.
            if (documentTypeVariants.Count > 0)
            {
                var variants = new SourceControlAssociatedItem();
                variants.ItemXml = XmlConverter.ConvertToXml(documentTypeVariants);
                variants.Id = item.Identity.Id;
                variants.AssociatedItemType = AssociatedItemType.Variant;
                item.AssociatedItems.Add(variants);
            }
            // we will need clf xml only if we are exporting shared doctype/extraction.
            if (documentGroup.IsShared && captureData.ClassificationGroups.Count > 0)
            {
                // The first exported classification group is attached as ClfXml, which
                // addExtractionGroupToDB imports together with a shared group.
                var clfDataXml = new SourceControlAssociatedItem();
                clfDataXml.ItemXml = XmlConverter.ConvertToXml(captureData.ClassificationGroups[0]);
                clfDataXml.Id = item.Identity.Id;
                clfDataXml.AssociatedItemType = AssociatedItemType.ClfXml;
                item.AssociatedItems.Add(clfDataXml);
            }
        }

        /// <summary>
        /// Export Classification Group.
        /// </summary>
        /// <param name="item">item</param>
        private void exportClassificationGroup(SourceControlItem item)
        {
            var captureConfigurationReader = new CaptureConfigurationReader();
            var classificationGroupIds = new ClassificationGroupIdentityCollection();
            var classificationGroupIdentity = new ClassificationGroupIdentity();
            classificationGroupIdentity.Id = item.Identity.Id;
            classificationGroupIdentity.Name = item.Identity.Name;
            // The classification group is looked up by Id and name with Version -1, and the export
            // returns it first in ClassificationGroups.
            classificationGroupIdentity.Version = -1;
            classificationGroupIds.Add(classificationGroupIdentity);
            Stream cfgDataStream = new MemoryStream();
            var captureData = captureConfigurationReader.Export(classificationGroupIds, null, null, cfgDataStream, false, true, false);

            // A classification group with status New is rejected before its XML is taken.
            var isSaved = captureData.ClassificationGroups[0].Status == CaptureItemStatus.New;
            validateIfItemIsSaved(isSaved);

            item.ItemXml = XmlConverter.ConvertToXml(captureData.ClassificationGroups[0]);
            // A non-zero caller version is kept, and otherwise the exported version is used.
            item.Identity.Version = item.Identity.Version == 0 ? captureData.ClassificationGroups[0].Identity.Version : item.Identity.Version;
            item.Identity.Name = captureData.ClassificationGroups[0].Identity.Name;
            if (captureData.CaptureProjects != null)
            {
                // The matching capture project goes with the item so addClassificationGroupToDB
                // can import both together.
                item.CaptureProject = captureData.CaptureProjects.Find(captureItem => captureItem.ProjectInfo.Identity.Id == classificationGroupIdentity.Id);
            }

        }

        /// <summary>
        /// Export DataObjects.
        /// </summary>
        /// <param name="item">item</param>
        private void exportDataObjects(SourceControlItem item)
        {
            var DOIdentity = new DataModelIdentity();
            DOIdentity.Id = item.Identity.Id;

            // The data model is read by Id alone, and a status of New is rejected before export.
            var DO = new DataModelReader().GetDataModel(DOIdentity);
            var isSaved = DO.Status == DataModelStatus.New;
            validateIfItemIsSaved(isSaved);

            //If Lock By is set source control will read it and try to lock it. just assigning it to null
            DO.LockedBy = null;
            item.ItemXml = XmlConverter.ConvertToXml(DO);
            // A non-zero caller version is kept, and otherwise the model's version is used.
            item.Identity.Version = item.Identity.Version == 0 ? DO.Identity.Version : item.Identity.Version;
            item.Identity.Name = DO.Identity.Name;
        }

        /// <summary>
        /// Validate if the item is saved the atleast once.
        /// </summary>
        /// <param name="isSaved">if the item is saved.</param>
        private void validateIfItemIsSaved(bool isSaved)
        {
            // Callers pass true when the item's status is New, so only items with any other status
            // reach export.
            if (isSaved)
            {
                throw ExceptionHandler.CreateUserException(
                    unchecked((ErrorCode)(-2147198012)), null);
            }
        }

        /// <summary>
        /// Export Buissness Rule
        /// </summary>
        /// <param name="item"></param>
        /// <param name="resourceIdentity"></param>
        private void exportBusinessRule(SourceControlItem item, ResourceIdentity resourceIdentity)
        {
            var businessRuleIdentity = new BusinessRuleIdentity();
            businessRuleIdentity.Id = item.Identity.Id;
            // The rule is fetched by Id, and the XML of the whole rule becomes the item XML.
            var businessRule = new ServerReader().GetBusinessRule(businessRuleIdentity);

            item.ItemXml = XmlConverter.ConvertToXml(businessRule);
            item.Identity.Name = businessRule.Identity.Name;

            // The owning process is exported at the business rule's own version, and the result is
            // stored as the first associated item.
            businessRule.ProcessIdentity.Version = businessRule.Identity.Version;
            exportProcess(item, resourceIdentity, true, businessRule.ProcessIdentity);
        }

        /// <summary>
        /// Export CustomService
        /// </summary>
        /// <param name="item"></param>
        /// <param name="resourceIdentity"></param>
        private void exportCustomService(SourceControlItem item, ResourceIdentity resourceIdentity)
        {
            var customServiceIdentity = new CustomServiceIdentity();
            customServiceIdentity.Id = item.Identity.Id;
            // The custom service is fetched by Id and serialized as the item XML.
            var customService = new CustomActivityTypeReader().GetCustomService(customServiceIdentity);

            item.ItemXml = XmlConverter.ConvertToXml(customService);
            item.Identity.Name = customService.Identity.Name;

            // The service's process shares the service's Id and Version, and exportProcess
            // attaches its XML as the first associated item.
            var businessRuleProcessIdentity = new ProcessIdentity();
            businessRuleProcessIdentity.Id = customService.Identity.Id;
            businessRuleProcessIdentity.Version = customService.Identity.Version;
            exportProcess(item, resourceIdentity, true, businessRuleProcessIdentity);
        }
        #endregion

    }
    }
