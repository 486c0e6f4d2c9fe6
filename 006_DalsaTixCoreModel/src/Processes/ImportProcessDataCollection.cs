/*
 * Builds a list in which no two entries share the same parent process Id and Version.
 * AddUniqueRange passes each item through AddUnique, which does the duplicate check.
 */
using System;

namespace DalsaTix.Core.Model.Processes
{
    public class ImportProcessDataCollection : BaseCollection<ImportProcessData>
    {
        public void AddUnique(ImportProcessData process) 
        {
            // Null items are skipped. An item whose Id and Version both match an existing entry is
            // dropped without notice.
            if ((process != null) && 
                (this.Find(x => x.ParentProcess.Id == process.ParentProcess.Id && x.ParentProcess.Version == process.ParentProcess.Version) == null))
                    Add(process);
        }

        public void AddUniqueRange(ImportProcessDataCollection processes)
        {
            if ((processes != null) && (processes.Count > 0))
                foreach (ImportProcessData cProcess in processes)
                    this.AddUnique(cProcess);
        }
    }
}
