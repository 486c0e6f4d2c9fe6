using System;
using System.Linq;
using System.Globalization;

using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Capture.Import;

namespace DalsaTix.Core.Model.MessageConnector
{
  /// <summary>
  /// Instances of DirectModeInput represent a single Input Source which may be used by apd.exe processing
  /// to poll for input to be processed as file upload/download via Message Connectors, or email feed input.
  /// 
  /// The DirectModeConfiguration is used by the DirectModeWorkerThread to distribute polling work
  /// according to concurrency limits, retry delays and connection errors.
  /// </summary>
  public class DirectModeInput
  {
    /// <summary>
    /// The minimum amount of time between polls for input on a single input configuration.
    /// </summary>
    readonly int minPollCycleSeconds = 10;

    /// <summary>
    /// The default amount of time between polls for input on a single input configuration.
    /// </summary>
    readonly int defaultPollCycleSeconds = 50;

    /// <summary>
    /// The maximum amount of time between polls for input on a single input configuration.
    /// </summary>
    readonly int maxPollCycleSeconds = 24 * 60 * 60;

    /// <summary>
    /// The time a polling series has to be active for each additional concurrent polling thread.
    /// </summary>
    readonly int minThreadDelaySeconds = 50;

    /// <summary>
    /// The assumed poll duration in milliseconds while no poll statistics are available.
    /// </summary>
    readonly int defaultPollTicks = 5 * 1000;

    /// <summary>
    /// Priority increment for one polling thread.
    /// </summary>
    readonly int PriorityValueIncByThreads = 10000;

    /// <summary>
    /// Priority increment for input with recent polling error.
    /// </summary>
    readonly int PriorityValueIncByError = 40000;

    /// <summary>
    /// Reference to Message Connector pool used for polling this input.
    /// </summary>
    internal DirectModeMessageConnectorPool connectionPool = null;

    /// <summary>
    /// Maximum number of concurrent polls within same sequence.
    /// The limit is set via ImportSource object setting MaxConcurrentPollSize.
    /// </summary>
    internal int maxConcurrentPolls = 1;

    /// <summary>
    /// If all message connectors are has been found to be unreachable, this start time is determined.
    /// </summary>
    public long TickCountOfUnreachableStart { get; set; }

    /// <summary>
    /// If all message connectors are has been found to be unreachable, this time is determined.
    /// </summary>
    public long TickCountOfLastUnreachable { get; set; }

    /// <summary>
    /// If all message connectors are has been found to be unreachable, this report time is determined.
    /// </summary>
    public long TickCountOfUnreachableReport { get; set; }

    /// <summary>
    /// The current number of active polling tasks for this input.
    /// </summary>
    internal int pollingThreads;

    internal long tickCountOfNextPoll;

    internal long seriesStartTickCount;

    internal int seriesGoodPolls;

    internal int seriesErrorPolls;

    internal long seriesTotalTicks;

    /// <summary>
    /// The definition of an input source to be polled for input.
    /// </summary>
    public ImportSource ImportSource { get; private set; }

    /// <summary>
    /// Prefix to be used for error messages related to this input.
    /// </summary>
    public string LogPrefix { get; private set; }

    /// <summary>
    /// Time between polls of this input.
    /// </summary>
    internal int pollCycleInSeconds;

