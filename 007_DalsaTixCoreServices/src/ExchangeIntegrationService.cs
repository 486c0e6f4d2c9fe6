/*
 * Exposes mail integration operations as a service: reading a message's attachments into stored
 * documents, listing mail folders, and running the periodic sync worker task. Each request-facing
 * method validates the session, resolves the integration site and assigns it to
 * ExchangeHelper.MainSite before calling helpers. Those helpers then talk either to Graph, when
 * the site has a "SwitchForMsGraph" setting, or to Exchange Web Services. Attachments become
 * documents through the capture service when a folder type is given. The sync path reads every
 * registered site, runs each one, and rewrites the worker task XML so that it keeps entries only
 * for sites that still exist.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Integration.Exchange;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Server;
using Agility.Sdk.Model.Capture;
using DalsaTix.Integration.Model.Integration;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using File = System.IO.File;
using Agility.Sdk.Model;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using System.Linq.Expressions;

#endregion Using Directives

namespace DalsaTix.Core.Services {
  using Exception = System.Exception;
  using FolderTypeIdentity = DalsaTix.Core.Model.Capture.FolderTypeIdentity;
  using RuntimeFieldCollection = DalsaTix.Core.Model.Capture.RuntimeFieldCollection;
  using DocumentDataInputCollection = DalsaTix.Core.Model.Capture.DocumentDataInputCollection;
  using RuntimeDocument = DalsaTix.Core.Model.Capture.RuntimeDocument;
  using RuntimeDocumentCollection = DalsaTix.Core.Model.Capture.RuntimeDocumentCollection;
  using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;
  using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
  using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
  /// <summary>
  /// ExchangeIntegration service
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class ExchangeIntegrationService : DefaultServiceBehavior, IExchangeIntegrationService {


    /// <summary>
    /// Returns created document ids when documents were captured into a folder type, otherwise the
    /// raw attachment strings from the helper; updatedFolderId reports the folder actually used.
    /// </summary>
    public List<string> GetEmailAttachments(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId, string siteName,
        string folderTypeId, ref string updatedFolderId) {
      var returnList = new List<string>();
      try {
        // The session check comes before any argument or site work, so an invalid session fails
        // first.
        ValidateSession(sessionId);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("emailUniqueId", emailUniqueId);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteId);

        // An empty targetLocation skips this check, and a non-empty one is compared in upper case.
        if (!string.IsNullOrEmpty(targetLocation) && !WhitelistValidator.ValidatePathForRestrictedFolder(targetLocation.ToUpperInvariant())) {
          throw ExceptionHandler.CreateUserException(ErrorCode.Integration_Invalid_Restricted_Folder, null);
        }

        // In multitenant deployments a folder type is mandatory, since without it nothing below
        // would capture documents.
        if (ApplicationSettings.IsMultitenantDeployment && string.IsNullOrEmpty(folderTypeId)) {
          throw ExceptionHandler.CreateUserException(ErrorCode.Integration_Invalid_ContentClass, null, string.Empty);
        }
        var iReader = new IntegrationReader();

        // Only the identity is filled in here; it serves as the lookup key for the full site read
        // on the next line.
        var exSite = new IntegrationSite();
        exSite.Identity = new IntegrationSiteIdentity();
        exSite.Identity.Id = integrationSiteId;
        exSite.Identity.AddInId = new IntegrationAddInIdentity();
        exSite.Identity.AddInId.Id = "A6A972607BA711E0A307CFED4824019B";
        exSite.Identity.Name = siteName;

        // The site object is replaced by the stored site, so the settings and URLs used below come
        // from storage, not from the caller.
        exSite = iReader.GetIntegrationSite(exSite.Identity);

        // GetAccessToken and GetExchangeService take no site argument, so the site must be
        // assigned here before either is called.
        ExchangeHelper.MainSite = exSite;
        string[] attachmentList = null;

        //Get Attachment from graph API
        var graphSite = exSite.IntegrationSiteSettings.Find(settings => settings.Name == "SwitchForMsGraph");

        // Both helper branches fill this collection as a side effect; its count later decides
        // between capture and returning plain attachment strings.
        var runtimeDocCollection = new RuntimeDocumentCollection();
        if (graphSite != null) {
          var token = ExchangeHelper.GetAccessToken();
          // Result blocks until the task finishes and wraps task failures in an
          // AggregateException, which the first catch handles.
          attachmentList = ExchangeGraphHelper.GetAttachments(emailUniqueId, token, targetLocation, folderTypeId, runtimeDocCollection).Result;
        }
        else {
        // Ensure email service URL is present in the whitelist
        if (!string.IsNullOrEmpty(exSite.WebServiceUrl)) {
          // Both the service URL and the identity location are checked against the whitelist
          // before the helper contacts the server.
          WhitelistValidator.ValidateForServiceUrlWhitelist(exSite.WebServiceUrl);
        }

        if(!string.IsNullOrEmpty(exSite.Identity.Location)) {
          WhitelistValidator.ValidateForServiceUrlWhitelist(exSite.Identity.Location);
        }

        // Get email attachments.
        attachmentList = ExchangeHelper.GetAttachments(emailUniqueId, targetLocation, exSite.Identity.Id, folderTypeId, runtimeDocCollection);
        }

        // Defaults to the caller's folder and is overwritten only when a new folder is created.
        updatedFolderId = targetLocation;
        // For example, with folderTypeId "X", an empty targetLocation and two collected documents,
        // a folder is created, updatedFolderId becomes its id and two document ids are returned.
        if (runtimeDocCollection.Count > 0 && !string.IsNullOrEmpty(folderTypeId)) {

          using (var channel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) {
            var captureService = channel.CreateChannel();
            if (string.IsNullOrEmpty(targetLocation)) {
              // Creating a new folder, if folder id is null or empty.
              var folderTypeIdentity = new FolderTypeIdentity {
                Id = folderTypeId
              };
              // The new folder has no runtime field values; its id becomes the target for every
              // document below.
              updatedFolderId = captureService.CreateFolder(sessionId, null, null, new RuntimeFieldCollection(), 0, null, folderTypeIdentity);
            }
            var captureObject = new CaptureObject() { FolderId = updatedFolderId };
            DocumentDataInputCollection _runtimeDocs = new DocumentDataInputCollection();
            // Each collected document is copied field by field into the input type that
            // CreateDocuments2 accepts.
            foreach (RuntimeDocument dataPage in runtimeDocCollection) {
              _runtimeDocs.Add(new DocumentDataInput() {
                Data = dataPage.Data,
                MimeType = dataPage.MimeType,
                RuntimeFields = dataPage.RuntimeFields,
                PageImages = dataPage.PageImages,
                PageDataList = dataPage.PageDataList,
                PostCreationOptions = dataPage.PostCreationOptions
              });
            }

            // All documents go to the same folder in one call, under the rescan activity type.
            var documentIdentities = captureService.CreateDocuments2(sessionId, null, captureObject,
              null, folderTypeId, ActivityType.ActivityTypeRescan, _runtimeDocs, false);

            foreach (DocumentIdentity documentIdentity in documentIdentities) {
              returnList.Add(documentIdentity.DocumentId);
            }
          }
        }
        else {
          // A null or empty attachment list yields an empty result rather than an error.
          if (attachmentList != null && attachmentList.Length > 0) {
            foreach (string item in attachmentList) {
              returnList.Add(item);
            }
          }
        }
      }
      catch (AggregateException exc) {
        // Aggregate failures from the Graph task get their own processing, with an empty message.
        throw ExceptionHandler.ProcessAggregateException(exc, string.Empty);
      }
      catch (Exception exc) {
        throw ExceptionHandler.ProcessExceptionAsFault(exc, true);
      }
      return returnList;
    }

    /// <summary>
    /// Lists mail folders through Graph or Exchange Web Services, depending on the site setting.
    /// </summary>
    public ExchangeFolderCollection GetExchangeFolders(string sessionId, string integrationSiteId) {
      var folderList = new ExchangeFolderCollection();
      try {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteId);

        ValidateSession(sessionId);
        // The site is read by id alone; unlike GetEmailAttachments, no name or add-in id is
        // supplied.
        IntegrationSite integrationSite = ExchangeHelper.GetSite(integrationSiteId);

        ExchangeHelper.MainSite = integrationSite;
        //Get mail folder using Graph API
        var graphSite = integrationSite.IntegrationSiteSettings.Find(settings => settings.Name == "SwitchForMsGraph");
        // The Graph branch returns the helper's collection unchanged, while the other branch
        // builds and filters its own list.
        if (graphSite != null) {
          folderList = ExchangeGraphHelper.GetMailFoldersForGraph(ExchangeHelper.GetAccessToken()).Result;
        }
        else {
          var exch = ExchangeHelper.GetExchangeService();
          // Int32.MaxValue as the page size asks for every folder in a single page.
          var folderView = new Microsoft.Exchange.WebServices.Data.FolderView(Int32.MaxValue);

          var folders = exch.FindFolders(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.MsgFolderRoot, folderView);
          foreach (Microsoft.Exchange.WebServices.Data.Folder folder in folders) {
            // Only folders of the mail item class are kept; calendar, contact and other folder
            // classes are skipped.
            if (folder.FolderClass == "IPF.Note") {
              var exchangeFolder = new ExchangeFolder();
              exchangeFolder.FolderId = folder.Id.ToString();
              exchangeFolder.FolderName = folder.DisplayName;

              folderList.Add(exchangeFolder);
            }
          }
        }
      }
      catch (AggregateException exc) {
        // Graph task failures are reported with the folder-retrieval error text.
        throw ExceptionHandler.ProcessAggregateException(exc, ErrorStrings.GetErrorString(ErrorCode.ExchangeIntegration_GetFolder_Error));
      }
      catch (Exception exc) {
        throw ExceptionHandler.ProcessExceptionAsFault(exc, true);
      }
      return folderList;
    }

    #region IExchangeAddIn_DataSync member
    /// <summary>
    /// Manages the Exchange Integration task in the worker thread.
    /// </summary>
    /// <param name="dataXml">Exchange Worker Task Data XML</param>
    /// <returns>Updated ExchangeData XML</returns>
    public string ExecuteExchangeSyncItems(string dataXml) {
      // Takes no session parameter; sites are read with the system session id instead.
      IntegrationSiteCollection integrationSites = new IntegrationSiteCollection();
      IntegrationAddInIdentity exchangeAddInIdentity = new IntegrationAddInIdentity();
      // The same add-in id used when looking up a site in GetEmailAttachments, here used to filter
      // the site list.
      exchangeAddInIdentity.Id = "A6A972607BA711E0A307CFED4824019B";

      using (var channel = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory()) {
        // The trailing false is passed through to GetIntegrationSites unchanged.
        integrationSites = channel.CreateChannel().GetIntegrationSites(GlobalSettings.SystemSessionId, exchangeAddInIdentity, false);
      }

      // To get the Worker Task data in list from the data Xml
      List<ExchangeWorkerTaskData> exchangeWorkerTaskDataCollection = GetExchangeWorkerTaskDataCollection(dataXml);

      // Get the exch sites, as this is needed for tenant support case.
      // To execute the export the email to document handle thread operation for each site 
      if (integrationSites.Count > 0) {
        // Each site runs against the full task data list, and the helper is given the site id to
        // pick out its own entries.
        foreach (var exchSite in integrationSites) {
          try {
            ExchangeHelper.ExecuteExchangeSyncItems(exchSite.Identity.Id, exchangeWorkerTaskDataCollection);
          }
          catch (Exception exception) {
            // The processed fault is not rethrown, so one failing site does not stop the remaining
            // sites or the XML update.
            ExceptionHandler.ProcessExceptionAsFault(exception, true);
          }
        }
      }

      // Update data Xml 
      return GetUpdatedDataXml(exchangeWorkerTaskDataCollection, integrationSites);
    }
    #endregion

    #region Other Methods
    /// <summary>
    /// For example, sites A and B with task entries for A and C leave only A's entry in the
    /// returned XML.
    /// </summary>
    private string GetUpdatedDataXml(List<ExchangeWorkerTaskData> exchangeWorkerTaskDataCollection, IntegrationSiteCollection integrationSites) {
      List<ExchangeWorkerTaskData> exchangeDataToBeRemoved = new List<ExchangeWorkerTaskData>();
      foreach (ExchangeWorkerTaskData exchangeData in exchangeWorkerTaskDataCollection) {
        // If site id does no exists in Exchange sites - Identify the records for remove from data Xml -->
        if (integrationSites.FindIndex(item => item.Identity.Id == exchangeData.SiteId) == -1) {
          // Candidates are collected first because removing items while enumerating the same list
          // would throw.
          exchangeDataToBeRemoved.Add(exchangeData);
        }
      }

      // Remove site data from data xml
      if (exchangeDataToBeRemoved.Count > 0) {
        // Each removal is logged with its site id so the dropped entries can be traced.
        foreach (ExchangeWorkerTaskData exchangeData in exchangeDataToBeRemoved) {
          Logger.LogMessage("Exchange site doesn't exists, So removed from Worker Task data Xml, Site Id: " + exchangeData.SiteId);
          exchangeWorkerTaskDataCollection.Remove(exchangeData);
        }
      }

      // Convert the list to xml to store in database
      Logger.LogMessage("Serialize Exchange Worker Task Data class to store in data Xml");
      // The pruned list, including any changes the helper made to its entries, becomes the new
      // stored task data.
      return XmlConverter.ConvertToXml(exchangeWorkerTaskDataCollection);
    }

    /// <summary>
    /// Converts Job XML to Job Object.
    /// </summary>
    /// <param name="dataXml">Data Xml</param>
    /// <returns>List of Job Information</returns>
    private List<ExchangeWorkerTaskData> GetExchangeWorkerTaskDataCollection(string dataXml) {
      // Never returns null: empty input or a null deserialization result both produce an empty
      // list.
      List<ExchangeWorkerTaskData> exchangeWorkerTaskDataCollection = null;
      // If not NULL, parse the xml to get the Job object.
      if (!string.IsNullOrEmpty(dataXml)) {
        Logger.LogMessage("Deserialize data Xml Exchange Worker Task Data class");
        exchangeWorkerTaskDataCollection = (List<ExchangeWorkerTaskData>)XmlConverter.ConvertFromXml(dataXml, typeof(List<ExchangeWorkerTaskData>));
      }
      // Initialize the collection to add job object
      if (exchangeWorkerTaskDataCollection == null) {
        // Covers the case where ConvertFromXml returns null for otherwise non-empty XML.
        exchangeWorkerTaskDataCollection = new List<ExchangeWorkerTaskData>();
      }
      return exchangeWorkerTaskDataCollection;
    }

    /// <summary>
    /// Validates the session through the user service, requesting view permission under the server
    /// log-on protocol.
    /// </summary>
    private Session ValidateSession(string sessionId) {
      //assume that the caller of this method will validate the sesion for required privileges if needed
      using (CoreServiceChannelFactory<IUserService> channel = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory()) {
        IUserService userService = channel.CreateChannel();
        // The channel factory is disposed by the using block once the call returns.
        return userService.ValidateSession(sessionId, false, (AclType)(-1),
          PermissionType.View, LogOnProtocol.Server, false);
      }
    }
    #endregion Other Methods
  }
}
