/*
 * Gives the per-resource totals of a simulation run their own collection type. SimulationResults
 * holds it as ResourceResults and creates it empty, both in its constructor and before
 * deserializing.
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
    /// Data contract serializers write this type as a list of SimulationResourceResult items. It
    /// declares no members of its own, so any list behaviour comes from BaseCollection.
    /// </summary>
    [CollectionDataContract]
    public class SimulationResourceResultCollection : BaseCollection<SimulationResourceResult>
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="SimulationResourceResultCollection"/> class.
        /// </summary>
        public SimulationResourceResultCollection()
        {
        }
        #endregion
    }
}
