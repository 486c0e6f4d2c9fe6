namespace Agility.Sdk.Model.Logging
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Logging.TenantTraceLoggingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TenantTraceLoggingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantTraceLoggingCollection : BaseCollection<Agility.Sdk.Model.Logging.TenantTraceLogging, DalsaTix.Core.Model.Logging.TenantTraceLogging>
    {
    }
}
