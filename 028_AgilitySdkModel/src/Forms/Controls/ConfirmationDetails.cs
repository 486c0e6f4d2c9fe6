namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.ConfirmationDetails"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ConfirmationDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ConfirmationDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.ConfirmationDetails>
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [DataMember(Name = "Message", Order = 1, IsRequired = false)]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the show.
        /// </summary>
        [DataMember(Name = "Show", Order = 2, IsRequired = false)]
        public bool Show { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        [DataMember(Name = "Source", Order = 3, IsRequired = false)]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the dynamic message type.
        /// </summary>
        [DataMember(Name = "DynamicMessageType", Order = 4, IsRequired = false)]
        public short DynamicMessageType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.ConfirmationDetails ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.ConfirmationDetails();
            coreModelObject.Message = this.Message;
            coreModelObject.Show = this.Show;
            coreModelObject.Source = this.Source;
            coreModelObject.DynamicMessageType = this.DynamicMessageType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.ConfirmationDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Message = coreModelObject.Message;
            this.Show = coreModelObject.Show;
            this.Source = coreModelObject.Source;
            this.DynamicMessageType = coreModelObject.DynamicMessageType;
        }
    }
}
