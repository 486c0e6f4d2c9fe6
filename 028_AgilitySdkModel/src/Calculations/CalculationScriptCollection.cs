using System.Runtime.Serialization;
using Agility.Sdk.Model;

namespace Agility.Sdk.Model.Calculations
{
    /// <summary>
    /// A collection of CalculationScript
    /// </summary>
    [CollectionDataContract(Name = "CalculationScriptCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CalculationScriptCollection : BaseCollection<CalculationScript, DalsaTix.Core.Model.Calculations.CalculationScript>
    {
        /// <summary>
        /// Initializes a new instance of CalculationScriptCollection class.
        /// </summary>
        public CalculationScriptCollection()
        {
        }
    }
}
