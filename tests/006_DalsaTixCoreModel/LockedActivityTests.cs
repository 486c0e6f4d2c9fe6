/*
 * Sorts locked activities by due date when one of them has none.
 */
using System;
using System.Linq;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Common;
using Xunit;

namespace Tests.CoreModel
{
    public class LockedActivityTests
    {
        [Fact]
        public void AnActivityWithoutADueDateKeepsTheOthersInDueDateOrder()
        {
            // The lambda builds an activity set to order by due date, on the given day of one
            // fixed month, or with no date when passed null.
            Func<int?, LockedActivity> due = day => new LockedActivity { OrderBy = LockActivitiesOrder.ByDueDate, DueDate = day.HasValue ? new DateTime(2024, 5, day.Value) : (DateTime?)null };
            var activities = new LockedActivityCollection { due(9), due(null), due(5), due(1) };

            activities.Sort();

            // The input 9, none, 5, 1 comes out as none, then 1, 5, 9.
            Assert.Equal(new DateTime?[] { null, new DateTime(2024, 5, 1), new DateTime(2024, 5, 5), new DateTime(2024, 5, 9) }, activities.Select(a => a.DueDate));
        }
    }
}
