using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Capture.Import;
using System.Threading;
using System.IO;
using System.Configuration;

namespace DalsaTix.Core.Model.MessageConnector
{
  /// <summary>
  /// The DirectModeConfiguration contains information about 0 or more DirectModeInputs which are used to import
  /// data into work-flow jobs.
  /// 
  /// The DirectModeConfiguration also contains methods used by DirectModeWorkerThread to distribute polling work
  /// according to concurrency limits, retry delays and connection errors.
  /// </summary>
  public class DirectModeConfiguration
  {
    /// <summary>
    /// Status of a completed poll.
    /// </summary>
    public enum PollDelay { NoDelay, IdleDelay, ErrorDelay = 10 }

    /// <summary>
    /// Minimum number of seconds to block a message connector if an error is returned.
    /// </summary>
    readonly int minConnectionErrorDelaySeconds = 10;

    /// <summary>
    /// Maximum number of seconds to block a message connector after multiple successive errors.
    /// </summary>
    readonly int maxAdditionErrorDelaySeconds = 300;

    /// <summary>
    /// Interval in which the longest unreachable ticket within active input is announced.
    /// </summary>
    readonly int BlockedInputReportIntervalSeconds = 300;

    /// <summary>
    /// Thread start delay which is considered to be the lower limit to cause decreased operation.
    /// </summary>
    readonly int ThreadStartDelayLimit1 = 30000;

    /// <summary>
    /// Thread start delay which is considered to be the upper limit to cause decreased operation.
    /// </summary>
    readonly int ThreadStartDelayLimit2 = 120000;

    /// <summary>
    /// The minimum operating lifetime of a worker thread.
    /// </summary>
    readonly int MinimumReducedBurstDuration = 20000;

    /// <summary>
    /// Object used to synchronize access to shared data in multiple threads.
    /// </summary>
    private object mutex = new object();

    /// <summary>
    /// The Shared peak thread start delay. With multiple configurations this information is shared.
    /// </summary>
    private static long sharedPeakThreadStartDelay = 0;

    /// <summary>
    /// List of input definitions to be polled.
    /// </summary>
    private BaseCollection<DirectModeInput> directInputs = new BaseCollection<DirectModeInput>();

    /// <summary>
    /// False until this configuration is to be shut down for re-configuration or termination.
    /// </summary>
    bool doShutdown;

    /// <summary>
    /// Current number of active worker threads.
    /// </summary>
    int directModeThreadCount;

    /// <summary>
    /// Total number of polls.
    /// </summary>
    long totalNumberOfPolls;

    /// <summary>
    /// Tick count when current thread delay has been set.
    /// 
    /// This is used to report the duration of idle state and to detect missing creation of next thread.
    /// </summary>
    long queuedThreadTickCount;

    /// <summary>
    /// Object used to synchronize access to the tick count values.
    /// 
    /// Any decrease in current value is what detects the environment tick count wrap around case.
    /// </summary>
    private static object tickCountMutex = new object();

    /// <summary>
    /// Last environment TickCount value.
    /// </summary>
    private static uint PreviousTickCount = 0;

    /// <summary>
    /// Value of count of wrap arounds count.
    /// </summary>
    private static int TickCountOverruns = 0;

    /// <summary>
    /// Constructor to set up default variables.
    /// </summary>
    public DirectModeConfiguration()
    {
    }

    /// <summary>
    /// Some logging and error messages will use the tenant number along with the input number.
    /// The tenant number comes from the configuration file, so only one apd.exe can run per tenant.
    /// </summary>
    public int TenantNumber { get; set; }

    /// <summary>
    /// This logging prefix is used for logging and error messages written by worker thread(s).
    /// 
    /// It is initialized when this configuration is created, but can be updated by the code which
    /// starts the first worker thread when additional information (path and tenant number) are available.
    /// </summary>
    public string LogPrefix { get; set; }

