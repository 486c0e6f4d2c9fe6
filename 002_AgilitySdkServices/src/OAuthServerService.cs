/*
 * Exposes OAuth server and OAuth client management as an SDK service by forwarding each call to a
 * core OAuth service over a channel. Every method follows the same path: check required arguments,
 * open a fresh channel factory, convert SDK model objects to their core counterparts, call the
 * matching core operation with the caller's session id, and convert any core result back into an
 * SDK object. The factory exists only for one call and is disposed when its using block ends, so
 * calls share no channel or state. Any exception, including a failed argument check, is passed to
 * ExceptionHandler.ProcessExceptionAsFault and the value it returns is thrown.
 */
using System;
using System.ServiceModel.Activation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Search;

namespace Agility.Sdk.Services
{
  /// <summary>
  /// Lets the service run under ASP.NET compatibility mode when the host turns it on, without
  /// requiring that mode.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class OAuthServerService : DefaultSdkServiceBehavior, IOAuthServerService
  {
    #region IOAuthServerService Members

    /// <summary>
    /// Returns the servers matching filter. A null filter is replaced by an empty core
    /// SearchTextFilter so the core call never receives null, and the SDK collection is filled from
    /// the core collection before it is returned.
    /// </summary>
    public OAuthServerSummaryCollection GetOAuthServers(string sessionId, SearchTextFilter filter)
    {
      var result = new OAuthServerSummaryCollection();
      DalsaTix.Core.Model.OAuthServer.OAuthServerSummaryCollection coreResult = null;

      try
      {
        // A new factory is built on each call and disposed at the end of the block, and the
        // channel created from it serves this one core call only.
        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          var coreFilter = filter != null ? filter.ConvertToCoreModel() : new DalsaTix.Core.Model.Search.SearchTextFilter();

          coreResult = channel.GetOAuthServers(sessionId, coreFilter);

          result.ConvertFromCoreModel(coreResult);
        }
      }
      catch (Exception exception)
      {
        // Throws whatever the handler builds from the caught exception, so callers see that value
        // rather than the raw exception; every method in this class ends with the same pattern.
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }

      return result;
    }

    public void DeleteOAuthServer(string sessionId, OAuthServerIdentity oAuthServerIdentity)
    {
      try
      {
        // The check runs inside the try, so a null identity also leaves through the fault
        // conversion below, and no core call is made.
        ArgumentValidator.ValidateForNotNull("oauthServerIdentity", oAuthServerIdentity);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.DeleteOAuthServer(sessionId, oAuthServerIdentity.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    /// <summary>
    /// Returns a newly created OAuthServer filled from the core result by ConvertFromCoreModel. The
    /// core lookup is given a fixed false as its third argument.
    /// </summary>
    public OAuthServer GetOAuthServer(string sessionId, OAuthServerIdentity oAuthServerIdentity)
    {
      OAuthServer result = new OAuthServer();

      try
      {
        ArgumentValidator.ValidateForNotNull("oAuthServerIdentity", oAuthServerIdentity);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          // The identity is converted to the core model inline, inside the try, so a conversion
          // error is also reported through the handler.
          DalsaTix.Core.Model.OAuthServer.OAuthServer coreResult = channel.GetOAuthServer(sessionId, oAuthServerIdentity.ConvertToCoreModel(), false);

          result.ConvertFromCoreModel(coreResult);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }

      return result;
    }

    public void AddOAuthServer(string sessionId, OAuthServer oAuthServer)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();
          channel.AddOAuthServer(sessionId, oAuthServer.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    /// <summary>
    /// Sends the whole server object, converted to the core model, to the core update. Nothing is
    /// returned, so success is known only because no fault is thrown.
    /// </summary>
    public void UpdateOAuthServer(string sessionId, OAuthServer oAuthServer)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();
          
          channel.UpdateOAuthServer(sessionId, oAuthServer.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }
    /// <summary>
    /// Sends the whole server, converted to the core model, to the core authorization update
    /// together with a fixed false flag, and returns nothing.
    /// </summary>
    public void UpdateResourceGITAuthorization(string sessionId, OAuthServer oAuthServer)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.UpdateResourceGITAuthorization(sessionId, oAuthServer.ConvertToCoreModel(), false);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    /// <summary>
    /// Returns nothing, so the caller learns how the test went only from whether a fault is thrown.
    /// </summary>
    public void TestOAuthServer(string sessionId, OAuthServer oAuthServer)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.TestOAuthServer(sessionId, oAuthServer.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public AuthorizationParams GetAuthorizationParams(string sessionId)
    {
      AuthorizationParams result = new AuthorizationParams();

      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();
          DalsaTix.Core.Model.OAuthServer.AuthorizationParams coreResult = channel.GetAuthorizationParams(sessionId);
          result.ConvertFromCoreModel(coreResult);
          // Returns from inside the using block, and the factory is still disposed as control
          // leaves it.
          return result;
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public void CopyOAuthServer(string sessionId, OAuthServer newOAuthServer, OAuthServerIdentity existingOAuthServer)
    {
      try
      {
        // Both the new server and the identity of the existing one must be non-null. Each is
        // converted separately before the single core copy call.
        ArgumentValidator.ValidateForNotNull("newOAuthServer", newOAuthServer);
        ArgumentValidator.ValidateForNotNull("existingOAuthServer", existingOAuthServer);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.CopyOAuthServer(sessionId, newOAuthServer.ConvertToCoreModel(), existingOAuthServer.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    /// <summary>
    /// Returns a new SDK collection filled from the client collection the core service returns for
    /// the session.
    /// </summary>
    public OAuthClientCollection GetClients(string sessionId)
    {
      OAuthClientCollection result = new OAuthClientCollection();
      DalsaTix.Core.Model.OAuthServer.OAuthClientCollection coreResult;
      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          coreResult = channel.GetClients(sessionId);

          result.ConvertFromCoreModel(coreResult);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }

      return result;
    }

    public void AddClient(string sessionId, OAuthClient client)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("client", client);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.AddClient(sessionId, client.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public void UpdateClient(string sessionId, OAuthClient client)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("client", client);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.UpdateClient(sessionId, client.ConvertToCoreModel());
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    /// <summary>
    /// Unlike the other methods here, clientId gets no null check and is forwarded to the core
    /// service exactly as given.
    /// </summary>
    public void DeleteClient(string sessionId, string clientId)
    {
      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          channel.DeleteClient(sessionId, clientId);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public string GenerateClientSecret(string sessionId)
    {
      // This initial value is overwritten by the core result on every successful call, because a
      // failure throws instead of returning.
      var result = string.Empty;

      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          result = channel.GenerateClientSecret(sessionId);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }

      return result;
    }

    #endregion
  }
}
