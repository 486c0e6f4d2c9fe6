/*
 * Marks a list of TenantTraceLogging items as a data contract collection so it can be serialized.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Logging
{
    [CollectionDataContract]
    public class TenantTraceLoggingCollection : BaseCollection<TenantTraceLogging>
    {
        public TenantTraceLoggingCollection() { }
    }
}
