namespace Agility.Sdk.Services
{
  using System;
  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using DalsaTix.Common.CustomAttributes;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Authentication;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Users;
  using Agility.Sdk.Model.Interfaces.Services;
  using Agility.Sdk.Model.Users;

  using AgiServerModelFactories = DalsaTix.Core.Model.Factories;
  using CoreServiceInterfaces = DalsaTix.Core.Model.Interfaces.Services;
  using UserIdentity = DalsaTix.Core.Model.Users.UserIdentity;
  using Session = DalsaTix.Core.Model.Users.Session;

  /// <summary>
  /// It is a windows user management service
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class WindowsUserService : DefaultSdkServiceBehavior, IWindowsUserService
  {
    /// <summary>
    /// Method    :   GetWindowsUser
    /// <para>Description : Gets the authenticated windows user from the service operation context</para>
    /// </summary>
    /// <returns>Name of the authenticated windows user</returns>
    public string GetWindowsUser()
    {
      // Both a missing security context and an unauthenticated Windows identity are refused with
      // the same user error before the name is read.
      if (ServiceSecurityContext.Current == null || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
      {
        throw ExceptionHandler.CreateUserException(ErrorCode.NoUserCredentials);
      }

      // The name is read via OperationContext, while the check above used
      // ServiceSecurityContext.Current; both must refer to the same caller context.
      return OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
    }

    /// <summary>
    /// Method    :   LogOnWithWindowsAuthentication
    /// <para>Description : Logs on to TaldeRo using the Windows Authentication of the current service operation context </para>
    /// </summary>
    /// <param name="logOnProtocol">Logon protocol</param>
    /// <param name="unconditionalLogOn">Specifies unconditional logon</param>
    /// <returns>Session2 contains session object</returns>
    public Session2 LogOnWithWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn)
    {
      Session2 result = new Session2();
      try
      {
        // The check sits inside the try, so the NoUserCredentials error also passes through
        // ProcessExceptionAsFault before reaching the caller.
        if (ServiceSecurityContext.Current == null || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.NoUserCredentials);
        }

        using (AgiServerModelFactories.CoreServiceChannelFactory<CoreServiceInterfaces.IUserService> channelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
        {
          CoreServiceInterfaces.IUserService service = channelFactory.CreateChannel();
          UserIdentity userIdentity = new UserIdentity();
          // The short is cast straight to the LogOnProtocol enum; a value with no matching member
          // is not rejected here and is passed on to the core.
          userIdentity.LogOnProtocol = (LogOnProtocol)logOnProtocol;
          userIdentity.UnconditionalLogOn = unconditionalLogOn;
          // The user id is taken from the authenticated Windows identity, never from a caller
          // argument.
          userIdentity.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
          // No password or extra logon data is supplied; the remaining arguments are fixed at null
          // and false.
          Session coreModelSession = service.LogOn(userIdentity, null, false, false, null);
          result.ConvertFromCoreModel(coreModelSession);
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
