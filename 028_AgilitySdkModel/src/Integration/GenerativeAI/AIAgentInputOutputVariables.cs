/*
 * Carries an AI agent's two variable sets across the SDK contract and converts them to and from
 * the core model. ConvertToCoreModel builds a new core object. For each SDK collection that is
 * set, it has that collection write its items into the matching collection on the new core object.
 * ConvertFromCoreModel goes the other way and builds a fresh SDK collection for each core
 * collection that is not null. The two sets are handled the same way and independently of each
 * other.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIAgentInputOutputVariables", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIAgentInputOutputVariables : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentInputOutputVariables>
    {
        /// <summary>
        /// Two way: variables for both input and output.
        /// </summary>
        [DataMember(Name = "InitializationVariables", Order = 0, IsRequired = false)]
        public VariableCollection InitializationVariables { get; set; }

        /// <summary>
        /// Output only variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 1, IsRequired = false)]
        public VariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Holds members the serializer found in incoming data but this contract does not define,
        /// so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentInputOutputVariables ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentInputOutputVariables returnObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentInputOutputVariables();

            if (this.InitializationVariables != null)
            {
                // The target is the collection the new core object already holds; a null SDK
                // collection leaves it as the core constructor made it.
                this.InitializationVariables.ConvertCollectionToCoreModel(returnObject.InitializationVariables);
            }

            if (this.OutputVariables != null)
            {
                this.OutputVariables.ConvertCollectionToCoreModel(returnObject.OutputVariables);
            }

            return returnObject;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentInputOutputVariables coreModelObject)
        {
            // A null argument is ignored rather than rejected, and a null core collection leaves
            // the matching SDK property with whatever value it already had.
            if (coreModelObject != null)
            {
                if (coreModelObject.InitializationVariables != null)
                {
                    // A new collection replaces any existing one before it is filled from the core
                    // side.
                    this.InitializationVariables = new VariableCollection();
                    this.InitializationVariables.ConvertFromCoreModel(coreModelObject.InitializationVariables);
                }

                if (coreModelObject.OutputVariables != null)
                {
                    this.OutputVariables = new VariableCollection();
                    this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
                }
            }
        }
    }
}
