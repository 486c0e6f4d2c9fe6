#pragma warning disable 1591

namespace Agility.Sdk.Model.Simulation.Results
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Activities;
    using Interfaces.CoreModelConversion;
    using Resources;

    /// <summary>
    ///   Represents the identity of the SimulationResourceActivityResult. This contains data that identifies an instance of this
    ///   class.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public partial class SimulationResourceActivityResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationResourceActivityResult>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="SimulationResourceActivityResult" /> class.
        /// </summary>
        public SimulationResourceActivityResult()
        {
            // Both identities are created up front so that ConvertFromCoreModel can fill them in
            // place. A null core identity therefore leaves an empty identity, not null.
            this.ResourceIdentity = new ResourceIdentity();
            this.ActivityIdentity = new ProcessActivityIdentity();
        }

        /// <summary>
        ///   Gets or sets the SimulationResourceActivityResult's ResourceIdentity.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ResourceIdentity", Order = 1)]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        ///   Gets or sets SimulationResourceActivityResult's UserId.
        /// </summary>
        [DataMember(IsRequired = true, Name = "UserId", Order = 2)]
        public string UserId { get; set; }

        /// <summary>
        ///   Gets or sets SimulationResourceActivityResult's ActivityIdentity.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ActivityIdentity", Order = 3)]
        public ProcessActivityIdentity ActivityIdentity { get; set; }

        /// <summary>
        ///   Gets or sets SimulationResourceActivityResult's NumberOfTimesPerformed.
        /// </summary>
        [DataMember(IsRequired = true, Name = "NumberOfTimesPerformed", Order = 4)]
        public int NumberOfTimesPerformed { get; set; }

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
        /// <param name="coreModelObject"> The core model SimulationResourceActivityResult. </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationResourceActivityResult coreModelObject)
        {
            // Throws on a null argument before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }

            // UserId is copied as a plain string, separate from ResourceIdentity, and may be null.
            this.UserId = coreModelObject.UserId;

            if (coreModelObject.ActivityIdentity != null)
            {
                this.ActivityIdentity.ConvertFromCoreModel(coreModelObject.ActivityIdentity);
            }

            this.NumberOfTimesPerformed = coreModelObject.NumberOfTimesPerformed;
        }

        /// <summary>
        ///   Converts this Sdk object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Simulation.Results.SimulationResourceActivityResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Simulation.Results.SimulationResourceActivityResult();
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }

            coreModelObject.UserId = this.UserId;
            if (this.ActivityIdentity != null)
            {
                coreModelObject.ActivityIdentity = this.ActivityIdentity.ConvertToCoreModel();
            }

            coreModelObject.NumberOfTimesPerformed = this.NumberOfTimesPerformed;
            return coreModelObject;
        }
        #endregion
    }
}
#pragma warning restore 1591
