namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.EventLanguage"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EventLanguage", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EventLanguage : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.EventLanguage>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [DataMember(Name = "Language", Order = 2, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.EventLanguage ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.EventLanguage();
            coreModelObject.Id = this.Id;
            coreModelObject.Language = this.Language;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.EventLanguage coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Language = coreModelObject.Language;
        }
    }
}
