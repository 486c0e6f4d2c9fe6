/*
 * Downloads the installation media named by UpgradeConfiguration.SetupPath over FTP or SFTP into a
 * fixed setup folder under the machine-wide application data directory. It records that folder and
 * the local file path in ConfigurationData for the extraction step that follows. The path is split
 * into host, optional port, remote directory and file name, and
 * UpgradeConfiguration.IsSecuredConnection picks the connection type. Progress moves from 25 to 50
 * percent; on failure the log is marked errored and the exception is rethrown.
 */
namespace Galtarix.TaldeRo.AutoUpgrader.Managers
{
    using System;
    using System.Linq;
    using System.IO;
    using DataModel;
    using EnterpriseDT.Net.Ftp;
    using EnterpriseDT.Net.Ftp.Ssl;
    using DalsaTix.Common.Logging;
    using Galtarix.TaldeRo.AutoUpgrader.Upgrade;

    /// <summary>
    /// FileTransferManager
    /// </summary>
    public static class FileTransferManager
    {
        /// <summary>
        /// Transfer setup file from FTP location to local destination
        /// </summary>
        /// <param name="installLog">Logging</param>
        /// <param name="upgradeProcess">Upgrade process</param>
        public static void TranferSetUpFile(LoggingEntity installLog, IUpgradeProcess upgradeProcess)
        {
            ProgressBarManager.UpdateProgressBar(ConfigurationData.UtilityMode, "PRG_FILETRANSFER", 25, upgradeProcess.InvokingPanel);
            string installationMediaPath = string.Empty;

            if (string.IsNullOrEmpty(installationMediaPath))
            {
                // Both ConfigurationData.TargetDirectory and TargetFilePath below are derived from
                // this folder.
                installationMediaPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                   + "\\Fabrikam\\SetUp";
            }

            ConfigurationData.TargetDirectory = installationMediaPath;
            string[] ftpPaths = UpgradeConfiguration.SetupPath.Split('/');
            string serverAddress = string.Empty;
            string serverPort = string.Empty;
            if (ftpPaths[2].Contains(":"))
            {
                string[] portSplitValues = ftpPaths[2].Split(':');
                serverPort = portSplitValues[1];
                serverAddress = portSplitValues[0];
            }
            else
            {
                serverAddress = ftpPaths[2];
            }

            string fileName = ftpPaths[ftpPaths.Length - 1];
            string actualPath = string.Empty;
            // Segments between the host and the file name are joined with trailing slashes; a file
            // at the server root leaves actualPath empty, and no directory change is made.
            for (int i = 3; i < ftpPaths.Length - 1; i++)
            {
                actualPath += ftpPaths[i] + "/";
            }

            ConfigurationData.TargetFilePath = installationMediaPath + "\\" + fileName;
            string outputFileName = fileName;
            if (!Directory.Exists(installationMediaPath))
            {
                Directory.CreateDirectory(installationMediaPath);
            }

            try
            {
                if (UpgradeConfiguration.IsSecuredConnection)
                {
                    SecureFTPConnection ftp = new SecureFTPConnection();
                    ftp.ServerAddress = serverAddress;
                    ftp.UserName = UpgradeConfiguration.UserName;
                    ftp.Password = UpgradeConfiguration.Password;
                    ftp.Protocol = EnterpriseDT.Net.Ftp.FileTransferProtocol.SFTP;
                    ftp.LicenseKey = "<EDTFTP_LICENSE_KEY>";
                    ftp.LicenseOwner = "<EDTFTP_LICENSE_OWNER>";
                    // The port is set only when the path names one, leaving the library default
                    // otherwise; a non-numeric port throws FormatException, which the catch logs
                    // and rethrows.
                    if (!string.IsNullOrEmpty(serverPort))
                    {
                        ftp.ServerPort = Convert.ToInt32(serverPort);
                    }

                    ftp.Connect();
                    if (!string.IsNullOrEmpty(actualPath))
                    {
                        ftp.ChangeWorkingDirectory(actualPath);
                    }

                    // Downloads the file named by the last path segment from the current remote
                    // working directory to the local media folder.
                    ftp.DownloadFile(installationMediaPath, outputFileName);
                    ftp.Close();
                }
                else
                {
                    FTPConnection ftp = new FTPConnection();
                    ftp.ServerAddress = serverAddress;
                    ftp.UserName = UpgradeConfiguration.UserName;
                    ftp.Password = UpgradeConfiguration.Password;
                    if (!string.IsNullOrEmpty(serverPort))
                    {
                        ftp.ServerPort = Convert.ToInt32(serverPort);
                    }

                    ftp.Connect();
                    if (!string.IsNullOrEmpty(actualPath))
                    {
                        ftp.ChangeWorkingDirectory(actualPath);
                    }

                    ftp.DownloadFile(installationMediaPath, outputFileName);
                    ftp.Close();
                }

                ProgressBarManager.UpdateProgressBar(ConfigurationData.UtilityMode, "FILE_TRANSFER_SUCCESS", 50, upgradeProcess.InvokingPanel);
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FILE_TRANSFER_SUCCESS"));
            }
            catch (Exception ex)
            {
                installLog.Messages.Add(ResourceHelper.GetText(Constants.ResourceFileName, "FILE_TRANSFER_ERROR"));
                installLog.ErrorsOccurred = true;
                Logger.LogMessage("Error occured while transferring files to target location : " + ex.ToString(), LogCategory.Error);
                throw;
            }
        }
    }
}
