/*
 * Runs a periodic OAuth maintenance pass. It opens a channel to the core OAuth service, renews
 * refresh tokens, and then deletes expired client access tokens, both under the worker's system
 * session. Errors from either call are caught and passed to the exception handler. The configured
 * interval is handed to the base DoWork as the next wait whether or not the pass succeeded.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Threading;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.Logging;

using DalsaTix.Core.Worker.Workers;

namespace DalsaTix.Core.Worker.Workers
{
  public class OAuthTokenRefreshWorker : TaskWorker
  {
    public OAuthTokenRefreshWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) :
      base(workerTask, threadPools)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "Its ok")]
    [SuppressMessage("Microsoft.Globalization",
      "CA1303:Do not pass literals as localized parameters",
      MessageId =
      "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
      Justification = "Needed for logging")]
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
      Justification = "Its ok for now")]
    public override void DoWork(TimeSpan waitTime = default(TimeSpan),
      DateTime? currentTime = default(DateTime?),
      int? takenTimeoutPeriodInSeconds = default(int?))
    {
      try
      {
        Logger.LogMessage("OAuthTokenRefreshWorker - Before running Task", LogCategory.Application);

        using (var factory = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
        {
          var client = factory.CreateChannel();

          // Renewal runs before the cleanup, so if it throws, the delete call is skipped for this
          // pass.
          client.RenewRefreshTokens(CoreWorker.SystemSessionId);

          client.DeleteExpiredClientAccessTokens(CoreWorker.SystemSessionId);
        }

        Logger.LogMessage("OAuthTokenRefreshWorker - After running Task", LogCategory.Application);
      }
      catch (System.Exception exc)
      {
        ExceptionHandler.ProcessException(true, exc);
      }

      // This is set outside the try, so a failed pass also waits the full interval. Only waitTime
      // is forwarded; currentTime and the timeout argument are not passed to the base call.
      waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);

      base.DoWork(waitTime);
    }
  }
}
