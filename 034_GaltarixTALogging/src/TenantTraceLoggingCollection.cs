/*
 * Typed list of per-tenant settings, deserialized from tenant JSON and searched by tenant and
 * environment.
 */
using System.Collections.Generic;

namespace Galtarix.TA.Logging
{
    public class TenantTraceLoggingCollection : List<TenantTraceLogging>
    {
    }
}
