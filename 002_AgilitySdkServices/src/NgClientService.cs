using System;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using System.Web;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Integration.Common.Utilities;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Client;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Forms;

using CoreResource = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core;
  ///<Summary>Provides the functionality of requesting resources managed by TaldeRo.</Summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "name should start with Ng")]
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class NgClientService : DefaultSdkServiceBehavior, INgClientService
  {
    #region Public Methods

    ///<summary>Used to authenticate using the windows credentials which have been passed.</summary>
    ///<param name="logOnProtocol">Short representing the LogOn Protocol the user wishes to use when logging on i.e. Worker, WebApp.</param>
    ///<param name="unconditionalLogOn">Whether or not any existing logged on sessions are removed</param>
    ///<param name="checkForSecureSession">Whether or not to check the secure status of the session and enforce a secure redirect if required (Core service doesn't know about its SSL state).</param>
    ///<returns>The <see cref="NgClientSession"/> representing the session.</returns>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>
    public NgClientSession LogOnUsingWindowsAuthentication(short logOnProtocol,
                                                           bool unconditionalLogOn,
                                                           bool checkForSecureSession)
    {
      // The session object is created before the try so a fully converted result is returned only
      // when the core call and conversion both succeed; any failure leaves the method through the
      // fault path instead.
      var response = new NgClientSession();

      try
      {
        // Anonymous is assumed false and only switched on when no Windows identity is present or
        // it is not authenticated, so the core service still gets a chance to log the caller on.
        bool isAnonymous = false;
        // if there is no sercurity context or its not a
        // windows identity, switch to anonymous and try anyway
        if (ServiceSecurityContext.Current == null || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
        {
          // The call is not rejected here; the core service receives the anonymous flag and
          // decides whether an anonymous log-on is allowed.
          isAnonymous = true;
        }

        // The channel factory is disposed when the block ends, so each call opens and closes its
        // own connection to the core service.
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          // The short protocol value is cast straight to the LogOnProtocol enumeration without a
          // range check, so an undefined number reaches the core service as an undefined enum
          // value.
          Core.Model.Users.UserIdentity userIdentity = new Core.Model.Users.UserIdentity()
          {
            LogOnProtocol = (DalsaTix.Core.Model.Enumerations.LogOnProtocol)logOnProtocol,
            UnconditionalLogOn = unconditionalLogOn,
            UserId = OperationContext.Current.ServiceSecurityContext != null ? OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name : string.Empty
          };

          // The secure-session flag is passed through because only this layer knows how the client
          // reached it; the core service does not know its SSL state.
          Core.Model.Client.ClientIdentity clientIdentity = new Core.Model.Client.ClientIdentity()
          {
            UserIdentity = userIdentity,
            CheckForSecureSession = checkForSecureSession
          };

          // Integration mode is set after conversion because ConvertFromCoreModel fills
          // EnvironmentProperties, and setting it earlier would be overwritten.
          Core.Model.Client.NgClientSession result = coreServiceFactory.CreateChannel().LogOnUsingWindowsAuthentication(clientIdentity, isAnonymous);
          response.ConvertFromCoreModel(result);
          response.EnvironmentProperties.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
        }
      }
      catch (Exception ex)
      {
        // Every exception, including argument validation failures, is turned into a fault so WCF
        // clients receive a typed fault rather than a generic server error.
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;
    }

    ///<summary>Used to logon using user credentials i.e. username and password.</summary>
    ///<param name="userIdentityWithPassword">The user's credentials and logon options.</param>
    ///<returns>The <see cref="NgClientSession"/> representing the Session.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>        
    public NgClientSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
    {
      var response = new NgClientSession();

      try
      {
        // Validation sits inside the try so a null argument is also reported to the client as a
        // fault.
        ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);

        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();

          // The public credentials are converted to the core model before the call, since the core
          // channel only accepts core types.
          var coreUserIdentityWithPassword = userIdentityWithPassword.ConvertToCoreModel();
          var ngClientSession = service.LogOnWithPassword(coreUserIdentityWithPassword);

          response.ConvertFromCoreModel(ngClientSession);
          //Set IsIntegration flag to true if IntegrationServerMode is true else false
          response.EnvironmentProperties.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;
    }

    ///<summary>Used to logoff the session specified.</summary>
    ///<returns>The <see cref="String"/> relative "/Login.aspx" page or "Worker/Login.aspx".</returns>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>
    public string LogOff()
    {
      // Unlike the log-on methods there is no response object; the redirect path returned by the
      // core service is passed straight back.
      try
      {
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();

          // The core log-off runs first so the session cookie is cleared only after the
          // server-side session has ended; if the core call throws, the cookie is left in place.
          var result = service.LogOff();

          // The cookie is rebuilt with the same name and an expiry one day in the past, which
          // makes the browser delete its stored session id.
          HttpCookie tokenKeyCookie = CookieHelper.CreateCookie("SESSION_ID", string.Empty);
          tokenKeyCookie.HttpOnly = true;
          tokenKeyCookie.Expires = DateTime.Now.AddDays(-1d);
          tokenKeyCookie.Value = null;

          // This depends on an HTTP context, so it works only when the service runs with ASP.NET
          // compatibility enabled.
          HttpContext.Current.Response.SetCookie(tokenKeyCookie);

          return result;
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    ///<summary>Used to logon using user credentials i.e. username and password while recovering from Maintenance mode.</summary>
    ///<param name="userIdentityWithPassword">The user's credentials and logon options.</param>
    ///<returns>The <see cref="NgClientSession"/> representing the Session.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>                
    public NgClientSession RecoveryLogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
    {
      var response = new NgClientSession();

      try
      {
        // Same flow as the normal password log-on, but routed to the core recovery entry point
        // used while the system is in maintenance mode.
        ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);

        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();

          var coreUserIdentityWithPassword = userIdentityWithPassword.ConvertToCoreModel();
          var ngClientSession = service.RecoveryLogOnWithPassword(coreUserIdentityWithPassword);

          response.ConvertFromCoreModel(ngClientSession);
          //Set IsIntegration flag to true if IntegrationServerMode is true else false
          response.EnvironmentProperties.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
        }

      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }

    ///<summary>Validates the recovery mode session.</summary>
    ///<param name="recoveryModeSessionId">The recovery mode session id.</param> 
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>    
    public void ValidateRecoveryModeSession(string recoveryModeSessionId)
    {
      try
      {
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();
          // No result is returned; an invalid recovery session is signalled only by the core
          // service throwing, which surfaces to the client as a fault.
          service.ValidateRecoveryModeSession(recoveryModeSessionId);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    ///<summary>Used to validate a session against a set of ACL Domains.</summary>
    ///<param name="permissionType">Enumeration value for the required permission type e.g. 'Read'</param>
    ///<param name="aclTypes">List of <see cref="AclType"/> that define the ACLs that must be satisfied.</param>
    ///<returns>The <see cref="NgClientSession"/> representing the Session.</returns>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>    
    public NgClientSession ValidateSession(AclTypeCollection aclTypes, PermissionType permissionType)
    {
      var response = new NgClientSession();

      try
      {
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();

          // The ACL types and permission are forwarded as given, without a null check, so any
          // handling of a null list is left to the core service.
          var ngClientSession = service.ValidateSession(aclTypes, permissionType);
          response.ConvertFromCoreModel(ngClientSession);
          //Set IsIntegration flag to true if IntegrationServerMode is true else false
          response.EnvironmentProperties.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
      return response;
    }

    ///<summary>Retrieves the <see cref="ClientWorkerResource"/> corresponding to the provided resource identity.</summary>
    ///<returns>The <see cref="ClientWorkerResource"/>.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>        
    public ClientWorkerResource GetClientWorkerResource(ResourceIdentity resourceIdentity)
    {
      var response = new ClientWorkerResource();
      try
      {

        // The parameter name passed here is capitalised, so fault messages name it differently
        // from the method signature.
        ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();
          // Conversion happens inside the using block, so a conversion failure still disposes the
          // factory before the fault is raised.
          CoreResource.ResourceIdentity coreResourceIdentity = null;
          coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

          var coreManagedResource = service.GetClientWorkerResource(coreResourceIdentity);
          response.ConvertFromCoreModel(coreManagedResource);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;
    }

    ///<summary>
    /// Returns form supporting data.
    ///</summary>
    /// <param name="securityTokenFilter">Defines the relationship between users and tokens.</param>
    /// <returns>Returns Form  Supporting Data. </returns>
    public FormSupportingData GetFormSupportingData(SecurityTokenFilter securityTokenFilter)
    {
      var response = new FormSupportingData();

      try
      {
        ArgumentValidator.ValidateForNotNull("SecurityTokenFilter", securityTokenFilter);
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();
          // The variable name reads as a resource identity, but it holds the converted security
          // token filter.
          Core.Model.Security.SecurityTokenFilter coreResourceIdentity = null;
          coreResourceIdentity = securityTokenFilter.ConvertToCoreModel();

          var coreFormSupportingData = service.GetFormSupportingData(coreResourceIdentity);
          response.ConvertFromCoreModel(coreFormSupportingData);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;

    }

    ///<summary>Get all resources.</summary>
    ///<param name="sessionId">The session identifier.</param>
    ///<param name="resourceFilter">The resource filter used to retrieve resources.</param>
    ///<param name="resourceIconSettings">Specifies whether or not to include in the response, base64 encoded icons defined for the resource.</param>
    ///<param name="maxNumberToRetrieve">The max number of resources required</param>
    ///<returns>The resources.</returns>        
    public ResourceSummaryCollection GetResources(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings, int maxNumberToRetrieve)
    {
      // Both core arguments start out null so that a missing filter or icon settings object is
      // passed as null, leaving the core service to apply its defaults.
      var response = new ResourceSummaryCollection();

      CoreResource.ResourceFilter coreFilter = null;
      CoreResource.ResourceIconSettings coreResourceIconSettings = null;

      try
      {
        // Resource queries go to the core resource service rather than the client service.
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IResourceService service = coreServiceFactory.CreateChannel();

          if (resourceFilter != null)
          {
            coreFilter = resourceFilter.ConvertToCoreModel();
          }

          if (resourceIconSettings != null)
          {
            coreResourceIconSettings = resourceIconSettings.ConvertToCoreModel();
          }

          // maxNumberToRetrieve is forwarded unchecked; how zero or negative values behave is
          // decided by the core service.
          var coreResourceNameCollection = service.GetResources(sessionId, coreFilter, coreResourceIconSettings, maxNumberToRetrieve);
          response.ConvertFromCoreModel(coreResourceNameCollection);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;
    }

    ///<summary>Get the group member resources 'defined for' the specified resource.</summary>
    ///<param name="sessionId">The session identifier.</param>
    ///<param name="resourceIdentity">The group Resource  to be used.</param>
    ///<param name="maxNumberToRetrieve">The max number of resources required</param>
    ///<returns>The resources.</returns>
    ///<exception cref="ArgumentValidationException">If any parameter is null</exception>
    ///<exception cref="FaultException{T}">If there are any internal exceptions.</exception>    
    public ResourceSummaryCollection GetGroupResourceMembers(string sessionId, ResourceIdentity resourceIdentity, int maxNumberToRetrieve)
    {
      var response = new ResourceSummaryCollection();
      CoreResource.ResourceIdentity coreResourceIdentity = null;

      try
      {
        // The group identity is required here, unlike the filter in GetResources, because members
        // cannot be looked up without a group.
        ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.IResourceService service = coreServiceFactory.CreateChannel();
          coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

          var coreResourceNameCollection = service.GetGroupResourceMembers(sessionId, coreResourceIdentity, maxNumberToRetrieve);
          response.ConvertFromCoreModel(coreResourceNameCollection);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return response;
    }

    /// <summary>
    /// Save the default designer value to the database
    /// </summary>
    /// <param name="sessionId">Session Id</param>
    /// <param name="defaultDesigner">Designer to be updated in the DB</param>
    public void SaveDefaultDesigner(string sessionId, short defaultDesigner)
    {
      try
      {
        using (var coreServiceFactory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
        {
          Core.Model.Interfaces.Services.INgClientService service = coreServiceFactory.CreateChannel();
          // The designer value and session id are sent without validation; the core service owns
          // both the check and the database write.
          service.SaveDefaultDesigner(sessionId, defaultDesigner);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }
    #endregion PublicMethods
  }
}
