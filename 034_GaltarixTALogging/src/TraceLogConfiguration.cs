using Newtonsoft.Json;

namespace Galtarix.TA.Logging
{
    /// <summary>
    /// This class holds config values of Trace Logging
    /// </summary>
    public class TraceLogConfiguration
    {
        /// <summary>
        /// Log Type: app-insights or file
        /// </summary>
        [JsonProperty(PropertyName = "log-type")]
        public string LogType { get; set; }

        /// <summary>
        /// Trace log File location if log type is file
        /// </summary>
        [JsonProperty(PropertyName = "file-location")]
        public string FileLocation { get; set; }

        /// <summary>
        /// comma separated list of trace sources
        /// </summary>
        [JsonProperty(PropertyName = "sources")]
        public string[] Sources { get; set; }

        /// <summary>
        /// txt or xml file and used only if type is file
        /// </summary>
        [JsonProperty(PropertyName = "file-type")]
        public string FileType { get; set; }

        /// <summary>
        /// Indicates if multiple log files should be used i.e. rollover files
        /// </summary>
        [JsonProperty(PropertyName = "use-multiple-files")]
        public bool UseMultipleFiles { get; set; }

        /// <summary>
        /// Maximum size of a single log file in Kb
        /// </summary>
        [JsonProperty(PropertyName = "max-file-size-kb")]
        public long MaxFileSizeKB { get; set; }

        /// <summary>
        /// Maximum number of files that can be created for trace logging
        /// </summary>
        [JsonProperty(PropertyName = "max-number-of-files")]
        public long MaxNumberOfFiles { get; set; }

        /// <summary>
        /// Should indicate whether the process id should be appended to the log file name.
        /// For performance critical service this should be false since process id along with 
        /// .log or .svclog means appending 2 more file extensions to the file name, since the service would be 
        /// writing to 4 files for this. This can also overload the file system, if the traces are being written 
        /// to a network share.
        /// </summary>
        [JsonProperty(PropertyName = "append-pid-to-filename")]
        public bool AppendProcessIdToFileName { get; set; }
    }
}
