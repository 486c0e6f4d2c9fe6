/*
 * Accumulates actual cost per job: AddCostAndDurationOverrunObject first adds the cost to every
 * existing record whose job id matches, and only when none matches does it create a new record
 * seeded from the matching process summary.
 */
namespace DalsaTix.Core.Model.Monitor
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Collection Class for Costduration Overrun
    /// </summary>
    [CollectionDataContract]
    public class CostAndDurationOverrunCollection : BaseCollection<CostAndDurationOverrun>
    {
        /// <summary>
        /// Adds cost duration overrun object
        /// </summary>
        /// <param name="jobId">job Id</param>
        /// <param name="actualCost">actual cost</param>
        /// <param name="processId">Process Id</param>
        /// <param name="processes">Processes</param>
        public void AddCostAndDurationOverrunObject(string jobId, double actualCost, string processId, ProcessSummaryCollection processes)
        {
            bool isNew = true;

            foreach (CostAndDurationOverrun item in this)
            {
                // Matching ignores case, so "J1" holding 5 plus a call for "j1" with 3 yields 8;
                // the loop continues, so duplicate entries would each receive the cost.
                if (string.Compare(item.JobId, jobId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    isNew = false;
                    item.ActualCost = item.ActualCost + actualCost;
                }
            }

            // With no match and a null processes collection, the cost is dropped and nothing is
            // added.
            if (isNew && processes != null)
            {
                CostAndDurationOverrun costAndDurationOverrun = new CostAndDurationOverrun();
                costAndDurationOverrun.JobId = jobId;
                costAndDurationOverrun.ActualCost = actualCost;

                ProcessSummary processSumm = processes.FindProcess(processId);
                // An unknown process id still adds the record, leaving ExpectedCost at zero and
                // ProcessIdentity null.
                if (processSumm != null)
                {
                    costAndDurationOverrun.ExpectedCost = processSumm.ExpectedCost;
                    costAndDurationOverrun.ProcessIdentity = processSumm.Identity;
                }

                this.Add(costAndDurationOverrun);
            }
        }
    }
}
