/*
 * Runs SharePoint Online sync through the core SharePoint integration service. The task's DataXML
 * is sent to ExecuteSharepointSyncItems, and whatever string comes back replaces it, carrying
 * state from one run to the next.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Worker.Workers
{
  public class SharepointOnlineEventsWorker : TaskWorker
  {
    public SharepointOnlineEventsWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) :
     base(workerTask, threadPools)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1031:Catch more specific exception",
      Justification = "Need code as is")]
    [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
      Justification = "need to use default parameters")]
    public override void DoWork(TimeSpan waitTime = default(TimeSpan),
      DateTime? currentTime = default(DateTime?),
      int? takenTimeoutPeriodInSeconds = default(int?))
    {
      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreSharepointIntegrationServiceChannelFactory())
        {
          var client = factory.CreateChannel();

          SystemWorkerTask.DataXML =
            client.ExecuteSharepointSyncItems(SystemWorkerTask.DataXML);

          // This is only reached when the sync call succeeds. After an exception, waitTime keeps
          // the value the caller passed, which is a zero TimeSpan when the default is used.
          waitTime = new TimeSpan(0, 0, SystemWorkerTask.IntervalPeriodInSeconds);
        }
      }
      catch (System.Exception exc)
      {
        ExceptionHandler.ProcessException(true, exc);
      }

      // Only waitTime is forwarded; currentTime and the timeout argument are dropped.
      base.DoWork(waitTime);
    }
  }
}
