#define CODE_ANALYSIS

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.AIProxyServices;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Component;
using Agility.Sdk.Model.DeploymentSchedules;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Server.TextCodes;
using System;
using System.Diagnostics.CodeAnalysis;

using Agility.Sdk.Model.CloudExtract;

#nullable disable
namespace Agility.Sdk.Services
{
  public partial class ServerService : DefaultSdkServiceBehavior, IServerService
  {
    /// <summary>
    /// Returns one text code looked up by its ID; a null textCodeID is rejected before any channel
    /// is opened.
    /// </summary>
    public TextCode GetTextCode(string sessionId, string textCodeID)
    {
      // The result object exists before the try, but it is only ever returned from inside the
      // using block, because the catch always throws.
      TextCode textCode = new TextCode();
      try
      {
        // Validation sits inside the try, so a null ID reaches the caller as the processed fault
        // from the catch rather than as the validator's raw exception.
        ArgumentValidator.ValidateForNotNull(nameof (textCodeID), (object) textCodeID);
        // The factory is disposed when the using block exits, including on the early return below,
        // so nothing is reused between calls.
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Server.TextCodes.TextCode fromCoreModel = serverServiceChannelFactory.CreateChannel().GetTextCode(sessionId, textCodeID);
          textCode.ConvertFromCoreModel(fromCoreModel);
          return textCode;
        }
      }
      catch (Exception ex)
      {
        // The throw uses whatever ProcessExceptionAsFault returns, so the original exception only
        // reaches the caller in whatever form that call gives it.
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// The filter is optional, and a null filter is passed to the core call as null.
    /// </summary>
    public TextCodeCollection GetTextCodes(string sessionId, TextCodeFilter textCodeFilter)
    {
      TextCodeCollection sdkModel = new TextCodeCollection();
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel = serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Server.TextCodes.TextCodeFilter textCodeFilter1 =  null;
          // The null check is needed because calling ConvertToCoreModel on a null filter would
          // throw a NullReferenceException instead of querying without a filter.
          if (textCodeFilter != null)
            textCodeFilter1 = textCodeFilter.ConvertToCoreModel();
          // The core result is converted below without a null check.
          DalsaTix.Core.Model.Server.TextCodes.TextCodeCollection fromCoreModel = channel.GetTextCodes(sessionId, textCodeFilter1);
          ((Agility.Sdk.Model.BaseCollection<Agility.Sdk.Model.Server.TextCodes.TextCode, DalsaTix.Core.Model.Server.TextCodes.TextCode>) sdkModel).ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Server.TextCodes.TextCode>) fromCoreModel);
          // The casts to the BaseCollection types pick the base class's generic
          // ConvertFromCoreModel, which maps the core text code collection into the SDK
          // collection.
          return sdkModel;
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Sends an SDK text code to the core service; textCode must be non-null, and overwrite is
    /// passed through unchanged, so its effect depends on the core service.
    /// </summary>
    public void UpdateTextCode(string sessionId, Agility.Sdk.Model.Server.TextCodes.TextCode textCode, bool overwrite)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (textCode), (object) textCode);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Server.TextCodes.TextCode external = new DalsaTix.Core.Model.Server.TextCodes.TextCode();
          // Only this converted copy is sent to the core service.
          DalsaTix.Core.Model.Server.TextCodes.TextCode textCode1 = textCode.ConvertToCoreModel();
          factory.CreateChannel().UpdateTextCode(sessionId, textCode1, overwrite);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Lists message connector pool identities; this method takes no argument other than the
    /// session ID.
    /// </summary>
    public MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities(
      string sessionId)
    {
      MessageConnectorPoolIdentityCollection sdkModel = new MessageConnectorPoolIdentityCollection();
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentityCollection identityCollection = serverServiceChannelFactory.CreateChannel().GetMessageConnectorPoolIdentities(sessionId);
          // When the core service returns null, the empty collection created above is returned, so
          // callers get an empty collection, never null.
          if (identityCollection != null)
            ((Agility.Sdk.Model.BaseCollection<Agility.Sdk.Model.Capture.Import.MessageConnectorPoolIdentity, DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentity>) sdkModel).ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentity>) identityCollection);
        }
        // The return comes after the using block, so the factory is already disposed when the
        // collection is handed back.
        return sdkModel;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Tests an import message connector through the import integration service rather than the
    /// server service; the connector must be non-null.
    /// </summary>
    public void TestMessageConnector(
      string sessionId,
      ImportMessageConnector importMessageConnector,
      short connectionMode)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (importMessageConnector), (object) importMessageConnector);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService channel = factory.CreateChannel();
          DalsaTix.Core.Model.Capture.Import.ImportMessageConnector messageConnector = importMessageConnector.ConvertToCoreModel();
          // The short is widened to int and then cast to the enum with no range check, so any
          // value is accepted; for example, 7 becomes enum value 7 whether or not that value is
          // defined.
          int connectionMode1 = (int) connectionMode;
          // The last argument is always true here, so SDK callers cannot choose its value.
          channel.TestMessageConnector(sessionId, messageConnector, (DalsaTix.Core.Model.Enumerations.ImportConnectorConnectionMode) connectionMode1, true);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Returns station license usage for a required filter. The result is returned after the try,
    /// once the using block has disposed the factory.
    /// </summary>
    public StationLicenseUsage GetStationLicenseUsage(
      string sessionId,
      Agility.Sdk.Model.Server.LicenseUsageFilter licenseUsageFilter)
    {
      StationLicenseUsage forSessionId = new StationLicenseUsage();
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (licenseUsageFilter), (object) licenseUsageFilter);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel = serverServiceChannelFactory.CreateChannel();
          // The filter is converted only after the null check above, so ConvertToCoreModel never
          // runs on a null filter.
          DalsaTix.Core.Model.Server.LicenseUsageFilter coreModel = licenseUsageFilter.ConvertToCoreModel();
          DalsaTix.Core.Model.Server.StationLicenseUsage stationLicenseUsage = channel.GetStationLicenseUsage(sessionId, coreModel);
          forSessionId.ConvertFromCoreModel(stationLicenseUsage);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return forSessionId;
    }

    /// <summary>
    /// Same flow as GetStationLicenseUsage, but it calls the core volume license usage operation
    /// and fills a VolumeLicenseUsage.
    /// </summary>
    public VolumeLicenseUsage GetVolumeLicenseUsage(
      string sessionId,
      Agility.Sdk.Model.Server.LicenseUsageFilter licenseUsageFilter)
    {
      VolumeLicenseUsage forSessionId = new VolumeLicenseUsage();
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (licenseUsageFilter), (object) licenseUsageFilter);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel = serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Server.LicenseUsageFilter coreModel = licenseUsageFilter.ConvertToCoreModel();
          DalsaTix.Core.Model.Server.VolumeLicenseUsage volumeLicenseUsage = channel.GetVolumeLicenseUsage(sessionId, coreModel);
          forSessionId.ConvertFromCoreModel(volumeLicenseUsage);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return forSessionId;
    }

    /// <summary>
    /// Saves custom secure storage processes; the argument must be non-null, and nothing is
    /// returned.
    /// </summary>
    public void SaveCustomSecurityStorageSettings(
      string sessionId,
      Agility.Sdk.Model.Server.CustomSecureStorageProcesses customSecureStorageProcesses)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (customSecureStorageProcesses), (object) customSecureStorageProcesses);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel = serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Server.CustomSecureStorageProcesses processes = customSecureStorageProcesses.ConvertToCoreModel();
          channel.SaveCustomSecurityStorageSettings(sessionId, processes);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Returns whatever string the core service returns. The initial empty string is always
    /// replaced on success, and on failure the catch throws instead of returning it.
    /// </summary>
    public string GetHelpURL(string sessionId)
    {
      string helpUrl = string.Empty;
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
          helpUrl = serverServiceChannelFactory.CreateChannel().GetHelpURL(sessionId);
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return helpUrl;
    }

    /// <summary>
    /// Returns the core value straight from inside the using block; the factory is disposed as the
    /// return leaves the block.
    /// </summary>
    public string GetKCMDesignerURL(string sessionId)
    {
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
          return serverServiceChannelFactory.CreateChannel().GetKCMDesignerURL(sessionId);
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// The attribute only has effect because CODE_ANALYSIS is defined at the top of the file.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Methed should return two primitive types")]
    public DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(
      string sessionId,
      JobScheduleIdentity jobScheduleIdentity)
    {
      // This method requires a non-null job schedule identity, converts it to the core model, and
      // returns the SDK collection of history entries.
      DeploymentScheduleHistoryCollection sdkModel = new DeploymentScheduleHistoryCollection();
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (jobScheduleIdentity), (object) jobScheduleIdentity);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel = serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity1 = jobScheduleIdentity.ConvertToCoreModel();
          // The casts below choose the BaseCollection conversion overload, in the same way as in
          // GetTextCodes.
          DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistoryCollection fromCoreModel = channel.GetDeploymentScheduleHistory(sessionId, jobScheduleIdentity1);
          ((Agility.Sdk.Model.BaseCollection<Agility.Sdk.Model.DeploymentSchedules.DeploymentScheduleHistory, DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory>) sdkModel).ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.DeploymentSchedules.DeploymentScheduleHistory>) fromCoreModel);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      // The collection is returned after the try, once the factory has been disposed.
      return sdkModel;
    }

    /// <summary>
    /// Gets cloud extract information. refreshKey is passed to the core call unchanged, so this
    /// method itself never acts on it.
    /// </summary>
    public Agility.Sdk.Model.CloudExtract.CloudExtractInfo GetCloudExtractInfo(string sessionId, bool refreshKey)
    {
      CloudExtractInfo forSessionId = new CloudExtractInfo();
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel =  serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.CloudExtract.CloudExtractInfo cloudExtractInfo =  channel.GetCloudExtractInfo(sessionId, refreshKey);
          // The result from the core service is converted into the new SDK object, which is
          // returned below.
          forSessionId.ConvertFromCoreModel(cloudExtractInfo);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return forSessionId;
    }

    /// <summary>
    /// Sends only the boolean flag to the core service; there is no SDK model to convert.
    /// </summary>
    public void UpdateUseSecurityKeyForResourcePasswords(
      string sessionId,
      bool useSecurityKeyForResourcePasswords)
    {
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
          serverServiceChannelFactory.CreateChannel().UpdateUseSecurityKeyForResourcePasswords(sessionId, useSecurityKeyForResourcePasswords);
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Returns the core service's boolean as is; failures surface as the processed exception, not
    /// as false.
    /// </summary>
    public bool DoesSecurityKeyExist(string sessionId)
    {
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
          return serverServiceChannelFactory.CreateChannel().DoesSecurityKeyExist(sessionId);
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// The method identity must be non-null because it is converted to the core model inline in the
    /// call below.
    /// </summary>
    public JsonPayload GenerateSdkJsonPayload(
      string sessionId,
      Agility.Sdk.Model.Component.DotNetMethodIdentity dotNetMethodIdentity)
    {
      JsonPayload forSessionId = new JsonPayload();
      try
      {
        ArgumentValidator.ValidateForNotNull(nameof (dotNetMethodIdentity), (object) dotNetMethodIdentity);
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel = serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Server.JsonPayload jsonPayload = channel.GenerateSdkJsonPayload(sessionId, dotNetMethodIdentity.ConvertToCoreModel());
          // The core JSON payload is converted into the SDK JsonPayload that was created before
          // the try.
          forSessionId.ConvertFromCoreModel(jsonPayload);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return forSessionId;
    }

    /// <summary>
    /// The certificate string and password are passed to the core service without any local check.
    /// Because the method returns nothing, success is shown only by returning normally, and any
    /// exception from the core call is rethrown through ProcessExceptionAsFault.
    /// </summary>
    public void ValidateCertificate(
      string sessionId,
      string base64Cert,
      string certPassword)
    {
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
          serverServiceChannelFactory.CreateChannel().ValidateCertificate(sessionId, base64Cert, certPassword);
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Takes the same certificate inputs as ValidateCertificate, with no local validation, and
    /// returns the core service's summary converted into a CertificateSummary.
    /// </summary>
    public CertificateSummary GetCertificateDetails(
      string sessionId,
      string base64Cert,
      string certPassword)
    {
      CertificateSummary forSessionId = new CertificateSummary();
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.Interfaces.Services.IServerService channel =  serverServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Server.CertificateSummary certificateDetails =  channel.GetCertificateDetails(sessionId, base64Cert, certPassword);
          forSessionId.ConvertFromCoreModel(certificateDetails);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return forSessionId;
    }

    /// <summary>
    /// Only generateNewAPIKey comes from the caller; the two further booleans in the core call
    /// below are always true and false.
    /// </summary>
    public AIProxyServiceInfo GetAIProxyServiceInfo(
      string sessionId,
      bool generateNewAPIKey)
    {
      AIProxyServiceInfo forSessionId = new AIProxyServiceInfo();
      try
      {
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
          DalsaTix.Core.Model.AIProxyServices.AIProxyServiceInfo aiProxyServiceInfo = serverServiceChannelFactory.CreateChannel().GetAIProxyServiceInfo(sessionId, generateNewAPIKey, true, false);
          // The core information is converted into the SDK object, which is returned after the
          // factory has been disposed.
          forSessionId.ConvertFromCoreModel(aiProxyServiceInfo);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return forSessionId;
    }
  }
}
