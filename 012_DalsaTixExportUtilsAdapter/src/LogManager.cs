/*
 * Keeps one process-wide logger object and turns messages into lines passed to Logger.LogMessage.
 * CreateInstance must run before GetInstance, which throws until an instance has been stored, and
 * every later CreateInstance replaces the stored one. Both public Log overloads lead into the
 * private Log, which adds a timestamp to the text. TraceError writes under the Error category and
 * can also write the caller's stack.
 */
using System;
using System.Threading;
using System.Diagnostics;
using DalsaTix.Common.Logging;

namespace DalsaTix.Export.UtilsAdapter
{
    [Serializable]
    public class LogManager
    {
        #region Private Fields
        /// <summary>
        /// Shared by every caller of CreateInstance and GetInstance; it stays null until
        /// CreateInstance first runs.
        /// </summary>
        private static LogManager m_logManager;
        #endregion //Private Fields

        /// <summary>
        /// Always builds a new instance and overwrites the stored one, so references fetched
        /// earlier keep pointing at the old instance.
        /// </summary>
        public static LogManager CreateInstance()
        {
            m_logManager = new LogManager();
            return m_logManager;
        }

        /// <summary>
        /// Throws instead of creating an instance on demand; LogUtil uses this throw to decide when
        /// to call CreateInstance.
        /// </summary>
        public static LogManager GetInstance()
        {
            if (m_logManager == null)
                throw new Exception("Properties.Resources.LogManager_Error_NotInitialized");

            return m_logManager;
        }

        private ReaderWriterLock m_oReaderWriterLock = new ReaderWriterLock();

        #region Constructor
        /// <summary>
        /// Constructor of the Log Manager.
        /// </summary>
        public LogManager()
            : base()
        {
        }

        #endregion //Constructor
        #region Public Properties
        private string m_strLogFilePath = string.Empty;
        public string LogFilePath
        {
            get { return m_strLogFilePath; }
            set { m_strLogFilePath = value; }
        }

        private string m_strLogFullFileName = string.Empty;
        public string LogFullFileName
        {
            get { return m_strLogFullFileName; }
            set { m_strLogFullFileName = value; }
        }

        #endregion //Public Properties

        #region Public Functions
        /// <summary>
        /// Closes the Log properties maintained in LogManager class.
        /// </summary>
        public void Exit()
        { }

        /// <summary>
        /// Writes the message of an exception to the log.
        /// </summary>
        /// <param name="oSource"></param>
        /// <param name="exception"></param>
        public void Log(Object oSource, Exception exception)
        {
            // A null exception writes nothing; otherwise only the Message text is logged, without
            // its type or stack.
            if (exception == null)
                return;
            string strLogMessage = exception.Message;          
            Log(oSource, strLogMessage);
        }

        /// <summary>
        /// Writes a message to the log.
        /// </summary>
        /// <param name="oSource"></param>
        /// <param name="strLogMessage"></param>
        public void Log(Object oSource, string strLogMessage)
        {
            // Public callers never get the thread prefix, because this always passes false.
            bool bWithThreadInfo = false;
            Log(oSource, strLogMessage, bWithThreadInfo);
        }

        private void Log(Object oSource, string strLogMessage, bool bWithThreadInfo)
        {
            try
            {
                // When thread info is on, the prefix reads like "[Source: <type name>, ThreadID:
                // 7] ", and a null source leaves the type name empty.
                string strThreadInfo = bWithThreadInfo == true ?
                    string.Format("[Source: {0}, ThreadID: {1}] ",
                    oSource != null ? oSource.GetType().ToString() : string.Empty,
                        Thread.CurrentThread.ManagedThreadId) : string.Empty;

                // The line is timestamp, space, prefix, colon, message, so with an empty prefix
                // "Done" becomes "<MM-dd-yyyy HH:mm:ss.fff> : Done".
                Logger.LogMessage(string.Format("{0} {1}: {2}",
                    DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.fff"),
                    strThreadInfo,
                    strLogMessage));
            }
            catch (Exception)
            {
                // A failure while formatting or writing is caught here and not passed on to the
                // caller.
                new EventLog();
            }
            finally
            {
                if (m_oReaderWriterLock.IsWriterLockHeld == true)
                {
                    m_oReaderWriterLock.ReleaseWriterLock();
                }
            }
        }

        public void TraceError(Object oSource, string strTraceMessage, bool bTraceCallStack)
        {
            // A null source yields an empty name, so the entry starts with the colon.
            string strError = oSource != null ? oSource.GetType().ToString() : string.Empty;
            Logger.LogMessage(string.Format("{0}:{1}", strError, strTraceMessage), LogCategory.Error);
            if (bTraceCallStack == true)
            {
                // Skipping one frame drops TraceError itself, so the trace starts at its caller
                // and is written as a second Error entry.
                StackTrace oStackTrace = new StackTrace(1);
                Logger.LogMessage(oStackTrace.ToString(), LogCategory.Error);
            }
        }
        #endregion //Public Functions        
    }
}
