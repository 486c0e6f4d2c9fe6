/*
 * Models a pool with an id, a size and a comma-separated list of worker task names, kept alongside
 * its parsed enum form. Every write to WorkerTasks clears and rebuilds AssignedTasks, so the two
 * stay in step only through that setter. AddWorkerTask and RemoveWorkerTask edit the text and
 * assign it back through WorkerTasks to trigger the rebuild.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agility.Configuration.DataModel
{
    public class ThreadPool
    {
        #region Fields

        private string workerTasks;
        private List<WorkerTaskType> assignedTasks;

        #endregion Fields

        #region Constructors

        public ThreadPool()
        {
            // Created before WorkerTasks is assigned, since its setter calls Clear on this list.
            assignedTasks = new List<WorkerTaskType>();
            WorkerTasks = string.Empty;
        }

        #endregion Constructors

        #region Properties

        public int Id { get; set; }

        public int Size { get; set; }

        public string WorkerTasks
        {
            get
            {
                return workerTasks;
            }

            set
            {
                assignedTasks.Clear();
                workerTasks = value;

                if (!string.IsNullOrWhiteSpace(workerTasks))
                {
                    string[] stringSeparators = new string[] { "," };
                    string[] temp = workerTasks.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

                    WorkerTaskType workerTaskEnum;

                    foreach (string task in temp)
                    {
                        // Names that fail TryParse are left out of AssignedTasks but kept in the
                        // raw text; empty pieces such as the middle of "A,,B" are dropped by the
                        // split.
                        if (Enum.TryParse<WorkerTaskType>(task, out workerTaskEnum))
                        {
                            assignedTasks.Add(workerTaskEnum);
                        }
                    }
                }
            }
        }

        public List<WorkerTaskType> AssignedTasks
        {
            get
            {
                return assignedTasks;
            }
        }

        #endregion Properties

        #region Methods

        public void AddWorkerTask(string workerTaskName)
        {
            // Appends with a comma and space, e.g. "A" plus "B" gives "A, B"; duplicates are not
            // checked.
            if (!string.IsNullOrWhiteSpace(workerTasks))
            {
                WorkerTasks += ", " + workerTaskName;
            }
            else
            {
                WorkerTasks = workerTaskName;
            }
        }

        public void RemoveWorkerTask(string workerTaskName)
        {
            // Removes every entry whose whole name matches, so "LoadAll" stays when "Load" is
            // removed; all spaces are dropped before splitting.
            string temp = workerTasks.Replace(" ", string.Empty);

            string[] stringSeparators = new string[] { "," };
            string[] taskStringAr = temp.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            string newWorkerTasks = string.Empty;
            foreach (string task in taskStringAr)
            {
                if (string.Equals(task, workerTaskName, StringComparison.Ordinal))
                {
                    continue;
                }

                // Each kept name gets a trailing ", " and the last pair is cut below, e.g.
                // removing "B" from "A, B, C" builds "A, C, " and then "A, C".
                newWorkerTasks += string.Format(CultureInfo.InvariantCulture, "{0}, ", task);
            }

            // When nothing remains the text stays empty, leaving AssignedTasks empty.
            if (newWorkerTasks.Length > 2)
            {
                newWorkerTasks = newWorkerTasks.Remove(newWorkerTasks.Length - 2);
            }

            WorkerTasks = newWorkerTasks;
        }

        #endregion Methods
    }
}
