/*
 * Exposes source-control operations over WCF by forwarding each request to a core source-control
 * service: adding packages, listing working folders, checking items out and in, undoing checkouts,
 * getting the latest version, searching, listing items and running a bulk action. Each method
 * creates its own core channel factory in a using block, makes exactly one core call and disposes
 * the factory afterwards. SDK arguments are converted to core objects with ConvertToCoreModel, or
 * ConvertCollectionToCoreModel for an item collection. Results are copied back into new SDK
 * objects, working folders one string at a time. Every method sends any exception through
 * ExceptionHandler.ProcessExceptionAsFault and throws the object it returns.
 */
namespace Agility.Sdk.Services
{
  using System;
  using System.Collections.Generic;
  using System.ServiceModel;
  using System.ServiceModel.Activation;

  using Agility.Common.Validation;
  using DalsaTix.Common.CustomAttributes;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Core.Model;
  using Agility.Sdk.Model;
  using Agility.Sdk.Model.Interfaces.Services;
  using Agility.Sdk.Model.Server;
  using Agility.Sdk.Model.SourceControl;

  using AgiServerModelFactories = DalsaTix.Core.Model.Factories;
  using CoreModel = DalsaTix.Core.Model.SourceControl;
  using CoreServiceInterfaces = DalsaTix.Core.Model.Interfaces.Services;
  using StringCollection = Agility.Sdk.Model.Server.StringCollection;

