/*
 * Gives the per-resource job counts of a simulation run their own collection type.
 * SimulationResults creates one empty, both in its constructor and again before deserializing, and
 * exposes it as ResourceJobResults.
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
    /// Each item is a SimulationResourceJobResult whose identities start empty with
    /// AutomaticallyPopulate off. As a collection data contract, this type is serialized as a plain
    /// list of those items.
    /// </summary>
    [CollectionDataContract]
    public class SimulationResourceJobResultCollection : BaseCollection<SimulationResourceJobResult>
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="SimulationResourceJobResultCollection"/> class.
        /// </summary>
        public SimulationResourceJobResultCollection()
        {
        }
        #endregion
    }
}
