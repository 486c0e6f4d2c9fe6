/*
 * Gives the resource-per-activity results of a simulation run their own collection type.
 * SimulationResults creates one empty, both in its constructor and again before deserializing, and
 * exposes it as ResourceActivityResults.
 */
namespace DalsaTix.Core.Model.Simulation.Results
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DataJson = System.Runtime.Serialization.Json.DataContractJsonSerializer;
    using Diagram = System.Drawing.Image;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// CollectionDataContract makes data contract serializers, including the JSON one, read and
    /// write this type as a list of its items. The empty constructor adds no state beyond the base
    /// class.
    /// </summary>
    [CollectionDataContract]
    public class SimulationResourceActivityResultCollection : BaseCollection<SimulationResourceActivityResult>
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="SimulationResourceActivityResultCollection"/> class.
        /// </summary>
        public SimulationResourceActivityResultCollection()
        {
        }
        #endregion
    }
}
