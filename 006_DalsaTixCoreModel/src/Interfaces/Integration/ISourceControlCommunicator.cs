#region Using

using System.Collections.Generic;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SourceControl;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    /// <summary>
    /// Git-backed source control for server items. Items move through checkout, then either undo
    /// checkout or checkin; checkin can also remove the listed files. GetItemXml refreshes the
    /// local repository by default. Callers pass refresh as false once a refresh has already
    /// happened, to avoid repeated refreshes. GetWorkingFolders can return several folders.
    /// ValidateExtractionGroupAssociatedItemSize enforces a 4MB total for an extraction group's
    /// associated items. It throws ArgumentException for an invalid document variant count and
    /// CaptureDocumentException otherwise.
    /// </summary>
    public interface ISourceControlCommunicator
    {
        /// <summary>
        /// refresh GIT repository.
        /// </summary>
        /// <param name="gitSettings">GITSettings</param>        
        void Refresh(GITSettings gitSettings);

        /// <summary>
        /// add file to source control.
        /// </summary>
        /// <param name="gitSettings">GITSettings</param>        
        /// <param name="file">file to add</param>
        /// <param name="comment">comment to be added while adding file.</param>        
        void AddItem(GITSettings gitSettings, string file, string comment);

        /// <summary>
        /// Returns the valid GIT folder path
        /// </summary>
        /// <param name="gitSettings">GITSettings</param>
        /// <returns>Valid GIT folder path</returns>
        string GetGITFolder(GITSettings gitSettings);      

        /// <summary>
        /// (CR 13) 13 Working folder should support multiple list
        /// </summary>
        /// <param name="gitSettings">GIT settings used to connect with GIT repository.</param>
        /// <returns>Get a list of list of working folders from GIT.</returns>
        StringCollection GetWorkingFolders(GITSettings gitSettings);

        /// <summary>
        /// Get item xml from GIT source control
        /// </summary>
        /// <param name="item">Item to get.</param>        
        /// <param name="gitSettings">GITSettings.</param>
        /// <param name="validateCheckedOut">whether to validate checked out or not.</param>
        /// <param name="refresh">whether to refresh the local GIT repository before getting item xml or not. This property is dependent on (refreshAlways && hasRefreshed [(!Refresh && !HasRefreshed)]),
        /// where “refreshAlways” is checked every time the workstation starts,
        /// after which “hasRefreshed” is set to true to avoid repeated refreshes.</param>        
        void GetItemXml(SourceControlItem item, GITSettings gitSettings, bool validateCheckedOut, bool isUndoCheckOut, bool refresh = true);

        /// <summary>
        /// Checkout GIT item.
        /// </summary>
        /// <param name="item">Item to checkout.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="gitSettings">GIT settings.</param>
        void CheckoutItem(SourceControlItem item, ResourceIdentity resourceIdentity, GITSettings gitSettings);

        /// <summary>
        /// Undo checkout GIT item.
        /// </summary>
        /// <param name="item">Item to checkout.</param>
        /// <param name="gitSettings"> GITSettings</param>        
        void UndoCheckoutItem(SourceControlItem item, GITSettings gitSettings);

        /// <summary>
        /// Checkin GIT item
        /// </summary>
        /// <param name="item">Item to checkin.</param>
        /// <param name="gitSettings">GITSettings.</param>
        /// <param name="checkinOptions">Flags which modify checkin behaviour.</param>
        /// <param name="fileToRemove">List of file which needs to be removed from GIT.</param>
        void CheckinItem(SourceControlItem item, GITSettings gitSettings, CheckinOptions checkinOptions, List<string> associatedPackageItemsPath, List<string> fileToRemove);

        /// <summary>
        /// Get items from source control.
        /// </summary>
        /// <param name="getItemsFilter">The filter to be used.</param>
        /// <param name="gitSettings">The GIT settings.</param>
        /// <param name="getItemXml">Specifies whether to get the item XML or not.</param>
        /// <param name="itemCollection">List of item to be get.</param>
        SourceControlItemSummaryCollection GetItems(GetItemsFilter getItemsFilter, GITSettings gitSettings, bool getItemXml, SourceControlItemCollection itemCollection);

        /// <summary>
        /// Validates the extraction group's associated items total <= 4MB
        /// </summary>
        /// <exception cref="System.ArgumentException">Number of document variant is not valid.;DocumentVariants</exception>
        /// <exception cref="DalsaTix.Core.Model.Capture.CaptureDocumentException"></exception>
        void ValidateExtractionGroupAssociatedItemSize(CaptureProjectData captureProjectData, string documentVariantsXml);
    }
}
