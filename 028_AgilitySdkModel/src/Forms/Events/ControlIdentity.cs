namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.ControlIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ControlIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ControlIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.ControlIdentity>
    {
        /// <summary>
        /// Gets or sets the control name.
        /// </summary>
        [DataMember(Name = "ControlName", Order = 1, IsRequired = false)]
        public string ControlName { get; set; }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 2, IsRequired = false)]
        public Int16 ControlType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.ControlIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.ControlIdentity();
            coreModelObject.ControlName = this.ControlName;
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.ParameterSource)this.ControlType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.ControlIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ControlName = coreModelObject.ControlName;
            this.ControlType = (Int16)coreModelObject.ControlType;
        }
    }
}
