using System;
using System.Globalization;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Common.Logging;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.MessageConnector
{
  /// <summary>
  /// Instances of DirectModeMessageConnector represent a single Message Connector which may be assigned
  /// to Input Source objects during apd.exe polling to find input jobs.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
  public class DirectModeMessageConnector : IComparable<DirectModeMessageConnector>
  {
    static int MinimumDelayAfterConnectionError = 10000;
    static int MaximumDelayAfterConnectionError = 120000;

    static int MaximumActivePollDifference = 5;
    static int PriorityDelayPerActivePoll = 1000;
    static int PriorityDelayOnConnectionError = 30000;

    long lastStartedTimestamp = 0;
    long priorityOffset = 0;

    /// <summary>
    /// Constructor for this object based on configuration
    /// </summary>
    /// <param name="importMessageConnector">Connection information used for polling of several input sources</param>
    internal DirectModeMessageConnector(ImportMessageConnector importMessageConnector)
    {
      MessageConnectorUrl = importMessageConnector.MessageConnectionUrl;
      MessageConnectorPassword = importMessageConnector.MessageConnectionPassword;
      LogPrefix = "MessageConnector[" + MessageConnectorUrl + "]";
    }

    /// <summary>
    /// This logging prefix is used for logging messages for this input source.
    /// </summary>
    public string LogPrefix { get; private set; }

    /// <summary>
    /// The number of input definitions using this Message Connector.
    /// </summary>
    internal int ReferenceCount { get; set; }

    /// <summary>
    /// The number of input polls currently using this Message Connector.
    /// </summary>
    internal int ActivePolls { get; set; }

    /// <summary>
    /// The total number of polls which have been performed using this Message Connector.
    /// </summary>
    internal int TotalPolls { get; set; }

    /// <summary>
    /// The Url assigned to a single Message Connector for use by importing data.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    public string MessageConnectorUrl { get; set; }

    /// <summary>
    /// The access password to be sent to a single Message Connector for use by importing data.
    /// </summary>
    public string MessageConnectorPassword { get; set; }

    /// <summary>
    /// If the last poll returned an error, this string value contains the error message.
    /// </summary>
    internal string LastConnectionError { get; set; }

    /// <summary>
    /// Connection errors are used to temporarily cease usage of a MC/MCS.
    /// This timestamp indicates when the current sequence of connection errors started, or 0 without error.
    /// </summary>
    internal long ErrorSinceTimestamp { get; set; }

    /// <summary>
    /// Connection errors are used to temporarily cease usage of a MC/MCS.
    /// This timestamp indicates that restrictions have been lifted.
    /// </summary>
    internal long RetryAfterErrorTimestamp { get; set; }

    /// <summary>
    /// Comparison function to enable sorting of connectors for tracing purposes 
    /// </summary>
    public int CompareTo(DirectModeMessageConnector other)
    {
      int result = 1;
      if (other != null)
      {
        result = String.Compare(MessageConnectorUrl, other.MessageConnectorUrl, StringComparison.Ordinal);
        if (result == 0)
        {
          result = String.Compare(MessageConnectorPassword, other.MessageConnectorPassword, StringComparison.Ordinal);
        }
      }
      return result;
    }

    /// <summary>
    /// This method is called within pool class to determine which connector is to be used next for polling.
    /// </summary>
    internal void UpdateSelectedConnector(long timestamp, ref DirectModeMessageConnector selectedMessageConnector)
    {
      // A connector that has errored is used again only after its retry time has passed and its
      // own polls have finished.
      if (RetryAfterErrorTimestamp <= 0 || (ActivePolls <= 0 && RetryAfterErrorTimestamp <= timestamp))
      {
        /// This connector is not assigned negative weight either because no error has occurred or error delay has passed...
        if (selectedMessageConnector == null)
        {
          selectedMessageConnector = this;
        }
        else
        {
          // A difference of more than 5 active polls wins outright. Otherwise the lower
          // lastStartedTimestamp plus priorityOffset wins, so the least recently or least often
          // used connector is picked.
          if (ActivePolls + MaximumActivePollDifference < selectedMessageConnector.ActivePolls)
          {
            /// Connector has significantly less active polls: Prefer this one...
            selectedMessageConnector = this;
          }
          else if (ActivePolls <= selectedMessageConnector.ActivePolls + MaximumActivePollDifference &&
            (lastStartedTimestamp + priorityOffset) < (selectedMessageConnector.lastStartedTimestamp + selectedMessageConnector.priorityOffset))
          {
            /// Connector is similarly active as earlier selection, but timestamp and/or activity must be better...
            /// Detect: Last usage is out of date and polling can be reasonably performed now.
            selectedMessageConnector = this;
          }
        }
      }
    }

    /// <summary>
    /// This method is called to mark begin of a polling cycle.
    /// </summary>
    internal void UsageStarted(long timestamp)
    {
      ActivePolls++;
      TotalPolls++;
      lastStartedTimestamp = timestamp;
      // The offset grows by 1s with every start and is reset only by a connection error. Heavily
      // used connectors therefore lose ties over time.
      priorityOffset += PriorityDelayPerActivePoll;
    }

    /// <summary>
    /// This method is called to mark end of a polling cycle.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
    internal void UsageCompleted(string connectionError, long timestamp)
    {
      // The pool's lock is taken because this is called under the configuration lock and changes
      // state that pool selection reads.
      lock (DirectModeMessageConnectorPool.mutex)
      {
        ActivePolls--;
        LastConnectionError = connectionError;
        if (connectionError != null)
        {
          /// Ensure that the error start time stamp is set.
          if (ErrorSinceTimestamp == 0)
          {
            ErrorSinceTimestamp = timestamp;
          }

          /// Retry delay grows by a tenth of the time the error lasts - but limited to 2 minutes.
          long connectionErrorRetryDelay = MinimumDelayAfterConnectionError + ((timestamp - ErrorSinceTimestamp) / 10);
          if (connectionErrorRetryDelay > MaximumDelayAfterConnectionError)
          {
            connectionErrorRetryDelay = MaximumDelayAfterConnectionError;
          }

          RetryAfterErrorTimestamp = timestamp + connectionErrorRetryDelay;

          // The offset pushes the connector 30s behind its retry time relative to its last start,
          // so others are preferred even after the block ends.
          priorityOffset = PriorityDelayOnConnectionError + RetryAfterErrorTimestamp - lastStartedTimestamp;
          Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} Connection error '{1}'. It is blocked for at least {2} seconds.", LogPrefix, connectionError, connectionErrorRetryDelay/1000));
        }
        else
        {
          /// Reset connection error information
          ErrorSinceTimestamp = 0;
          // Any successful poll clears the error sequence, so the next error starts again from the
          // minimum delay.
          RetryAfterErrorTimestamp = 0;
        }
      }
    }
  }
}
