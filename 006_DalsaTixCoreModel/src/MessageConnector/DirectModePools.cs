using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Model.MessageConnector
{
    /// <summary>
    /// A pool of DirectModeMessageConnectors being actively used by Scripts
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class DirectModeMessageConnectorPool : List<DirectModeMessageConnector>
    {
        /// <summary>
        /// Number of seconds between status reports sent to the log.
        /// </summary>
        private static int MinimumReportIntervalSeconds = 120;

        /// <summary>
        /// Mutex for accessing the allConnections list
        /// </summary>
        internal static object mutex = new object();

        /// <summary>
        /// The global list of DirectModeMessageConnectors. Mutex is needed when accessing this.
        /// </summary>
        internal static DirectModeMessageConnectorPool allConnections = new DirectModeMessageConnectorPool();

        /// <summary>
        /// Timestamp (in milliseconds) that the status was last reported to the log
        /// </summary>
        private static long lastStatusReportTimestamp = 0;

        /// <summary>
        /// Add a Message Connector to this Pool.  Call this only from a script thread.
        /// </summary>
        /// <param name="importMessageConnector">Message Connector parameters</param>
        internal void AddMessageConnector(Capture.Import.ImportMessageConnector importMessageConnector)
        {
            // Every pool shares this one lock, so the lookup and insertion below happen as one
            // step even when several script threads add the same connector at once.
            lock (mutex)
            {
                // Find the DirectModeMessageConnector - add one if necessary
                DirectModeMessageConnector connector = allConnections.Find(delegate (DirectModeMessageConnector x)
                {
                    // A connector is shared only when both URL and password match, so the same URL
                    // with a different password gets its own entry.
                    return (x.MessageConnectorUrl == importMessageConnector.MessageConnectionUrl) &&
                             (x.MessageConnectorPassword == importMessageConnector.MessageConnectionPassword);
                });

                if (connector == null)
                {
                    connector = new DirectModeMessageConnector(importMessageConnector);
                    // New connectors join the global list and are never removed here; a count of
                    // zero only stops them being reported.
                    allConnections.Add(connector);
                    // The global list is re-sorted after each insert, so its order depends on how
                    // DirectModeMessageConnector compares.
                    allConnections.Sort();
                }

                // Maintain the count of script threads using this connector, so we know when to delete it
                connector.ReferenceCount++;

                // Add the connector to this Pool for this script thread
                Add(connector);
            }
        }

        /// <summary>
        /// Remove all Message Connectors.  Must be done from the originating script thread.
        /// </summary>
        internal void RemoveAllMessageConnectors()
        {
            // Counts are changed under the same lock as ReportStatus, which skips connectors whose
            // count is zero.
            lock (mutex)
            {
                // Update the count of script threads using each connector, so we know when to delete it
                foreach (DirectModeMessageConnector connector in this)
                {
                    // A pool that holds the same connector twice decrements it twice, matching the
                    // two increments made when it was added.
                    connector.ReferenceCount--;
                }

                // Only this pool is emptied; the connectors stay in allConnections for other
                // scripts.
                Clear();
            }
        }

        /// <summary>
        /// Select the Message Connector to use right now from the connections in this pool.  Call this only from a script thread.
        /// </summary>
        /// <param name="timestamp">Current time, in milliseconds</param>
        /// <returns>the Message Connector to use for the next request, or null if none are available</returns>
        internal DirectModeMessageConnector GetMessageConnector(long timestamp)
        {
            // Choose connector to use
            DirectModeMessageConnector selectedConnector = null;

            // Selection and UsageStarted share one lock, so two script threads cannot both pick a
            // connector before either marks it in use.
            lock (mutex)
            {
                foreach (DirectModeMessageConnector connector in this)
                {
                    // Each connector gets the current choice by reference and may replace it; the
                    // last one to replace it wins.
                    connector.UpdateSelectedConnector(timestamp, ref selectedConnector);
                }

                // If we've selected a valid connector, it's now in use -- so update everything related to the timestamp
                if (selectedConnector != null)
                {
                    // Usage is recorded only when something was chosen; with an empty pool or
                    // nothing available, null is returned and nothing changes.
                    selectedConnector.UsageStarted(timestamp);
                }

            } // lock

            // Return the connector - null if nothing available right now
            return selectedConnector; 
        }

        /// <summary>
        /// Report the status of all DirectModeMessageConnectors
        /// </summary>
        /// <param name="timestamp">Current time, in milliseconds</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TotalPolls")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "RetryDelay")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "LastError")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ActivePolls")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DirectModePools")]
        internal static void ReportStatus(long timestamp)
        {
            // Holding the lock for the whole report keeps counts and timestamps steady while they
            // are read.
            lock (mutex)
            {
                // Limit the reported to no more than once every n seconds
                if (timestamp >= (lastStatusReportTimestamp + (MinimumReportIntervalSeconds * 1000)))
                {
                    // The timestamp is stored before logging, so a failed log call still waits out
                    // the full interval; with the 120 s default, reports at 0 ms allow the next at
                    // 120000 ms or later.
                    lastStatusReportTimestamp = timestamp; // remember when we last reported

                    foreach (DirectModeMessageConnector connector in allConnections)
                    {
                        // Only report checkers that are currently active
                        if (connector.ReferenceCount != 0)
                        {
                            // A nonzero ErrorSinceTimestamp marks the connector as in error.
                            if (connector.ErrorSinceTimestamp != 0)
                            {
                                // Both durations use integer division and round toward zero, so
                                // 2500 ms reports as 2 s.
                                long errorDuration = (timestamp - connector.ErrorSinceTimestamp) / 1000;
                                // This goes negative once the retry time has passed, for example
                                // -3s when retrying was due 3 s ago.
                                long retryDelay = (connector.RetryAfterErrorTimestamp - timestamp) / 1000;

                                Logger.LogMessage(string.Format(CultureInfo.InvariantCulture,
                                "{0} Status: Error for {1}s, Inputs={2}, ActivePolls={3}, TotalPolls={4}; LastError={5}, RetryDelay={6}s",
                                connector.LogPrefix,
                                errorDuration,
                                connector.ReferenceCount,
                                connector.ActivePolls,
                                connector.TotalPolls,
                                connector.LastConnectionError,
                                retryDelay));
                            }
                            else
                            {
                                // Equal ActivePolls and TotalPolls is reported as Unknown; this
                                // includes the case where both are zero.
                                string state = (connector.ActivePolls == connector.TotalPolls) ? "Unknown" : "OK";
                                Logger.LogMessage(string.Format(CultureInfo.InvariantCulture,
                                "{0} Status: {1}, Inputs={2}, ActivePolls={3}, TotalPolls={4}",
                                connector.LogPrefix,
                                state,
                                connector.ReferenceCount,
                                connector.ActivePolls,
                                connector.TotalPolls));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parameters and results for a Direct Mode poll request
    /// </summary>
    public class DirectModePoll
    {
        /// <summary>
        /// Trace ID for the poll.  Host sets the value.
        /// </summary>
        public string TraceId { get; set; } = string.Empty;

        /// <summary>
        /// Create a new DirectModePoll instance
        /// </summary>
        /// <param name="startTickCount">start time for polling on this connection, avoiding duplication of concurrent calls on the same connection</param>
        /// <param name="connection">the Message Connector to be polled</param>
        /// <param name="input">input parameters for the poll request</param>
        public DirectModePoll(long startTickCount, DirectModeMessageConnector connection, DirectModeInput input)
        {
            // StartTickCount is kept with the connection so concurrent calls on the same
            // connection can be told apart.
            this.StartTickCount = startTickCount;
            this.Connection = connection;
            this.Input = input;
        }

        /// <summary>
        /// Ticks that the poll request started
        /// </summary>
        public long StartTickCount { get; }

        /// <summary>
        /// the Message Connector being polled
        /// </summary>
        public DirectModeMessageConnector Connection { get; }

        /// <summary>
        /// Input parameters for the poll request
        /// </summary>
        public DirectModeInput Input { get; }

        /// <summary>
        /// Any error message that resulted from the poll request, or null if no error
        /// </summary>
        public string ConnectionError { get; set; }
    }
}
