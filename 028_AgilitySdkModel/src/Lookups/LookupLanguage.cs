namespace Agility.Sdk.Model.Lookups
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Lookups.LookupLanguage"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LookupLanguage", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LookupLanguage : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Lookups.LookupLanguage>
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [DataMember(Name = "Language", Order = 1, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember(Name = "DefaultValue", Order = 2, IsRequired = false)]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Lookups.LookupLanguage ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Lookups.LookupLanguage();
            coreModelObject.Language = this.Language;
            coreModelObject.DefaultValue = this.DefaultValue;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Lookups.LookupLanguage coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Language = coreModelObject.Language;
            this.DefaultValue = coreModelObject.DefaultValue;
        }
    }
}
