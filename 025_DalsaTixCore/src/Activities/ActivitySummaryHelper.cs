/*
 * Maps an activity standard field value to a table-qualified database column name, such as
 * LIVE_ACTIVITY.DUE_DATE. The one method keeps no state, so calls need no order. It picks the
 * result from a fixed switch: most fields come from LIVE_ACTIVITY, the resource name from
 * AW_RESOURCE and the workflow state from JOB.
 */
namespace DalsaTix.Core.Activities
{
    using System;
    using DalsaTix.Common.Constants;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Helper class for Activity Summaries.
    /// </summary>
    public class ActivitySummaryHelper
    {
        #region Public Methods
        /// <summary>
        /// Returns the standard field name as defined in the ActivitySummaryField table of agility
        /// </summary>
        /// <param name="activityStandardField">e.g. ActivityStandardField.Status</param>
        public string DetermineDBColumnForStandardField(ActivityStandardField activityStandardField)
        {
            // Starts empty, so an enum value with no case below, including an integer cast to the
            // enum, returns an empty string rather than throwing.
            string standardFieldName = string.Empty;

            // There is no default case, so an enum member without a case here also gets the empty
            // result.
            switch (activityStandardField)
            {
                case ActivityStandardField.Status:
                    {
                        standardFieldName = "LIVE_ACTIVITY.ACTIVITY_STATUS";
                        break;
                    }
                // Qualified with AW_RESOURCE, so a query using this name needs that table as well
                // as LIVE_ACTIVITY.
                case ActivityStandardField.ResourceName:
                    {
                        standardFieldName = "AW_RESOURCE.RESOURCE_NAME";
                        break;
                    }
                case ActivityStandardField.ProcessName:
                    {
                        standardFieldName = "LIVE_ACTIVITY.PROCESS_NAME";
                        break;
                    }
                case ActivityStandardField.Version:
                    {
                        standardFieldName = "LIVE_ACTIVITY.VERSION";
                        break;
                    }
                case ActivityStandardField.NodeName:
                    {
                        standardFieldName = "LIVE_ACTIVITY.NODE_NAME";
                        break;
                    }
                case ActivityStandardField.DueDate:
                    {
                        standardFieldName = "LIVE_ACTIVITY.DUE_DATE";
                        break;
                    }
                case ActivityStandardField.Priority:
                    {
                        standardFieldName = "LIVE_ACTIVITY.PRIORITY";
                        break;
                    }
                // Comes from JOB, so a query using it must include the JOB table.
                case ActivityStandardField.WorkflowState:
                    {
                        standardFieldName = "JOB.STATE";
                        break;
                    }

            }

            // For example, ActivityStandardField.Priority returns "LIVE_ACTIVITY.PRIORITY".
            return standardFieldName;
        }
        #endregion
    }
}
