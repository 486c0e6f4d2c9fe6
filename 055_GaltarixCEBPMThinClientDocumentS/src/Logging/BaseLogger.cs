using System.Collections.Concurrent;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Level checks in this base return true only for the DebugAsError marker, so a message can be
    /// forced out whatever the configured level.
    /// </summary>
    public abstract class BaseLogger : ILogger
    {
        internal const string DebugAsError = "DebugAsError";

        #region Properties
        public abstract LogLevel LogLevel { get; set; }

        #endregion

        public abstract void Refresh();

        public abstract void LogError(string message, Exception e = null);
        public abstract void LogWarning(string message, Exception e = null);
        public abstract void LogInfo(string message);
        public abstract void LogDebug(string message);

        /// <summary>
        /// For FATAL and ERROR logs, this method returns false since those logs should occur no matter what
        /// </summary>
        public virtual bool IsInformation(string debugInfo = null)
        {
            return IsDebugAsError(debugInfo);
        }

        /// <summary>
        /// For FATAL, ERROR, and INFO logs, this method returns false since those logs should occur no matter what
        /// </summary>
        public virtual bool IsDebug(string debugInfo = null)
        {
            return IsDebugAsError(debugInfo);
        }

        internal static bool IsDebugAsError(string debugInfo)
        {
            // Ordinal, case-sensitive match; a null debugInfo gives false.
            return DebugAsError.Equals(debugInfo);
        }

        #region Method Signature Logging - used to capture parameters

        /// <summary>
        /// builds a string of the method signature including parameter types and names
        /// </summary>
        private static string BuildMethodSignature(MethodBase method)
        {
            StringBuilder str = new StringBuilder(method.DeclaringType.FullName);
            str.Append(".").Append(method.Name).Append("(");
            bool first = true;
            foreach (ParameterInfo param in method.GetParameters())
            {
                if (!first) str.Append(",");
                else first = false;
                str.Append(param.ParameterType.Name).Append(" ").Append(param.Name);
            }
            str.Append(")");
            return str.ToString();
        }

        #endregion//Method Signature Logging

        #region Timing

        /// <summary>
        /// uses the MethodBase object passed to create the Method Signature key
        /// Log will be of the format:
        /// END ClassName.MethodName(ParameterType ParameterName, Parameter2Type Parameter2Name)[null] Current Milliseconds -> 3222 Total Time -> [102]
        /// </summary>
        public void LogInfoEndWithTimings(MethodBase method)
        {
            // Logs nothing unless a matching begin call stored a start time; overloads with equal
            // signatures share one key.
            string sig = BuildMethodSignature(method);
            if (Timings.ContainsKey(sig))
            {
                double timeDiff = Utils.GetElapsedMillis(Timings[sig]);
                var logStr = new StringBuilder("END ");
                logStr.Append(sig)
                    .Append(" Current Milliseconds -> ")
                    .Append(TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMilliseconds)
                    .Append(" Total Time -> [")
                    .Append(timeDiff).Append("]");
                this.LogInfo(logStr.ToString());
            }
        }

        /// <summary>
        /// Uses the class and method signature and combines with the message
        /// </summary>
        public void LogError(MethodBase method, string message, Exception e = null)
        {
            this.LogError(LogUtils.GenerateLogPrefix(method).Append(message).ToString(), e);
        }

        /// <summary>
        /// Uses the class and method signature and combines with the message
        /// </summary>
        public void LogWarning(MethodBase method, string message, Exception e = null)
        {
            this.LogWarning(LogUtils.GenerateLogPrefix(method).Append(message).ToString(), e);
        }
        /// <summary>
        /// Uses the class and method signature and combines with the message
        /// </summary>
        public void LogInfo(MethodBase method, string message)
        {
            this.LogInfo(LogUtils.GenerateLogPrefix(method).Append(message).ToString());
        }

        /// <summary>
        /// Prefix the message with "BEGIN " so that you can use a pattern layout like "%date %-5level - [%thread] %message%n"
        /// </summary>
        public void LogInfoBegin(MethodBase method, string message)
        {
            this.LogInfo(LogUtils.GenerateBeginPrefix(method).Append(message).ToString());
        }

        /// <summary>
        /// Prefix the message with "END " so that you can use a pattern layout like "%date %-5level - [%thread] %message%n"
        /// </summary>
        public void LogInfoEnd(MethodBase method, string message)
        {
            this.LogInfo(LogUtils.GenerateEndPrefix(method).Append(message).ToString());
        }

        /// <summary>
        /// uses the method parameters to create the method signature to store the current time.
        /// Log will be of the format:
        /// START ClassName.MethodName(ParameterType ParameterName, Parameter2Type Parameter2Name)[null] Current Milliseconds -> 2209
        /// </summary>
        public void LogInfoBeginWithTimings(MethodBase method)
        {
            string sig = BuildMethodSignature(method);
            DateTime curTime = DateTime.Now;
            var logStr = new StringBuilder("START ");
            logStr.Append(sig)
                .Append(" Current Milliseconds -> ")
                .Append(TimeSpan.FromTicks(curTime.Ticks).TotalMilliseconds);
            // Setting through the indexer replaces an earlier start time for the same signature instead of
            // throwing on a duplicate key.
            this.Timings[sig] = curTime;
            this.LogInfo(logStr.ToString());
        }

        /// <summary>
        /// Uses the class and method signature and combines with the message
        /// </summary>
        public void LogDebug(MethodBase method, string message)
        {
            this.LogDebug(LogUtils.GenerateLogPrefix(method) + message);
        }
        #endregion//Timing
        /// <summary>
        /// Concurrent dictionary so that timings from several threads can be recorded at once.
        /// </summary>
        protected IDictionary<string, DateTime> Timings = new ConcurrentDictionary<string, DateTime>();
    }
}
