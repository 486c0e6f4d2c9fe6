/*
 * Decides from the configuration stored under "PerformanceLogger" whether an operation's option
 * flags should be logged. When they should, it returns the marker string "DebugAsError", and
 * otherwise null.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    class PerformanceLogger
    {
        internal const String Key = "PerformanceLogger";

        internal static Boolean IsLoggable(EntityOption entityOption, ValidateOption validateOption, BatchEditOption batchEditOption)
        {
            var configuration = FilteredConfiguration.GetConfiguration(Key);
            // No configuration means false; otherwise the entity flag must match and at least one
            // of the validate or batch-edit flags must match.
            return configuration != null && Utils.HasIntFlag(configuration.EntityOption, entityOption) && (Utils.HasIntFlag(configuration.ValidateOption, validateOption) || Utils.HasIntFlag(configuration.BatchEditOption, batchEditOption));
        }

        internal static String GetDebugInfo(EntityOption entityOption, ValidateOption validateOption, BatchEditOption batchEditOption)
        {
            if (!IsLoggable(entityOption, validateOption, batchEditOption))
            {
                return null;
            }
            return "DebugAsError";
        }
    }
}
