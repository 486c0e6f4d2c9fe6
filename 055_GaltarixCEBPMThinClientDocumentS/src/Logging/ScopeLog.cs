/*
 * Disposable that writes a "BEGIN" line with a formatted message when constructed and an "END"
 * line at the same level when disposed, Info by default. Subclasses replace the END line by
 * overriding DisposeImpl.
 */
using System;
using System.Text;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    public class ScopeLog : IDisposable
    {
        static readonly Logger Logger = Logger.GetInstance();
        protected readonly string Operation;
        protected readonly LogLevel Level;

        public ScopeLog(string format, params object[] msgParams) : this(LogLevel.Info, format, msgParams)
        {
        }

        public ScopeLog(LogLevel level, string format, object[] msgParams)
        {
            Level = level;

            StringBuilder sb;
            if (Operation != null)
            {
                sb = new StringBuilder("BEGIN '");
                sb.Append(Operation).Append("' ");
            }
            else
            {
                sb = new StringBuilder("BEGIN ");
            }
            // Formatting happens before logging, so a bad format or missing argument throws
            // FormatException from the constructor and no BEGIN line appears.
            sb.AppendFormat(format, msgParams);

            Logger.Log(Level, sb.ToString());
        }

        public void Dispose()
        {
            DisposeImpl();
        }

        protected virtual void DisposeImpl()
        {
            if (Operation != null)
            {
                Logger.Log(Level, "END '" + Operation + "'");
            }
            else
            {
                Logger.Log(Level, @"END");
            }
        }
    }
}
