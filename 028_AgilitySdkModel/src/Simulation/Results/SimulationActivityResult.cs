#pragma warning disable 1591

namespace Agility.Sdk.Model.Simulation.Results
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Interfaces.CoreModelConversion;
    using Activities;

    /// <summary>
    ///   Represents the identity of the SimulationActivityResult. This contains data that identifies an instance of this
    ///   class.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public partial class SimulationActivityResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationActivityResult>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="SimulationActivityResult" /> class.
        /// </summary>
        public SimulationActivityResult()
        {
            // The constructor creates Identity so that ConvertFromCoreModel can fill it in place
            // without a null check on this side.
            this.Identity = new ProcessActivityIdentity();
        }

        /// <summary>
        ///   Gets or sets the SimulationActivityResult's Identity.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Identity", Order = 1)]
        public ProcessActivityIdentity Identity { get; set; }

        /// <summary>
        ///   Gets or sets SimulationActivityResult's NumberOfTimesPerformed.
        /// </summary>
        [DataMember(IsRequired = true, Name = "NumberOfTimesPerformed", Order = 1)]
        public int NumberOfTimesPerformed { get; set; }

        /// <summary>
        ///   Gets or sets SimulationActivityResult's AverageLagTime.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AverageLagTimeInMinutes", Order = 1)]
        public int AverageLagTimeInMinutes { get; set; }

        /// <summary>
        ///   Gets or sets SimulationActivityResult's AverageCost.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AverageCost", Order = 1)]
        public double AverageCost { get; set; }

        /// <summary>
        ///   Gets or sets SimulationActivityResult's AverageDurationInMinutes.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AverageDurationInMinutes", Order = 1)]
        
        public int AverageDurationInMinutes{ get; set; }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the <seealso cref="ExtensionDataObject"/> that stores any extra information supplied by data contract extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        ///   Converts the core model to Sdk object.
        /// </summary>
        /// <param name="coreModelObject"> The core model SimulationActivityResult. </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationActivityResult coreModelObject)
        {
            // Throws on a null argument before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing Identity in place. When the core identity is null, the Identity
            // keeps its earlier values, or the empty one from the constructor.
            if (coreModelObject.Identity != null)
            {
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.NumberOfTimesPerformed = coreModelObject.NumberOfTimesPerformed;
            // The core model's "...InMins" fields map to the SDK's "...InMinutes" properties, and
            // the values are copied without conversion.
            this.AverageLagTimeInMinutes = coreModelObject.AverageLagTimeInMins;
            this.AverageLagTimeInMinutes = coreModelObject.AverageLagTimeInMins;
            this.AverageCost = coreModelObject.AverageCost;
            this.AverageDurationInMinutes = coreModelObject.AverageDurationInMins;
        }

        /// <summary>
        ///   Converts this Sdk object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Simulation.Results.SimulationActivityResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Simulation.Results.SimulationActivityResult();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            coreModelObject.NumberOfTimesPerformed = this.NumberOfTimesPerformed;
            coreModelObject.AverageLagTimeInMins = this.AverageLagTimeInMinutes;
            coreModelObject.AverageCost = this.AverageCost;
            coreModelObject.AverageDurationInMins = this.AverageDurationInMinutes;
            return coreModelObject;
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationActivityResult.
    /// </summary>
    [CollectionDataContract(Name = "SimulationActivityResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationActivityResultCollection : BaseCollection<SimulationActivityResult,DalsaTix.Core.Model.Simulation.Results.SimulationActivityResult>
    {
    }
}
#pragma warning restore 1591
