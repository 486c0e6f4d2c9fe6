/*
 * Holds WCF-hosted service classes whose public operations all follow one pattern: validate the
 * caller's session, create a fresh helper or proxy for the call, delegate, and rethrow any
 * exception as the result of ExceptionHandler.ProcessExceptionAsFault. KapowIntegrationService
 * checks sessions in two ways: GetProjects, GetRobots and InterrogateRobotComponentMethod go
 * through a user-service channel, and the QuickRPA operations use the static SessionValidator.
 * LicenseServerService forwards licensing calls to LicenseProxyHelper or ProductLicenseHelper. The
 * JobService part holds two private helpers: one writes tenant activity history for activities
 * that match a set of next nodes, and one enforces query data-access permission.
 */
namespace DalsaTix.Core.Services {

using System;

public partial class JobService : global::DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, global::DalsaTix.Core.Model.Interfaces.Services.IJobService {
  /// <summary>
  /// Collects the activities that have the given status and whose node is among
  /// results.EvaluationData.NextNodes. It then records one tenant activity history batch for them.
  /// Nothing is written when no activity matches.
  /// </summary>
  private void RecordTenantActivityHistory(global::DalsaTix.Core.Jobs.JobEvaluationResults results, global::DalsaTix.Core.Model.Activities.LiveActivityCollection liveActivities, global::DalsaTix.Core.Model.Enumerations.LiveActivityStatus activityStatus) {
    // Only matching activities go into this collection, so the history processor never sees the
    // rest of liveActivities.
    global::DalsaTix.Core.Model.Activities.LiveActivityCollection killedLiveActivities = new global::DalsaTix.Core.Model.Activities.LiveActivityCollection();
    {
      // Every activity is checked against every next node, so the cost grows with activity count
      // times node count.
      foreach (global::DalsaTix.Core.Model.Activities.LiveActivity activity in liveActivities) {
        // A node matches only when both its Id and its EmbeddedProcessCount equal the activity
        // identity's values. For example, node Id 5 with count 2 does not match an activity on
        // node 5 with count 1. Find returns null when no node satisfies the predicate, which
        // excludes the activity.
        if (activity.ActivityStatus == activityStatus && results.EvaluationData.NextNodes.Find((global::DalsaTix.Core.Model.Nodes.Node x) => {
      return x.Identity.Id == activity.Identity.NodeId && x.EmbeddedProcessCount == activity.Identity.EmbeddedProcessCount;
    }
  ) != null) {
          // Copies the display name and design-time type onto the identity object before the
          // history is written, with the type cast from DesignTimeType to NodeType.
          activity.Identity.NodeName = activity.NodeName;
          activity.Identity.NodeType = (global::DalsaTix.Core.Model.Enumerations.NodeType)activity.DesignTimeType;
          // Sets IsPendingDateTimeNull to true on each matching activity object itself, not on a
          // copy.
          activity.IsPendingDateTimeNull = true;
          killedLiveActivities.Add(activity);
        }
      }
    }
    // Skips creating the processor and the history write when nothing matched.
    if (killedLiveActivities.Count > 0) {
      global::DalsaTix.Core.Activities.TenantActivityHistoryProcessor historyProcessor = new global::DalsaTix.Core.Activities.TenantActivityHistoryProcessor();
      // Each history entry is tagged with the tenant code, machine name, deployment name and
      // environment name taken from global settings at the time of the call.
      historyProcessor.AddTenantActHistoryForActivities(killedLiveActivities, global::DalsaTix.Common.Configuration.ApplicationSettings.TenantCode, global::DalsaTix.Core.Model.GlobalSettings.MachineName, global::DalsaTix.Common.Configuration.ApplicationSettings.DeploymentName, global::DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName);
    }
  }

