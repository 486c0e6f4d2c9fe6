namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.MappedItem"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "MappedItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MappedItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.MappedItem>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        [DataMember(Name = "Source", Order = 2, IsRequired = false)]
        public Int16 Source { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.MappedItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MappedItem();
            coreModelObject.Name = this.Name;
            coreModelObject.Source = (DalsaTix.Core.Model.Enumerations.ParameterSource)this.Source;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.MappedItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Source = (Int16)coreModelObject.Source;
        }
    }
}
