/*
 * Deletes items that meet retention policy settings in batches spread across runs. The pending
 * batch state lives in the task's DataXML. Each pass reads it into a collection and sends that
 * collection to the core server service's DeleteItems. Afterwards the collection is written back
 * as XML if it still has entries, or DataXML is cleared if it is empty. A non-null DataXML after a
 * pass makes the next wait zero, so leftover work is picked up at once; otherwise the worker waits
 * the configured interval.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.Worker.Workers
{
  /// <summary>
  /// Worker class for RetentionPolicy worker task.
  /// </summary>
  public class RetentionPolicyWorker : TaskWorker
  {

    public RetentionPolicyWorker(WorkerTask workerTask, CoreWorkerThreadPools threadPools) :
      base(workerTask, threadPools)
    {
    }

    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
      Justification = "OK")]
    [SuppressMessage("Microsoft.Globalization",
      "CA1303:Do not pass literals as localized parameters",
      Justification = "Needed")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "catch all exceptions")]
    [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
      Justification = "need to use default parameters")]
    public override void DoWork(TimeSpan waitTime = default(TimeSpan),
      DateTime? currentTime = default(DateTime?),
      int? takenTimeoutPeriodInSeconds = default(int?))
    {
      // The incoming currentTime is ignored. The local clock at the start of the pass is what gets
      // passed to the base DoWork.
      currentTime = DateTime.Now;
      // This conversion runs before the try, so an exception while converting DataXML is not
      // caught by the handler below.
      RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerTaskDataCollection = GetRetentionPolicyWorkerTaskDataCollection(this.SystemWorkerTask.DataXML);
      try
      {
        Logger.LogMessage("RetentionPolicyWorker :: Before DeleteItems() :: Retrieves items that satisfy retention policy settigs", LogCategory.Application);
        // Check that thread pool has room for new items first
        if (this.ThreadPools.CustomJobThreadPoolManager.FindThreadPoolAndGetQueueSize(WorkerTaskType.Case) < ApplicationSettings.CoreWorkerMaxJobThreadPoolSize)
        {
          // This is only reached when the Case job queue is below the configured maximum. When the
          // queue is full, no deletion is attempted and DataXML keeps its old value. A pending
          // batch then leads to a zero wait, so the check repeats straight away. For example, with
          // a maximum of 10 and a queue size of 10, the pass is skipped.
          using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
          {
            var client = factory.CreateChannel();
            client.DeleteItems(CoreWorker.SystemSessionId, retentionPolicyWorkerTaskDataCollection);
            // We need to keep checking to see if we have more cases to delete if there are more we will process them on the next interval
            if (retentionPolicyWorkerTaskDataCollection.Count == 0)
              this.SystemWorkerTask.DataXML = null;
            else this.SystemWorkerTask.DataXML = XmlConverter.ConvertToXml(retentionPolicyWorkerTaskDataCollection);
          }
        }
        Logger.LogMessage("RetentionPolicyWorker :: After DeleteItems() :: Retrives items that satisfy retention policy settigs", LogCategory.Application);
      }
      catch (System.Exception exc)
      {
        ExceptionHandler.ProcessException(true, exc);
      }
      // If there are no more items wait for the configured timespan else process again straight away.
      if (this.SystemWorkerTask.DataXML == null)
        waitTime = new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds);
      else waitTime = new TimeSpan(0, 0, 0);

      base.DoWork(waitTime, currentTime);
    }

    /// <summary>
    /// Returns the collection stored in the XML. If the XML is null or empty, or converts to null,
    /// a new empty collection is returned instead, so the caller never gets null.
    /// </summary>
    private RetentionPolicyWorkerTaskDataCollection GetRetentionPolicyWorkerTaskDataCollection(string dataXml)
    {
      RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerTaskDataCollection = null;
      if (!string.IsNullOrEmpty(dataXml))
        retentionPolicyWorkerTaskDataCollection = (RetentionPolicyWorkerTaskDataCollection)XmlConverter.ConvertFromXml(dataXml, typeof(RetentionPolicyWorkerTaskDataCollection));
      if (retentionPolicyWorkerTaskDataCollection == null)
        retentionPolicyWorkerTaskDataCollection = new RetentionPolicyWorkerTaskDataCollection();
      return retentionPolicyWorkerTaskDataCollection;
    }
  }
}
