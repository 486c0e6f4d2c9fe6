using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Web.Hosting;

namespace Galtarix.DORDALIX.Utils
{
    /// <summary>
    /// Where this process runs: the edition and role come from the application settings
    /// ("IsTaldeRo", "IsLocalClient", "IsAzure", "TenantCode", "ParentUri", "TaldeRoDeviceOnlineHelp").
    /// </summary>
    public static class DordalixEnvironment
    {
        [ThreadStatic]
        private static string _explicitTenantCode;

        private static bool Flag(string name)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[name], out value) && value;
        }

        public static bool IsTaldeRo
        {
            get { return Flag("IsTaldeRo"); }
        }

        public static bool IsLocalClient
        {
            get { return Flag("IsLocalClient"); }
        }

        public static bool IsAzure
        {
            get { return Flag("IsAzure"); }
        }

        public static bool IsRunningInIIS
        {
            get { return HostingEnvironment.IsHosted; }
        }

        /// <summary>
        /// The local client sets this after each ping of its parent server.
        /// </summary>
        public static bool IsParentSiteReachable { get; set; }

        /// <summary>
        /// The server a local client works for, or null when none is configured.
        /// </summary>
        public static Uri ParentUri
        {
            get
            {
                var value = ConfigurationManager.AppSettings["ParentUri"];
                return string.IsNullOrEmpty(value) ? null : new Uri(value);
            }
        }

        public static string TaldeRoDeviceOnlineHelp
        {
            get { return ConfigurationManager.AppSettings["TaldeRoDeviceOnlineHelp"]; }
        }

        /// <summary>
        /// The tenant of the current thread, set around a request; it overrides TenantCode.
        /// </summary>
        public static string ExplicitTenantCode
        {
            get { return _explicitTenantCode; }
            set { _explicitTenantCode = value; }
        }

        public static string TenantCode
        {
            get { return !string.IsNullOrEmpty(ExplicitTenantCode) ? ExplicitTenantCode : ConfigurationManager.AppSettings["TenantCode"]; }
        }
    }

    public enum DordalixCacheType
    {
        Other,
    }

    /// <summary>
    /// Process-wide cache of shared objects, keyed by name within a cache type.
    /// </summary>
    public class DordalixCache
    {
        private static readonly DordalixCache _instance = new DordalixCache();

        private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

        public static DordalixCache Instance
        {
            get { return _instance; }
        }

        private static string KeyOf(string key, DordalixCacheType type)
        {
            return type + "/" + key;
        }

        public object Get(string key, DordalixCacheType type)
        {
            object value;
            return _items.TryGetValue(KeyOf(key, type), out value) ? value : null;
        }

        public bool ItemExists(string key, DordalixCacheType type)
        {
            return _items.ContainsKey(KeyOf(key, type));
        }

        public object Add(string key, DordalixCacheType type, object value)
        {
            _items[KeyOf(key, type)] = value;
            return value;
        }
    }
}

namespace Galtarix.TaldeRo.DORDALIX.Common
{
    using System.Configuration;
    using Galtarix.DORDALIX.Utils;

    /// <summary>
    /// The deployment of the TaldeRo edition: Azure, or on premises with several tenants
    /// ("IsOnPremiseMultitenant" application setting).
    /// </summary>
    public static class TaldeRoEnvironment
    {
        public static bool IsAzure
        {
            get { return DordalixEnvironment.IsAzure; }
        }

        public static bool IsOnPremiseMultitenant
        {
            get
            {
                bool value;
                return bool.TryParse(ConfigurationManager.AppSettings["IsOnPremiseMultitenant"], out value) && value;
            }
        }
    }
}
