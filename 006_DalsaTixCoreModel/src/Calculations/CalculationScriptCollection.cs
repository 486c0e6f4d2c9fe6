/*
 * A strongly typed collection of CalculationScript items built on BaseCollection, adding nothing
 * to it.
 */
namespace DalsaTix.Core.Model.Calculations
{
    public class CalculationScriptCollection : BaseCollection<CalculationScript>
    {
    }
}