    /// <summary>
    /// This method is called once for each configuration found in ImportConnections.
    /// 
    /// Typically an apd.exe instance only uses a single configuration, but if both File Import Connections
    /// and Email Import Connections are defined, that is considered an extra configuration, and 2 threads
    /// are used to poll them independently which is more efficient.
    /// 
    /// Every active input definition within the configuration is then added to directInputs.
    /// </summary>
    /// <param name="importConnection">
    /// A configuration defines a message connector to be polled, and a list of ImportSource definitions.
    /// </param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
    public void AddConnection(ImportConnection importConnection)
    {
      // Only active sources become inputs. Each gets the current count of directInputs as its
      // index, so indexes follow insertion order across all connections added to this
      // configuration.
      foreach (ImportSource importSource in importConnection.ImportSources)
      {
        if (importSource.Active)
        {
          DirectModeInput directInput = new DirectModeInput(importConnection, importSource, TenantNumber, directInputs.Count());
          Logger.LogMessage(string.Format("{0} Adding direct-mode input {1}, MaxPolls={2}", directInput.LogPrefix, importSource.Identity.Name, directInput.maxConcurrentPolls));
          // A new input is due at once: its next poll time is set to now, so the first
          // GetNextInput or WorkerThreadMustBeStarted after adding sees it as due.
          directInput.tickCountOfNextPoll = TickCount64;
          directInputs.Add(directInput);
        }
      }
    }

    /// <summary>
    /// This method is called before a poll operation to determine if any inputs are defined.
    /// </summary>
    public bool HasInputs()
    {
      // An empty configuration never starts a worker thread, because WorkerThreadMustBeStarted
      // needs at least one due input.
      return directInputs.Count() > 0;
    }

    /// <summary>
    /// This method detects and defines how busy the system is currently.
    /// 
    /// Delays between the thread creation and start of execution of the first poll are to be considered.
    /// </summary>
    public void WorkerThreadStarted(long threadStartTickCount)
    {
      lock (mutex)
      {
        // queuedThreadTickCount is set when WorkerThreadMustBeStarted grants a thread, so this is
        // the time between granting and running. If it is still 0, the difference is the whole
        // tick count and becomes the new peak.
        long threadStartDelay = threadStartTickCount - queuedThreadTickCount;

        long peakThreadStartDelay = System.Threading.Interlocked.Read(ref sharedPeakThreadStartDelay);

        // A higher delay is taken at once, while a lower one only pulls the peak down by a fifth
        // of the gap. Example: peak 50000ms and delay 10000ms give (200000+10000)/5 = 42000ms.
        long newPeakThreadStartDelay = (threadStartDelay > peakThreadStartDelay) ? threadStartDelay : (4 * peakThreadStartDelay + threadStartDelay) / 5;
        /// Exchange implicitly sets a memory barrier to ensure that the current 64-bit write has gone through.
        System.Threading.Interlocked.Exchange(ref sharedPeakThreadStartDelay, newPeakThreadStartDelay);

        // Clearing this lets WorkerThreadMustBeStarted grant the next thread. While it is
        // non-zero, no further thread is started.
        queuedThreadTickCount = 0;

        Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Worker thread started after {1}ms delay. (peak delay={2}ms)", LogPrefix, threadStartDelay, newPeakThreadStartDelay));
      }
    }