    /// <summary>
    /// Constructor for this object based on input configuration
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
    internal DirectModeInput(ImportConnection connection, ImportSource importSource, int tenantNumber, int inputIndex)
    {
      ImportSource = importSource;

      /// The Input object has to act like a Message Connection Pool object.
      connectionPool = new DirectModeMessageConnectorPool();
      foreach (ImportMessageConnector importMessageConnector in connection.Settings.MessageConnectorCollection)
      {
        /// Array of connection definitions to be used for polling.
        connectionPool.AddMessageConnector(importMessageConnector);
      }

      // Settings of other types keep the 50s default. Every value is then clamped to between 10s
      // and 24h.
      pollCycleInSeconds = defaultPollCycleSeconds;
      if (importSource.Settings is EmailImportSourceSettings)
      {
        pollCycleInSeconds = ((EmailImportSourceSettings)importSource.Settings).PollCycleInSeconds;
      }
      else if (importSource.Settings is FileSourceSettings)
      {
        pollCycleInSeconds = ((FileSourceSettings)importSource.Settings).PollCycleInSeconds;
      }
      else if (importSource.Settings is FaxServerImportSourceSettings)
      {
        pollCycleInSeconds = ((FaxServerImportSourceSettings)importSource.Settings).PollCycleInSeconds;
      }

      if (pollCycleInSeconds < minPollCycleSeconds)
      {
        pollCycleInSeconds = minPollCycleSeconds;
      }
      else if (pollCycleInSeconds > maxPollCycleSeconds)
      {
        pollCycleInSeconds = maxPollCycleSeconds;
      }

      /// Ensure that at least 1 polling thread exists
      maxConcurrentPolls = Math.Max((int)importSource.Settings.MaxConcurrentPollSize, 1);

      LogPrefix = string.Format(CultureInfo.InvariantCulture, "Import[{0}.{1}]", tenantNumber, inputIndex);
    }

    /// <summary>
    /// Method to be called each time current ticker count is collected.
    /// </summary>
    /// <param name="tickCount">
    /// Current tickCount value - The next poll always waits until tickCount value has increased to next poll time limit.
    /// </param>
    public bool IsDueForPolling(long tickCount)
    {
      int allowedPollingThreads = 0;
      if (tickCount >= tickCountOfNextPoll)
      {
        allowedPollingThreads = 1;
        // Extra concurrency needs a running series with at least two good polls. This stops a
        // single slow success from starting parallel polls.
        if (maxConcurrentPolls > 1 && seriesStartTickCount != 0 && seriesGoodPolls > 1)
        {
          /// This input is configured to have enough polling duration that it could be polled multiple times concurrently.
          /// In this case find out if an extra thread is to be created.
          Logger.LogMessage(string.Format("{0} IsDueForPolling Active since {1}ms, PollingThreads={2}, GoodPolls={3}, AvgDuration={4}ms", LogPrefix, tickCount - seriesStartTickCount, pollingThreads, seriesGoodPolls, seriesTotalTicks / seriesGoodPolls));

          /// Add a new worker thread if it has been some time since the sequence was started.
          int newPollingThreads = (int)((tickCount - seriesStartTickCount) / (minThreadDelaySeconds * 1000));
          if (newPollingThreads > seriesGoodPolls)
          {
            /// Limit number of threads to avoid excessive polling if currently active polls are
            /// performed significantly faster than the required polling cycle time.
            newPollingThreads = seriesGoodPolls;
          }

          allowedPollingThreads = Math.Min(1 + newPollingThreads, maxConcurrentPolls);
        }
      }
      /// This input is overdue if not all allowed threads are active, or we would have blocked earlier.
      return (allowedPollingThreads > pollingThreads);
    }

    /// <summary>
    /// Method to create a value which allows to determine the order used for retrival of ingest data.
    /// </summary>
    public long GetPriorityValue(long tickCount)
    {
      // Lower values are polled first. The value is the next poll time plus twice the average poll
      // duration, plus 10s per running poll and 40s after an error. Example: a 3s average, 1
      // running poll and no error give next+16000.
      long pollAverageTicks = (seriesGoodPolls > 0) ? (seriesTotalTicks / seriesGoodPolls) : defaultPollTicks;
      long priorityTicks = 2 * pollAverageTicks + pollingThreads * PriorityValueIncByThreads;
      if (seriesErrorPolls > 0)
      {
        priorityTicks += PriorityValueIncByError;
      }
      return tickCountOfNextPoll + priorityTicks;
    }

    /// <summary>
    /// Destructor to be executed when configuration is removed.
    /// </summary>
    ~DirectModeInput()
    {
      // Connectors are released when the input is collected as well as at shutdown.
      connectionPool.RemoveAllMessageConnectors();
    }

  }
}
