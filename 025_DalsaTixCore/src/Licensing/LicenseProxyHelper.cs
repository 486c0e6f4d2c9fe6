/*
 * Wraps the calls on SALicClientProxy that name, request, release and ping feature licences and
 * that read server information, and turns the proxy's ref and out results into model objects. The
 * request methods pass challenge and licenseServerKey by ref. The values the proxy writes back are
 * copied into a LicenseServerDetails for the caller. The two server-info methods differ only in
 * the info version they ask for, and both hand all sixteen results to PopulateLicenseServerInfo.
 * That method keeps the date, the licences and the names, each as either data or an exception.
 * Exceptions from the proxy reach the caller unchanged.
 */
namespace DalsaTix.Core.Licensing
{
  using System;
  using System.Collections.Generic;
  using System.ServiceModel;
  using DalsaTix.Core.Model.Licensing;
  using Galtarix.SAL.Client;

  /// <summary>
  /// Represents the LicenseProxyHelper class.
  /// </summary>
  public partial class LicenseProxyHelper
  {
    /// <summary>
    /// Passes the id and name straight to the proxy with no checks here, so a null or empty name
    /// goes through as given.
    /// </summary>
    public void SetLicenseName(int licenseId, string name)
    {
      try
      {
        SALicClientProxy.SetLicenseName(licenseId, name);
      }
      catch
      {
        // The bare throw rethrows whatever the proxy raised and keeps its original stack trace, so
        // callers see the proxy's own exception types; the same pattern holds in every method
        // below.
        throw;
      }   
    }
    /// <summary>
    /// Hands the licence back through the proxy. licenseServerKey goes by value here, so unlike
    /// RequestFeatureLicense no updated key comes back.
    /// </summary>
    public void ReleaseFeatureLicense(string host, string debugName, int licenseId, long licenseServerKey)
    {
      try
      {       
        SALicClientProxy.ReleaseFeatureLicense(host, debugName, licenseId, licenseServerKey);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Forwards a ping for this host and key. The method returns nothing, so the only outcome
    /// visible to the caller is whether the proxy throws.
    /// </summary>
    public void Ping(string host, string debugName, long licenseServerKey)
    {
      try
      {
        SALicClientProxy.Ping(host, debugName, licenseServerKey);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Ends the client's session with the proxy for this host and key; as with Ping, nothing comes
    /// back apart from a possible exception.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "host", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "licenseServerKey", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
    public void ClientDispose(string host, string debugName, long licenseServerKey)
    {
      try
      {
        SALicClientProxy.ClientDispose(host, debugName, licenseServerKey);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Returns the challenge and licenseServerKey as the proxy left them after the ref call. The
    /// caller's own variables stay unchanged, because these parameters are local copies.
    /// </summary>
    public LicenseServerDetails RequestFeatureLicense(string host, string debugName, int licenseId, int challenge, long licenseServerKey)
    {
      // Created before the call so that there is an object to return; if the proxy throws, it is
      // discarded and the exception propagates.
      LicenseServerDetails details = new LicenseServerDetails();
      try
      {
        SALicClientProxy.RequestFeatureLicense(host, debugName, licenseId, ref challenge, ref licenseServerKey);
        // These are the values written back through ref, not the ones passed in. For example, a
        // challenge of 5 passed in comes back as whatever the proxy set, or as 5 if the proxy left
        // it alone.
        details.LicenseServerKey = licenseServerKey;
        details.Challenge = challenge;
      }
      catch
      {
        throw;
      }
      return details;
    }

    /// <summary>
    /// Asks the proxy for unitsRequested shared units. The proxy's return value becomes
    /// SharedLicenseCount, and the reserve id and remaining units come from out parameters.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "host", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "licenseServerKey", Justification = "ok")]
    public SharedLicenseDetails RequestSharedFeatureLicenses(string host, string debugName, int licenseId, long unitsRequested, int challenge, long licenseServerKey)
    {
      SharedLicenseDetails details = new SharedLicenseDetails();
      try
      {        
        // The proxy must assign these out locals before it returns, so the details object is
        // filled only after a successful call.
        int reserveId;
        long reserveUnitsRemaining;
        details.SharedLicenseCount = SALicClientProxy.RequestSharedFeatureLicenses(host, debugName, licenseId, unitsRequested, ref challenge, out reserveId, out reserveUnitsRemaining, ref licenseServerKey);
        details.ReserveId = reserveId;
        details.ReserveUnitsRemaining = reserveUnitsRemaining;
        // A fresh LicenseServerDetails carries the updated challenge and key, in the same shape
        // that RequestFeatureLicense returns.
        details.LicenseServerDetail = new LicenseServerDetails();
        details.LicenseServerDetail.LicenseServerKey = licenseServerKey;
        details.LicenseServerDetail.Challenge = challenge;
      }
      catch
      {
        throw;
      }
      return details;
    }

    /// <summary>
    /// Uses up units of a volume licence. Besides the count the proxy returns, it yields a rollover
    /// id and rollover units, the updated challenge and key, and cachedVolumeData, which goes by
    /// ref and may be replaced by the proxy; transactionId goes in by value only.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "cachedVolumeData", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "transactionId", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "host", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "licenseServerKey", Justification = "ok")]
    public VolumeLicenseRolloverDetails UseVolumeLicenseWithRollover(string host, string debugName, int licenseId, long units, int challenge, long licenseServerKey, long transactionId, string cachedVolumeData)
    {
      VolumeLicenseRolloverDetails details = new VolumeLicenseRolloverDetails();
      try
      {
        int rolloverid;
        long rolloverUnits;
        details.VolumeLicenseCount = SALicClientProxy.UseVolumeLicenseWithRollover(host, debugName, licenseId, units, out rolloverid, out rolloverUnits, ref challenge, ref licenseServerKey, transactionId, ref cachedVolumeData);
        details.RolloverId = rolloverid;
        details.RolloverUnits = rolloverUnits;
        details.LicenseServerDetail = new LicenseServerDetails();
        details.LicenseServerDetail.LicenseServerKey = licenseServerKey;
        details.LicenseServerDetail.Challenge = challenge;
        // Holds the value after the ref call, so the returned details carry what the proxy wrote
        // back, while the caller's own string stays untouched.
        details.CachedVolumeData = cachedVolumeData;       
      }
      catch
      {
        throw;
      }
      return details;
    }

    /// <summary>
    /// Requests server information at SALClientLicenseInfoVersion_2. getExpiredLicenses is not sent
    /// to the proxy; it is only passed on to PopulateLicenseServerInfo for building the licence
    /// list.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "checkServerAvailability", Justification = "ok")]
    public LicenseServerInfo GetServerInfo(bool checkServerAvailability, bool getExpiredLicenses = false)
    {
      LicenseServerInfo data = new LicenseServerInfo();
      try
      {
        // Each result carries its own Data and Exception, and PopulateLicenseServerInfo checks
        // these separately for each field it keeps.
        Galtarix.SAL.Inf.ServerData<DateTime> serverTime;
        Galtarix.SAL.Inf.ServerData<int> volumeLicensePoolAvailable;
        Galtarix.SAL.Inf.ServerData<bool> multiModeAcquireOk;
        Galtarix.SAL.Inf.ServerData<int> multiUsageClientsInList;
        Galtarix.SAL.Inf.ServerData<string> serverId;
        Galtarix.SAL.Inf.ServerData<string> serverVersion;
        Galtarix.SAL.Inf.ServerData<string> dataSource;
        Galtarix.SAL.Inf.ServerData<string> sentinelHasp;
        Galtarix.SAL.Inf.ServerData<int> serverPort;
        Galtarix.SAL.Inf.ServerData<List<SALicClientInfo>> licenseClientList;
        Galtarix.SAL.Inf.ServerData<Dictionary<int, string>> perpetualLicenseNameList;
        Galtarix.SAL.Inf.ServerData<string> leaseTypeString;
        Galtarix.SAL.Inf.ServerData<int> idleTimeOut;
        Galtarix.SAL.Inf.ServerData<List<string>> serverConfigurationMessageList;
        Galtarix.SAL.Inf.ServerData<string> sentinelActivation;
        // Filled by the proxy as an out value and stored unchanged as BackgroundException, apart
        // from the per-field exceptions.
        Exception serverInfoGetServerInfoCatch;

        // The arguments are positional and must match the proxy's order. The exception is twelfth,
        // after perpetualLicenseNameList, not last, and the last two arguments are inputs.
        SALicClientProxy.GetServerInfo(out serverTime,
                                            out volumeLicensePoolAvailable,
                                            out multiModeAcquireOk,
                                            out multiUsageClientsInList,
                                            out serverId,
                                            out serverVersion,
                                            out dataSource,
                                            out sentinelHasp,
                                            out serverPort,
                                            out licenseClientList,
                                            out perpetualLicenseNameList,
                                            out serverInfoGetServerInfoCatch,
                                            out leaseTypeString,
                                            out idleTimeOut,
                                            out serverConfigurationMessageList,
                                            out sentinelActivation,
                                            checkServerAvailability,
                                            SALClientLicenseInfoVersion.SALClientLicenseInfoVersion_2);

        data = PopulateLicenseServerInfo(serverTime, volumeLicensePoolAvailable, multiModeAcquireOk, 
          multiUsageClientsInList, serverId, serverVersion, dataSource, sentinelHasp, serverPort, 
          licenseClientList, perpetualLicenseNameList, leaseTypeString, idleTimeOut, serverConfigurationMessageList, sentinelActivation, serverInfoGetServerInfoCatch, getExpiredLicenses);
      }
      catch
      {
        throw;
      }
      return data;
    }

    /// <summary>
    /// Same as GetServerInfo except that it asks the proxy for SALClientLicenseInfoVersion_3. The
    /// mapping is shared, but the proxy call is written out in both methods, so a change to its
    /// argument list must be made in each.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "checkServerAvailability", Justification = "ok")]
    public LicenseServerInfo GetServerInfo2(bool checkServerAvailability, bool getExpiredLicenses = false)
    {
      LicenseServerInfo data = new LicenseServerInfo();
      try
      {
        Galtarix.SAL.Inf.ServerData<DateTime> serverTime;
        Galtarix.SAL.Inf.ServerData<int> volumeLicensePoolAvailable;
        Galtarix.SAL.Inf.ServerData<bool> multiModeAcquireOk;
        Galtarix.SAL.Inf.ServerData<int> multiUsageClientsInList;
        Galtarix.SAL.Inf.ServerData<string> serverId;
        Galtarix.SAL.Inf.ServerData<string> serverVersion;
        Galtarix.SAL.Inf.ServerData<string> dataSource;
        Galtarix.SAL.Inf.ServerData<string> sentinelHasp;
        Galtarix.SAL.Inf.ServerData<int> serverPort;
        Galtarix.SAL.Inf.ServerData<List<SALicClientInfo>> licenseClientList;
        Galtarix.SAL.Inf.ServerData<Dictionary<int, string>> perpetualLicenseNameList;
        Galtarix.SAL.Inf.ServerData<string> leaseTypeString;
        Galtarix.SAL.Inf.ServerData<int> idleTimeOut;
        Galtarix.SAL.Inf.ServerData<List<string>> serverConfigurationMessageList;
        Galtarix.SAL.Inf.ServerData<string> sentinelActivation;
        Exception serverInfoGetServerInfoCatch;

        SALicClientProxy.GetServerInfo(out serverTime,
                                            out volumeLicensePoolAvailable,
                                            out multiModeAcquireOk,
                                            out multiUsageClientsInList,
                                            out serverId,
                                            out serverVersion,
                                            out dataSource,
                                            out sentinelHasp,
                                            out serverPort,
                                            out licenseClientList,
                                            out perpetualLicenseNameList,
                                            out serverInfoGetServerInfoCatch,
                                            out leaseTypeString,
                                            out idleTimeOut,
                                            out serverConfigurationMessageList,
                                            out sentinelActivation,
                                            checkServerAvailability,
                                            SALClientLicenseInfoVersion.SALClientLicenseInfoVersion_3);

        data = PopulateLicenseServerInfo(serverTime, volumeLicensePoolAvailable, multiModeAcquireOk,
          multiUsageClientsInList, serverId, serverVersion, dataSource, sentinelHasp, serverPort,
          licenseClientList, perpetualLicenseNameList, leaseTypeString, idleTimeOut, serverConfigurationMessageList, sentinelActivation, serverInfoGetServerInfoCatch, getExpiredLicenses);
      }
      catch
      {
        throw;
      }
      return data;
    }

    /// <summary>
    /// Carries what the licence server answered into the model's server info: its date, the
    /// licences (through the product helper's rule for expired licences), their names and the
    /// caught exception. The other server fields (pool, modes, id, data source, port, lease, idle
    /// time, messages, activation) have no counterpart in the model.
    /// </summary>
    private LicenseServerInfo PopulateLicenseServerInfo(Galtarix.SAL.Inf.ServerData<DateTime> serverTime, Galtarix.SAL.Inf.ServerData<int> volumeLicensePoolAvailable,
      Galtarix.SAL.Inf.ServerData<bool> multiModeAcquireOk, Galtarix.SAL.Inf.ServerData<int> multiUsageClientsInList, Galtarix.SAL.Inf.ServerData<string> serverId,
      Galtarix.SAL.Inf.ServerData<string> serverVersion, Galtarix.SAL.Inf.ServerData<string> dataSource, Galtarix.SAL.Inf.ServerData<string> sentinelHasp,
      Galtarix.SAL.Inf.ServerData<int> serverPort, Galtarix.SAL.Inf.ServerData<List<SALicClientInfo>> licenseClientList,
      Galtarix.SAL.Inf.ServerData<Dictionary<int, string>> perpetualLicenseNameList, Galtarix.SAL.Inf.ServerData<string> leaseTypeString,
      Galtarix.SAL.Inf.ServerData<int> idleTimeOut, Galtarix.SAL.Inf.ServerData<List<string>> serverConfigurationMessageList,
      Galtarix.SAL.Inf.ServerData<string> sentinelActivation, Exception serverInfoGetServerInfoCatch, bool getExpiredLicenses)
    {
      // A new object is built here, so the instance the caller created before its try block is
      // replaced, not filled in.
      LicenseServerInfo data = new LicenseServerInfo();
      // Stored even when null, so a null BackgroundException means the proxy handed back no
      // exception.
      data.BackgroundException = serverInfoGetServerInfoCatch;
      // Three cases. With no wrapper, both date fields keep their defaults; a wrapper without an
      // exception sets ServerDate; a wrapper with an exception sets only ServerDateException.
      if (serverTime != null && serverTime.Exception == null)
      {
        data.ServerDate = serverTime.Data;
      }
      else if (serverTime != null)
      {
        data.ServerDateException = serverTime.Exception;
      }

      // Data must also be non-null here. A wrapper with neither an exception nor data falls into
      // the else branch, which records a null LicensesInformationException and leaves
      // LicensesInformation unset.
      if (licenseClientList != null && licenseClientList.Exception == null && licenseClientList.Data != null)
      {
        List<LicenseClientInfo> licenses = new List<LicenseClientInfo>();
        // One helper serves the whole loop. PopulateLicenseClientInfo adds to the shared licenses
        // list itself and receives getExpiredLicenses for every entry.
        ProductLicenseHelper productLicenseHelper = new ProductLicenseHelper();
        foreach (SALicClientInfo licenseInfo in licenseClientList.Data)
        {
          productLicenseHelper.PopulateLicenseClientInfo(licenseInfo, licenses, getExpiredLicenses);
        }

        // An empty server list still yields an empty, non-null LicensesInformation.
        data.LicensesInformation = licenses;
      }
      else if (licenseClientList != null)
      {
        data.LicensesInformationException = licenseClientList.Exception;
      }

      // Unlike the licence list, null Data is accepted here, so LicenseNames can end up null with
      // no exception recorded.
      if (perpetualLicenseNameList != null && perpetualLicenseNameList.Exception == null)
      {
        data.LicenseNames = perpetualLicenseNameList.Data;
      }
      else if (perpetualLicenseNameList != null)
      {
        data.LicenseNamesException = perpetualLicenseNameList.Exception;
      }

      return data;
    }
  }
}
