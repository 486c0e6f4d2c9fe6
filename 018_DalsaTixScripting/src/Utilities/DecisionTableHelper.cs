/*
 * Reduces the output values of the matched decision-table rules according to a collect-policy
 * operator code, handing the values to one of three helpers: Sum and Average share one, chosen by
 * a flag, Min and Max share another, and Count has its own.
 */
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DecisionTableHelper
    {
        public static dynamic ApplyCollectOperator(dynamic hitPolicyOutputColumnsArray, short collectPolicyOperator) {

            // Only the default branch uses this list, so an unrecognised operator code returns an
            // empty array instead of throwing.
            List<dynamic> array = new List<dynamic>();

            // The operator arrives as a short, so each enum member is cast to short before it is
            // compared.
            switch (collectPolicyOperator)
            {

                case (short)CollectPolicyOperator.Sum:
                    return GetCollectPolicySumAverage(hitPolicyOutputColumnsArray, false);

                case (short)CollectPolicyOperator.Min:
                    // Passing true selects the minimum, and Max passes false.
                    return GetCollectPolicyMinMax(hitPolicyOutputColumnsArray, true);

                case (short)CollectPolicyOperator.Max:
                    return GetCollectPolicyMinMax(hitPolicyOutputColumnsArray, false);

                case (short)CollectPolicyOperator.Count:
                    return GetCollectPolicyCount(hitPolicyOutputColumnsArray);

                case (short)CollectPolicyOperator.Average:
                    // This shares the Sum helper, and the true flag asks it for the average
                    // instead.
                    return GetCollectPolicySumAverage(hitPolicyOutputColumnsArray, true);

                default:
                    return array.ToArray();
            }
        }
    }
}
