namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.StaticDataItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "StaticDataItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StaticDataItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.StaticDataItem>
    {
        /// <summary>
        /// Gets or sets the display text.
        /// </summary>
        [DataMember(Name = "DisplayText", Order = 1, IsRequired = false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the is default value.
        /// </summary>
        [DataMember(Name = "IsDefaultValue", Order = 4, IsRequired = false)]
        public bool IsDefaultValue { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.StaticDataItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.StaticDataItem();
            coreModelObject.DisplayText = this.DisplayText;
            coreModelObject.Id = this.Id;
            coreModelObject.Value = this.Value;
            coreModelObject.IsDefaultValue = this.IsDefaultValue;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.StaticDataItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DisplayText = coreModelObject.DisplayText;
            this.Id = coreModelObject.Id;
            this.Value = coreModelObject.Value;
            this.IsDefaultValue = coreModelObject.IsDefaultValue;
        }
    }
}
