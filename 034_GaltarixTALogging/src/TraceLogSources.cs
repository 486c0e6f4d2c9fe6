using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Galtarix.TA.Logging
{
    using DalsaTix.Common.ErrorHandling;
    using Galtarix.TA.Logging.Utilities;

    /// <summary>
    /// To handle the trace logging related actions
    /// </summary>
    public static class TraceLogSources
    {
        #region static members

        /// <summary>
        /// trace listener instace
        /// </summary>
        private static TraceListener traceListener;

        /// <summary>
        /// lock object for writing trace listener instance
        /// </summary>
        private static object traceListenerLock = new object();

        /// <summary>
        /// Trace source to log
        /// </summary>
        private static ConcurrentDictionary<string, TraceSource> TraceSources { get; } = new ConcurrentDictionary<string, TraceSource>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Current log file name
        /// </summary>
        private static string currentLogFileName = string.Empty;

        /// <summary>
        /// Indicating logging is configured from database
        /// </summary>
        private static bool isLoggingConfiguredInDB = false;

        /// <summary>
        /// Indicating current logging is configured from database
        /// </summary>
        private static bool isCurrentLoggingConfiguredInDB = false;

        /// <summary>
        /// Current log type configured from database
        /// </summary>
        private static string currentLogType = null;

        /// <summary>
        /// Collection will hold tenant, environment and trace source config from database
        /// </summary>
        private static TenantTraceLoggingCollection TenantsLoggingConfiguration = new TenantTraceLoggingCollection();
        #endregion

        /// <summary>
        /// Property to fetch the tenant information
        /// </summary>
        public static ITenantDetailsRetriever TenantDetailsRetriever { get; set; }

        #region static methods

        /// <summary>
        /// Initializes trace sources from JSON strings
        /// </summary>
        /// <param name="configValue">config value - Trace configuration JSON string</param>
        /// <param name="isAzure">True when running in Azure</param>
        /// <param name="tenantsConfig">comma separated trace sources per tenant</param>
        /// <param name="fileName">Log file path where file needs to be written, if log type is file</param>
        /// <param name="loggingType">It will tell logging type </param>
        public static void Initialize(string configValue, bool isAzure, string tenantsConfig = null, string fileName = null, short loggingType = 0)
        {

            // Only 0 means file logging; any other value means Application Insights. This is used
            // only for tenant settings.
            string typeConfiguredInAI = loggingType == 0 ? TraceLogConstants.File : TraceLogConstants.ApplicationInsights;

            try
            {
                TraceLogConfiguration configuration = new TraceLogConfiguration();

                //Clear previous configurations for tenants
                TenantsLoggingConfiguration = new TenantTraceLoggingCollection();

                //Reset trace listener when nothing is passed
                if (string.IsNullOrEmpty(configValue) && string.IsNullOrEmpty(tenantsConfig))
                {
                    // Empty global and tenant settings stop output by disposing the shared
                    // listener; trace sources keep their levels and listeners.
                    ResetTraceListener();
                    return;
                }

                try
                {
                    if (!string.IsNullOrEmpty(configValue))
                    {
                        //Read trace log configuration
                        configuration = JsonConverter.ConvertFromJson<TraceLogConfiguration>(configValue);
                    }

                    if (!string.IsNullOrEmpty(tenantsConfig))
                    {
                        //Set this flag true if configuration is passed from database
                        isLoggingConfiguredInDB = true;

                        //Find the tenant and environment based config
                        TenantsLoggingConfiguration = JsonConverter.ConvertFromJson<TenantTraceLoggingCollection>(tenantsConfig);
                    }
                    else
                    {
                        isLoggingConfiguredInDB = false;
                    }
                }
                //Handle json serialization exception and throw exception with valid error code
                catch (JsonSerializationException)
                {
                    // Both JSON parser errors become the same user error code.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidTraceLoggingJson);
                }
                //Handle json reader exception and throw exception with valid error code
                catch (JsonReaderException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidTraceLoggingJson);
                }

                if (isLoggingConfiguredInDB)
                {
                    //Assign filename from request param
                    configuration.FileLocation = fileName;
                    // Tenant settings take the log type from the loggingType argument, overriding
                    // any log type in the global JSON.
                    configuration.LogType = typeConfiguredInAI;

                    //Reset trace listener if file name or log type is different
                    if (!string.Equals(currentLogFileName, fileName, StringComparison.OrdinalIgnoreCase)
                        || !string.Equals(currentLogType, typeConfiguredInAI, StringComparison.OrdinalIgnoreCase))
                    {
                        // The shared listener is recreated only when the file name or log type
                        // changes, which avoids reopening the same file on each call.
                        ResetTraceListener();
                    }

                    //Save the current log file name, so we can reset trace listener only if different
                    currentLogFileName = fileName;
                    currentLogType = typeConfiguredInAI;
                }

                //Reset listerner if logging is altered from AI and DB
                if (isLoggingConfiguredInDB != isCurrentLoggingConfiguredInDB)
                {
                    // A switch between global and tenant settings always rebuilds the listener,
                    // since the old one belongs to the other set of sources.
                    ResetTraceListener();

                    isCurrentLoggingConfiguredInDB = isLoggingConfiguredInDB;
                }

                //Initialize trace sources from configuration, else go with AI
                if (!isLoggingConfiguredInDB)
                {
                    // In global mode one set of sources is built from configuration.Sources, and
                    // tenant entries are not used.
                    ConfigureTraceSources(isAzure, configuration, null);
                }
                else
                {
                    //Reset all sources to default, due to traceListerner getting disposed, application throws exception
                    TraceSources.Clear();

                    foreach (var item in TraceLogConstants.LoggingSources)
                    {
                        // Keeps every known source present and Off, so GetSource still works for
                        // callers without a tenant code.
                        TraceSources.TryAdd(item, CreateTraceSource(item));
                    }

                    //Configure trace source based on tenant code and environment name
                    foreach (var tenantTraceLogging in TenantsLoggingConfiguration)
                    {
                        // A single bad tenant entry throws and stops the loop, so later tenants
                        // are left unconfigured.
                        ConfigureTraceSources(isAzure, configuration, tenantTraceLogging);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
            }
        }

        /// <summary>
        /// Only the static reference is released; sources still holding the disposed listener keep
        /// it until they are reconfigured.
        /// </summary>
        private static void ResetTraceListener()
        {
            if (traceListener != null)
            {
                traceListener.Dispose();
                traceListener = null;
            }
        }

        /// <summary>
        /// Configure trace sources
        /// </summary>
        /// <param name="isAzure">True or False</param>
        /// <param name="configuration">trace logging configuration object</param>
        /// <param name="tenantTraceLogging">tenant trace logging configuration object</param>
        private static void ConfigureTraceSources(bool isAzure, TraceLogConfiguration configuration, TenantTraceLogging tenantTraceLogging)
        {
            //Add supported trace sources to existing trace sources
            AddSupportedTraceSources(tenantTraceLogging);

            // Throws when the active list is null or empty; in tenant mode the list comes from
            // that tenant entry.
            string[] sources = !isLoggingConfiguredInDB ? configuration.Sources : tenantTraceLogging?.Sources;
            IsTraceSourcesProvided(sources);

            //Update trace source
            UpdateTraceSources(isAzure, configuration, tenantTraceLogging);
        }

        /// <summary>
        /// Updates existing trace source
        /// </summary>
        /// <param name="isAzure">True or False</param>
        /// <param name="configuration">Trace configuration</param>
        /// <param name="tenantTraceLogging">Tenant trace logging</param>
        private static void UpdateTraceSources(bool isAzure, TraceLogConfiguration configuration,TenantTraceLogging tenantTraceLogging)
        {
            //Eg: "BPM:4,TransServer:2"
            foreach (var logLevel in !isLoggingConfiguredInDB ? configuration.Sources : tenantTraceLogging.Sources)
            {
                // Each entry is "Source:Level"; "BPM:Verbose" splits into 2 parts, while "BPM" or
                // "BPM:Info:x" fails the check below.
                string[] parts = logLevel.Split(new[] { TraceLogConstants.Colon }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    UpdateTraceSource(parts[0], parts[1], configuration, isAzure, tenantTraceLogging);
                }
                else
                {
                    // Entries before the bad one have already been applied when this throws.
                    throw ExceptionHandler.CreateUserException(ErrorCode.TraceLevelNotSpecified, logLevel);
                }
            }
        }

        /// <summary>
        /// Gets trace source for specified source
        /// </summary>
        /// <param name="traceSourceName">Specified source name</param>
        /// <returns>trace source</returns>
        public static TraceSource GetSource(string traceSourceName)
        {
            // Null while the tenant code is empty; each such call falls through to the global set.
            TraceSource traceSource;

            //Check for empty tenant and environment, only then fetch using that
            var tenantCode = TenantDetailsRetriever?.GetTenantCode();
            var environmentName = TenantDetailsRetriever?.GetEnvironmentName();

            //Get trace source based on tenant code and environment name
            if (TenantsLoggingConfiguration != null && TenantsLoggingConfiguration.Count > 0 && !string.IsNullOrEmpty(tenantCode))
            {
                // With tenant settings and a tenant code present, the global set is never
                // consulted, even when the tenant has no matching entry.
                traceSource = GetTenantSource(traceSourceName, tenantCode, environmentName);
            }
            else
            {
                //Return trace source if it defined already
                if (TraceSources.ContainsKey(traceSourceName))
                {
                    TraceSources.TryGetValue(traceSourceName, out traceSource);
                    return traceSource;
                }
                else if (!IsValidTraceSource(traceSourceName))
                {
                    // Names outside TraceLogConstants.LoggingSources are rejected.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedTraceSource, traceSourceName);
                }
                else
                {
                    //If new source, add and return
                    TraceSources.TryAdd(traceSourceName, CreateTraceSource(traceSourceName));
                    TraceSources.TryGetValue(traceSourceName, out traceSource);
                }
            }

            return traceSource;
        }

        /// <summary>
        /// Get trace source for specified tenant code, environment name and source name
        /// </summary>
        /// <param name="traceSourceName">trace source</param>
        /// <param name="tenantCode">tentCode</param>
        /// <param name="environmentName">environment name</param>
        /// <returns>trace source</returns>
        public static TraceSource GetTenantSource(string traceSourceName, string tenantCode, string environmentName)
        {
            // Used when no tenant entry matches: a new source with no configured level or
            // listener, created on each call.
            TraceSource traceSource = new TraceSource(traceSourceName);

            // Both tenant code and environment must match, ignoring case; the first match wins
            // when entries repeat.
            var filteredTenant = TenantsLoggingConfiguration.Find(item => string.Equals(item.TenantCode, tenantCode, StringComparison.OrdinalIgnoreCase)
            && string.Equals(item.EnvironmentName, environmentName, StringComparison.OrdinalIgnoreCase));

            if (filteredTenant != null)
            {
                //Return trace source if it defined already
                if (filteredTenant.TraceSources.ContainsKey(traceSourceName))
                {
                    filteredTenant.TraceSources.TryGetValue(traceSourceName, out traceSource);
                    return traceSource;
                }
                else if (!IsValidTraceSource(traceSourceName))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedTraceSource, traceSourceName);
                }
                else
                {
                    //If new source, add and return
                    filteredTenant.TraceSources.TryAdd(traceSourceName, CreateTraceSource(traceSourceName));
                    filteredTenant.TraceSources.TryGetValue(traceSourceName, out traceSource);
                }
            }

            return traceSource;
        }

        /// <summary>
        /// Adds supported trace source to existing trace sources
        /// </summary>
        /// <param name="tenantTraceLogging">Tenant trace logging</param>
        private static void AddSupportedTraceSources(TenantTraceLogging tenantTraceLogging)
        {
            //Clear previous configurations of Listener, trace sources and filters
            if (!isLoggingConfiguredInDB)
            {
                TraceSources.Clear();

                foreach (var item in TraceLogConstants.LoggingSources)
                {
                    TraceSources.TryAdd(item, CreateTraceSource(item));
                }
            }
            else
            {
                // Each tenant gets its own new set of sources, so calling it again drops any
                // levels set before.
                tenantTraceLogging.TraceSources.Clear();

                foreach (var item in TraceLogConstants.LoggingSources)
                {
                    tenantTraceLogging.TraceSources.TryAdd(item, CreateTraceSource(item));
                }
            }
        }

        /// <summary>
        /// Creates new trace source and returns it
        /// </summary>
        /// <param name="sourceName">Source name</param>
        /// <param name="level">source level</param>
        /// <returns>Trace Source</returns>
        private static TraceSource CreateTraceSource(string sourceName, SourceLevels level = SourceLevels.Off)
        {
            //create tracesource
            return new TraceSource(sourceName, level);
        }

        /// <summary>
        /// Updates existing trace source
        /// </summary>
        /// <param name="logSource">Log Source</param>
        /// <param name="traceLevel">Trace Level</param>
        /// <param name="config">Trace Log Configuration</param>
        /// <param name="isAzure">True or False</param>
        /// <param name="tenantTraceLogging">Tenatn Trace Logging</param>
        private static void UpdateTraceSource(string logSource, string traceLevel, TraceLogConfiguration config, bool isAzure, TenantTraceLogging tenantTraceLogging)
        {
            //Validate configuration
            ValidateConfiguration(logSource, traceLevel, config);

            //Get Trace level
            Enum.TryParse(traceLevel, true, out SourceLevels sourceLevel);

            //Get trace source for specified logSource on default or Tenant collection
            TraceSource traceSource;
            // The source was added beforehand by AddSupportedTraceSources, so after validation
            // this lookup finds it.
            if (!isLoggingConfiguredInDB)
            {
                TraceSources.TryGetValue(logSource, out traceSource);
            }
            else
            {
                tenantTraceLogging.TraceSources.TryGetValue(logSource, out traceSource);
            }

            // The level comes from names such as "Verbose" or "Warning"; Enum.TryParse also
            // accepts numbers, so "4" parses.
            traceSource.Switch.Level = sourceLevel;

            //Clear any registered listeners - open to optimizing this code later
            traceSource.Listeners.Clear();

            //Create application insight logging if it is in azure or logging type is app-insights
            if (isAzure)
            {
                // The null log type is replaced on the shared config, so later sources see the
                // first default chosen.
                config.LogType = config.LogType ?? TraceLogConstants.ApplicationInsights;
                
                if (string.Equals(config.LogType, TraceLogConstants.ApplicationInsights, StringComparison.OrdinalIgnoreCase))
                {
                    CreateApplicationInsightLogging(ref traceSource);
                }
                else
                {
                    //Write traces locally when it is deployed in Azure
                    CreateFileLogging(config, ref traceSource);
                }
            }
            else
            {                
                config.LogType = config.LogType ?? TraceLogConstants.File;

                //Create file logging if log type is File, else create application insights logging
                if (string.Equals(config.LogType, TraceLogConstants.File, StringComparison.OrdinalIgnoreCase))
                {
                    CreateFileLogging(config, ref traceSource);
                }
                else
                {
                    CreateApplicationInsightLogging(ref traceSource);
                }
            }

            if (!isLoggingConfiguredInDB)
            {
                // The same object is passed as new and old value, so this leaves the entry
                // unchanged; the changes above were made on the instance itself.
                TraceSources.TryUpdate(logSource, traceSource, traceSource);
            }
            else
            {
                //Update trace source for Tenantcode and EnvironmentName
                tenantTraceLogging.TraceSources.TryUpdate(logSource, traceSource, traceSource);
            }
        }

        /// <summary>
        /// Creates Application insights listener and adds to trace source
        /// </summary>
        /// <param name="source">ref object of TraceSource</param>
        private static void CreateApplicationInsightLogging(ref TraceSource source)
        {
            // The null check is repeated inside the lock, so only one listener is created.
            if (traceListener == null)
            {
                //lock within find trace listener object
                lock (traceListenerLock)
                {
                    // Once created, this one listener serves every source in every mode until
                    // ResetTraceListener runs.
                    if (traceListener == null)
                    {
                        traceListener = new AppInsightsTraceListener
                        {
                            TraceOutputOptions = (TraceOptions.DateTime | TraceOptions.ThreadId)
                        };
                    }
                }
            }

            // All sources share one listener; disposing it affects all of them.
            source.Listeners.Add(traceListener);
        }

        /// <summary>
        /// Creates file logging and adds to trace source
        /// </summary>
        /// <param name="config">Trace configuration</param>
        /// <param name="source">ref object of TraceSource</param>
        private static void CreateFileLogging(TraceLogConfiguration config, ref TraceSource source)
        {
            // The file is fixed by the settings in force when the listener is first created; later
            // settings affect it only after a reset.
            if (traceListener == null)
            {
                //lock within find trace listener object
                lock (traceListenerLock)
                {
                    if (traceListener != null)
                    {
                        source.Listeners.Add(traceListener);
                        return;
                    }

                    // The process name is added to the file name, e.g. "C:\logs\trace.log" in
                    // process "Svc" with pid 42 gives "C:\logs\trace.Svc.42.log".
                    string fileName = $"{(string.IsNullOrEmpty(config.FileLocation) ? TraceLogConstants.DefaultLoggingFile : config.FileLocation)}";

                    if (string.IsNullOrEmpty(fileName))
                    {
                        fileName = TraceLogConstants.DefaultLoggingFile;
                    }

                    bool appendPid = config.AppendProcessIdToFileName;

                    StringBuilder fileNameBuilder = new StringBuilder();
                    string directoryName = Path.GetDirectoryName(fileName);
                    if (!string.IsNullOrEmpty(directoryName))
                    {
                        fileNameBuilder.Append(directoryName);
                        fileNameBuilder.Append(Path.DirectorySeparatorChar);
                    }
                    fileNameBuilder.Append(Path.GetFileNameWithoutExtension(fileName));
                    fileNameBuilder.Append(TraceLogConstants.Dot);
                    fileNameBuilder.Append(Process.GetCurrentProcess().ProcessName);
                    if (appendPid)
                    {
                        fileNameBuilder.Append(TraceLogConstants.Dot);
                        fileNameBuilder.Append(Process.GetCurrentProcess().Id);
                    }

                    fileNameBuilder.Append(Path.GetExtension(fileName));

                    // A missing file type counts as text; anything other than text falls through
                    // to XML.
                    if (string.Equals(config.FileType ?? TraceLogConstants.TextFileType, TraceLogConstants.TextFileType, StringComparison.OrdinalIgnoreCase))
                    {
                        if (config.UseMultipleFiles) //Use rollover files
                        {
                            ValidateMultipleFilesConfig(config.MaxFileSizeKB, config.MaxNumberOfFiles);

                            // A zero setting falls back to the default of 5120 KB and 10 files.
                            traceListener = new CustomTextWriterTraceListener(fileNameBuilder.ToString(), config.MaxFileSizeKB == 0 ? TraceLogConstants.MaxFileSizeKB : config.MaxFileSizeKB,
                                config.MaxNumberOfFiles == 0 ? TraceLogConstants.MaxNoOfFiles : config.MaxNumberOfFiles);
                        }
                        else //Do not use rollover files
                        {
                            traceListener = new CustomTextWriterTraceListener(fileNameBuilder.ToString());        
                        }
                    }
                    else
                    {
                        traceListener = new XmlWriterTraceListener(fileNameBuilder.ToString())
                        {
                            TraceOutputOptions = (TraceOptions.DateTime | TraceOptions.ThreadId)
                        };
                    }
                }
            }

            source.Listeners.Add(traceListener);
        }

        /// <summary>
        /// Validates logSource
        /// </summary>
        /// <param name="logSource">Log Source value</param>
        /// <returns>True or False</returns>
        private static bool IsValidTraceSource(string logSource)
        {
            // Case-insensitive match, so "bpm" is accepted; the stored key keeps the case given in
            // the settings.
            var source = TraceLogConstants.LoggingSources.FirstOrDefault(s => s.Equals(logSource, StringComparison.OrdinalIgnoreCase));
            return !string.IsNullOrEmpty(source);
        }

        /// <summary>
        /// Validates source level
        /// </summary>
        /// <param name="sourceLevel">Source Level</param>
        /// <returns>True or False</returns>
        private static bool IsValidSourceLevel(string sourceLevel)
        {
            return Enum.TryParse(sourceLevel, true, out SourceLevels sourceLevelEnum);
        }

        /// <summary>
        /// Validates trace configuration
        /// </summary>
        /// <param name="logSource">Log Source</param>
        /// <param name="traceLevel">Trace Level</param>
        /// <param name="config">Trace Log Configuration</param>
        private static void ValidateConfiguration(string logSource, string traceLevel, TraceLogConfiguration config)
        {
            //Validate Source
            if (!IsValidTraceSource(logSource))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedTraceSource, logSource);
            }

            //Validate Source level
            if (!IsValidSourceLevel(traceLevel))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedTraceLevel, traceLevel);
            }

            //Validate logtype, and will only support these two
            if (!string.IsNullOrEmpty(config.LogType) && !(string.Equals(config.LogType, TraceLogConstants.ApplicationInsights, StringComparison.OrdinalIgnoreCase)
                || string.Equals(config.LogType, TraceLogConstants.File, StringComparison.OrdinalIgnoreCase)))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedLogType, config.LogType);
            }

            //Validate file type
            if (!string.IsNullOrEmpty(config.FileType) && !(string.Equals(config.FileType, TraceLogConstants.TextFileType, StringComparison.OrdinalIgnoreCase)
                || string.Equals(config.FileType, TraceLogConstants.XmlFileType, StringComparison.OrdinalIgnoreCase)))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnsupportedFileType, config.FileType);
            }
        }

        /// <summary>
        /// Validates if trace sources are provided
        /// </summary>
        /// <param name="sources">Trace Sources</param>
        private static void IsTraceSourcesProvided(string[] sources)
        {
            if (sources == null || sources.Length == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.TraceSourcesNotSpecified);
            }
        }

        /// <summary>
        /// Validates trace log configuration
        /// </summary>
        /// <param name="maxFileSizeKB">Max File size</param>
        /// <param name="maxNumberOfFiles">Max Number of files</param>
        private static void ValidateMultipleFilesConfig(long maxFileSizeKB, long maxNumberOfFiles)
        {
            //taking "9007199254740991" as max value as it is max allowed value in javascript due to precision loss
            long maxValue = 9007199254740991;

            // Sizes above 2^53 - 1 are rejected so the value stays exact in JavaScript numbers.
            if (maxFileSizeKB < 0 || maxFileSizeKB > maxValue)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMaxFileSizeKB, maxValue);
            }

            // A long is never greater than long.MaxValue, so only negative values fail.
            if (maxNumberOfFiles < 0 || maxNumberOfFiles > long.MaxValue)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMaxNumberOfFiles, long.MaxValue);
            }
        }

        #endregion
    }
}
