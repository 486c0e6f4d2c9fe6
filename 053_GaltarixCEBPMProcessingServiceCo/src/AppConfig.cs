/*
 * Redirects the current AppDomain to a temporary copy of its configuration file, in which the
 * trace log file names carry a caller-given suffix, and restores the original file when the
 * returned object is disposed. Change builds a ChangeAppConfig, whose constructor copies the
 * config, rewrites the listener file paths in the copy, points APP_CONFIG_FILE at the copy and
 * clears ConfigurationManager's cached state so the next read loads it. Dispose reverses the steps
 * in the same order: it points back to the original path, clears the cache again and deletes the
 * copy. The original path is read by a field initializer, so it is captured before the constructor
 * body runs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// Helper class for changing the app config for certain activity scope.
    /// </summary>
    public abstract class AppConfig
    {
        protected AppConfig()
        {
        }

        /// <summary>
        /// Provides the AppConfig changer for certain activity scope.
        /// </summary>
        /// <param name="logFileSuffix">The suffix of the log file to use.</param>
        /// <returns>The IDisposable structure that will restore the app config changes on disposal.</returns>
        public static IDisposable Change(string logFileSuffix)
        {
            // The redirection stays in effect until the returned object is disposed, so callers
            // are expected to wrap the scope in a using block.
            return new ChangeAppConfig(logFileSuffix);
        }

        #region Nested types

        private class ChangeAppConfig : AppConfig, IDisposable
        {
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Mechanism uses reflection, where there's an advice to catch System.Exception")]
            public ChangeAppConfig(string logFileSuffix)
            {
                // GetTempFileName creates an empty file, which is why the copy below passes
                // overwrite as true.
                var tempPath = Path.GetTempFileName();
                try
                {
                    File.Copy(oldConfig, tempPath, true);
                    ChangeLogFilePath(tempPath, logFileSuffix);
                }
                catch
                {
                    // Nothing has been redirected yet at this point, so removing the temp file is
                    // the only cleanup needed before rethrowing.
                    File.Delete(tempPath);
                    throw;
                }
                // The order matters: the path is stored for Dispose, then published, then the
                // cache is cleared; without the reset, ConfigurationManager would keep serving
                // sections read from the original file.
                tempConfig = tempPath;
                AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", tempPath);
                ResetConfigMechanism();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "It's false positive - not needed to dispose IDisposable used for synchronization.")]
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Mechanism uses reflection, where there's an advice to catch System.Exception")]
            protected virtual void Dispose(bool disposing)
            {
                // The disposedValue flag makes a second Dispose call do nothing, so the temp file
                // is deleted at most once.
                if (disposing && !disposedValue)
                {
                    // The original path is restored and the cache cleared before the copy is
                    // deleted, so any reload reads an existing file.
                    AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", oldConfig);
                    ResetConfigMechanism();
                    File.Delete(tempConfig);
                    disposedValue = true;
                }
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Mechanism uses reflection, where there's an advice to catch System.Exception")]
            private static void ResetConfigMechanism()
            {
                var configurationManager = typeof(ConfigurationManager);

                // Setting the init state to 0 makes ConfigurationManager initialise again on next
                // use; if a private field is not found, that step is skipped.
                var initState = configurationManager.GetField("s_initState", BindingFlags.Static | BindingFlags.NonPublic);
                if (initState != null)
                    initState.SetValue(null, 0);

                var configSystem = configurationManager.GetField("s_configSystem", BindingFlags.Static | BindingFlags.NonPublic);
                if (configSystem != null)
                    configSystem.SetValue(null, null);

                // First throws InvalidOperationException if no type with this full name exists in
                // the System.Configuration assembly.
                var clientConfigPaths = configurationManager.Assembly.GetTypes().First(x => x.FullName == "System.Configuration.ClientConfigPaths");
                var currentPath = clientConfigPaths.GetField("s_current", BindingFlags.Static | BindingFlags.NonPublic);
                if (currentPath != null)
                    currentPath.SetValue(null, null);
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching general exception just for safety")]
            private static void ChangeLogFilePath(string configFileName, string logFileSuffix)
            {
                // Load the app.config file 
                var doc = new XmlDocument();
                // A malformed file makes Load throw, and the constructor's catch then deletes the
                // temp file.
                doc.Load(configFileName);

                if (doc.DocumentElement == null)
                    return;

                // Fetch all source nodes from system.diagnostics configuration section
                var sources = doc.SelectNodes("/configuration/system.diagnostics/sources/source");
                if (sources == null)
                    return;

                // Iterate over all log source nodes, looking for the CSPPService logs
                var listeners = new List<string>();
                foreach (XmlNode source in sources)
                {
                    // Source elements without a name attribute are skipped.
                    var sourceName = source.Attributes == null ? null : source.Attributes["name"];
                    if (sourceName == null)
                        continue;

                    // Only the Host and Core sources are considered, and the names are compared
                    // case-insensitively.
                    if (string.Compare(sourceName.Value, "Galtarix.CEBPM.ProcessingService.Host", StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(sourceName.Value, "Galtarix.CEBPM.ProcessingService.Core", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    // Fetch all listeners subnodes
                    var sourceListeners = source.SelectNodes("listeners/add");
                    if (sourceListeners == null)
                        continue;

                    // Collect all names of the listeners
                    foreach (var listener in from XmlNode sourceListener in sourceListeners
                                            where sourceListener.Attributes != null
                                            select sourceListener.Attributes["name"] into name
                                            where name != null
                                            select name.Value)
                    {
                        // A name used by both sources is added twice; this is harmless, because
                        // the list is only queried with Contains.
                        listeners.Add(listener);
                    }
                }

                if (!listeners.Any())
                    return;

                // The file logger traced defined as per 'shared listeners' section
                var sharedListeners = doc.SelectNodes("/configuration/system.diagnostics/sharedListeners/add");

                if (sharedListeners == null)
                    return;

                // Iterate over all SharedListeners
                foreach (XmlNode node in sharedListeners)
                {
                    if (node.Attributes == null)
                        continue;

                    // That are used by the CSPPService
                    if (!listeners.Contains(node.Attributes["name"].Value))
                        continue;

                    // Check that trace listener name and initialize data is what we expect
                    var file = node.Attributes["initializeData"];
                    if (file == null || file.Value == null)
                        continue;

                    // The configured log file name
                    var fileArg = file.Value.Split(ListenerNameValuesSeparator);

                    // Get directory path, as .NET logger does not support relative paths
                    var path = Path.GetDirectoryName(fileArg[0]);

                    // Curr tests run the host process from it's location, not from the current dir
                    if (string.IsNullOrEmpty(path))
                        path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                    // The actual log file name
                    var logFileName = Path.Combine(path ?? string.Empty, string.Format(CultureInfo.InvariantCulture, LogFileNameFormat, Path.GetFileNameWithoutExtension(fileArg[0]), logFileSuffix));
                    // Continuing the example, the extension ".log" is reapplied to give
                    // "logs\service-run1.log", and without an extension the name stays
                    // "logs\service-run1".
                    fileArg[0] = string.IsNullOrEmpty(Path.GetExtension(fileArg[0])) ? logFileName : Path.ChangeExtension(logFileName, Path.GetExtension(fileArg[0]));

                    // Continuing the example, rejoining gives "logs\service-run1.log;x".
                    file.Value = string.Join(ListenerNameValuesSeparatorString, fileArg);
                }

                // Changes are written only to the temp copy; the original configuration file is
                // never modified.
                doc.Save(configFileName);
            }

            #region Fields

            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "The list of names is internal")]
            private const char ListenerNameValuesSeparator = ';';
            private const string ListenerNameValuesSeparatorString = ";";
            private const string LogFileNameFormat = "{0}-{1}";
            /// <summary>
            /// Captured once per instance, so Dispose restores exactly the path that was active
            /// when Change was called.
            /// </summary>
            private readonly string oldConfig = AppDomain.CurrentDomain.GetData("APP_CONFIG_FILE").ToString();
            private bool disposedValue;
            private readonly string tempConfig;

            #endregion
        }
        #endregion
    }
}
