using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a collection of Calculation objects.
    /// </summary>
    [CollectionDataContract]
    public class CalculationCollection : BaseCollection<Calculation>
    {
        /// <summary>
        /// Determines whether the calculations have an operator selected.
        /// </summary>
        /// <returns>A boolean indicating whether the calculation collection has
        /// an operator selected.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must be method")]
        public bool DoesRuleHasOperator()
        {
            // True if any calculation has a non-null Operator; an empty collection returns false.
            // An empty string still counts as selected.
            Boolean retVal = false;

            // The loop keeps going after the first match, so every item is visited.
            foreach (Calculation calc in this)
            {
                if (calc.Operator != null)
                {
                    retVal = true;
                }
            }

            return retVal;
        }
    }
}
