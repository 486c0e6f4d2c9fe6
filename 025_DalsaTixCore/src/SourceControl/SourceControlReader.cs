/*
 * Exposes source control queries and validations as a stateless layer that passes each request
 * through to the source control repository. Every public method follows one pattern: open a
 * TransactionScope built by TransactionFactory with the Suppress option, create a new repository
 * through RepositoryFactory, and make exactly one repository call with the caller's arguments. It
 * then calls Complete and returns the repository's result unchanged. Since each method builds its
 * own scope and repository, calls share no state and need no particular order. Validation methods
 * return nothing, so any failure reaches the caller only as an exception thrown by the repository.
 */
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SourceControl;
using System.Transactions;

namespace DalsaTix.Core.SourceControl
{
    /// <summary>
    /// The class holds no fields, so an instance carries nothing from one call to the next and
    /// every method can be used on its own.
    /// </summary>
    public class SourceControlReader
    {
        /// <summary>
        /// Gets the items source control status.
        /// </summary>
        /// <param name="sourceControlItemType">Type of the source control item.</param>
        /// <returns>
        /// A SourceControlItemSummaryCollection containing the sourceControlItemSummaries
        /// </returns>
        public SourceControlItemSummaryCollection GetItemsSourceControlStatus(SourceControlItemType sourceControlItemType, bool getSharedClassification = false)
        {
            // The empty collection is only a starting value; the repository's result replaces it,
            // so the caller gets the repository's collection itself rather than a merged or
            // rebuilt one.
            SourceControlItemSummaryCollection sourceControlItemSummaryCollection = new SourceControlItemSummaryCollection();
            // With the Suppress option, work inside the scope is not enlisted in any ambient
            // transaction the caller holds, so this read neither joins nor rolls back with the
            // caller's transaction.
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // getSharedClassification is forwarded as given; when a caller omits it, the
                // repository receives false.
                sourceControlItemSummaryCollection = RepositoryFactory.CreateSourceControlRepository().GetItemsSourceControlStatus(sourceControlItemType, getSharedClassification);
                // Complete is reached only if the repository call returned normally; on an
                // exception it is skipped, and the using block still disposes the scope before the
                // exception propagates.
                transaction.Complete();
            }
            return sourceControlItemSummaryCollection;
        }

