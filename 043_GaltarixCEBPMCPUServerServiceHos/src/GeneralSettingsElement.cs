/*
 * Maps five attributes of a configuration element to typed properties, each of which reads and
 * writes the element's base indexer under the key named in its ConfigurationProperty attribute, so
 * that key and both accessors must stay identical. The configuration system converts each
 * attribute string to the property's declared type before the getter's cast runs.
 */
namespace Galtarix.CEBPM.CPUServer.ServiceHost
{
    using System.Configuration;
    using System.Security;
    using System.Diagnostics.CodeAnalysis;

    public class GeneralSettingsElement : ConfigurationElement
    {
        /// <summary>
        /// The property name differs from its key, so configuration files must use
        /// KTT.CacheTimeToLive to set this value.
        /// </summary>
        [ConfigurationProperty("KTT.CacheTimeToLive")]
        public int CacheDiskUsage
        {
            get
            {
                return (int)base["KTT.CacheTimeToLive"];
            }

            set
            {
                base["KTT.CacheTimeToLive"] = value;
            }
        }

        /// <summary>
        /// Kept as a string rather than a Uri, so the value is returned as written, with no URI
        /// parsing.
        /// </summary>
        [ConfigurationProperty("TAServer.PlatformUrl")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uniform settings readings")]
        public string PlatformUrl
        {
            get
            {
                return (string)base["TAServer.PlatformUrl"];
            }

            set
            {
                base["TAServer.PlatformUrl"] = value;
            }
        }

        [ConfigurationProperty("TAServer.TransformUrl")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uniform settings readings")]
        public string TransformUrl
        {
            get
            {
                return (string)base["TAServer.TransformUrl"];
            }

            set
            {
                base["TAServer.TransformUrl"] = value;
            }
        }

        [ConfigurationProperty("Reporting.Enabled")]
        public bool ReportingEnabled
        {
            get
            {
                return (bool)base["Reporting.Enabled"];
            }

            set
            {
                base["Reporting.Enabled"] = value;
            }
        }

        [ConfigurationProperty("Generic.PollingTimeout")]
        public int PollingTimeout
        {
            get
            {
                return (int)base["Generic.PollingTimeout"];
            }

            set
            {
                base["Generic.PollingTimeout"] = value;
            }
        }
    }
}
