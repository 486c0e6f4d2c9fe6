/*
 * Sorts job summaries by finish time, ascending, where one job has not finished. Every job carries
 * the same sort option, so whichever job's options the comparison reads, it orders by finish time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Queries;
using Xunit;

namespace Tests.CoreModel
{
    public class JobSummaryTests
    {
        [Fact]
        public void JobsSortedByFinishTimeAscendingPutTheUnfinishedOneFirst()
        {
            var nine = new DateTime(2026, 3, 2, 9, 0, 0);
            var jobs = new List<JobSummary>();
            // The input order is 10:00, unfinished, 09:00, so the sort has to move every element.
            foreach (DateTime? finished in new DateTime?[] { nine.AddHours(1), null, nine })
            {
                var job = new JobSummary { FinishTime = finished };
                job.SortOptions.Add(new JobSortOptions { JobField = new JobField { FieldType = JobStandardField.JobFinishTimeField }, SortOrder = SortOrder.Ascending });
                jobs.Add(job);
            }

            // List.Sort with no comparer uses JobSummary's own comparison.
            jobs.Sort();

            // The unfinished job, with a null finish time, sorts before the earliest finished one.
            Assert.Equal(new DateTime?[] { null, nine, nine.AddHours(1) }, jobs.Select(j => j.FinishTime));
        }
    }
}