        /// <summary>
        /// Validates the if item is checked for unlock or delete.
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <param name="sourceControlItemType">Type of the source control item.</param>
        public void ValidateIfItemCheckedoutForUnlockOrDelete(SourceControlItemIdentity itemIdentity, SourceControlItemType sourceControlItemType, bool isItemDelete)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Nothing is returned, so the check either passes silently or fails with an
                // exception from the repository; isItemDelete is forwarded unchanged together with
                // the item type.
                RepositoryFactory.CreateSourceControlRepository().ValidateIfItemCheckedoutForUnlockOrDelete(itemIdentity, sourceControlItemType, isItemDelete);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Check if item in source control or checked out to different resource.
        /// </summary>
        /// <param name="itemSummary">The item summary.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public bool CheckIfItemInSourceControlOrCheckedOutToDifferentResource(SourceControlItemSummary itemSummary, ResourceIdentity resourceIdentity, bool validateItemWarnings = false)
        {
            // false is only a placeholder that the repository's answer overwrites;
            // validateItemWarnings defaults to false and is forwarded as given.
            bool isItemCheckedOutToRequestedResource = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isItemCheckedOutToRequestedResource = RepositoryFactory.CreateSourceControlRepository().CheckIfItemInSourceControlOrCheckedOutToDifferentResource(itemSummary, resourceIdentity, validateItemWarnings);
                transaction.Complete();
            }
            return isItemCheckedOutToRequestedResource;
        }

        /// <summary>
        /// Validates if an item is checked out against another resource working folder
        /// </summary>
        public void ValidateIfItemCheckedOutInOtherWorkingFolder(SourceControlItem item, string resourceWorkingFolder)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Like the other validations, a problem is reported only by exception;
                // resourceWorkingFolder reaches the repository with no null or empty check in this
                // method.
                RepositoryFactory.CreateSourceControlRepository().ValidateIfItemCheckedOutInOtherWorkingFolder(item, resourceWorkingFolder);
                transaction.Complete();
            }
        }


        /// <summary>
        /// Validates the if item is in source control.
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        public bool ValidateIfItemIsInSourceControl(SourceControlItemIdentity itemIdentity, string workingFolder)
        {
            bool isInSourceControl = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // workingFolder is passed on unchecked, so a null or empty folder is handled, if
                // at all, by the repository.
                isInSourceControl = RepositoryFactory.CreateSourceControlRepository().ValidateIfItemIsInSourceControl(itemIdentity, workingFolder);
                transaction.Complete();
            }
            return isInSourceControl;
        }

        /// <summary>
        /// Gets all items in working folder.
        /// </summary>
        /// <param name="workingFolder">The working folder.</param>
        public SourceControlItemSummaryCollection GetAllItemsInWorkingFolder(string workingFolder, ResourceIdentity resourceIdentity)
        {
            SourceControlItemSummaryCollection sourceControlItemSummaryCollection = new SourceControlItemSummaryCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The collection for workingFolder and resourceIdentity comes from a single
                // repository call, with no transaction linking it to any later call the caller
                // makes.
                sourceControlItemSummaryCollection = RepositoryFactory.CreateSourceControlRepository().GetAllItemsInWorkingFolder(workingFolder, resourceIdentity);
                transaction.Complete();
            }
            return sourceControlItemSummaryCollection;
        }


        /// <summary>
        /// GetItemCheckoutWorkingFolder.
        /// </summary>
        public string GetItemCheckoutWorkingFolder(SourceControlItemIdentity itemIdentity, ResourceIdentity loggedOnResourceIdentity, bool ignoreResourceCheckedOutValidation = false)
        {
            // string.Empty is the starting value but is replaced by the repository's result;
            // ignoreResourceCheckedOutValidation, false when omitted, is forwarded to the
            // repository.
            string itemCheckedoutWorkingFolder = string.Empty;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                itemCheckedoutWorkingFolder = RepositoryFactory.CreateSourceControlRepository().GetItemCheckoutWorkingFolder(itemIdentity, loggedOnResourceIdentity, ignoreResourceCheckedOutValidation);
                transaction.Complete();
            }
            return itemCheckedoutWorkingFolder;
        }

        /// <summary>
        /// Searches the items.
        /// </summary>
        public SourceControlItemSummaryCollection SearchItems(ResourceIdentity resourceIdentity, SourceControlItemFilter sourceControlItemFilter)
        {
            SourceControlItemSummaryCollection sourceControlItemSummaryCollection = new SourceControlItemSummaryCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The filter is passed through untouched, so any matching or narrowing rules are
                // applied by the repository, not here.
                sourceControlItemSummaryCollection = RepositoryFactory.CreateSourceControlRepository().SearchItems(resourceIdentity, sourceControlItemFilter);
                transaction.Complete();
            }
            return sourceControlItemSummaryCollection;
        }

        /// <summary>
        /// ValidateFileManagerItem.
        /// </summary>
        public void ValidateFileManagerItem(SourceControlItemIdentity itemIdentity, ResourceIdentity loggedOnResourceIdentity, SourceControlActionType sourceControlActionType, string workingFolder)
        {
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both identities, sourceControlActionType and workingFolder go to the repository
                // together; no result comes back, so a rejected item surfaces only as an
                // exception.
                RepositoryFactory.CreateSourceControlRepository().ValidateFileManagerItem(itemIdentity, loggedOnResourceIdentity, sourceControlActionType, workingFolder);
                transaction.Complete();
            }
        }

        /// <summary>
        /// GetClassificationGroupsStatusDetails.
        /// </summary>
        public SourceControlItemSummaryCollection GetClassificationGroupsStatusDetails(string workingFolder, ClassificationGroupIdentityCollection classificationGroups)
        {
            SourceControlItemSummaryCollection sourceControlItemSummaries = new SourceControlItemSummaryCollection();
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // classificationGroups is forwarded as given; this method does not check it for
                // null or for an empty collection.
                sourceControlItemSummaries = RepositoryFactory.CreateSourceControlRepository().GetClassificationGroupsStatusDetails(workingFolder, classificationGroups);
                transaction.Complete();
            }
            return sourceControlItemSummaries;
        }

        /// <summary>
        /// ValidateIfAssociatedClassificationGroupsAreLockedToDifferentResource.
        /// </summary>
        public ClassificationGroupIdentityCollection ValidateIfAssociatedClassificationGroupsAreLockedToDifferentResource(ClassificationGroupIdentityCollection classificationGroups, ResourceIdentity loggedOnResourceIdentity)
        {
            ClassificationGroupIdentityCollection nonCapturePostClassificationGroups = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The initial null is always overwritten when the repository call returns, so the
                // caller receives null only if the repository itself returns null.
                nonCapturePostClassificationGroups = RepositoryFactory.CreateSourceControlRepository().ValidateIfAssociatedClassificationGroupsAreLockedToDifferentResource(classificationGroups, loggedOnResourceIdentity);
                transaction.Complete();
            }
            return nonCapturePostClassificationGroups;
        }

        /// <summary>
        /// ValidateIfGetLatestCanBePerformedAndReturnIsCheckedOut.
        /// </summary>
        public bool ValidateIfGetLatestCanBePerformedAndReturnIsCheckedOut(SourceControlItemIdentity itemIdentity, ResourceIdentity resourceIdentity)
        {
            bool isCheckedOut = false;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // One repository call both performs the get-latest check and yields whether the
                // item is checked out; a failed check leaves through an exception, so the returned
                // value is always the repository's answer.
                isCheckedOut = RepositoryFactory.CreateSourceControlRepository().ValidateIfGetLatestCanBePerformedAndReturnIsCheckedOut(itemIdentity, resourceIdentity);
                transaction.Complete();
            }
            return isCheckedOut;
        }

        /// <summary>
        /// Gets the item checked out to resource details.
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        public ResourceIdentity GetItemCheckedOutToResourceDetails(SourceControlItemIdentity itemIdentity)
        {
            ResourceIdentity resourceIdentity = null;
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The initial null is replaced on every normal return, so the caller sees null
                // here only when the repository returns null for the given item identity.
                resourceIdentity = RepositoryFactory.CreateSourceControlRepository().GetItemCheckedOutToResourceDetails(itemIdentity);
                transaction.Complete();
            }
            return resourceIdentity;
        }
    }
}
