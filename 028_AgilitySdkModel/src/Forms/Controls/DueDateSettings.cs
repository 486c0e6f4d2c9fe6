namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.DueDateSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DueDateSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DueDateSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.DueDateSettings>
    {
        /// <summary>
        /// Gets or sets the due date filter type.
        /// </summary>
        [DataMember(Name = "DueDateFilterType", Order = 1, IsRequired = false)]
        public Int16 DueDateFilterType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.DueDateSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.DueDateSettings();
            coreModelObject.DueDateFilterType = (DalsaTix.Core.Model.Enumerations.DueDateFilter)this.DueDateFilterType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.DueDateSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DueDateFilterType = (Int16)coreModelObject.DueDateFilterType;
        }
    }
}
