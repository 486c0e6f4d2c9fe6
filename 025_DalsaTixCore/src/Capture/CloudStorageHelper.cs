/*
 * Uploads, updates, deletes and downloads capture blobs through a CloudStorageApi that each call
 * creates and disposes. Each operation picks the multitenant API, built from the current tenant's
 * id, code and environment, when either multitenant flag is set, and the on-premise API otherwise.
 * The connection string comes from DocumentDBConnectionString, except that UploadBlob and
 * DeleteBlob on-premise switch to the OCR blob storage string in cloud OCR mode. DeleteBlob and
 * ExportFile skip storage entirely when blobs are kept on the file system. Failures are logged and
 * rethrown by every operation except DeleteBlob, which has no handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Azure;
using DalsaTix.Integration.Common.Xml;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api.Cloud;
using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Capture
{
    [DataContract]
  public static class CloudStorageHelper
  {
    #region Public Methods
    /// <summary>
    /// Nothing is cached here; each read calls GetDocumentDBConnectionString again.
    /// </summary>
    public static string DocumentDBConnectionString
    {
      get
      {
        return GetDocumentDBConnectionString();
      }
    }

    public static BlobIdentity UploadBlob(Blob blob)
    {
      ArgumentValidator.ValidateForNotNull("blob", blob);
      try
      {
        // Either multitenant flag selects tenant-scoped storage, and the tenant data is rebuilt
        // from GlobalSettings on every call.
        if ((ApplicationSettings.IsMultitenantDeployment) || ApplicationSettings.IsRttsMultitenantDeployment)
        {
          var tenantData = new TenantData(GlobalSettings.GetTenantId(), GlobalSettings.GetTenantCode(), GlobalSettings.GetEnvironmentName());
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetMultitenantApi(ref tenantData, GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
          {
            // In-memory BlobData takes precedence; BlobDataStream is uploaded only when BlobData
            // is null.
            if (blob.BlobData != null)
              return cloudStorageReaderWriter.UploadBlob(blob.BlobName, blob.BlobData);
            return cloudStorageReaderWriter.UploadBlob(blob.BlobName, blob.BlobDataStream);
          }
        }
        else
        {
          // In cloud OCR mode blobs go to the OCR blob storage connection instead of the document
          // database connection.
          string DBConnectionString = ApplicationSettings.IsInCloudOCRMode ? ApplicationSettings.OCRBlobStorageConnectionString : DocumentDBConnectionString;
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetOnPremiseApi(GlobalSettings.GetCaptureGlobalSettings(), DBConnectionString))
          {
            if (blob.BlobData != null)
              return cloudStorageReaderWriter.UploadBlob(blob.BlobName, blob.BlobData);
            return cloudStorageReaderWriter.UploadBlob(blob.BlobName, blob.BlobDataStream);
          }
        }
      }
      catch (System.Exception exception1)
      {
        Logger.Log(LogMessage.BlobUploadFailed, LogCategory.Error, new[] { "BlobName", exception1.Message });
        // The bare throw rethrows the original exception with its stack trace after it has been
        // logged.
        throw;
      }
    }

    public static void UpdateBlob(BlobIdentity identity, byte[] blobData)
    {
      ArgumentValidator.ValidateForNotNull("blobData", blobData);
      try
      {
        if ((ApplicationSettings.IsMultitenantDeployment) || ApplicationSettings.IsRttsMultitenantDeployment)
        {
          var tenantData = new TenantData(GlobalSettings.GetTenantId(), GlobalSettings.GetTenantCode(), GlobalSettings.GetEnvironmentName());

          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetMultitenantApi(ref tenantData, GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
          {
            // identity is passed by ref, so the API may replace this method's copy, but the
            // caller's variable is unaffected because the parameter itself is not ref.
            cloudStorageReaderWriter.UpdateBlob(ref identity, blobData);
          }
        }
        else
        {
          // The on-premise branch here always uses DocumentDBConnectionString, with no cloud OCR
          // switch.
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetOnPremiseApi(GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
          {
            cloudStorageReaderWriter.UpdateBlob(ref identity, blobData);
          }
        }
      }
      catch (System.Exception exception1)
      {
        Logger.Log(LogMessage.BlobUploadFailed, LogCategory.Error, new[] { "BlobName", exception1.Message });
        throw;
      }
    }

    public static void DeleteBlob(BlobIdentity identity)
    {
      ArgumentValidator.ValidateForNotNull("identity", identity);
      // With file-system blob storage this method returns without doing anything and without
      // raising an error.
      if (GlobalSettings.GetBlobStorageType != BlobStorageType.FileSystem)
      {
        if ((ApplicationSettings.IsMultitenantDeployment) || ApplicationSettings.IsRttsMultitenantDeployment)
        {
          var tenantData = new TenantData(GlobalSettings.GetTenantId(), GlobalSettings.GetTenantCode(), GlobalSettings.GetEnvironmentName());
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetMultitenantApi(ref tenantData, GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
          {
            cloudStorageReaderWriter.DeleteBlob(ref identity);
          }
        }
        else
        {
          string DBConnectionString = ApplicationSettings.IsInCloudOCRMode ? ApplicationSettings.OCRBlobStorageConnectionString : DocumentDBConnectionString;
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetOnPremiseApi(GlobalSettings.GetCaptureGlobalSettings(), DBConnectionString))
          {
            cloudStorageReaderWriter.DeleteBlob(ref identity);
          }
        }
      }
    }
    public static BlobCollection ExportFiles(System.Collections.Generic.List<BlobIdentity> blobIdentities)
    {
      ArgumentValidator.ValidateForNotNull("blobIdentities", blobIdentities);

      var blobCollection = new BlobCollection();
      try
      {
        if ((ApplicationSettings.IsMultitenantDeployment) || ApplicationSettings.IsRttsMultitenantDeployment)
        {
          var tenantData = new TenantData(GlobalSettings.GetTenantId(), GlobalSettings.GetTenantCode(), GlobalSettings.GetEnvironmentName());
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetMultitenantApi(ref tenantData, GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
          {
            // All downloads share one API instance; the first failure ends the loop, and the blobs
            // gathered so far are not returned because the exception propagates.
            foreach (var blobId in blobIdentities)
            {
              // A foreach iteration variable cannot be passed by ref, so each identity is copied
              // into a local first.
              var blobIdentity = blobId;
              // Each exported blob is named after the string form of its BlobId and holds the
              // whole downloaded content.
              var blob = new Blob() { BlobName = blobIdentity.BlobId.ToString(), BlobData = cloudStorageReaderWriter.DownloadBlob(ref blobIdentity) };
              blobCollection.Add(blob);
            }
          }
        }
        else
        {
          using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetOnPremiseApi(GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
          {
            foreach (BlobIdentity blobId in blobIdentities)
            {
              var blobIdentity = blobId;
              var blob = new Blob() { BlobName = blobIdentity.BlobId.ToString(), BlobData = cloudStorageReaderWriter.DownloadBlob(ref blobIdentity) };
              blobCollection.Add(blob);
            }
          }
        }
      }
      catch (System.Exception exception1)
      {
        Logger.Log(LogMessage.BlobExportFailed, LogCategory.Error, new[] { exception1.Message });
        throw;
      }
      return blobCollection;
    }

    [SuppressMessage( "Microsoft.Naming", "CA2204", Justification = "OK here" )]
    public static byte[] ExportFile(BlobIdentity blobIdentity)
    {
          ArgumentValidator.ValidateForNotNull("blobIdentity", blobIdentity);

          try
          {
              byte[] blobData = null;

              // blobData stays null for file-system storage, so callers get null rather than an
              // exception.
              if (GlobalSettings.GetBlobStorageType != BlobStorageType.FileSystem)
              {
                  if ((ApplicationSettings.IsMultitenantDeployment) || ApplicationSettings.IsRttsMultitenantDeployment)
                  {
                      var tenantData = new TenantData(GlobalSettings.GetTenantId(), GlobalSettings.GetTenantCode(), GlobalSettings.GetEnvironmentName());
                      // Tenant and blob details are logged before the download, so they appear in
                      // the log even when the download then fails.
                      Logger.LogMessage("TenantId :" + tenantData.Id);
                      Logger.LogMessage("TenantCode :" + tenantData.Code);
                      Logger.LogMessage("TenantEnvironmentName :" + tenantData.EnvironmentName);

                      using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetMultitenantApi(ref tenantData, GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
                      {
                          Logger.LogMessage("CaptureGlobalSettings :" + GlobalSettings.GetCaptureGlobalSettings());
                          Logger.LogMessage("blobIdentity.BlobId :" + blobIdentity.BlobId);
                          Logger.LogMessage("blobIdentity.StorageId :" + blobIdentity.StorageId.ToString());
                          blobData = cloudStorageReaderWriter.DownloadBlob(ref blobIdentity);
                      }
                  }
                  else
                  {
                      using (CloudStorageApi cloudStorageReaderWriter = CloudStorageApi.GetOnPremiseApi(GlobalSettings.GetCaptureGlobalSettings(), DocumentDBConnectionString))
                      {
                          blobData = cloudStorageReaderWriter.DownloadBlob(ref blobIdentity);
                      }
                  }
              }
              return blobData;
          }
          catch (System.Exception exception1)
          {
              // The failure log here includes the blob id, which the ExportFiles log does not.
              Logger.Log(LogMessage.BlobExportFailed, LogCategory.Error, new[] { blobIdentity.BlobId.ToString(), exception1.Message });
              throw;
          }
      
    }
    private static string GetDocumentDBConnectionString()
    {
      string connectionString = null;
      // Only IsMultitenantDeployment is checked, so a deployment flagged solely as RTTS
      // multitenant uses the multitenant storage API with the connection string from the
      // configuration XML.
      if (ApplicationSettings.IsMultitenantDeployment)
      {
        connectionString = GlobalSettings.MainDBConnectionString;
        if (ApplicationSettings.IsDatabaseWindowsAuthentication)
        {
          // Replace is case-sensitive and changes every occurrence; e.g. "Database=TenantMain"
          // becomes "Database=TenantDocuments", and any other "Main" in the string changes too.
          // Without Windows authentication the main string is returned unchanged.
          connectionString = connectionString.Replace("Main", "Documents");
          return connectionString;
        }
      }
      else
      {
          // Reads the RepositoryDBConnectionString attribute of the DataLayerConfiguration
          // element; if the element or attribute is missing, the chained access throws a
          // NullReferenceException.
          connectionString = XmlHelper.GetXmlDocument(GlobalSettings.GetCEBPMConfigurationSettings()).SelectSingleNode("//CEBPM_Settings/Common_Settings/DataLayerConfiguration").Attributes["RepositoryDBConnectionString"].InnerText;
      }

      return connectionString;
    }
    #endregion
  }
}
