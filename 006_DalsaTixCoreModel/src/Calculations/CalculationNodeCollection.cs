/*
 * A strongly typed collection of CalculationNode items built on BaseCollection, with no members of
 * its own.
 */
namespace DalsaTix.Core.Model.Calculations
{
    public class CalculationNodeCollection : BaseCollection<CalculationNode>
    {
    }
}
