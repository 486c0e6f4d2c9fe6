/*
 * Declares the WCF contract for source control. It covers adding packages, the get-latest,
 * check-out, undo and check-in cycle for single items, summary searches, and a bulk action over
 * many items. Every operation takes the caller's session id first and declares
 * CustomExceptionDetail faults.
 */
#region using

using System.ServiceModel;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Integration.Common.ErrorHandling;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface ISourceControlService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddPackage(string sessionId, SourceControlItem item, AddPackageOptions addPackageOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetWorkingFolders(string sessionId);

        /// <summary>
        /// When checkoutAssociatedItems is true, the check-out reaches past the given item to the
        /// items associated with it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CheckoutItem(string sessionId, SourceControlItem item, bool checkoutAssociatedItems);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void GetLatestItem(string sessionId, SourceControlItem item);

        /// <summary>
        /// The force flag travels with the request, and the contract leaves its effect to the
        /// implementation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UndoCheckoutItem(string sessionId, SourceControlItem item, bool force);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CheckinItem(string sessionId, SourceControlItem item, CheckinOptions checkinOptions);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SourceControlItemSummaryCollection SearchItems(string sessionId, SourceControlItemFilter sourceControlItemFilter);

        /// <summary>
        /// This is the only operation here that acts on a whole SourceControlItemCollection. It is
        /// also the only one that returns an import/export result rather than summaries, strings or
        /// nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SourceControlImportExportResult PerformAction(string sessionId, SourceControlItemCollection items, SourceControlActionOptions options);

        /// <summary>
        /// Returns the same summary type as SearchItems but is driven by a GetItemsFilter rather
        /// than a SourceControlItemFilter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SourceControlItemSummaryCollection GetItems(string sessionId, GetItemsFilter getItemsFilter);
    }
}
