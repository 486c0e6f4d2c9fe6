using System;
using System.Reflection;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    /// <summary>
    /// Static front end to the shared Logger that takes composite format strings. Info and debug
    /// calls check the level first, so string.Format runs only when the message will be written.
    /// Warnings and errors are always formatted; the exception overloads fold the exception into
    /// the text with LogUtils.FormatMessage. Scope pairs an Enter line with a Leave line and
    /// elapsed time.
    /// </summary>
    public static class LogTool
    {
        static readonly Logger Logger = Logger.GetInstance();

        public static void LogInfo(string format, params object[] msgParams)
        {
            // Skipping the format when the level is off also means a bad format string throws no
            // FormatException in that case.
            if (Logger.IsInformation())
            {
                Logger.LogInfo(string.Format(format, msgParams));
            }
        }

        public static void LogInfo(MethodBase methodBase, string format, params object[] msgParams)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfo(methodBase, string.Format(format, msgParams));
            }
        }

        public static void LogDebug(string format, params object[] msgParams)
        {
            if (Logger.IsDebug())
            {
                Logger.LogDebug(string.Format(format, msgParams));
            }
        }

        public static void LogDebug(MethodBase methodBase, string format, params object[] msgParams)
        {
            if (Logger.IsDebug())
            {
                Logger.LogDebug(methodBase, string.Format(format, msgParams));
            }
        }

        /// <summary>
        /// Warnings are always formatted and logged, regardless of level.
        /// </summary>
        public static void LogWarning(string format, params object[] msgParams)
        {
            Logger.LogWarning(string.Format(format, msgParams));
        }

        public static void LogError(string format, params object[] msgParams)
        {
            Logger.LogError(string.Format(format, msgParams));
        }

        public static void LogError(MethodBase methodBase, string format, params object[] msgParams)
        {
            Logger.LogError(methodBase, string.Format(format, msgParams));
        }

        public static void LogExceptionError(Exception e)
        {
            Logger.LogError(LogUtils.FormatMessage("Exception occurred", e));
        }

        public static void LogExceptionError(Exception e, string format, params object[] msgParams)
        {
            Logger.LogError(LogUtils.FormatMessage(string.Format(format, msgParams), e));
        }

        public static void LogExceptionError(MethodBase methodBase, Exception e, string format, params object[] msgParams)
        {
            Logger.LogError(methodBase, LogUtils.FormatMessage(string.Format(format, msgParams), e));
        }

        /// <summary>
        /// Logs entering a named block now and leaving it, with its duration, when disposed (debug level).
        /// </summary>
        public static IDisposable Scope(string name)
        {
            // A single argument selects this non-params overload, so a name containing braces is
            // logged as is rather than formatted.
            return new LogScope(name);
        }

        /// <summary>
        /// As <see cref="Scope(string)"/>, with the block's name formatted from its arguments.
        /// </summary>
        public static IDisposable Scope(string format, params object[] args)
        {
            return new LogScope(string.Format(format, args));
        }

        private sealed class LogScope : IDisposable
        {
            private readonly string name;
            /// <summary>
            /// The stopwatch starts at field initialization, just before the constructor logs
            /// Enter, so the reported time covers the whole scope.
            /// </summary>
            private readonly System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();

            public LogScope(string name)
            {
                this.name = name;
                // Goes through LogDebug, so nothing is formatted or logged unless debug is on at
                // that moment.
                LogDebug("Enter {0}", name);
            }

            /// <summary>
            /// The stopwatch is never stopped, so disposing twice logs two Leave lines with growing
            /// times.
            /// </summary>
            public void Dispose()
            {
                LogDebug("Leave {0} ({1} ms)", this.name, this.watch.ElapsedMilliseconds);
            }
        }
    }
}
