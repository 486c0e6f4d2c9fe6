using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents a strongly typed collection of <see cref="ProcessSummary2" /> objects.
    /// </summary>
    [CollectionDataContract]
    public class ProcessSummary2Collection : BaseCollection<ProcessSummary2>
    {
        /// <summary>
        /// Finds a specific process summary instance that matches the searched process identity.
        /// </summary>
        /// <param name="processId">Id of the process to find</param>
        /// <returns>Returns <see cref="ProcessSummary2"/> if found; otherwise <value >null</value></returns>
        public ProcessSummary2 FindProcess(String processId)
        {
            // Linear scan in collection order, so if two summaries share an id regardless of case,
            // the first one wins.
            foreach (ProcessSummary2 process in this)
            {
                // Ordinal, case-insensitive match, so "ABC" and "abc" find the same process; a
                // null processId matches only a summary whose identity id is also null.
                if (String.Compare(process.Identity.Id, processId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return process;
                }
            }
            return null;
        }
    }
}
