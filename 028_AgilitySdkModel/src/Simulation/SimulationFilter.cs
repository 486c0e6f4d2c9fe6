using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using CoreSimulationFilter = DalsaTix.Core.Model.Simulation.SimulationFilter;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// Defines Filter to fetch Simulations
    /// </summary>
    [DataContract(Name = "SimulationFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationFilter : IExtensibleDataObject, ICoreModelConvertible<CoreSimulationFilter>
    {
        /// <summary>
        /// Constructor for SimulationFilter, initialize the properties
        /// </summary>
        public SimulationFilter()
        {
            // Category starts as an empty identity so ConvertFromCoreModel can fill it in place.
            // If it is set to null, that method throws whenever the core Category is present.
            this.Category = new CategoryIdentity();
        }

        /// <summary>
        /// Category value to filter
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = true)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible

        /// <summary>
        /// The Conversion method from the SDK Model to the Core model
        /// </summary>
        /// <returns>CoreSimulationFilter</returns>
        public CoreSimulationFilter ConvertToCoreModel()
        {
            CoreSimulationFilter coreSimulationFilter = new CoreSimulationFilter();

            // Category
            if (Category != null)
            {
                // A null Category is not converted, so the core filter's Category keeps its
                // default.
                coreSimulationFilter.Category = Category.ConvertToCoreModel();
            }

            return coreSimulationFilter;
        }

        /// <summary>
        /// Conversion from Core Model to SDK Model
        /// </summary>
        /// <param name="coreModelObject">Core Simulation</param>
        public void ConvertFromCoreModel(CoreSimulationFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core Category leaves the SDK Category unchanged.
            if (coreModelObject.Category != null)
            {
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
        #endregion
    }
}