  /// <summary>
  /// It is a source control management service
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class SourceControlService : DefaultSdkServiceBehavior, ISourceControlService
  {
    /// <summary>
    /// Method    :   AddPackage
    /// <para>Description : Add the package</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="item">Source Control Item</param>
    /// <param name="addPackageOptions">Add Package Options</param>
    public void AddPackage(string sessionId, SourceControlItem item, AddPackageOptions addPackageOptions)
    {
      try
      { 
        // Only item is validated; addPackageOptions goes straight to its conversion. A null item
        // therefore fails here, before any channel factory exists.
        ArgumentValidator.ValidateForNotNull("item", item);
        // A fresh factory is built for each request and disposed when the block exits, so calls
        // never share a channel factory.
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          // Both core objects created here are overwritten by the results of the
          // ConvertToCoreModel calls below, so what is sent is exactly what those conversions
          // return.
          CoreModel.SourceControlItem sourceControlItem = new DalsaTix.Core.Model.SourceControl.SourceControlItem();
          CoreModel.AddPackageOptions addPackageOption = new DalsaTix.Core.Model.SourceControl.AddPackageOptions();
          sourceControlItem = item.ConvertToCoreModel();
          addPackageOption = addPackageOptions.ConvertToCoreModel();
          // Item and options go to the core service together in one call; no result is returned,
          // so success is only the absence of an exception.
          channelFactory.CreateChannel().AddPackage(sessionId, sourceControlItem, addPackageOption);
        }
      }
      catch (Exception exception)
      {
        // Validation failures, conversion errors and core-service errors all end up here, and the
        // object returned by ProcessExceptionAsFault is thrown in their place.
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    :   GetWorkingFolders
    /// <para>Description : Get the working folder</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <returns>Sdk model string collection</returns>
    public StringCollection GetWorkingFolders(string sessionId)
    {
      // The SDK StringCollection alias refers to the Agility.Sdk.Model.Server type; the core
      // service returns a plain List<string> that must be copied into it.
      StringCollection itemSummaryCollection = new StringCollection();
      try
      {
        // This method takes no argument besides sessionId, and sessionId is passed to the core
        // service without validation.
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          List<string> workingItemSummarycollection = channelFactory.CreateChannel().GetWorkingFolders(sessionId);
          // The strings are appended in the order the core list yields them, so order is kept; an
          // empty list produces an empty collection.
          foreach (string coreItemSummary in workingItemSummarycollection)
          {
            itemSummaryCollection.Add(coreItemSummary);
          }

          // Returning from inside the using block still disposes the factory, after the return
          // value has been fixed.
          return itemSummaryCollection;
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    :   CheckoutItem
    /// <para>Description : Checkout the item</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="item">Source control item</param>
    /// <param name="checkoutAssociatedItems">Check out associated item</param>
    public void CheckoutItem(string sessionId, SourceControlItem item, bool checkoutAssociatedItems)
    {
      try
      {
        // item must be non-null; the checkoutAssociatedItems flag is a value type and needs no
        // check.
        ArgumentValidator.ValidateForNotNull("item", item);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          CoreModel.SourceControlItem sourceControlItem = new DalsaTix.Core.Model.SourceControl.SourceControlItem();
          sourceControlItem = item.ConvertToCoreModel();
          // checkoutAssociatedItems is forwarded unchanged, and the core service decides what
          // counts as an associated item.
          channelFactory.CreateChannel().CheckoutItem(sessionId, sourceControlItem, checkoutAssociatedItems);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    :   GetLatestItem
    /// <para>Description : Get the latest item</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="item">sdk source control item</param>
    public void GetLatestItem(string sessionId, SourceControlItem item)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("item", item);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          // Here the channel is kept in a local variable before the item is converted, so the
          // channel exists even if the conversion throws. It is still released only through
          // disposal of the factory.
          CoreServiceInterfaces.ISourceControlService service = channelFactory.CreateChannel();
          CoreModel.SourceControlItem sourceControlItem = new DalsaTix.Core.Model.SourceControl.SourceControlItem();
          sourceControlItem = item.ConvertToCoreModel();
          // The core call returns nothing, so whatever the operation produces stays on the core
          // side and nothing is passed back through this service.
          service.GetLatestItem(sessionId, sourceControlItem);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    :   UndoCheckoutItem
    /// <para>Description : Undo check-out item</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="item">Source control item</param>
    /// <param name="force">Boolean flag</param>
    public void UndoCheckoutItem(string sessionId, SourceControlItem item, bool force)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("item", item);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          CoreModel.SourceControlItem sourceControlItem = new DalsaTix.Core.Model.SourceControl.SourceControlItem();
          sourceControlItem = item.ConvertToCoreModel();
          // The force flag is passed through untouched; its effect is decided entirely by the core
          // service.
          channelFactory.CreateChannel().UndoCheckoutItem(sessionId, sourceControlItem, force);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    :   CheckinItem
    /// <para>Description : Checkin the item</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="item">Source Control item</param>
    /// <param name="checkinOptions">Checkin Options</param>
    public void CheckinItem(string sessionId, SourceControlItem item, CheckinOptions checkinOptions)
    {
      try
      {
        // Both references are required. item is checked first, so when both are null the reported
        // argument is item.
        ArgumentValidator.ValidateForNotNull("item", item);
        ArgumentValidator.ValidateForNotNull("checkinOptions", checkinOptions);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          CoreModel.SourceControlItem sourceControlItem = new DalsaTix.Core.Model.SourceControl.SourceControlItem();
          sourceControlItem = item.ConvertToCoreModel();
          CoreModel.CheckinOptions checkinOption = new DalsaTix.Core.Model.SourceControl.CheckinOptions();
          checkinOption = checkinOptions.ConvertToCoreModel();
          // The converted item and the converted options travel together in one core call with no
          // return value.
          channelFactory.CreateChannel().CheckinItem(sessionId, sourceControlItem, checkinOption);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }
    }

    /// <summary>
    /// Method    :   SearchItems
    /// <para>Description : Search the item</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="sourceControlItemFilter">Source Control item filter</param>
    /// <returns>Sdk model source control item summary collection</returns>
    public SourceControlItemSummaryCollection SearchItems(string sessionId, SourceControlItemFilter sourceControlItemFilter)
    {
      // The collection starts empty and is returned unchanged when the core service returns null,
      // so callers get an empty collection instead of null.
      SourceControlItemSummaryCollection itemSummaryCollection = new SourceControlItemSummaryCollection();
      try
      {
        // The filter is required because its ConvertToCoreModel result is the only search input
        // sent to the core service.
        ArgumentValidator.ValidateForNotNull("sourceControlItemFilter", sourceControlItemFilter);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          CoreModel.SourceControlItemFilter sourceControlitemFilter = new DalsaTix.Core.Model.SourceControl.SourceControlItemFilter();
          sourceControlitemFilter = sourceControlItemFilter.ConvertToCoreModel();
          // The core summary collection may be null; the check below decides whether anything is
          // copied into the SDK result.
          CoreModel.SourceControlItemSummaryCollection sourceControlItemSummaryCollection = channelFactory.CreateChannel().SearchItems(sessionId, sourceControlitemFilter);
          if (sourceControlItemSummaryCollection != null)
          {
            itemSummaryCollection.ConvertFromCoreModel(sourceControlItemSummaryCollection);
          }
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return itemSummaryCollection;
    }

    /// <summary>
    /// Method    :   PerformAction
    /// <para>Description : Perform the Action</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="items">Source control item collection</param>
    /// <param name="options">Source control action options</param>
    /// <returns>Sdk model source control import export result</returns>
    public SourceControlImportExportResult PerformAction(string sessionId, SourceControlItemCollection items, SourceControlActionOptions options)
    {
      // Created up front so that a null core result still yields an empty SDK result rather than
      // null.
      SourceControlImportExportResult result = new SourceControlImportExportResult();
      try
      {
        // Both the item collection and the options are required, and the collection is checked
        // first.
        ArgumentValidator.ValidateForNotNull("items", items);
        ArgumentValidator.ValidateForNotNull("options", options);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          // This core collection is filled in place by ConvertCollectionToCoreModel, whereas the
          // options below are replaced by the object the conversion returns.
          CoreModel.SourceControlItemCollection resultSourceControlItemCollection = new DalsaTix.Core.Model.SourceControl.SourceControlItemCollection();
          // The SDK items are copied into the existing core collection; the core call then
          // receives that same instance.
          items.ConvertCollectionToCoreModel(resultSourceControlItemCollection);
          CoreModel.SourceControlActionOptions actionOptions = new DalsaTix.Core.Model.SourceControl.SourceControlActionOptions();
          actionOptions = options.ConvertToCoreModel();
          // All items go to the core service in one request together with the action options,
          // rather than one request per item.
          CoreModel.SourceControlImportExportResult resultSourceControlImportExportResult = channelFactory.CreateChannel().PerformAction(sessionId, resultSourceControlItemCollection, actionOptions);
          // A null core result leaves the SDK result as created, so the caller receives an empty
          // result object.
          if (resultSourceControlImportExportResult != null)
          {
            result.ConvertFromCoreModel(resultSourceControlImportExportResult);
          }
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return result;
    }

    /// <summary>
    /// Method    :   GetItems
    /// <para>Description : Get the item</para>
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="getItemsFilter">Source control get item filter</param>
    /// <returns>Sdk model source control item summary collection</returns>
    public SourceControlItemSummaryCollection GetItems(string sessionId, GetItemsFilter getItemsFilter)
    {
      SourceControlItemSummaryCollection result = new SourceControlItemSummaryCollection();
      try
      {
        // The filter is the only required argument; a null filter fails here and is wrapped like
        // any other exception.
        ArgumentValidator.ValidateForNotNull("getItemsFilter", getItemsFilter);
        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.ISourceControlService> channelFactory = CoreServicesCommunicator.CreateCoreSourceControlServiceChannelFactory())
        {
          CoreModel.GetItemsFilter coreGetItemsFilter = new DalsaTix.Core.Model.SourceControl.GetItemsFilter();
          coreGetItemsFilter = getItemsFilter.ConvertToCoreModel();
          // The core service applies the converted filter and returns core summaries, or possibly
          // null.
          CoreModel.SourceControlItemSummaryCollection coreSummaryCollection = channelFactory.CreateChannel().GetItems(sessionId, coreGetItemsFilter);
          // For example, a filter that matches no items can come back as null, and the caller then
          // receives the empty collection created above.
          if (coreSummaryCollection != null)
          {
            result.ConvertFromCoreModel(coreSummaryCollection);
          }
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
      }

      return result;
    }
  }
}
