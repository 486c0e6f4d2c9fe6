/*
 * Offers file copy and directory delete to COM clients through IRobusFileSystem. When an operation
 * fails, it logs the exception message through its own LogUtil, which writes to the shared
 * LogManager. It then rethrows the same exception, so the caller still sees the failure.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.UtilsAdapter
{
    [Guid("00010003-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IRobusFileSystem
    {
        void Copy(string srcFile, string destFile);
        void DeleteDirectory(string strPathName, bool bRecursive);
    }

    [ComVisible(true)]
    [Guid("00010004-BEF2-11CF-9EB0-00AA0017B76B")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class RobusFileSystem : IRobusFileSystem
    {
        LogUtil m_oLog;
        #region Constructor
        public RobusFileSystem()
        {
            // Creating the LogUtil also creates the shared LogManager if none exists yet.
            m_oLog = new LogUtil();
        }
        #endregion

        #region IRobusFileSystem
        public void Copy(string srcFile, string destFile)
        {
            try
            {
                // The true flag overwrites an existing destination file instead of failing.
                File.Copy(srcFile, destFile, true);
            }
            catch (Exception e)
            {
                m_oLog.LogMessage(e.Message);
                // The bare throw keeps the original exception and its stack trace after logging.
                throw;
            }
        }

        public void DeleteDirectory(string strPathName, bool bRecursive)
        {            
            // A null or empty path, or one that does not exist, is skipped without any error.
            if (!string.IsNullOrEmpty(strPathName))
            {
                if (Directory.Exists(strPathName))
                {
                    try
                    {
                        // When bRecursive is false, a directory that still has contents makes
                        // Directory.Delete throw, and that exception is logged and rethrown below.
                        Directory.Delete(strPathName, bRecursive);
                    }
                    catch (Exception e)
                    {
                        m_oLog.LogMessage(e.Message);
                        throw;
                    }
                }
            }
        }

        #endregion
    }
}
