namespace Agility.Sdk.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Agility.Sdk.Model;
	using Agility.Sdk.Model.Server;
	using Agility.Sdk.Model.SourceControl;

	/// <summary>
	/// WCF Service Contract for use with the SourceControlService.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ISourceControlService")]
	public interface ISourceControlService
	{
		/// <summary>
		/// Adds an item package.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="item">The owner item.</param>
		/// <param name="addPackageOptions">The add package options.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void AddPackage(
			string sessionId,
            SourceControlItem item,
            AddPackageOptions addPackageOptions);

		/// <summary>
		/// Gets the working folders.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <returns>The available working folders collection.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		StringCollection GetWorkingFolders(string sessionId);

		/// <summary>
		/// Performs the specified item's checkout action.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="item">The item to perform the checkout action on.</param>
		/// <param name="checkoutAssociatedItems">if set to <c>true</c> [checkout associated items].</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void CheckoutItem(
			string sessionId,
			SourceControlItem item,
			bool checkoutAssociatedItems);

		/// <summary>
		/// Performs the specified item's get latest action.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="item">The item to perform the get latest action on.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void GetLatestItem(
			string sessionId,
			SourceControlItem item);

		/// <summary>
		/// Performs the specified item's undo checkout action.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="item">The item to perform the undo checkout action on.</param>
		/// <param name="force">If set to <c>true</c> [force].</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UndoCheckoutItem(
			string sessionId,
			SourceControlItem item,
			bool force);

		/// <summary>
		/// Checkins the item.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="item">The item.</param>
		/// <param name="checkinOptions">the checkin options.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void CheckinItem(
			string sessionId,
			SourceControlItem item,
			CheckinOptions checkinOptions);

		/// <summary>
		/// Gets all items that match a search criteria.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="sourceControlItemFilter">The item filter to apply.</param>
		/// <returns>The collection of summaries of matching items with all their owned items expanded.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SourceControlItemSummaryCollection SearchItems(
			string sessionId,
			SourceControlItemFilter sourceControlItemFilter);

		/// <summary>
		/// Performs the specified action.
		/// </summary>
		/// <param name="sessionId">Identifier of the session.</param>
		/// <param name="items">The items to perform action on.</param>
		/// <param name="options">The options.</param>
		/// <returns>The result object for the export or import operation.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SourceControlImportExportResult PerformAction(
			string sessionId,
			SourceControlItemCollection items,
			SourceControlActionOptions options);

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="getItemsFilter">The get items filter.</param>
		/// <returns></returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		SourceControlItemSummaryCollection GetItems(
			string sessionId,
			GetItemsFilter getItemsFilter);
	}
}
