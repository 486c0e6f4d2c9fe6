/*
 * Prices a duration by turning a per-minute, per-hour or per-day rate into a per-second rate and
 * multiplying it by the seconds.
 */
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Cost
{
    public class CostCalculator
    {
        public double CalculateVariableCost(long durationInSecond, ChangeRateUnitType rateUnit, double unitChargeRate)
        {
            var cost = 0.0;
            var unitChargeRateInSecond = 0.0;

            // A zero or negative duration costs 0 before the rate is looked at.
            if (durationInSecond <= 0)
            {
                return cost;
            }

            // Any other unit leaves the per-second rate at 0, so the cost is 0. Example: 120 s at
            // 30 per minute gives 30 / 60 = 0.5 per second, and 0.5 × 120 = 60.
            switch (rateUnit)
            {
                case ChangeRateUnitType.Minutes:
                    unitChargeRateInSecond = unitChargeRate / 60;
                    break;

                case ChangeRateUnitType.Hours:
                    unitChargeRateInSecond = unitChargeRate / 3600;
                    break;

                case ChangeRateUnitType.Days:
                    unitChargeRateInSecond = unitChargeRate / 86400;
                    break;
            }
            cost = durationInSecond * unitChargeRateInSecond;

            return cost;
        }
    }
}
