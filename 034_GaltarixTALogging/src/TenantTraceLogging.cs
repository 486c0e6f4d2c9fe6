using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Newtonsoft.Json;

namespace Galtarix.TA.Logging
{
    /// <summary>
    /// This class holds TenantCode, EnvironmentName, Sources and Log level
    /// </summary>
    public class TenantTraceLogging
    {
        /// <summary>
        /// TenantCode for trace logging
        /// </summary>
        [JsonProperty(PropertyName = "TenantCode")]
        public string TenantCode { get; set; }

        /// <summary>
        /// EnvironmentName for trace logging - Development, UAT, Live
        /// </summary>
        [JsonProperty(PropertyName = "EnvironmentName")]
        public string EnvironmentName { get; set; }

        /// <summary>
        /// Trace sources for trace logging
        /// </summary>
        [JsonProperty(PropertyName = "Sources")]
        public string[] Sources { get; set; }

        /// <summary>
        /// Trace sources for specified TenantCode and EnvironmentName
        /// </summary>
        public ConcurrentDictionary<string, TraceSource> TraceSources { get; } = new ConcurrentDictionary<string, TraceSource>(StringComparer.OrdinalIgnoreCase);
    }
}
