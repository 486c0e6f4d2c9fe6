/*
 * Exposes logging to COM clients through ILogUtil, with fixed GUIDs and no generated class
 * interface. Each LogUtil attaches to the shared LogManager and creates it when none exists yet.
 * Messages go to LogManager.Log, and errors become formatted Error entries through TraceError.
 */
using System;
using System.Runtime.InteropServices;
using DalsaTix.Common.Logging;
using DalsaTix.Export.UtilsAdapter;
using System.Runtime.CompilerServices;

namespace DalsaTix.Export.UtilsAdapter
{
    [Guid("00010001-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface ILogUtil
    {
        void LogMessage(string msg);
        void LogError(int lErr1, int lErr2, int lErr3, string errorMsg, string codeModule, int lineNumber);
    }

    [ComVisible(true)]
    [Guid("00010002-BEF2-11CF-9EB0-00AA0017B76B")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class LogUtil : ILogUtil
    {        
        public static string LastError
        {
            get;
            set;
        }

        private LogManager m_oLogger;

        public LogUtil()
        {
            try
            {
                // GetInstance throws until the manager exists, so the catch creates it then, and
                // later instances reuse the stored one.
                m_oLogger = LogManager.GetInstance();
            }
            catch
            {
                m_oLogger = LogManager.CreateInstance();
            }
        }

        public void LogMessage(string msg)
        {
            m_oLogger.Log(this, msg);
        }

        public void LogError(int lErr1, int lErr2, int lErr3, string errorMsg, string codeModule, int lineNumber)
        {
            //ignore the in-use exceptions
            if (lErr1 == 10102)
                return;

            string error = "DorvolinReleaseLib Error [{0}][{1}][{2}] at [{3}][{4}]:{5}";
            error = string.Format(error, lErr1, lErr2, lErr3, codeModule, lineNumber, errorMsg);
            m_oLogger.TraceError(this, error, false);

            // Static, so shared by all instances; it is set only after an error is logged, so code
            // 10102 leaves the previous value in place.
            LastError = errorMsg;
        }
    }
}
