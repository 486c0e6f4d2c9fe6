namespace Agility.Sdk.Model.Capture.Formatting
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Formatting.FormatterSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormatterSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormatterSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.FormatterSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Formatting.FormatterIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the formatter type.
        /// </summary>
        [DataMember(Name = "FormatterType", Order = 2, IsRequired = false)]
        public short FormatterType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Formatting.FormatterSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Formatting.FormatterSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.FormatterType = this.FormatterType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.FormatterSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.Formatting.FormatterIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.FormatterType = coreModelObject.FormatterType;
        }
    }
}
