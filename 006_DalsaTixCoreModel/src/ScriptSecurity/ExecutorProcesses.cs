namespace DalsaTix.Core.Model.ScriptSecurity
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;

    /// <summary>
    /// A collection of ExecutorProcessIdentity classes
    /// </summary>
    [DataContract]
    public static class ExecutorProcesses
    {
        /// <summary>
        /// Process dictionary for holding process objecs by Tenant ID
        /// </summary>
        private static ConcurrentDictionary<string, ExecutorProcessIdentity> processDictionary = new ConcurrentDictionary<string, ExecutorProcessIdentity>();

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public static int Count
        {
            get
            {
                if (processDictionary != null)
                {
                    return processDictionary.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Remove Process Demension for a Tenant Process.
        /// </summary>
        /// <param name="tenantId">Tenant ID</param>
        public static void Remove(string tenantId)
        {
            ExecutorProcessIdentity process = null;
            if (!string.IsNullOrEmpty(tenantId))
            {
                // Tenant ids are upper-cased the same way in Add, Remove and GetTenantProcessId,
                // so lookups ignore case.
                tenantId = tenantId.ToUpperInvariant();
                if (!processDictionary.TryRemove(tenantId, out process))
                {
                    // Removing a tenant that is not present is only logged; callers get no signal.
                    Logger.Log(LogMessage.ExecutorProcessCannotBeRemoved, LogCategory.Error, tenantId);
                }
            }
        }

        /// <summary>
        /// Looks up Executor Process Id by Tenant Id
        /// </summary>
        /// <param name="tenantId">Tenant Id</param>
        /// <returns>Executor Process Id</returns>
        public static int GetTenantProcessId(string tenantId)
        {
            int executorProcessId = 0;
            if (!string.IsNullOrEmpty(tenantId))
            {
                tenantId = tenantId.ToUpperInvariant();
                ExecutorProcessIdentity identity = null;

                if (processDictionary.TryGetValue(tenantId, out identity))
                {
                    executorProcessId = identity.ExecutorProcessId;
                }
            }

            return executorProcessId;
        }

        /// <summary>
        /// Gets function that selects the least used Process Id by Tenant Id.
        /// This function is used to find the least used process when number of Processes per server is 
        /// exceeded
        /// </summary>
        /// <returns>Tenant Process Info object</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static TenantProcessInfo GetLastUsedTenantAndProcessId()
        {
            int executorProcessId = 0;
            // Only entries with an access time strictly earlier than now can be picked. With an
            // empty dictionary the result is process id 0 and an empty tenant id.
            DateTime time = DateTime.Now;
            string tId = string.Empty;
            // The scan works on a snapshot, so concurrent adds and removes do not disturb it.
            foreach (var process in processDictionary.ToArray())
            {
                // A strict comparison means that, on equal times, the entry met first in the
                // snapshot wins.
                if (time > process.Value.AccessTime)
                {
                    time = process.Value.AccessTime;
                    executorProcessId = process.Value.ExecutorProcessId;
                    tId = process.Key;
                }
            }

            return new TenantProcessInfo(executorProcessId, tId);
        }

        /// <summary>
        /// Updates Tenant Process Access Time
        /// </summary>
        /// <param name="tenantId">Tenant Id</param>
        /// <returns>True if Tenant Process was found</returns>
        public static bool Update(string tenantId)
        {
            int processId = GetTenantProcessId(tenantId);

            // Zero means no entry was found, or the tenant id was null or empty.
            if (processId > 0)
            {
                // The entry is replaced by a new identity with the same process id, stamped with
                // the current time.
                string key = tenantId.ToUpperInvariant();
                ExecutorProcessIdentity identity = null;
                while (processDictionary.TryGetValue(key, out identity))
                {
                    if (processDictionary.TryUpdate(key, new ExecutorProcessIdentity(identity.ExecutorProcessId, DateTime.Now), identity))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Add Executor Process per Tenant
        /// </summary>
        /// <param name="tenantId">Tenant ID</param>
        /// <param name="executorProcessId">Executor Process ID</param>
        public static void Add(string tenantId, int executorProcessId)
        {
            if (!string.IsNullOrEmpty(tenantId))
            {
                tenantId = tenantId.ToUpperInvariant();
                ExecutorProcessIdentity identity = new ExecutorProcessIdentity(executorProcessId, DateTime.Now);
                // TryAdd fails when the tenant already has an entry. The existing process id and
                // access time are then kept unchanged.
                if (!processDictionary.TryAdd(tenantId, identity))
                {
                    Logger.Log(LogMessage.ExecutorProcessCannotBeAdded, LogCategory.Error, executorProcessId);
                }
            }
        }
    }
}