  /// <summary>
  /// Returns nothing. It throws a user exception when the logon user has no DataAccess permission
  /// on the query, and otherwise completes silently.
  /// </summary>
  private void GetQueryPermissionTypeForResource(string sessionId, global::DalsaTix.Core.Model.Resources.ResourceIdentity logonUser, global::DalsaTix.Core.Model.Queries.Query query) {
    // The system session bypasses the check completely, so no permission lookup is made for it.
    if (sessionId != global::DalsaTix.Core.Model.GlobalSettings.SystemSessionId) {
      global::DalsaTix.Core.Queries.QueryReader queryReader = new global::DalsaTix.Core.Queries.QueryReader();
      // A null result from GetQueryAccessPermission means no DataAccess permission exists. The
      // thrown error carries the query's name as its message argument.
      if (queryReader.GetQueryAccessPermission(query.Identity, logonUser.Id, global::DalsaTix.Core.Model.Enumerations.QueryAccessPermissionType.DataAccess) == null) {
        throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(global::DalsaTix.Common.ErrorHandling.ErrorCode.DalsaTixUserException_JobService_UserPermissionToViewQuery, (global::System.Exception)null, new object[]{query.Identity.Name});
      }
    }
  }

}

[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Kapow", Justification="OK")]
[global::System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode=global::System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
public partial class KapowIntegrationService : global::DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, global::DalsaTix.Core.Model.Interfaces.Services.IKapowIntegrationService {
  /// <summary>
  /// Lists projects for an integration site. The session is checked through the user service, and
  /// the work is then delegated to KapowIntegrationProxy.
  /// </summary>
  public global::DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentityCollection GetProjects(string sessionId, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity siteIdentity) {
    // This check sits outside the try block, so a null siteIdentity fails with the validator's
    // exception rather than one converted by ProcessExceptionAsFault.
    global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
    global::DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentityCollection serviceReturn = new global::DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentityCollection();
    try {
      // The returned Session is ignored. Only an exception thrown here stops the call before the
      // proxy is used.
      this.ValidateSession(sessionId);
      global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy proxy = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy();
      // Replaces the empty collection created above with the proxy's result.
      serviceReturn = proxy.GetProjects(sessionId, siteIdentity);
    }
    catch (global::System.Exception e) {
      // Every failure inside the try block, including session validation, leaves the service as
      // the exception returned by ProcessExceptionAsFault.
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Same flow as GetProjects, with a second required argument, projectIdentity, that is also
  /// forwarded to the proxy.
  /// </summary>
  public global::DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentityCollection GetRobots(string sessionId, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity siteIdentity, global::DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity projectIdentity) {
    global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
    global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
    // Starts as an empty collection, so the proxy's result is the only thing that replaces it.
    global::DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentityCollection serviceReturn = new global::DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentityCollection();
    try {
      this.ValidateSession(sessionId);
      global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy proxy = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy();
      serviceReturn = proxy.GetRobots(sessionId, siteIdentity, projectIdentity);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Resolves the site, picks a communication type from its settings, and asks the communicator for
  /// the robot's signature and assembly path. It then describes the robot as a CLR method, fixed
  /// type KapowRobot and method ExecuteRobot, and has DotNetController interrogate it.
  /// </summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification="Need to")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification="OK")]
  public global::DalsaTix.Core.Model.Component.ClrComponentMethod InterrogateRobotComponentMethod(string sessionId, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity siteIdentity, global::DalsaTix.Core.Model.Integration.Kapow.KapowRobotIdentity robotIdentity) {
    // Both identities are required before any remote call. A null fails outside the fault
    // conversion.
    global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
    global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
    global::DalsaTix.Core.Model.Component.ClrComponentMethod serviceReturn = new global::DalsaTix.Core.Model.Component.ClrComponentMethod();
    global::DalsaTix.Core.Model.Integration.Kapow.KapowRobotSignature signature = null;
    try {
      this.ValidateSession(sessionId);
      // The site is loaded through a separate integration-service channel whose factory is
      // disposed once GetIntegrationSite returns.
      global::DalsaTix.Core.Model.Integration.IntegrationSite site = null;
      {
        using (global::DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IIntegrationService> channelFactory = global::DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory()) {
          global::DalsaTix.Core.Model.Interfaces.Services.IIntegrationService serviceChannel = channelFactory.CreateChannel();
          site = serviceChannel.GetIntegrationSite(sessionId, siteIdentity, false);
        }
      }
      // The URL is checked against the service URL whitelist only when the site has one. An empty
      // or null URL skips the check.
      if (!string.IsNullOrEmpty(site.WebServiceUrl)) {
        global::DalsaTix.Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
      }
      // SOAP is the default and stays in use unless a matching site setting overrides it.
      global::DalsaTix.Core.Model.Enumerations.KapowCommunicationType communicationType = global::DalsaTix.Core.Model.Enumerations.KapowCommunicationType.SOAP;
      // When the site has no settings, or an empty settings collection, none of the steps below
      // run. The caller then receives the blank ClrComponentMethod created at the start.
      if (site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0) {
        // The settings collection is replaced with the one returned by
        // GetExternalStorageSiteSettings before it is searched.
        site.IntegrationSiteSettings = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy().GetExternalStorageSiteSettings(site.IntegrationSiteSettings);
        {
          // Every setting is scanned without stopping early, so if the name appears more than
          // once, the last occurrence decides the type.
          foreach (global::DalsaTix.Core.Model.Integration.IntegrationSiteSetting siteSetting in site.IntegrationSiteSettings) {
            // The setting name must match exactly, including case and spaces.
            if (siteSetting.Name == "Kapow Communication Type") {
              // Enum.Parse is case-sensitive here and throws ArgumentException for a value that
              // names no KapowCommunicationType member. That exception is turned into a fault by
              // the catch below.
              communicationType = (global::DalsaTix.Core.Model.Enumerations.KapowCommunicationType)global::System.Enum.Parse(typeof(global::DalsaTix.Core.Model.Enumerations.KapowCommunicationType), siteSetting.Value);
            }
          }
        }
        // The factory chooses the communicator implementation from the resolved communication
        // type.
        global::DalsaTix.Core.Model.Interfaces.Integration.IKapowCommunicator kapowCommunicator = global::DalsaTix.Core.Integration.Factories.KapowCommunicatorFactory.CreateCommunicator(communicationType);
        signature = kapowCommunicator.GetRobotSignature(site, robotIdentity.Project, robotIdentity);
        // The communicator must derive from KapowCommunicatorBase, or this cast throws
        // InvalidCastException. The path is built from the site, robot, signature and
        // communication type.
        string fullPath = ((global::DalsaTix.Core.Model.Integration.Kapow.KapowCommunicatorBase)(object)kapowCommunicator).GetRobotAssemblyFullPath(site, robotIdentity, signature, communicationType);
        // The component is identified by the robot assembly path with DuplicateMethodNumber 1,
        // which selects the first method named ExecuteRobot on that type.
        serviceReturn = new global::DalsaTix.Core.Model.Component.ClrComponentMethod();
        serviceReturn.ComponentId = fullPath;
        serviceReturn.TypeId = "DalsaTix.Integration.Kapow.Robot.KapowRobot";
        serviceReturn.DuplicateMethodNumber = 1;
        serviceReturn.MethodId = "ExecuteRobot";
        DotNetController dotNetController = new DotNetController();
        // The interrogated result replaces the partly filled descriptor and becomes the return
        // value.
        serviceReturn = dotNetController.InterrogateClrComponentMethod(serviceReturn);
      }
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Lists QuickRPA projects. Unlike GetProjects, it does not null-check siteIdentity first, and
  /// the session is checked through the static SessionValidator.
  /// </summary>
  public global::DalsaTix.Core.Model.QuickRPA.RPAProjectIdentityCollection GetQuickRPAProjects(string sessionId, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity siteIdentity) {
    global::DalsaTix.Core.Model.QuickRPA.RPAProjectIdentityCollection serviceReturn = null;
    try {
      // The session id is passed by ref, so the validator may reassign it. The possibly updated
      // value is what reaches the proxy.
      global::DalsaTix.Core.Users.SessionValidator.ValidateSession(ref sessionId, false, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy proxy = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy();
      // Returns the proxy's result as-is. If the proxy throws, nothing is returned and the fault
      // path runs.
      serviceReturn = proxy.GetQuickRPAProjects(sessionId, siteIdentity);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Lists QuickRPA robots for a project. inputTypeName is forwarded to the proxy unchanged.
  /// </summary>
  public global::DalsaTix.Core.Model.QuickRPA.RPARobotSummaryCollection GetQuickRpaRobots(string sessionId, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity siteIdentity, global::DalsaTix.Core.Model.QuickRPA.RPAProjectIdentity projectIdentity, string inputTypeName) {
    global::DalsaTix.Core.Model.QuickRPA.RPARobotSummaryCollection serviceReturn = null;
    try {
      global::DalsaTix.Core.Users.SessionValidator.ValidateSession(ref sessionId, false, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy proxy = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy();
      serviceReturn = proxy.GetQuickRpaRobots(sessionId, siteIdentity, projectIdentity, inputTypeName);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Fetches a QuickRPA robot signature. The process input item and the multiple-items flag are
  /// passed straight through to the proxy.
  /// </summary>
  public global::DalsaTix.Core.Model.QuickRPA.RPARobotSignature GetQuickRpaRobotSignature(string sessionId, global::DalsaTix.Core.Model.Integration.IntegrationSiteIdentity siteIdentity, global::DalsaTix.Core.Model.QuickRPA.RPAProjectIdentity projectIdentity, global::DalsaTix.Core.Model.QuickRPA.RPARobotIdentity robotIdentity, global::DalsaTix.Core.Model.Enumerations.ProcessDataObjectItem processInputDataObject, bool multipleItemsReturned) {
    global::DalsaTix.Core.Model.QuickRPA.RPARobotSignature serviceReturn = null;
    try {
      global::DalsaTix.Core.Users.SessionValidator.ValidateSession(ref sessionId, false, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy proxy = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy();
      serviceReturn = proxy.GetQuickRpaRobotSignature(sessionId, siteIdentity, projectIdentity, robotIdentity, processInputDataObject, multipleItemsReturned);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Runs an RPA node through the proxy with the given robot settings and returns the proxy's
  /// string result.
  /// </summary>
  public string ExecuteRPANode(string sessionId, global::DalsaTix.Core.Model.QuickRPA.RPARobotSettings robotSettings) {
    string serviceReturn = null;
    try {
      global::DalsaTix.Core.Users.SessionValidator.ValidateSession(ref sessionId, false, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy proxy = new global::DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy();
      serviceReturn = proxy.ExecuteRPANode(sessionId, robotSettings);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
    return serviceReturn;
  }

  /// <summary>
  /// Checks a session through a freshly created user-service channel. The factory is disposed when
  /// the using block exits, even on exception.
  /// </summary>
  private global::DalsaTix.Core.Model.Users.Session ValidateSession(string sessionId) {
    using (global::DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IUserService> channelFactory = global::DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreUserServiceChannelFactory()) {
      global::DalsaTix.Core.Model.Interfaces.Services.IUserService serviceChannel = channelFactory.CreateChannel();
      // Asks for Read permission with AclType.None and LogOnProtocol.Ntlm. Every caller in this
      // class ignores the returned session.
      return serviceChannel.ValidateSession(sessionId, false, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read, global::DalsaTix.Core.Model.Enumerations.LogOnProtocol.Ntlm, false);
    }
  }

}

[global::System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode=global::System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
public partial class LicenseServerService : global::DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, global::DalsaTix.Core.Model.Interfaces.Services.ILicenseServerService {
  /// <summary>
  /// Sets a license's name through LicenseProxyHelper after session validation.
  /// </summary>
  public void SetLicenseName(string sessionId, int licenseId, string name) {
    try {
      // Every LicenseServerService operation validates with the same arguments, passing true where
      // the Kapow operations pass false. The session id may be reassigned by ref.
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      // A new helper is created for each call. No helper instance is shared between operations or
      // requests.
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      licenseHelper.SetLicenseName(licenseId, name);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Releases a feature license. host, debugName, licenseId and licenseServerKey are forwarded
  /// unchanged.
  /// </summary>
  public void ReleaseFeatureLicense(string sessionId, string host, string debugName, int licenseId, long licenseServerKey) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      licenseHelper.ReleaseFeatureLicense(host, debugName, licenseId, licenseServerKey);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Forwards a ping for the given host and key to the helper. Nothing is returned to the caller.
  /// </summary>
  public void Ping(string sessionId, string host, string debugName, long licenseServerKey) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      licenseHelper.Ping(host, debugName, licenseServerKey);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Forwards a client dispose notice for the host and key.
  /// </summary>
  public void ClientDispose(string sessionId, string host, string debugName, long licenseServerKey) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      licenseHelper.ClientDispose(host, debugName, licenseServerKey);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Requests a feature license and returns the helper's LicenseServerDetails. The challenge value
  /// is passed through untouched.
  /// </summary>
  public global::DalsaTix.Core.Model.Licensing.LicenseServerDetails RequestFeatureLicense(string sessionId, string host, string debugName, int licenseId, int challenge, long licenseServerKey) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      return licenseHelper.RequestFeatureLicense(host, debugName, licenseId, challenge, licenseServerKey);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Requests unitsRequested units of a shared feature license, with challenge and key forwarded as
  /// given.
  /// </summary>
  public global::DalsaTix.Core.Model.Licensing.SharedLicenseDetails RequestSharedFeatureLicenses(string sessionId, string host, string debugName, int licenseId, long unitsRequested, int challenge, long licenseServerKey) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      return licenseHelper.RequestSharedFeatureLicenses(host, debugName, licenseId, unitsRequested, challenge, licenseServerKey);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Uses volume license units with rollover. transactionId and cachedVolumeData are passed to the
  /// helper without inspection.
  /// </summary>
  public global::DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails UseVolumeLicenseWithRollover(string sessionId, string host, string debugName, int licenseId, long units, int challenge, long licenseServerKey, long transactionId, string cachedVolumeData) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      return licenseHelper.UseVolumeLicenseWithRollover(host, debugName, licenseId, units, challenge, licenseServerKey, transactionId, cachedVolumeData);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Returns server info from the helper's GetServerInfo.
  /// </summary>
  public global::DalsaTix.Core.Model.Licensing.LicenseServerInfo GetServerInfo(string sessionId, bool checkServerAvailability) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      // The second argument is always false from this operation, so callers cannot change it here.
      return licenseHelper.GetServerInfo(checkServerAvailability, false);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Same as GetServerInfo but calls the helper's GetServerInfo2. getExpiredLicenses defaults to
  /// false when callers omit it.
  /// </summary>
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="OK")]
  public global::DalsaTix.Core.Model.Licensing.LicenseServerInfo GetServerInfo2(string sessionId, bool checkServerAvailability, bool getExpiredLicenses = false) {
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      global::DalsaTix.Core.Licensing.LicenseProxyHelper licenseHelper = new global::DalsaTix.Core.Licensing.LicenseProxyHelper();
      // Both flags go to the helper exactly as received.
      return licenseHelper.GetServerInfo2(checkServerAvailability, getExpiredLicenses);
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

  /// <summary>
  /// Runs the license monitoring task: volume escalations first, then expiration escalations.
  /// </summary>
  public void RunLicenseMonitoringSystemTask(string sessionId) {
    // The helper is constructed before the try block, so an exception from its constructor is not
    // converted by ProcessExceptionAsFault.
    global::DalsaTix.Core.Licensing.ProductLicenseHelper licenseHelper = new global::DalsaTix.Core.Licensing.ProductLicenseHelper();
    try {
      global::DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId, true, global::DalsaTix.Core.Model.Enumerations.AclType.None, global::DalsaTix.Core.Model.Enumerations.PermissionType.Read);
      // If volume escalation processing throws, expiration escalations are not processed in that
      // run.
      licenseHelper.ProcessLicenseVolumeEscalations();
      licenseHelper.ProcessLicenseExpirationEscalations();
    }
    catch (global::System.Exception e) {
      throw global::DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(e, true);
    }
  }

}

public partial class JobService {
  /// <summary>
  /// Parameterless constructor with no body, so creating a JobService sets up no state.
  /// </summary>
  public JobService() {
  }

}
}// namespace DalsaTix.Core.Services
