/*
 * Runs an action up to retryCount times and stops at the first attempt that returns without
 * throwing. Attempts run back to back with no wait between them. Every failure except the last is
 * logged as a warning. The last failure is logged as an error and rethrown, so the caller sees
 * that final exception. The logger may be null, in which case nothing is logged.
 */
using System;
using System.Globalization;

using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// Retry logic in case the action took too long or encountered some intermittent glitch
    /// </summary>
    public static class Retry
    {
        public static void Execute(Action action, int retryCount, Logger logger, string actionName)
        {
            if (action == null)
            {
                throw (new ArgumentNullException("action"));
            }

            if (retryCount < 1)
            {
                throw new ArgumentException("Retry count must be at least 1", "retryCount");
            }

            // With retryCount 1, there is a single attempt, and its failure is logged as an error
            // and rethrown.
            for (int i = 0; i < retryCount; i++)
            {
                try
                {
                    action();

                    break;
                }
                catch (Exception exp)
                {
                    // With retryCount 3, failures at i 0 and 1 log warnings "Retry 1/3" and "Retry
                    // 2/3", and a failure at i 2 logs "Retry 3/3" as an error.
                    if (i < retryCount - 1)
                    {
                        if (logger != null)
                        {
                            // The counts and action name are formatted first, then "{0}" is
                            // appended so the logger inserts the exception message.
                            logger.LogWarning(string.Format(CultureInfo.CurrentCulture,
                                                            @"Retry {0}/{1}, {2} execution failed: ",
                                                            (i + 1),
                                                            retryCount,
                                                            actionName) +
                                              "{0}",
                                              exp.Message);
                        }
                    }
                    else
                    {
                        if (logger != null)
                        {
                            logger.LogError(string.Format(CultureInfo.CurrentCulture,
                                                          @"Retry {0}/{1}, {2} execution failed: ",
                                                          (i + 1),
                                                          retryCount,
                                                          actionName) +
                                            "{0}",
                                            exp.Message);
                        }

                        // A bare throw keeps the original stack trace of the last failure.
                        throw;
                    }
                }
            }
        }
    }
}
