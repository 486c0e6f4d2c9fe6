using System;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    public static class RetentionPolicyHelper
    {
        /// <summary>
        /// Get the Retention Date given an input date and the duration
        /// </summary>
        /// <param name="currentDateTime"></param>
        /// <param name="retentionPolicyDuration"></param>
        /// <returns>date based on Current Date minus the Retention Policy Duration</returns>
        public static DateTime GetRetentionDate(DateTime currentDateTime, RetentionPolicyDuration retentionPolicyDuration)
        {
            if (retentionPolicyDuration != null)
            {
                // Days come off first, then months, then years. The order matters at month ends:
                // from 31 March, one month back gives 28 or 29 February, and AddMonths clamps to
                // the last day of the month. Hours and Minutes are not used. A null duration
                // returns the input date unchanged.
                currentDateTime = currentDateTime.AddDays(-retentionPolicyDuration.Days);
                currentDateTime = currentDateTime.AddMonths(-retentionPolicyDuration.Months);
                currentDateTime = currentDateTime.AddYears(-retentionPolicyDuration.Years);
            }
            return currentDateTime;
        }
    }
}
