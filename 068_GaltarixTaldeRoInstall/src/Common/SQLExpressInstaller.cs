/*
 * Runs the bundled SQL Server Express setup, sets its TCP port, and builds a machine\instance,port
 * address string for the installed server. Install and Configure both write to the shared
 * LoggingEntity and rethrow on failure, so the caller gets the logged message and the exception.
 * GetSqlInstance takes the instance name from the registry and the port from a database query.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using Convert = System.Convert;

namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// Installs SQL Server Express
    /// </summary>
    public static class SQLExpressInstaller
    {
        /// <summary>
        /// Installs SQL Server Express
        /// </summary>
        /// <param name="adminUserName">User name to be added to the SQL Server administrators group.</param>
        /// <param name="installLog">Log.</param>
        public static void Install(string adminUserName, LoggingEntity installLog)
        {
            try
            {
                // The setup executable is expected in a subfolder of the installer's startup
                // folder, so the path is StartupPath, separator, SQLExpressFolder, separator, and
                // it is passed to RunProcess alongside the exe name.
                string exeFolder = System.Windows.Forms.Application.StartupPath + Galtarix.TaldeRo.Install.Constants.FolderSeperator + Galtarix.TaldeRo.Install.Constants.SQLExpressFolder + Galtarix.TaldeRo.Install.Constants.FolderSeperator;
                string exeName = Galtarix.TaldeRo.Install.Constants.SQLExpressExeName;
                // Double quotes are stripped before the name is formatted into the parameter
                // string, so a name such as a"b becomes ab and cannot break the quoting of the
                // command line; a null name stays null and formats as empty text.
                string safeUserName = adminUserName == null ? null : adminUserName.Replace("\"", string.Empty);
                string parameters = string.Format(CultureInfo.InvariantCulture, Galtarix.TaldeRo.Install.Constants.SQLExpressParameters, safeUserName);

                bool retVal = Galtarix.TaldeRo.Install.InstallCommon.RunProcess(exeName, parameters, exeFolder, true);
                // A false result counts as a failed setup: the error text is logged, the log is
                // flagged, and the same text is thrown so the caller stops.
                if (!retVal)
                {
                    installLog.Messages.Add(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "SQL_EXPRESS_INSTALL_ERROR"));
                    installLog.ErrorsOccurred = true;
                    throw new Exception(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "SQL_EXPRESS_INSTALL_ERROR"));
                }

                installLog.Messages.Add(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "SQL_EXPRESS_INSTALL_SUCCESS"));
            }
            catch (Exception)
            {
                // Rethrows unchanged and keeps the stack trace; nothing is logged here, so an
                // exception from RunProcess reaches the caller without a log entry.
                throw;
            }
        }

        /// <summary>
        /// Configures SQl for TCP/IP
        /// </summary>
        /// <param name="installLog">Log to use</param>
        public static void Configure(LoggingEntity installLog)
        {
            // When ConfigureSqlDefaultPort returns false, nothing is logged and no error is
            // flagged; only an exception marks the log as failed.
            try
            {
                // This has to be configured as part of the install because the install command does not allow for it
                if (AgilityCommon.ConfigureSqlDefaultPort())
                {
                    installLog.Messages.Add(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "TCP_PORT_SETTING_SUCCESS"));
                }
            }
            catch (Exception)
            {
                // The error is logged and flagged before rethrowing, so the log records the
                // failure even if the caller catches the exception.
                installLog.Messages.Add(Galtarix.TaldeRo.Install.ResourceHelper.GetText(Galtarix.TaldeRo.Install.Constants.ResourceFileName, "TCP_PORT_SETTING_ERROR"));
                installLog.ErrorsOccurred = true;
                throw;
            }
        }

        /// <summary>
        /// Returns "machine\instance,port", or an empty string when no SQL instance is registered.
        /// </summary>
        public static string GetSqlInstance()
        {
            string machineName = Environment.MachineName;
            // The port query runs first, even when the registry later shows no instance; an empty
            // result falls back to port 1433.
            string portNumber = DBInstaller.ExecuteDatabaseQuery(Galtarix.TaldeRo.Install.Constants.DynamicPortQuery);
            // Choosing the view by OS bitness makes a 32-bit process read the 64-bit registry on a
            // 64-bit system instead of the redirected 32-bit view.
            var viewType = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

            using (RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, viewType))
            {
                var subKey = regKey.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL");
                if (subKey != null)
                {
                    var valueNames = subKey.GetValueNames();
                    // Only the first value name is used as the instance; for example machine HOST,
                    // name SQLEXPRESS and an empty port give HOST\SQLEXPRESS,1433, while port
                    // 50123 gives HOST\SQLEXPRESS,50123.
                    if (valueNames != null && valueNames.Length > 0)
                    {
                        // For now we will only have one instance per machine. Look to the value at the 0th index for sql instance name.
                        return string.IsNullOrEmpty(portNumber)
                            ? machineName + "\\" + valueNames[0] + ",1433"
                            : machineName + "\\" + valueNames[0] + "," + portNumber;
                    }
                }
            }
            // Reached when the key is missing or holds no values.
            return string.Empty;
        }
    }
}