    /// <summary>
    /// This method is called periodically by each worker thread to check for work in any inputs.
    /// 
    /// If an input has excessive pollingThreads or has been waiting for too long, the next input is considered.
    /// 
    /// The algorithm determines the most eligible poll candidate on each invocation, and returns information
    /// about it to the caller. The caller has to modify the DirectModeConfiguration because only this
    /// object has the correct concurrency information, with a call to InputDone.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
    [SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ms")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    public DirectModePoll GetNextInput(long threadStartTickCount, long tickCount)
    {
      DirectModePoll newPoll = null;
      lock (mutex)
      {
        /// Select inputs which have a configured thread count not yet reached.
        /// But only one input per poll is selected at a time, so actual threads may be smaller and variable.
        /// This method has to be called whenever a poll completes to determine if => threads terminate.
        /// 
        /// Calculate how long this thread has been operating
        long threadActiveDuration = (tickCount - threadStartTickCount);

        /// The expected maximum operating lifetime of a worker thread.
        long operationLifetime = 1000 * CoreWorkerSettings.DirectIngestBurstDurationInSeconds;

        /// Shared thread start delay
        long peakThreadStartDelay = System.Threading.Interlocked.Read(ref sharedPeakThreadStartDelay);

        /// Make threads complete earlier to give the system the chance to complete the work without overloading.
        if (operationLifetime > MinimumReducedBurstDuration && peakThreadStartDelay > ThreadStartDelayLimit1)
        {
          // The burst duration falls in a straight line from its configured value at 30s peak
          // delay to 20s at 120s. Example: a 300000ms burst with a 75000ms peak gives 20000 +
          // 280000*45000/90000 = 160000ms.
          if (peakThreadStartDelay >= ThreadStartDelayLimit2)
          {
            operationLifetime = MinimumReducedBurstDuration;
          }
          else
          {
            operationLifetime = MinimumReducedBurstDuration +
              (((operationLifetime - MinimumReducedBurstDuration) * (ThreadStartDelayLimit2 - peakThreadStartDelay)) /
              (ThreadStartDelayLimit2 - ThreadStartDelayLimit1));
          }

          Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Worker thread burst duration has been reduced to {1}ms to due to {2}ms thread startup delay", LogPrefix, operationLifetime, peakThreadStartDelay));
        }

        // Shutdown is checked first, so no new poll starts once Shutdown has run, whatever the
        // lifetime left. A null result tells the caller to end the thread.
        if (doShutdown)
        {
          Logger.LogMessage(LogPrefix + " Worker thread terminates due to shutdown or configuration update.");
        }
        else if (threadActiveDuration > operationLifetime)
        {
          Logger.LogMessage(string.Format(LogPrefix + " Worker thread terminates because it was {0}ms of {1}ms active", threadActiveDuration, operationLifetime));
        }
        else
        {
          bool immediateRetry;
          do
          {
            /// Find the import with the oldest next poll time
            DirectModeInput nextDirectInput = null;
            // The lowest priority value wins; on a tie the earlier input in the list is kept.
            // Inputs already marked unreachable at this same tick are skipped, so each retry pass
            // sees a smaller set and the loop ends.
            long minimumPriorityValue = Int64.MaxValue;
            foreach (DirectModeInput directInput in directInputs)
            {
              if (directInput.IsDueForPolling(tickCount) && directInput.TickCountOfLastUnreachable != tickCount)
              {
                long priorityValue = directInput.GetPriorityValue(tickCount);
                if (nextDirectInput == null || priorityValue < minimumPriorityValue)
                {
                  nextDirectInput = directInput;
                  minimumPriorityValue = priorityValue;
                }
              }
            }

            if (nextDirectInput != null)
            {
              // The pool chooses the connector at this tick. A null result means every connector
              // of this input is busy or still blocked after an error.
              DirectModeMessageConnector messageConnector = nextDirectInput.connectionPool.GetMessageConnector(tickCount);
              if (messageConnector == null)
              {
                /// No message connector is available to poll this input
                nextDirectInput.TickCountOfLastUnreachable = tickCount;
                if (nextDirectInput.TickCountOfUnreachableStart == 0)
                {
                  nextDirectInput.TickCountOfUnreachableStart = tickCount;
                }
                // The blocked message is logged on the first miss and then at most once every
                // BlockedInputReportIntervalSeconds. The duration is measured from
                // TickCountOfUnreachableStart, and nothing shown resets that field.
                if (nextDirectInput.TickCountOfUnreachableReport == 0 ||
                    nextDirectInput.TickCountOfUnreachableReport + BlockedInputReportIntervalSeconds * 1000 <= tickCount)
                {
                  nextDirectInput.TickCountOfUnreachableReport = tickCount;
                  Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Poll start of input '{1}' has been blocked for {2}s because no Message Connector is ready",
                    nextDirectInput.LogPrefix, nextDirectInput.ImportSource.Identity.Name, (tickCount - nextDirectInput.TickCountOfUnreachableStart) / 1000));
                }
                // Retrying at once lets another due input that uses different connectors be found
                // in the same call.
                immediateRetry = true;
              }
              else
              {
                /// Determine by how long this input is overdue
                long overdue = (tickCount - nextDirectInput.tickCountOfNextPoll) / 1000;

                /// Message Connector and Input are available so prepare a new poll
                newPoll = new DirectModePoll(tickCount, messageConnector, nextDirectInput);

                Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Poll started   : URL={1}, Input='{2}', Overdue={3}s)",
                  nextDirectInput.LogPrefix, messageConnector.MessageConnectorUrl, nextDirectInput.ImportSource.Identity.Name, overdue));

                // The count must be increased under the same lock as the selection. Otherwise
                // IsDueForPolling would let another thread take this input again before InputDone
                // runs.
                nextDirectInput.pollingThreads++;
                if (nextDirectInput.pollingThreads > nextDirectInput.maxConcurrentPolls)
                {
                  Logger.LogMessage(string.Format("{0} GetNextInput: Unexpected value pollingThreads={1}", nextDirectInput.LogPrefix, nextDirectInput.pollingThreads), LogCategory.Diagnostic);
                }

                /// Prevent the usage of overdue inputs until InputDone is called
                nextDirectInput.tickCountOfNextPoll = tickCount;
                // A series starts with the first poll after an idle or failed one. Its counters
                // drive IsDueForPolling and GetPriorityValue.
                if (nextDirectInput.seriesStartTickCount == 0)
                {
                  nextDirectInput.seriesStartTickCount = tickCount;
                  nextDirectInput.seriesGoodPolls = 0;
                  nextDirectInput.seriesErrorPolls = 0;
                }
                immediateRetry = false;
                totalNumberOfPolls++;
              }
            }
            else
            {
              Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Worker thread terminates after {1}ms of {2}ms because no input is due for polling",
                LogPrefix, threadActiveDuration, operationLifetime));
              immediateRetry = false;
            }
          }

          /// Continue while:
          /// newPoll has not been prepared, and
          /// Message Connector usage lead to exclusion of due inputs,
          /// so that now other inputs with message connectors may be found.
          /// 
          /// This may happen if both file & email inputs are found within a configuration list.
          while (immediateRetry);
        }
      }
      // The caller must pass a non-null result to InputDone exactly once. That call is what lowers
      // pollingThreads and sets the next poll time.
      return newPoll;
    }

    /// <summary>
    /// This method is called once when a poll operation has been completed.
    /// 
    /// The current polling thread count of the input is decreased, sequence statistics are updated,
    /// and an optional error is passed to the involved Message Connector object.
    /// </summary>
    /// <param name="completedPoll"></param>
    /// <param name="pollDelay">
    ///   is NoDelay for good polls: There is probably more work and we want it as soon as possible.
    ///   is IdleDelay for good, but idle polls: Use polling cycle time.
    ///   is ErrorDelay for polls terminated by errors: Usage exclusion set at error connector object.
    /// </param>
    /// <param name="messageConnectorDuration">
    /// The time spent within MC.GetActivity or MCS.GetActivity only.
    /// </param>
    /// <param name="lastError">
    /// Error message string or null if no error has been encountered.
    /// When SOAP Message Cannot Be Delivered Due To Connection, a stack trace is also passed.
    /// </param>
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ms")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    public void InputDone(DirectModePoll completedPoll, PollDelay pollDelay, long messageConnectorDuration, string lastError)
    {
      lock (mutex)
      {
        DirectModeInput completedInput = completedPoll.Input;
        long tickCount = TickCount64;

        // This is the time from GetNextInput to now. It includes the connector time given in
        // messageConnectorDuration.
        long activityDuration = tickCount - completedPoll.StartTickCount;

        /// Maintain processing duration statistics for the sequence of polls.
        completedPoll.Input.seriesTotalTicks += activityDuration;

        long nextDelaySeconds;
        string pollType;
        if (pollDelay == PollDelay.NoDelay)
        {
          pollType = "data";
          nextDelaySeconds = 0;
          completedPoll.Input.seriesGoodPolls++;
          completedPoll.Input.seriesErrorPolls = 0;
          /// Start the polling sequence which retrieved data now.
          if (completedPoll.Input.seriesStartTickCount == 0)
          {
            // A series that was not running is dated back one poll cycle. Example: a 50s cycle
            // puts the start 50000ms earlier, so IsDueForPolling's count of extra threads begins
            // as if the series were a cycle old.
            completedPoll.Input.seriesStartTickCount = tickCount - 1000 * completedInput.pollCycleInSeconds;
          }
        }
        else
        {
          if (pollDelay == PollDelay.IdleDelay)
          {
            /// No data found but successful connection
            pollType = "idle";
            nextDelaySeconds = completedInput.pollCycleInSeconds;
            // An idle poll ends the series. All counters go back to 0, so concurrency falls to one
            // thread and priority goes back to the default poll estimate.
            completedPoll.Input.seriesStartTickCount = 0;
            completedPoll.Input.seriesGoodPolls = 0;
            completedPoll.Input.seriesErrorPolls = 0;
            completedPoll.Input.seriesTotalTicks = 0;

          }
          else
          {
            pollType = "error";
            /// A User Usage Error has been returned by a message connector.
            completedPoll.Input.seriesErrorPolls++;
            // The first error right after good polls retries at once without ending the series.
            if (completedPoll.Input.seriesGoodPolls > 0 && completedPoll.Input.seriesErrorPolls == 1)
            {
              /// Repeat polling shortly after a good poll.
              nextDelaySeconds = 0;
            }
            else
            {
              /// Calculate the delay until the failed input has to be polled again.
              if (completedPoll.Input.seriesGoodPolls > 0)
              {
                // After good polls, a repeated error waits half a cycle. With no good polls, the
                // wait is the larger of 3 cycles and cycle+300s. Example: a 50s cycle gives
                // max(150, 350) = 350s.
                nextDelaySeconds = completedInput.pollCycleInSeconds / 2;
              }
              else
              {
                nextDelaySeconds = Math.Max(3 * completedInput.pollCycleInSeconds, completedInput.pollCycleInSeconds + maxAdditionErrorDelaySeconds);
              }

              completedPoll.Input.seriesStartTickCount = 0;
              completedPoll.Input.seriesGoodPolls = 0;
              completedPoll.Input.seriesTotalTicks = 0;
            }

            if (completedPoll.ConnectionError != null)
            {
              // A connection error replaces any delay worked out above. Blocking the connector
              // itself is done in UsageCompleted.
              nextDelaySeconds = minConnectionErrorDelaySeconds;
            }
          }
        }

        // UsageCompleted must run for every poll. Otherwise the connector's ActivePolls stays
        // raised and the pool weighs it as busy.
        completedPoll.Connection.UsageCompleted(completedPoll.ConnectionError, tickCount);

        Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Poll done({1}): URL={2}, Id={3}, Duration={4}ms (MC {5}, KTA {6}), Delay={7}s, Error={8}",
          completedInput.LogPrefix, pollType, completedPoll.Connection.MessageConnectorUrl, completedPoll.TraceId ,
          activityDuration, messageConnectorDuration, activityDuration - messageConnectorDuration, nextDelaySeconds, lastError));

        // The count is never allowed below 0. An unmatched call only writes a diagnostic message.
        if (completedInput.pollingThreads > 0)
        {
          completedInput.pollingThreads--;
        }
        else
        {
          Logger.LogMessage(string.Format("{0} Poll done: Unexpected value pollingThreads={1}", completedInput.LogPrefix, completedInput.pollingThreads), LogCategory.Diagnostic);
        }

        // This overwrites the "now" value set when the poll started, so the input becomes due
        // again after the chosen delay.
        completedInput.tickCountOfNextPoll = tickCount + 1000 * nextDelaySeconds;
      }
    }

    /// <summary>
    /// This method is called to shut down this configuration.
    /// 
    /// Eventually the worker thread will terminate and apd.exe will see the terminate flag.
    /// </summary>
    public bool Shutdown()
    {
      lock (mutex)
      {
        // Repeat calls are harmless. Only the first one logs and releases the connectors, and
        // later ones just report the thread count.
        if (!doShutdown)
        {
          Logger.LogMessage(string.Format(CultureInfo.InvariantCulture , "{0} Configuration shutdown has been started", LogPrefix));
          doShutdown = true;

          /// Release Message Connector objects eventually.
          foreach (DirectModeInput directInput in directInputs)
          {
            directInput.connectionPool.RemoveAllMessageConnectors();
          }
        }

        /// The termination flag is set once the last worker thread terminates.
        return (directModeThreadCount == 0);
      }
    }

    /// <summary>
    /// This method is called by the first worker thread whenever a more recent worker thread has terminated.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ThreadStartDelay")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "PollingInputs")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DueInputs")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MaxThreads")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "WorkerThreads")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TotalPolls")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "PollDuration")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "PollDelay")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ms")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobThread", Justification = "This is ok")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "FolderRetentionDataCollection", Justification = "This is ok")]
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DeleteDocument", Justification = "This is ok")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
    public bool WorkerThreadMustBeStarted()
    {
      bool startWorkerThread = false;
      lock (mutex)
      {
        long tickCount = TickCount64;

        /// Find the following information to make decisions:
        long runningPolls = tickCount;
        // Both values start at now, so when nothing is running or waiting the logged durations
        // come out as 0ms.
        long dueInputPolls = tickCount;

        /// Find the total number of polls currently running
        int activePolls = 0;

        /// Find the number of polls eligible to be performed in parallel
        int dueInputs = 0;

        /// Find the number of polls which could be performed by extra worker threads.
        int maximumConcurrentPolls = GlobalSettings.GetMaximumDirectIngestThreads();

        // A global limit below 1 means it is not set, and the worker setting is used instead.
        if (maximumConcurrentPolls < 1)
        {
          maximumConcurrentPolls = CoreWorkerSettings.MaximumDirectIngestThreads;
        }

        foreach (DirectModeInput directInput in directInputs)
        {
          if (directInput.pollingThreads > 0)
          {
            activePolls += directInput.pollingThreads;
            if (directInput.tickCountOfNextPoll < runningPolls)
            {
              runningPolls = directInput.tickCountOfNextPoll;
            }
          }

          if (directInput.IsDueForPolling(tickCount))
          {
            dueInputs++;
            // This compares with runningPolls, not dueInputPolls, so the value kept is the last
            // match rather than the oldest. It is used only for logging.
            if (directInput.pollingThreads == 0 && directInput.tickCountOfNextPoll < runningPolls)
            {
              dueInputPolls = directInput.tickCountOfNextPoll;
            }
          }
        }

        if (doShutdown)
        {
          Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0}-Status: Shutdown inputs, WorkerThreads={1}, PollingInputs={2}", LogPrefix, directModeThreadCount, activePolls), LogCategory.Trace);
          /// No new threads are to be created
        }
        else
        {
          // Only one granted thread may be waiting to start at a time. While it waits, its growing
          // delay raises the shared peak so that running threads shorten their lifetime.
          if (queuedThreadTickCount != 0)
          {
            /// A newly created thread is still to be started - Find out how long it has been waiting.
            long queuingDelay = tickCount - queuedThreadTickCount;
            if (queuingDelay > System.Threading.Interlocked.Read(ref sharedPeakThreadStartDelay))
            {
              /// The currently uncompleted queuing delay is larger, so the announced
              /// queuing delay for subsequently starting threads should be extended.
              System.Threading.Interlocked.Exchange(ref sharedPeakThreadStartDelay, queuingDelay);
            }
          }
          else
          {
            if (directModeThreadCount < maximumConcurrentPolls && dueInputs > 0)
            {
              /// Start another worker thread to poll another input.
              startWorkerThread = true;
            }
          }

          Logger.LogMessage(string.Format("{0}-Status: WorkerThreads=({1}+{2})/{3}, PollingInputs={4}/{5}, DueInputs={6}, PollDuration={7}ms, PollDelay={8}ms, ThreadStartDelay={9}ms, TotalPolls={10}",
            LogPrefix, directModeThreadCount, startWorkerThread ? 1 : 0, maximumConcurrentPolls, activePolls, directInputs.Count(), dueInputs,
            tickCount - dueInputPolls, tickCount - runningPolls, System.Threading.Interlocked.Read(ref sharedPeakThreadStartDelay), totalNumberOfPolls));

          DirectModeMessageConnectorPool.ReportStatus(tickCount);

          // The thread is counted as soon as it is granted, not when it starts. The caller must
          // start it, or the count and queuedThreadTickCount stay set.
          if (startWorkerThread)
          {
            directModeThreadCount++;
            queuedThreadTickCount = tickCount;
          }
        }
      }
      return startWorkerThread;
    }

    /// <summary>
    /// This method is called by a worker thread just before it terminates.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is ok")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
    public void WorkerThreadTerminates()
    {
      lock (mutex)
      {
        if (directModeThreadCount > 0)
        {
          directModeThreadCount--;
        }
      }
    }

    /// <summary>
    /// This property returns the environment tick count as a 64-bit integer.
    /// 
    /// Synchronization is done via the associated tickCountMutex object.
    /// </summary>
    public static long TickCount64
    {
      get
      {
        lock (tickCountMutex)
        {
          // Environment.TickCount is read as unsigned, so it wraps every roughly 49.7 days. A
          // value lower than the previous one counts as one wrap. This works only if the property
          // is read at least once per wrap period.
          uint tickCount = (uint)Environment.TickCount;
          if (tickCount < PreviousTickCount)
          {
            TickCountOverruns++;
          }
          PreviousTickCount = tickCount;
          // uint.MaxValue is added per wrap, one less than the true 2^32 step, so the result
          // drifts by 1ms per wrap.
          return ((((long)uint.MaxValue) * TickCountOverruns) + tickCount);
        }
      }
    }

  }
}
