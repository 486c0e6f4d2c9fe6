using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using System.Linq;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Interface Methods for the SourceControl operations
    /// </summary>
    public interface ISourceControlRepository
    {
        /// <summary>
        /// Methods to add items to source Control
        /// </summary>
        /// <param name="sourceControlItemSummaryCollection"></param>
        /// <param name="workingFolder"></param>
        void AddItemsToSourceControl(SourceControlItemSummaryCollection sourceControlItemSummaryCollection, string workingFolder);

        /// <summary>
        /// Method to get source Control Items Status
        /// </summary>
        /// <param name="sourceControlItemType"></param>
        /// <param name="getSharedClassification"></param>
        /// <returns></returns>
        SourceControlItemSummaryCollection GetItemsSourceControlStatus(SourceControlItemType sourceControlItemType, bool getSharedClassification = false);

        /// <summary>
        /// AddGitFolderNameToPackage
        /// </summary>
        /// <param name="spaPackageIdentity"></param>
        void AddGitFolderNameToPackage(SpaPackageIdentity spaPackageIdentity);

        /// <summary>
        /// Method to update the item status and locked by
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <param name="itemStatus"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="workingFolder"></param>
        void UpdateItemStatusAndLockedBy(SourceControlItemIdentity itemIdentity, SourceControlItemStatus itemStatus, ResourceIdentity resourceIdentity, string workingFolder);
        /// <summary>
        /// Check if item snc is not checized out for different resource
        /// </summary>
        /// <param name="itemSummary"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="validateItemWarnings"></param>
        /// <returns></returns>
        bool CheckIfItemInSourceControlOrCheckedOutToDifferentResource(SourceControlItemSummary itemSummary, ResourceIdentity resourceIdentity, bool validateItemWarnings);

        /// <summary>
        /// Method to Validate if Item Check-out.
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <param name="sourceControlItemType"></param>
        /// <param name="isItemDelete"></param>
        void ValidateIfItemCheckedoutForUnlockOrDelete(SourceControlItemIdentity itemIdentity, SourceControlItemType sourceControlItemType, bool isItemDelete);

        /// <summary>
        /// Method to Validate if Item is checked out in another working folder
        /// </summary>
        /// <param name="item"></param>
        /// <param name="resourceWorkingFolder"></param>
        void ValidateIfItemCheckedOutInOtherWorkingFolder(SourceControlItem item, string resourceWorkingFolder);

        /// <summary>
        /// Method to Validate if Item is sourceControl or not
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <param name="workingFolder"></param>
        /// <returns></returns>
        bool ValidateIfItemIsInSourceControl(SourceControlItemIdentity itemIdentity, string workingFolder);

        /// <summary>
        /// Method to Get All the Items in Working Folder
        /// </summary>
        /// <param name="workingFolder"></param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        SourceControlItemSummaryCollection GetAllItemsInWorkingFolder(string workingFolder, ResourceIdentity resourceIdentity);

        /// <summary>
        /// GetItemCheckoutWorkingFolder
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <param name="loggedOnResourceIdentity"></param>
        /// <param name="ignoreResourceCheckedOutValidation"></param>
        /// <returns></returns>
        string GetItemCheckoutWorkingFolder(SourceControlItemIdentity itemIdentity, ResourceIdentity loggedOnResourceIdentity, bool ignoreResourceCheckedOutValidation);

        /// <summary>
        /// Method to Search Items in SourceControl
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="sourceControlItemFilter"></param>
        /// <returns></returns>
        SourceControlItemSummaryCollection SearchItems(ResourceIdentity resourceIdentity, SourceControlItemFilter sourceControlItemFilter);

        /// <summary>
        /// Method to Add Item to source Control
        /// </summary>
        /// <param name="sourceControlItemSummary"></param>
        /// <param name="workingFolder"></param>
        void AddItemToSourceControl(SourceControlItemSummary sourceControlItemSummary, string workingFolder);

        /// <summary>
        /// Method to delete the Item from source Control
        /// </summary>
        /// <param name="itemIdentity"></param>
        void DeleteItemFromSourceControl(SourceControlItemIdentity itemIdentity);

        /// <summary>
        /// Method to test FileManager Items Validations
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <param name="loggedOnResourceIdentity"></param>
        /// <param name="sourceControlActionType"></param>
        /// <param name="workingFolder"></param>
        void ValidateFileManagerItem(SourceControlItemIdentity itemIdentity, ResourceIdentity loggedOnResourceIdentity, SourceControlActionType sourceControlActionType, string workingFolder);

        /// <summary>
        /// Method to Get the Classification Group Item Status Details
        /// </summary>
        /// <param name="workingFolder"></param>
        /// <param name="classificationGroups"></param>
        /// <returns></returns>
        SourceControlItemSummaryCollection GetClassificationGroupsStatusDetails(string workingFolder, ClassificationGroupIdentityCollection classificationGroups);

        /// <summary>
        /// Method to Validate if Associated classification Groups are not locked to different resource
        /// Invoked for shared classifications.
        /// </summary>
        /// <param name="classificationGroups"></param>
        /// <param name="loggedOnResourceIdentity"></param> 
        /// <returns></returns>
        ClassificationGroupIdentityCollection ValidateIfAssociatedClassificationGroupsAreLockedToDifferentResource(ClassificationGroupIdentityCollection classificationGroups, ResourceIdentity loggedOnResourceIdentity);

        /// <summary>
        /// Method to Validate if Get Latest can be performed and return whether the item is checked out.
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        bool ValidateIfGetLatestCanBePerformedAndReturnIsCheckedOut(SourceControlItemIdentity itemIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Method to Get details of the resource that has checked out the item.
        /// </summary>
        /// <param name="itemIdentity"></param>
        /// <returns></returns>
        ResourceIdentity GetItemCheckedOutToResourceDetails(SourceControlItemIdentity itemIdentity);
    }
}
