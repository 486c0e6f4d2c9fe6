#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

#endregion

namespace DalsaTix.Common
{
    /// <summary>
    /// Helper class for Job Evaluation settings that are used in Evalution of Jobs.
    /// </summary>
    public static class JobEvaluationSettings
    {
        /// <summary>
        /// The nested map count is used to indicate how deep the current evaluation is of nested mapping.
        /// If at the top level then its 0.
        /// It is marked as ThreadStatic as it needs to be per job Evaluation thread.
        /// </summary>
        [ThreadStatic]
        private static int nestedMapCount = 0;

        /// <summary>
        /// Gets or sets the nested map count.
        /// </summary>
        public static int NestedMapCount
        {
            get
            {
                // The value is per thread, so a job evaluated on another thread starts at 0 here,
                // and a thread reused from a pool keeps whatever count the last evaluation left
                // unless it is reset.
                return JobEvaluationSettings.nestedMapCount;
            }

            set
            {
                // No range check is made, so callers that increment on entering a nested map must
                // decrement on leaving it, even when evaluation fails.
                JobEvaluationSettings.nestedMapCount = value;
            }
        }
    }
}
