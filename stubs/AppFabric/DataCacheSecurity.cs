// Stands in for the security settings of the AppFabric caching client
// (Microsoft.ApplicationServer.Caching), which no registry serves.
namespace Microsoft.ApplicationServer.Caching
{
    public enum DataCacheSecurityMode
    {
        None,
        Transport
    }

    public enum DataCacheProtectionLevel
    {
        None,
        Sign,
        EncryptAndSign
    }

    public class DataCacheSecurity
    {
        public DataCacheSecurityMode SecurityMode { get; set; }

        public DataCacheProtectionLevel ProtectionLevel { get; set; }
    }
}
