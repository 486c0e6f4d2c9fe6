namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RevertFormOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RevertFormOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RevertFormOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.RevertFormOptions>
    {
        /// <summary>
        /// Gets or sets the form status.
        /// </summary>
        [DataMember(Name = "FormStatus", Order = 1, IsRequired = false)]
        public Int16 FormStatus { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.RevertFormOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.RevertFormOptions();
            coreModelObject.FormStatus = (DalsaTix.Core.Model.Enumerations.FormStatus)this.FormStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.RevertFormOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FormStatus = (Int16)coreModelObject.FormStatus;
        }
    }
}
